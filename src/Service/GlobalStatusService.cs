/*
 * Each profile-backed property reads its private field. Its setter goes through
 * BaseTypeTrySetProfile, which sends the value as JSON under the ConfigsKey name and, only if the
 * board accepts it, updates the field and raises PropertyChanged. LoadConfigs fills the same
 * fields from the board. BackingField finds each field by the key, so every field name must equal
 * its key.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using Inner_Common;
using ObriRa.Common;
using ObriRa.Core;

namespace ObriRa.Service
{
    /// <summary>
    /// The program-wide print state: the print location, direction, mask ratio and speed level are
    /// kept in the board's profile; the connection and Z/ink flags live in memory; the Z-axis test
    /// positions are kept in an INI file beside the program.
    /// </summary>
    [Export(typeof(IGlobalStatus))]
    public class GlobalStatusService : ConfigHelper, IGlobalStatus
    {
        /// <summary>
        /// Only the path is fixed here; the file is read or written only when IniFile is called.
        /// </summary>
        public IniFile ConfigParam_Ini { get; } = new IniFile(Path.Combine(AppContext.BaseDirectory, "Config.ini"));

        private float m_PrintLocation_X;
        [ConfigsKey("m_PrintLocation_X")]
        public float G_PrintLocation_X
        {
            // The string must equal the property's own name, since the base looks the property up
            // by it to find its key and field.
            set { BaseTypeTrySetProfile<float>(value, "G_PrintLocation_X"); }
            get { return m_PrintLocation_X; }
        }

        private float m_PrintLocation_Y;
        [ConfigsKey("m_PrintLocation_Y")]
        public float G_PrintLocation_Y
        {
            set { BaseTypeTrySetProfile<float>(value, "G_PrintLocation_Y"); }
            get { return m_PrintLocation_Y; }
        }

        private float m_PrintLocation_Z;
        [ConfigsKey("m_PrintLocation_Z")]
        public float G_PrintLocation_Z
        {
            set { BaseTypeTrySetProfile<float>(value, "G_PrintLocation_Z"); }
            get { return m_PrintLocation_Z; }
        }

        private int m_PrintDirction;
        [ConfigsKey("m_PrintDirction")]
        public int G_PrintDirction
        {
            set { BaseTypeTrySetProfile<int>(value, "G_PrintDirction"); }
            get { return m_PrintDirction; }
        }

        /// <summary>
        /// This field has no m_ prefix, but it matches its key, which is all the reflection lookup
        /// needs.
        /// </summary>
        private int DefaultMaskRatio;
        [ConfigsKey("DefaultMaskRatio")]
        public int G_DefaultMaskRatio
        {
            set { BaseTypeTrySetProfile<int>(value, "G_DefaultMaskRatio"); }
            get { return DefaultMaskRatio; }
        }

        private int m_PrintSpeedSelect;
        [ConfigsKey("m_PrintSpeedSelect")]
        public int PrintSpeedSelect
        {
            set { BaseTypeTrySetProfile<int>(value, "PrintSpeedSelect"); }
            get { return m_PrintSpeedSelect; }
        }

        /// <summary>
        /// These four are memory-only flags: they are not saved, and setting them raises no
        /// PropertyChanged.
        /// </summary>
        public bool IsConnect { get; set; }
        public bool IsZAxisMoving { get; set; }
        public bool IsZAxisSetHeight { get; set; }
        public bool IsInjectInk { get; set; }
    }
}
