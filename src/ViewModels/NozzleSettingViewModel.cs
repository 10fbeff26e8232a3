/*
 * Edits the color, dot type and ink ratio of one nozzle's channels in a dialog. The values are
 * written into static arrays that hold every nozzle's channels, and the arrays are sent as JSON to
 * the SDK profile. CurrNozzleChannelList is the working copy bound to the dialog, and
 * NozzleChannelList is the last saved copy. Save copies the working list to the saved list through
 * a JSON round trip, and cancel copies it back, so the two never share model objects. The static
 * arrays, dictionaries and checkbox list are shared by every instance.
 */
using Inner_Common;
using ObriRa.Common;
using ObriRa.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;

namespace ObriRa.SettingPage.ViewModels
{
    public class NozzleSettingViewModel : ConfigHelper
    {
        #region 对应的SDK参数
        /// <summary>
        /// Each array has one entry per channel across all nozzles, laid out nozzle by nozzle as
        /// computed in the save command, and must be assigned before a save.
        /// </summary>
        static int[] m_ChannelColor = null;
        static int[] m_PrintDotSelect = null;
        static int[] m_PrintInkRatio = null;
        #endregion

        /// <summary>
        /// 当前的喷嘴通道列表
        /// </summary>
        public ObservableCollection<NozzleChannelModel> CurrNozzleChannelList { get; set; } = new ObservableCollection<NozzleChannelModel>();

        /// <summary>
        /// 全部的通道列表
        /// </summary>
        ObservableCollection<NozzleChannelModel> nozzleChannelList = new ObservableCollection<NozzleChannelModel>();

        /// <summary>
        /// 全部的通道字典，Key值为色墨通道编号
        /// </summary>
        public static Dictionary<string, string> AllColorDic { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// 全部的通道字典，Key值为色墨通道Index
        /// </summary>
        public static Dictionary<int, string> AllChannelDic { get; set; } = new Dictionary<int, string>();

        [Import(typeof(ISDK))]
        public ISDK SDKService { get; set; }

        [Import(typeof(IGlobalDelegate))]
        public IGlobalDelegate GlobalDelegateService { get; set; }

        /// <summary>
        /// Each command receives its command parameter as obj. Save and cancel expect the dialog
        /// Window, and the color command expects the changed channel model.
        /// </summary>
        public NozzleSettingViewModel()
        {
            Command_CancelSetting = new DelegateCommand(Command_CancelSettingExecute, null);
            Command_SaveSetting = new DelegateCommand(Command_SaveSettingExecute, null);
            Command_SelectedColorChanged = new DelegateCommand(Command_SelectedColorChangedExecute, null);
        }

        public ObservableCollection<NozzleChannelModel> NozzleChannelList
        {
            get { return nozzleChannelList; }
            set { nozzleChannelList = value;
                CallBack("NozzleChannelList");
            }
        }

        string headLabel;
        public string HeadLabel
        {
            get { return headLabel; }
            set { headLabel = value;
                CallBack("HeadLabel");
            }
        }
        double left;
        public double Left
        {
            get { return left; }
            set
            {
                left = value;
                CallBack("Left");
            }
        }
        double top;
        public double Top
        {
            get { return top; }
            set
            {
                top = value;
                CallBack("Top");
            }
        }
        /// <summary>
        /// 色墨行 存放当前每一行的色墨名称
        /// </summary>
        public static int[] ChannelColor
        {
            get { return m_ChannelColor; }
            set { m_ChannelColor = value; }
        }

        /// <summary>
        /// 插点模式
        /// </summary>
        public static int[] PrintDotSelect // 插点模式
        {
            get { return m_PrintDotSelect; }
            set { m_PrintDotSelect = value; }
        }

        /// <summary>
        /// 每个通道的墨量值
        /// </summary>
        public static int[] PrintInkRatio // 墨量设置
        {
            get { return m_PrintInkRatio; }
            set { m_PrintInkRatio = value; }
        }

        int m_InsertDotMode;
        public int InsertDotMode // 插点模式
        {
            get { return m_InsertDotMode; }
            set
            {
                m_InsertDotMode = value;

                // Mode 0 checks both nozzles, 3 only nozzle 0, 4 only nozzle 1; an unchecked nozzle
                // is cleared in the shared list too. The backing field is set directly so no
                // profile write happens here.
                if (value == 0)
                {
                    isChecked = true;
                    ChkValueList[0] = true;
                    ChkValueList[1] = true;
                }
                else if (nozzleIndex == 0 && value == 3)
                {
                    isChecked = true;
                    ChkValueList[0] = true;
                }
                else if (nozzleIndex == 1 && value == 4)
                {
                    isChecked = true;
                    ChkValueList[1] = true;
                }
                else
                {
                    isChecked = false;
                    // The bounds check keeps a nozzle index beyond the two-entry list from
                    // throwing here; the other branches index the list directly.
                    if (nozzleIndex < ChkValueList.Count)
                    {
                        ChkValueList[nozzleIndex] = false;
                    }
                }
            }
        }

        public bool isChecked;
        /// <summary>
        /// Requires nozzleIndex to be 0 or 1. With both boxes checked the profile gets mode 0, with
        /// only the first mode 3, and with only the second mode 4. Unchecking the last checked box
        /// is refused: the else branch restores it, no profile write happens, and the notification
        /// reports it as still checked. Example: from both checked, unchecking nozzle 1 leaves
        /// [true,false] and writes 3; then unchecking nozzle 0 gives [false,false], which is put
        /// back to [true,false].
        /// </summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                ChkValueList[nozzleIndex] = value;

                if (ChkValueList.All(r => r == true))
                {
                    //任意模式
                    SDKService.SetProfile_SDK("m_InsertDotMode", "0");
                }
                else if (ChkValueList[0])
                {
                    //左喷嘴
                    SDKService.SetProfile_SDK("m_InsertDotMode", "3");
                }
                else if (ChkValueList[1])
                {
                    //右喷嘴
                    SDKService.SetProfile_SDK("m_InsertDotMode", "4");
                }
                else
                {
                    isChecked = true;
                    ChkValueList[nozzleIndex] = true;
                }
                CallBack("IsChecked");
            }
        }


        /// <summary>
        /// Static, so both nozzles' view models see each other's checkbox state; entry i belongs to
        /// nozzle index i.
        /// </summary>
        static List<bool> chkValueList = new List<bool>() { false, false };
        /// <summary>
        /// 一个列表 供勾选任意插点使用
        /// </summary>
        public static List<bool> ChkValueList
        {
            get { return chkValueList; }
            set { chkValueList = value; }
        }

        int nozzleIndex;
        public int NozzleIndex
        {
            get { return nozzleIndex; }
            set
            {
                nozzleIndex = value;
                CallBack("NozzleIndex");
            }
        }

        string nozzleName;
        public string NozzleName
        {
            get { return nozzleName; }
            set
            {
                nozzleName = value;
                CallBack("NozzleName");
            }
        }

        /// <summary>
        /// 取消通道设置
        /// </summary>
        public DelegateCommand Command_CancelSetting { get; private set; }

        /// <summary>
        /// 保存通道设置
        /// </summary>
        public DelegateCommand Command_SaveSetting { get; private set; }

        /// <summary>
        /// 色墨下拉框选择项发生变化
        /// </summary>
        public DelegateCommand Command_SelectedColorChanged { get; private set; }

        /// <summary>
        /// 保存通道设置
        /// </summary>
        /// <param name="obj"></param>
        private void Command_SaveSettingExecute(object obj)
        {
            // Each channel goes into its own nozzle's block of the arrays. Example: with 4
            // channels and nozzleIndex 1, ChannelNo 6 gives 1*4 + 5%4 = 5, and ChannelNo 2 also
            // gives 4 + 1 = 5, so local and running channel numbers land in the same slot.
            int channelCount = CurrNozzleChannelList.Count;
            foreach (var channel in CurrNozzleChannelList)
            {
                int index = nozzleIndex * channelCount + (channel.ChannelNo - 1) % channelCount;
                // Reverse lookup from color name to id: an unknown name yields 0, and a name
                // listed under several ids yields the first key found.
                int colorId = AllChannelDic.Where(r => r.Value == channel.Color).Select(r => r.Key).FirstOrDefault();
                // A null array or out-of-range index is logged for that channel and the loop moves
                // on, so the arrays are still sent with whatever was filled.
                try
                {
                    ChannelColor[index] = colorId;
                    PrintDotSelect[index] = channel.CurrDotType;
                    PrintInkRatio[index] = channel.CurrInkRatio;

                }
                catch (Exception ex)
                {
                    LogHelper.Instance.WriteErrorLog("Error", ex);
                }
            }

            // The && chain stops at the first failed write and skips the rest. Only when all three
            // succeed is the saved list replaced and the new colors broadcast; the window closes
            // either way.
            if (SDKService.SetProfile_SDK("m_ChannelColor", JsonConvert.SerializeObject(ChannelColor)) &&
                SDKService.SetProfile_SDK("m_PrintDotSelect", JsonConvert.SerializeObject(PrintDotSelect)) &&
                SDKService.SetProfile_SDK("m_ChannelInkRatio", JsonConvert.SerializeObject(PrintInkRatio)))
            {
                // A deep copy, so further edits to the working list do not alter the saved list.
                NozzleChannelList = this.Clone(CurrNozzleChannelList);
                GlobalDelegateService.UpgradeChannelColorFunc(ChannelColor);
            }
            else
            {
                LogHelper.Instance.WriteErrorLog("Warning", new Exception("参数保存失败！"));
            }

            (obj as Window).Close();
        }

        /// <summary>
        /// 取消通道设置
        /// </summary>
        private void Command_CancelSettingExecute(object obj)
        {
            //恢复ViewModel数据
            CurrNozzleChannelList = this.Clone(NozzleChannelList);
            (obj as Window).Close();
        }

        /// <summary>
        /// 选项色墨下拉框发生变化
        /// </summary>
        /// <param name="obj"></param>
        private void Command_SelectedColorChangedExecute(object obj)
        {
            // Expects obj to be a NozzleChannelModel with a non-null Color, since that name is
            // used as the dictionary key below.
            if (obj == null)
            {
                LogHelper.Instance.WriteErrorLog("Warning", new Exception("绑定的数据源为空！"));
                return;
            }
            var channel = obj as NozzleChannelModel;
            string currColor = string.Empty;
            // AllColorDic maps a color name to its color value string, which becomes the channel's
            // ColorRGB so the bound swatch updates.
            if (AllColorDic.TryGetValue(channel.Color, out currColor))
            {
                channel.ColorRGB = currColor;
            }
            else
            {
                LogHelper.Instance.WriteErrorLog("Warning", new Exception("字典中不存在对应的元素！"));
            }
        }

        /// <summary>
        /// Deep-copies by serializing to JSON and reading it back, so only members that Json.NET
        /// serializes survive. A null source comes back as null, and copied models raise
        /// notifications as their setters run.
        /// </summary>
        public T Clone<T>(T source)
        {
            var serializeStr = JsonConvert.SerializeObject(source);
            return JsonConvert.DeserializeObject<T>(serializeStr);
        }
    }
}
