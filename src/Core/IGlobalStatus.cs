/*
 * Declares the print state the pages share: print location, direction, mask ratio and speed level,
 * a settings INI file, and flags for connection, Z motion, Z height set and ink filling.
 */
using Inner_Common;

namespace ObriRa.Core
{
    /// <summary>
    /// The program-wide print state shared by all pages.
    /// </summary>
    public interface IGlobalStatus
    {
        IniFile ConfigParam_Ini { get; }
        float G_PrintLocation_X { get; set; }
        float G_PrintLocation_Y { get; set; }
        float G_PrintLocation_Z { get; set; }
        int G_PrintDirction { get; set; }
        int G_DefaultMaskRatio { get; set; }
        int PrintSpeedSelect { get; set; }
        bool IsConnect { get; set; }
        bool IsZAxisMoving { get; set; }
        bool IsZAxisSetHeight { get; set; }
        bool IsInjectInk { get; set; }
    }
}
