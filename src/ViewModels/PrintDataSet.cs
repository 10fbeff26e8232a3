/*
 * Holds the print-settings values behind a settings page and keeps them in step with stored
 * configuration. Most properties follow one pattern: a private backing field is named in a
 * ConfigsKey attribute, the getter returns that field, and the setter passes the new value and the
 * property's own name to the inherited BaseTypeTrySetProfile instead of assigning the field. A
 * smaller group of properties sets its field directly and calls CallBack, and four Z-axis values
 * are also written to the INI store reached through GlobalStatus. LoadConfigs runs the base load,
 * fetches the self-clean action names from the SDK, and reads the Z-axis values back from the INI
 * store. GlobalStatus is filled by MEF through its Import attribute, so composition must finish
 * before LoadConfigs or any Z-axis setter runs.
 */
using Inner_Common;
using ObriRa.Common;
using ObriRa.Core;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;

namespace ObriRa.SettingPage.ViewModels
{
    /// <summary>
    /// Each ConfigsKey attribute here names the private field that backs the property, while the
    /// string given to BaseTypeTrySetProfile is the public property name. For example,
    /// G_BeginFlashBar is keyed "BeginFlashBar" but sets through "G_BeginFlashBar". New settings
    /// should keep this pairing.
    /// </summary>
    public class PrintDataSet : ConfigHelper
    {
        /// <summary>
        /// This is injected by MEF and stays null until composition. LoadConfigs and the
        /// XAxisTestPos, YAxisTestPos, ZAxisTestPos and ZAxisMoveDistance setters dereference it.
        /// </summary>
        [Import(typeof(IGlobalStatus))]
        public IGlobalStatus GlobalStatus { get; set; }
        /// <summary>
        /// This is the backing field of G_DefaultMaskMode, matched through the "YuHuaMode" key. Its
        /// name differs from the property's, so search by the key when tracing it.
        /// </summary>
        private int YuHuaMode;
        //默认渐变蒙板值
        private int DefaultMaskRatio = -1;
        //渐变蒙版列表
        public ObservableCollection<float> WhiteRadioList { get; set; } = new ObservableCollection<float>(new []{25f, 50f, 75f, 100f });
        //自清洁Action列表
        public ObservableCollection<string> CleanActionNameList { get; set; } = new ObservableCollection<string>();
        //墨盒列表
        public ObservableCollection<HeadSelectedInfo> HeadSelectedInfoList { get; set; } = new ObservableCollection<HeadSelectedInfo>();
        //渐变蒙版
        private ObservableCollection<float> m_GradientMask = new ObservableCollection<float>(new float[5]);

        /// <summary>
        /// The setter never writes YuHuaMode itself. The getter only reflects a new value once the
        /// field named in the key has been updated.
        /// </summary>
        [ConfigsKey("YuHuaMode")]
        public int G_DefaultMaskMode
        {
            set
            {
                BaseTypeTrySetProfile<int>(value, "G_DefaultMaskMode");
            }
            get
            {
                return YuHuaMode;
            }
        }
        /// <summary>
        /// The backing field starts at -1, so until a stored value is loaded the getter returns -1
        /// rather than one of the WhiteRadioList entries (25, 50, 75 or 100).
        /// </summary>
        [ConfigsKey("DefaultMaskRatio")]
        public int G_DefaultMaskRatio
        {
            set
            {
                BaseTypeTrySetProfile<int>(value, "G_DefaultMaskRatio");
            }
            get
            {
                return DefaultMaskRatio;
            }
        }
        /// <summary>
        /// The backing collection starts as five zeros. The setter passes the whole collection
        /// through BaseTypeTrySetProfile, so a caller that changes single items on the instance
        /// returned by the getter does not go through the setter.
        /// </summary>
        [ConfigsKey("m_GradientMask")]
        public ObservableCollection <float> GradientMask
        {
            set
            {
                BaseTypeTrySetProfile<ObservableCollection<float>>(value, "GradientMask");
            }
            get
            {
                return m_GradientMask;
            }
        }
        //彩条刷
        //开始彩条刷
        private int BeginFlashBar = 0;
        /// <summary>
        /// This flag and G_EndFlashBar are also read and written as a pair through
        /// ColorBarPosition.
        /// </summary>
        [ConfigsKey("BeginFlashBar")]
        public int G_BeginFlashBar
        {
            set
            {
                BaseTypeTrySetProfile<int>(value, "G_BeginFlashBar");
            }
            get
            {
                return BeginFlashBar;
            }
        }
        //结束彩条刷
        private int EndFlashBar = 0;
        [ConfigsKey("EndFlashBar")]
        public int G_EndFlashBar
        {
            set
            {
                BaseTypeTrySetProfile<int>(value, "G_EndFlashBar");
            }
            get
            {
                return EndFlashBar;
            }
        }

        /// <summary>
        /// Packs the two flash-bar flags into one number: bit 1 is the begin flag and bit 0 is the
        /// end flag. Possible values are 0 (neither), 1 (end only), 2 (begin only) and 3 (both).
        /// </summary>
        public int ColorBarPosition
        {
            set 
            {
                // Only bits 1 and 0 are examined, so 6 (binary 110) sets begin to 1 and end to 0,
                // and the property then reads back as 2.
                G_BeginFlashBar = ((value & 2) > 0) ? 1 : 0;
                G_EndFlashBar = ((value & 1) > 0) ? 1 : 0;
                // G_BeginFlashBar and G_EndFlashBar raise their own names through
                // BaseTypeTrySetProfile, so the combined name is raised separately here.
                CallBack("ColorBarPosition");
            }
            get {
                // With begin 1 and end 0 this gives (1 << 1) + 0 = 2. The sum reconstructs the
                // packed value only while both flags hold 0 or 1.
                return (G_BeginFlashBar << 1) + G_EndFlashBar;
            }
        }

        private int FlashBarType = 0;
        [ConfigsKey("FlashBarType")]
        public int G_FlashBarType
        {
            set
            {
                BaseTypeTrySetProfile<int>(value, "G_FlashBarType");
            }
            get
            {
                return FlashBarType;
            }
        }
        private float FlashBarWidth = 0;
        [ConfigsKey("FlashBarWidth")]
        public float G_FlashBarWidth
        {
            set
            {
                BaseTypeTrySetProfile<float>(value, "G_FlashBarWidth");
            }
            get
            {
                return FlashBarWidth;
            }
        }
        private float BeginFlashBarOffset;
        [ConfigsKey("BeginFlashBarOffset")]
        public float G_BeginFlashBarOffset
        {
            set
            {
                BaseTypeTrySetProfile<float>(value, "G_BeginFlashBarOffset");
            }
            get
            {
                return BeginFlashBarOffset;
            }
        }
        private float EndFlashBarOffset;
        [ConfigsKey("EndFlashBarOffset")]
        public float G_EndFlashBarOffset
        {
            set
            {
                BaseTypeTrySetProfile<float>(value, "G_EndFlashBarOffset");
            }
            get
            {
                return EndFlashBarOffset;
            }
        }


        /// <summary>
        /// This defaults to 50 before any stored value is loaded, while the other flash-bar fields
        /// start at 0.
        /// </summary>
        private int FlashBarRatio = 50;
        [ConfigsKey("FlashBarRatio")]
        public int G_FlashBarRatio
        {
            set
            {
                BaseTypeTrySetProfile<int>(value, "G_FlashBarRatio");
            }
            get
            {
                return FlashBarRatio;
            }
        }
        //CDK密码
        private string CDKPassWord = "";
        /// <summary>
        /// This property and the ones down to G_InkingHead4 have no ConfigsKey. They set their
        /// fields directly and call CallBack, so they are held only in memory on this object.
        /// </summary>
        public string G_CDKPassWord
        {
            set
            {
                CDKPassWord = value;
                CallBack("G_CDKPassWord");
            }
            get
            {
                return CDKPassWord;
            }
        }
        //高级按钮密码
        private string AdvancePassWord = "";
        public string G_AdvancePassWord
        {
            set
            {
                AdvancePassWord = value;
                CallBack("G_AdvancePassWord");
            }
            get
            {
                return AdvancePassWord;
            }
        }
        //是否打印1#洗头
        private bool InkingHead1;
        public bool G_InkingHead1
        {
            set
            {
                InkingHead1 = value;
                CallBack("G_InkingHead1");
            }
            get
            {
                return InkingHead1;
            }
        }
        //洗头位置2#
        private bool InkingHead2;
        public bool G_InkingHead2
        {
            set
            {
                InkingHead2 = value;
                CallBack("G_InkingHead2");
            }
            get
            {
                return InkingHead2;
            }
        }
        //洗头位置3#
        private bool InkingHead3;
        public bool G_InkingHead3
        {
            set
            {
                InkingHead3 = value;
                CallBack("G_InkingHead3");
            }
            get
            {
                return InkingHead3;
            }
        }
        //洗头位置4#
        private bool InkingHead4;
        public bool G_InkingHead4
        {
            set
            {
                InkingHead4 = value;
                CallBack("G_InkingHead4");
            }
            get
            {
                return InkingHead4;
            }
        }

        
        /// <summary>
        /// The field holds the user-facing value times 1000. A stored 5000 reads back as 5, and a
        /// stored 5500 also reads back as 5 because integer division truncates.
        /// </summary>
        private int m_InkingTime;
        [ConfigsKey("m_InkingTime")]
        public int G_InkingTime
        {
            set{
                // The scaled product must fit in an int, so inputs must stay within ±2,147,483.
                BaseTypeTrySetProfile<int>(value * 1000, "G_InkingTime");
            }
            get{
                return m_InkingTime / 1000;
            }
        }
        /// <summary>
        /// This uses the same ×1000 scaling as G_InkingTime. Setting 3 passes 3000, and the getter
        /// divides by 1000 again.
        /// </summary>
        private int m_InkingShiftTime;
        [ConfigsKey("m_InkingShiftTime")]
        public int G_InkingShiftTime
        {
            set{
                BaseTypeTrySetProfile<int>(value*1000, "G_InkingShiftTime");
            }
            get{
                return m_InkingShiftTime/1000;
            }
        }

        private int m_FlashFrequency;
        [ConfigsKey("m_FlashFrequency")]
        public int G_FlashFrequency
        {
            set{
                BaseTypeTrySetProfile<int>(value, "G_FlashFrequency");
            }
            get{
                return m_FlashFrequency;
            }
        }
        private int m_FlashKeepTime;
        [ConfigsKey("m_FlashKeepTime")]
        public int G_FlashKeepTime
        {
            set{
                BaseTypeTrySetProfile<int>(value, "G_FlashKeepTime");
            }
            get{
                return m_FlashKeepTime;
            }
        }
        private int m_FlashShiftTime;
        [ConfigsKey("m_FlashShiftTime")]
        public int G_FlashShiftTime
        {
            set{
                BaseTypeTrySetProfile<int>(value, "G_FlashShiftTime");
            }
            get{
                return m_FlashShiftTime;
            }
        }
        private int m_FlashTimes;
        [ConfigsKey("m_FlashTimes")]
        public int G_FlashTimes
        {
            set{
                BaseTypeTrySetProfile<int>(value, "G_FlashTimes");
            }
            get{
                return m_FlashTimes;
            }
        }

        private int m_DispersedEclosion;
        [ConfigsKey("m_DispersedEclosion")]
        public int G_DispersedEclosion
        {
            set{
                BaseTypeTrySetProfile<int>(value, "G_DispersedEclosion");
            }
            get{
                return m_DispersedEclosion;
            }
        }

        private int m_ForcedDispersalEclosion;
        public int G_ForcedDispersalEclosion
        {
            set{
                
            }
            get{
                return m_ForcedDispersalEclosion;
            }
        }

        private int m_BeforePrintYMove;
        [ConfigsKey("m_BeforePrintYMove")]
        public int BeforePrintYMove
        {
            set{
                BaseTypeTrySetProfile<int>(value, "BeforePrintYMove");
            }
            get{
                return m_BeforePrintYMove;
            }
        }
        //印前摆动距离
        private float m_BeforePrintYMoveLength;
        [ConfigsKey("m_BeforePrintYMoveLength")]
        public float BeforePrintYMoveLength
        {
            set{
                BaseTypeTrySetProfile<float>(value, "BeforePrintYMoveLength");
            }
            get{
                return m_BeforePrintYMoveLength;
            }
        }
        //印前摆动距离,背
        private float m_BeforePrintYMoveLength_Back;
        [ConfigsKey("m_BeforePrintYMoveLength_Back")]
        public float BeforePrintYMoveLength_Back
        {
            set{
                BaseTypeTrySetProfile<float>(value, "BeforePrintYMoveLength_Back");
            }
            get{
                return m_BeforePrintYMoveLength_Back;
            }
        }
        //打印模式
        private int m_PrintMode;
        [ConfigsKey("m_PrintMode")]
        public int PrintMode
        {
            set{
                BaseTypeTrySetProfile<int>(value, "PrintMode");
            }
            get{
                return m_PrintMode;
            }
        }

        //叠白值
        private int m_OverlapWhiteNumber;
        [ConfigsKey("m_OverlapWhiteNumber")]
        public int OverlapWhiteNumber
        {
            set{
                BaseTypeTrySetProfile<int>(value, "OverlapWhiteNumber");
            }
            get{
                return m_OverlapWhiteNumber;
            }
        }

        //叠油值
        private int m_OverlapOilNumber;
        [ConfigsKey("m_OverlapOilNumber")]
        public int OverlapOilNumber
        {
            set{
                BaseTypeTrySetProfile<int>(value, "OverlapOilNumber");
            }
            get{
                return m_OverlapOilNumber;
            }
        }

        //白加边
        private float m_AddWhiteEdge;
        [ConfigsKey("m_AddWhiteEdge")]
        public float AddWhiteEdge
        {
            set{
                BaseTypeTrySetProfile<float>(value, "AddWhiteEdge");
            }
            get{
                return m_AddWhiteEdge;
            }
        }

        //是否叠白版面自动加白
        private int m_OnlySelfAddWhite;
        [ConfigsKey("m_OnlySelfAddWhite")]
        public int OnlySelfAddWhite
        {
            set{
                BaseTypeTrySetProfile<int>(value, "OnlySelfAddWhite");
            }
            get{
                return m_OnlySelfAddWhite;
            }
        }

        //加白模式
        private int m_AddWhiteMode;
        [ConfigsKey("m_AddWhiteMode")]
        public int AddWhiteMode
        {
            set{
                BaseTypeTrySetProfile<int>(value, "AddWhiteMode");
            }
            get{
                return m_AddWhiteMode;
            }
        }

        //是否自动加白
        private int m_AutoAddWhite;
        [ConfigsKey("m_AutoAddWhite")]
        public int AutoAddWhite
        {
            set{
                BaseTypeTrySetProfile<int>(value, "AutoAddWhite");
            }
            get{
                return m_AutoAddWhite;
            }
        }

        //加白通道
        private int m_AddWhiteChannel;
        [ConfigsKey("m_AddWhiteChannel")]
        public int AddWhiteChannel
        {
            set{
                BaseTypeTrySetProfile<int>(value, "AddWhiteChannel");
            }
            get{
                return m_AddWhiteChannel;
            }
        }

        //加油通道
        private int m_AddOilChannel;
        [ConfigsKey("m_AddOilChannel")]
        public int AddOilChannel
        {
            set{
                BaseTypeTrySetProfile<int>(value, "AddOilChannel");
            }
            get{
                return m_AddOilChannel;
            }
        }

        /// <summary>
        /// IsFillInking is not keyed or persisted here. Its setter writes the field and calls
        /// CallBack directly.
        /// </summary>
        private bool m_IsFillInking;
        public bool IsFillInking
        {
            set
            {
                m_IsFillInking = value;
                CallBack("IsFillInking");
            }
            get
            {
                return m_IsFillInking;
            }
        }

        //墨水占比
        private float m_WhiteRatio = 10;
        /// <summary>
        /// Both ink ratios default to 10 until the stored values are loaded.
        /// </summary>
        [ConfigsKey("m_WhiteRatio")]
        public float WhiteRatio
        {
            set
            {
                BaseTypeTrySetProfile<float>(value, "WhiteRatio");
            }
            get
            {
                return m_WhiteRatio;
            }
        }
        private float m_OilRatio = 10;
        [ConfigsKey("m_OilRatio")]
        public float OilRatio
        {
            set
            {
                BaseTypeTrySetProfile<float>(value, "OilRatio");
            }
            get
            {
                return m_OilRatio;
            }
        }
        /// <summary>
        /// The backing collection starts as eight zeros and the property has no setter. It can only
        /// be changed item by item on the returned instance, or through the field named in its key.
        /// </summary>
        private ObservableCollection<int> m_ChannelColor = new ObservableCollection<int>(new int[8]);
        [ConfigsKey("m_ChannelColor")]
        public ObservableCollection<int> ChannelColor
        {
            get
            {
                return m_ChannelColor;
            }
        }
        /// <summary>
        /// The result of the base load is kept and returned unchanged. The SDK lookup and the INI
        /// reads below do not affect the return value.
        /// </summary>
        public override bool LoadConfigs()
        {
            var ret = base.LoadConfigs();
            // The SDK writes its JSON name lists into these buffers, each allocated at 1024
            // characters.
            var actionNames = new StringBuilder(1024);
            var englishTexts = new StringBuilder(1024);
            var chineseTexts = new StringBuilder(1024);

            // If the SDK call returns false, CleanActionNameList keeps whatever collection it held
            // before, which is empty on a fresh instance.
            if (serviceController.SDKService.GetAutoCleanActionNameAndText_SDK(actionNames, englishTexts, chineseTexts))
            {
                // Only the list for the current language is deserialized. Any language other than
                // Chinese falls back to the English texts.
                if(LanguageService.GetCurLanguageType() == LanguageEnum.Chinese)
                {
                    // Deserializing replaces the collection instance instead of filling the
                    // existing one. Anything bound to the old instance only learns of the change
                    // through the CallBack that follows.
                    CleanActionNameList = JsonConvert.DeserializeObject<ObservableCollection<string>>(chineseTexts.ToString());
                }
                else
                {
                    CleanActionNameList = JsonConvert.DeserializeObject<ObservableCollection<string>>(englishTexts.ToString());
                }
            }
            // This runs whether or not the SDK call succeeded.
            CallBack("CleanActionNameList");
            // ColorBarPosition has no stored value of its own. It is derived from the flash-bar
            // flags, so it is raised here so that readers recompute it from the freshly loaded
            // flags.
            CallBack("ColorBarPosition");

            // All four values come from the "ZAxis" section with an empty default. They are parsed
            // into the backing fields directly; assigning the public properties would write each
            // value straight back to the INI store.
            string sTestX = GlobalStatus.ConfigParam_Ini.GetString("ZAxis", "XAxisTestPos", "");
            string sTestY = GlobalStatus.ConfigParam_Ini.GetString("ZAxis", "YAxisTestPos", "");
            string sTestZ = GlobalStatus.ConfigParam_Ini.GetString("ZAxis", "ZAxisTestPos", "");
            string sMoveDistance = GlobalStatus.ConfigParam_Ini.GetString("ZAxis", "ZAxisMoveDistance", "");
            // double.TryParse leaves 0 in the field when the text is empty or unparsable, so a
            // missing key reads as 0. Both parsing and the setters' ToString use the current
            // culture.
            double.TryParse(sMoveDistance, out zAxisMoveDistance);
            double.TryParse(sTestX, out xAxisTestPos);
            double.TryParse(sTestY, out yAxisTestPos);
            double.TryParse(sTestZ, out zAxisTestPos);
            CallBack("XAxisTestPos");
            CallBack("YAxisTestPos");
            CallBack("ZAxisTestPos");
            CallBack("ZAxisMoveDistance");
            return ret;
        }
        /// <summary>
        /// Builds a bit mask from HeadSelectedInfoList, where the item at index i sets bit i. With
        /// items 0 and 2 selected the result is 1 | 4 = 5, and an empty list gives 0.
        /// </summary>
        public byte GetCheckedInk
        {
            get
            {
                int nRet = 0;
                for (int i = 0; i < HeadSelectedInfoList.Count(); i++)
                {
                    if (HeadSelectedInfoList[i].IsSelected)
                        nRet |= (1 << i);
                }
                // The cast keeps only the low eight bits, so selections at index 8 or higher are
                // dropped from the result.
                return (byte)nRet;
            }
        }
        /// <summary>
        /// The clean-in-print settings and InsertDotMode use the same keyed pattern as the fields
        /// above.
        /// </summary>
        private int m_CleanInPrintEnable;
        [ConfigsKey("m_CleanInPrintEnable")]
        public int CleanInPrintEnable
        {
            set
            {
                BaseTypeTrySetProfile<int>(value, "CleanInPrintEnable");
            }
            get
            {
                return m_CleanInPrintEnable;
            }
        }
        private int m_CleanInPrintMode;
        [ConfigsKey("m_CleanInPrintMode")]
        public int CleanInPrintMode
        {
            set
            {
                BaseTypeTrySetProfile<int>(value, "CleanInPrintMode");
            }
            get
            {
                return m_CleanInPrintMode;
            }
        }
        private int m_CleanInPrintTime;
        [ConfigsKey("m_CleanInPrintTime")]
        public int CleanInPrintTime
        {
            set
            {
                BaseTypeTrySetProfile<int>(value, "CleanInPrintTime");
            }
            get
            {
                return m_CleanInPrintTime;
            }
        }
        private int m_CleanInPrintPass;
        [ConfigsKey("m_CleanInPrintPass")]
        public int CleanInPrintPass
        {
            set
            {
                BaseTypeTrySetProfile<int>(value, "CleanInPrintPass");
            }
            get
            {
                return m_CleanInPrintPass;
            }
        }
        private int m_InsertDotMode;
        [ConfigsKey("m_InsertDotMode")]
        public int InsertDotMode
        {
            set
            {
                BaseTypeTrySetProfile<int>(value, "InsertDotMode");
            }
            get
            {
                return m_InsertDotMode;
            }
        }

        private double zAxisMoveDistance;

        /// <summary>
        /// The Z-axis setters differ from the keyed properties: each stores the field, writes
        /// value.ToString() to the "ZAxis" INI section, then calls CallBack. LoadConfigs reads the
        /// same keys back.
        /// </summary>
        public double ZAxisMoveDistance
        {
            get { return zAxisMoveDistance; }
            set 
            {
                zAxisMoveDistance = value;
                GlobalStatus.ConfigParam_Ini.SetString("ZAxis", "ZAxisMoveDistance", value.ToString()); 
                CallBack("ZAxisMoveDistance"); 
            }
        }

        private int measureHeightMode;

        /// <summary>
        /// Unlike the Z-axis values around it, this is neither keyed nor written to the INI store.
        /// It holds its value only in memory.
        /// </summary>
        public int MeasureHeightMode
        {
            get { return measureHeightMode; }
            set
            {
                measureHeightMode = value;
                CallBack("MeasureHeightMode");
            }
        }

        private double xAxisTestPos;

        /// <summary>
        /// The key written here, "XAxisTestPos", is the one LoadConfigs reads into xAxisTestPos, so
        /// a value set here is restored by the next load.
        /// </summary>
        public double XAxisTestPos
        {
            get { return xAxisTestPos; }
            set 
            {
                xAxisTestPos = value;
                GlobalStatus.ConfigParam_Ini.SetString("ZAxis", "XAxisTestPos", value.ToString());
                CallBack("XAxisTestPos"); 
            }
        }

        private double yAxisTestPos;

        public double YAxisTestPos
        {
            get { return yAxisTestPos; }
            set
            {
                yAxisTestPos = value;
                GlobalStatus.ConfigParam_Ini.SetString("ZAxis", "YAxisTestPos", value.ToString());
                CallBack("YAxisTestPos");
            }
        }

        private double zAxisTestPos;

        public double ZAxisTestPos
        {
            get { return zAxisTestPos; }
            set 
            {
                zAxisTestPos = value;
                GlobalStatus.ConfigParam_Ini.SetString("ZAxis", "ZAxisTestPos", value.ToString());
                CallBack("ZAxisTestPos"); 
            }
        }

        /// <summary>
        /// The backing field and key say XPos while the property says XShift. Keep the key as
        /// "m_MeasureHeightXPos" so it still matches the field.
        /// </summary>
        private float m_MeasureHeightXPos;
        [ConfigsKey("m_MeasureHeightXPos")]
        public float MeasureHeightXShift
        {
            set
            {
                BaseTypeTrySetProfile<float>(value, "MeasureHeightXShift");
            }
            get
            {
                return m_MeasureHeightXPos;
            }
        }

        /// <summary>
        /// Follows the same naming split as MeasureHeightXShift: the key "m_MeasureHeightYPos" must
        /// keep matching the field behind MeasureHeightYShift.
        /// </summary>
        private float m_MeasureHeightYPos;
        [ConfigsKey("m_MeasureHeightYPos")]
        public float MeasureHeightYShift
        {
            set
            {
                BaseTypeTrySetProfile<float>(value, "MeasureHeightYShift");
            }
            get
            {
                return m_MeasureHeightYPos;
            }
        }

        private float m_MeasureHeightZShift;
        [ConfigsKey("m_MeasureHeightZShift")]
        public float MeasureHeightZShift
        {
            set
            {
                BaseTypeTrySetProfile<float>(value, "MeasureHeightZShift");
            }
            get
            {
                return m_MeasureHeightZShift;
            }
        }

        /// <summary>
        /// Although the name reads like a flag, this is an int that follows the keyed pattern.
        /// </summary>
        private int m_IsBackOrigin_Z;
        [ConfigsKey("m_IsBackOrigin_Z")]
        public int IsBackOrigin_Z
        {
            set
            {
                BaseTypeTrySetProfile<int>(value, "IsBackOrigin_Z");
            }
            get 
            {
                return m_IsBackOrigin_Z;
            }
        }
    }
    /// <summary>
    /// A single entry of HeadSelectedInfoList. Its position in the list, not its Name, decides
    /// which bit GetCheckedInk sets when IsSelected is true.
    /// </summary>
    public class HeadSelectedInfo : NotifyHelper
    {
        public string Name
        {
            get { return _Name; }
            set
            {
                // The value is stored before CallBack runs, so anything that reacts to the name
                // sees the new value.
                _Name = value;
                CallBack("Name");
            }
        }
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                // Changing this does not raise GetCheckedInk on the owning PrintDataSet. Readers
                // of the mask have to re-read it themselves.
                _IsSelected = value;
                CallBack("IsSelected");
            }
        }
        private string _Name = "";
        private bool _IsSelected;
    }
}
