using System.Text;

namespace ObriRa.Core
{
    /// <summary>
    /// The print board's SDK. Profile values are JSON texts under their profile keys.
    /// </summary>
    public interface ISDK
    {
        bool GetProfile_SDK(string key, StringBuilder value);
        bool SetProfile_SDK(string key, string value);
        bool GetAutoCleanActionNameAndText_SDK(StringBuilder actionNames, StringBuilder englishTexts, StringBuilder chineseTexts);
        /// <summary>
        /// mode 0 moves by pos from the current position, mode 1 moves to pos.
        /// </summary>
        bool SetAxisMoveToPos_SDK(string axis, int speedLevel, double pos, int mode);
        bool GetSprayPositionInfo_SDK(ref SPrayPositionInfo info);
        bool SetZAutoMeasureHeight_SDK(bool start, bool mode);
        bool StartCyclicFillInk_SDK(byte channels, float inkingTime, float shiftTime);
        bool StopCyclicFillInk_SDK();
        bool GetPrintheadModuleInfo_SDK(StringBuilder info);
    }

    public struct SPrayPositionInfo
    {
        public double zPosition;
    }
}
