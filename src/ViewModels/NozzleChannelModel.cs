/*
 * Holds one nozzle channel's editable settings: channel number, ink ratio, dot type, color name
 * and color value string. Each setter raises a change notification through CallBack with its
 * property name so bound controls refresh. Color and ColorRGB notify only when the value actually
 * changes, while the int properties notify on every set.
 */
using ObriRa.Common;

namespace ObriRa.SettingPage.ViewModels
{
    public class NozzleChannelModel : NotifyHelper
    {
        int currInkRatio;
        public int CurrInkRatio
        {
            get { return currInkRatio; }
            set { currInkRatio = value;
                CallBack("CurrInkRatio");
            }
        }

         int currDotType;
        public int CurrDotType
        {
            get { return currDotType; }
            set { currDotType = value;
                CallBack("CurrDotType");
            }
        }

        /// <summary>
        /// The save command treats this as one-based and subtracts one before placing the channel
        /// in the shared arrays.
        /// </summary>
        int channelNo;
        public int ChannelNo
        {
            get { return channelNo; }
            set
            {
                channelNo = value;

                CallBack("ChannelNo");
            }
        }

        /// <summary>
        /// Color is the name that the save command looks up in AllChannelDic and that the color
        /// command uses as the key into AllColorDic.
        /// </summary>
        string _color;
        /// <summary>
        /// 色墨
        /// </summary>
        public string Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    CallBack("Color");
                }
            }
        }

        string _colorRGB;
        /// <summary>
        /// 色墨RGB
        /// </summary>
        public string ColorRGB
        {
            get { return _colorRGB; }
            set
            {
                if (_colorRGB != value)
                {
                    _colorRGB = value;
                    CallBack("ColorRGB");
                }
            }
        }
    }
}
