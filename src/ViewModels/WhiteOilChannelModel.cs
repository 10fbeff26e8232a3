/*
 * Each setter of a channel row stores its value and raises PropertyChanged under the property's
 * name, even when the value is unchanged, so listeners hear of every set.
 */
using ObriRa.Common;

namespace ObriRa.SettingPage.ViewModels
{
    /// <summary>
    /// One channel of the white and varnish channel lists.
    /// </summary>
    public class WhiteOilChannelModel : NotifyHelper
    {
        /// <summary>
        /// In the tests, ChannelIndex 1 to 8 map to mask bits 0 to 7: white on 1 and 3 gives 5.
        /// </summary>
        int channelIndex;
        public int ChannelIndex
        {
            get { return channelIndex; }
            set
            {
                channelIndex = value;
                CallBack("ChannelIndex");
            }
        }

        string channelStr;
        public string ChannelStr
        {
            get { return channelStr; }
            set
            {
                channelStr = value;
                CallBack("ChannelStr");
            }
        }

        bool isWhiteChannel;
        /// <summary>
        /// A row may be marked both white and varnish; nothing here keeps the two flags apart.
        /// </summary>
        public bool IsWhiteChannel
        {
            get { return isWhiteChannel; }
            set
            {
                isWhiteChannel = value;
                CallBack("IsWhiteChannel");
            }
        }

        bool isOilChannel;
        public bool IsOilChannel
        {
            get { return isOilChannel; }
            set
            {
                isOilChannel = value;
                CallBack("IsOilChannel");
            }
        }
    }
}
