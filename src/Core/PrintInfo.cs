/*
 * Holds the job fields that settings handlers write into a PRINT_INFO, and the head-module layout
 * read from the board's JSON. PRINT_INFO is a value type, so it reaches its fillers by ref.
 * PrintProjectInfo gives the head count and, for each head, its row and column and its colour, RGB
 * and channel arrays.
 */
using System.Collections.Generic;

namespace ObriRa.Core
{
    /// <summary>
    /// The parameters a print job takes from the settings page.
    /// </summary>
    public struct PRINT_INFO
    {
        public float PrintLocation_X;
        public float PrintLocation_Y;
        public int PrintDirction;
        /// <summary>
        /// BeginBar and EndBar are separate flags, so both, either or neither bar can be on.
        /// </summary>
        public bool BeginBar;
        public bool EndBar;
        public float BeginBarOffset;
        public float EndBarOffset;
        public float FlashBarWidth;
        public int FlashBarRatio;
        public int FlashBarType;
        public int MaskRatio;
        public int ScanSpeedLevel;
        public int m_WhitePrintMode;
        public int m_OverlapWhiteNumber;
        public int m_OverlapOilNumber;
        public float m_WhiteRatio;
        public float m_OilRatio;
        public int m_OnlySelfAddWhite;
        public int m_AddWhiteMode;
        public int m_AutoAddWhite;
        public float m_AddWhiteEdge;
        public int m_AddWhiteChannel;
        public int m_AddOilChannel;
    }

    /// <summary>
    /// The board's head modules, as its SDK gives them in JSON.
    /// </summary>
    public class PrintProjectInfo
    {
        public int PrintHeadNumber { get; set; }
        public int OneHeadColorNumber { get; set; }
        public List<PrintHeadInfo> HeadInfo { get; set; }
    }

    public class PrintHeadInfo
    {
        public int Row { get; set; }
        public int Column { get; set; }
        public string[] Color { get; set; }
        public int[] ColorRGB { get; set; }
        public int[] Channel { get; set; }
    }
}
