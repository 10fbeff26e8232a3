/*
 * Backs the printer settings page. Its commands drive the Z axis, cyclic ink filling, the nozzle
 * dialog and the white/oil channel masks through the SDK service. It also fills PRINT_INFO structs
 * when the service asks for them. ContainerLoaded must run after the MEF imports are set. It
 * composes PrintDataSetVm, subscribes to the parameter and project events, and attaches the
 * service delegates. A parameter download republishes both events: LoadConfig reloads settings,
 * and LoadProject rebuilds NozzleList, NozzleSettingViewModel's static lookup tables and
 * WhiteOilChannels. Z moves record a signed distance in moveDistance_Z, which is added to
 * GlobalStatus.G_PrintLocation_Z when the move-finished event reports "-1".
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Text;
using System.Windows;
using Inner_Common;
using ObriRa.Common;
using ObriRa.Core;
using ObriRa.Service;
using ObriRa.SettingPage.Controls;


namespace ObriRa.SettingPage.ViewModels
{
    /// <summary>
    /// The Import properties are filled by composition after construction, so the constructor can
    /// only build commands. Every service call happens later, from commands and handlers.
    /// </summary>
    public class SettingPageViewModel : ConfigHelper
    {
        #region 属性
        [Import(typeof(ISDK))]
        public ISDK SDKService { get; set; }
        [Import]
        public CompositionContainer compositionContainer { get; set; }
        [Import]
        public IEventAggregator EventAggregator { get; set; }
        [Import]
        public IGlobalStatus GlobalStatus { get; set; }
        [Import(typeof(IGlobalDelegate))]
        public IGlobalDelegate GlobalDelegate { get; set; }
        [Import(typeof(ILanguage))]
        public ILanguage LanguageService { get; set; }
        [Import]
        public IServiceController ServiceController { get; set; }
        /// <summary>
        /// 喷头DataContext
        /// </summary>
        public ObservableCollection<NozzleSettingViewModel> NozzleList { get; set; } = new ObservableCollection<NozzleSettingViewModel>();

        /// <summary>
        /// 打印设置页面DataContext
        /// </summary>
        public PrintDataSet PrintDataSetVm { get; private set; } = new PrintDataSet();
        /// <summary>
        /// 命令
        /// </summary>
        public DelegateCommand Command_FillInk { get; private set; }
        public DelegateCommand Command_NozzleSetting { get; private set; }
        public DelegateCommand Command_SetWhiteOilChannel { get; private set; }
        public DelegateCommand Command_ZAxisMoveUp { get; private set; }
        public DelegateCommand Command_ZAxisMoveDown { get; private set; }
        public DelegateCommand Command_ZAxisSetHeight { get; private set; }
        public DelegateCommand Command_ZAxisStop { get; private set; }
        public DelegateCommand Command_ZAxisMeasureHeight { get; private set; }


        public int NozzleCheckValue
        {
            get { return m_NozzleCheckValue; }
            set
            {
                m_NozzleCheckValue = value;
                // Raises change notification through the base class's CallBack, using the property
                // name as the key.
                CallBack("NozzleCheckValue");
            }
        }

        /// <summary>
        /// Holds one entry per channel across all heads. Entry i stands for bit i of the white and
        /// oil masks: LoadProject decodes into it and SetWhiteOilChannel encodes from it.
        /// </summary>
        private ObservableCollection<WhiteOilChannelModel> whiteOilChannels = new ObservableCollection<WhiteOilChannelModel>();
        public ObservableCollection<WhiteOilChannelModel> WhiteOilChannels
        {
            get { return whiteOilChannels; }
            set
            {
                whiteOilChannels = value;
                CallBack("WhiteOilChannels");
            }
        }
        #endregion

        #region 构造函数
        public SettingPageViewModel()
        {
            Commandinit();
        }
        #endregion

        /// <summary>
        /// Each command wraps one private handler. Command_FillInk is a toggle that either starts
        /// or stops filling, depending on PrintDataSetVm.IsFillInking.
        /// </summary>
        public void Commandinit()
        {
            //喷头填墨画刷 
            Command_FillInk = new DelegateCommand(Command_FillInkExecuted);
            //打开喷头设置对话框
            Command_NozzleSetting = new DelegateCommand(Command_NozzleSettingExecute);
            Command_ZAxisMoveUp = new DelegateCommand(Command_ZAxisMoveUpExecute);
            Command_ZAxisMoveDown = new DelegateCommand(Command_ZAxisMoveDownExecute);
            Command_ZAxisSetHeight = new DelegateCommand(Command_ZAxisSetHeightExecute);
            Command_ZAxisStop = new DelegateCommand(Command_ZAxisStopExecute);
            Command_ZAxisMeasureHeight = new DelegateCommand(Command_ZAxisMeasureHeightExecute);
            //运行白油通道
            Command_SetWhiteOilChannel = new DelegateCommand(Command_SetWhiteOilChannelExecute);
        }
        #region 命令实现
        //运行白油通道
        private void Command_SetWhiteOilChannelExecute(object obj)
        {
            SetWhiteOilChannel();
        }

        //设置打印高度
        private void Command_ZAxisSetHeightExecute(object obj)
        {
            // In this file's calls, a last argument of 1 moves to an absolute position and 0 moves
            // by a relative distance. This command records no distance, so the move-finished
            // handler has nothing of its own to add to the tracked location.
            if (SDKService.SetAxisMoveToPos_SDK("ZMotor", 0, GlobalStatus.G_PrintLocation_Z, 1))
            {
                GlobalStatus.IsZAxisMoving = true;
                GlobalStatus.IsZAxisSetHeight = true;
            }
            else
            {
                LogHelper.Instance.WriteInfoLog("Error:Z轴打印高度设置失败!");
            }
        }

        //Z轴下降
        private void Command_ZAxisMoveDownExecute(object obj)
        {
            // A manual move cancels the set-height state.
            GlobalStatus.IsZAxisSetHeight = false;
            SPrayPositionInfo m_CurrSprayPositionInfo = new SPrayPositionInfo();
            SDKService.GetSprayPositionInfo_SDK(ref m_CurrSprayPositionInfo);
            // At position 0 there is nothing left to lower.
            if (m_CurrSprayPositionInfo.zPosition == 0)
            {
                return;
            }
            // The clamp compares the SDK-reported zPosition. Example: zPosition 3 and distance 5
            // give -2, so the axis goes absolutely to 0. The recorded distance is minus the
            // tracked print location, so on completion the tracked value becomes 0.
            if ((m_CurrSprayPositionInfo.zPosition - PrintDataSetVm.ZAxisMoveDistance) < 0) //下降距离大于有效距离
            {
                if (SDKService.SetAxisMoveToPos_SDK("ZMotor", 0, 0, 1))
                {
                    GlobalStatus.IsZAxisMoving = true;
                    moveDistance_Z = -GlobalStatus.G_PrintLocation_Z;
                }
            }
            else
            {
                // Otherwise it makes a relative move. Example: zPosition 10 and distance 5 move by
                // -5, and -5 is recorded for the finished event to apply.
                if (SDKService.SetAxisMoveToPos_SDK("ZMotor", 0, PrintDataSetVm.ZAxisMoveDistance * -1, 0))
                {
                    GlobalStatus.IsZAxisMoving = true;
                    moveDistance_Z = -(float)PrintDataSetVm.ZAxisMoveDistance;
                }
                else
                {
                    LogHelper.Instance.WriteInfoLog($"Error:Z轴向下移动失败,移动距离:{PrintDataSetVm.ZAxisMoveDistance * -1}");
                }
            }
        }

        //Z轴上升
        private void Command_ZAxisMoveUpExecute(object obj)
        {
            GlobalStatus.IsZAxisSetHeight = false;
            SPrayPositionInfo m_CurrSprayPositionInfo = new SPrayPositionInfo();
            SDKService.GetSprayPositionInfo_SDK(ref m_CurrSprayPositionInfo);
            StringBuilder sb = new StringBuilder(1024);
            // The upper travel limit comes from the profile as JSON text and is parsed as a float.
            SDKService.GetProfile_SDK("m_MaxForwardDistance_Z", sb);
            float m_MaxForwardDistance_Z = JsonConvert.DeserializeObject<float>(sb.ToString());
            // At or beyond the limit there is nothing left to raise.
            if (m_CurrSprayPositionInfo.zPosition >= m_MaxForwardDistance_Z)
            {
                return;
            }
            // Example: zPosition 18, distance 5 and limit 20 give 23, which is at least 20, so the
            // axis moves absolutely to 20. The recorded distance is 20 minus the tracked location,
            // so completion leaves the tracked value at 20.
            if ((m_CurrSprayPositionInfo.zPosition + PrintDataSetVm.ZAxisMoveDistance) >= m_MaxForwardDistance_Z) //上升距离大于有效距离
            {
                if (SDKService.SetAxisMoveToPos_SDK("ZMotor", 0, m_MaxForwardDistance_Z, 1)) //以Z轴当前位置为准的绝对距离
                {
                    GlobalStatus.IsZAxisMoving = true;
                    moveDistance_Z = m_MaxForwardDistance_Z - GlobalStatus.G_PrintLocation_Z;
                }
            }
            else
            {
                if (SDKService.SetAxisMoveToPos_SDK("ZMotor", 0, PrintDataSetVm.ZAxisMoveDistance, 0))
                {
                    GlobalStatus.IsZAxisMoving = true;
                    moveDistance_Z = (float)PrintDataSetVm.ZAxisMoveDistance;
                }
                else
                {
                    LogHelper.Instance.WriteInfoLog($"Error:Z轴向上移动失败,移动距离:{PrintDataSetVm.ZAxisMoveDistance}");
                }
            }
        }

        //Z轴停止移动
        private void Command_ZAxisStopExecute(object obj)
        {
            // The pending distance is cleared before the stop is published. A finish event that
            // follows then adds nothing, and the tracked location is instead resynced from the SDK
            // position below.
            moveDistance_Z = 0;
            EventAggregator.GetEvent<MoveControlEvent>().Publish(new MoveInfo("ZMotor", MoveType.STOP, 0));
            SPrayPositionInfo m_CurrSprayPositionInfo = new SPrayPositionInfo();
            if (SDKService.GetSprayPositionInfo_SDK(ref m_CurrSprayPositionInfo))
            {
                GlobalStatus.G_PrintLocation_Z = (float)m_CurrSprayPositionInfo.zPosition;
            }
            else
            {
                LogHelper.Instance.WriteInfoLog("Error:Z轴停止失败!");
            }
        }

        //Z轴测高
        private void Command_ZAxisMeasureHeightExecute(object obj)
        {
            // Mode 0 passes false as the second flag, and any other mode value passes true.
            if (PrintDataSetVm.MeasureHeightMode == 0)
            {
                SDKService.SetZAutoMeasureHeight_SDK(true, false);
            }
            else
            {
                SDKService.SetZAutoMeasureHeight_SDK(true, true);
            }
        }

        //喷头设置
        private void Command_NozzleSettingExecute(object obj)
        {
            NozzleSettingWindow nozzleSettingWindow = new NozzleSettingWindow();
            // The command parameter must be a NozzleSettingViewModel; any other object makes the
            // cast throw.
            NozzleSettingViewModel nozzleSettingModel = (NozzleSettingViewModel)obj;
            nozzleSettingModel.NozzleName = LanguageService.Nozzle + ":" + nozzleSettingModel.HeadLabel;
            nozzleSettingWindow.DataContext = nozzleSettingModel;

            Window mainWindow = Application.Current.MainWindow;
            nozzleSettingWindow.Owner = mainWindow;
            Point loc = mainWindow.PointToScreen(new Point(0, 0));
            // Centers the dialog over the main window in screen coordinates. Example: main window
            // at (100,50), 1200×800, dialog 400×300 gives Left 500 and Top 300.
            nozzleSettingWindow.Left = loc.X + (mainWindow.ActualWidth - nozzleSettingWindow.Width) / 2;
            nozzleSettingWindow.Top = loc.Y + (mainWindow.ActualHeight - nozzleSettingWindow.Height) / 2;

            // Modal: this blocks until the dialog closes, and the dialog edits the same view model
            // object in place.
            nozzleSettingWindow.ShowDialog();
        }

        //喷头循环填墨
        private void Command_FillInkExecuted(object obj)
        {
            if (!PrintDataSetVm.IsFillInking)
            {
                byte channelNo = PrintDataSetVm.GetCheckedInk;
                // Times are converted from seconds to milliseconds. IsFillInking and IsInjectInk
                // only become true if the SDK accepts the start.
                PrintDataSetVm.IsFillInking = SDKService.StartCyclicFillInk_SDK(channelNo, PrintDataSetVm.G_InkingTime * 1000, PrintDataSetVm.G_InkingShiftTime * 1000);
                GlobalStatus.IsInjectInk = PrintDataSetVm.IsFillInking;
            }
            else
            {
                // The flags are cleared before the stop call and do not depend on its result.
                PrintDataSetVm.IsFillInking = false;
                SDKService.StopCyclicFillInk_SDK();
                GlobalStatus.IsInjectInk = false;
            }
        }
        #endregion

        #region 私有函数
        /// <summary>
        /// Composing PrintDataSetVm fills its own imports, including the GlobalStatus that
        /// LoadConfig casts. It has to happen before either loaded event fires. Each call attaches
        /// the service delegates again.
        /// </summary>
        public void ContainerLoaded()
        {
            //组合元素
            AttributedModelServices.ComposeParts(compositionContainer, PrintDataSetVm);
            EventAggregator.GetEvent<ParamLoadedEvent>().Subscribe(ParamLoadedHandle);
            EventAggregator.GetEvent<ProjectLoadedEvent>().Subscribe(ProjectLoadedHandle);

            ServiceController.GlobalDelegateService.PrintInfoEventHandle += GlobalDelegateService_PrintInfoEventHandle;
            serviceController.GlobalDelegateService.PrintCalibrationEventHandle += GlobalDelegateService_PrintCalibrationEventHandle;
            serviceController.GlobalDelegateService.NozzleInfoUpdataEvent += GlobalDelegateService_NozzleInfoUpdataEvent;
            serviceController.GlobalDelegateService.DownloadParamFromFileEvent += GlobalDelegateService_DownloadParamFromFileEvent;
            serviceController.GlobalDelegateService.ZAxisMoveFinishedEvent += GlobalDelegateService_ZAxisMoveFinishedEvent;
            serviceController.GlobalDelegateService.GetSpotColorParamsEvent += GlobalDelegateService_GetSpotColorParamsEvent;
        }

        /// <summary>
        /// Copies the spot-colour settings and both channel masks into the caller's struct by
        /// reference. These are the same fields the print-info handler writes when spot colour has
        /// not been edited.
        /// </summary>
        private void GlobalDelegateService_GetSpotColorParamsEvent(ref PRINT_INFO print_Info)
        {
            print_Info.m_WhitePrintMode = PrintDataSetVm.PrintMode;
            print_Info.m_OverlapWhiteNumber = PrintDataSetVm.OverlapWhiteNumber;
            print_Info.m_OverlapOilNumber = PrintDataSetVm.OverlapOilNumber;
            print_Info.m_WhiteRatio = PrintDataSetVm.WhiteRatio;
            print_Info.m_OilRatio = PrintDataSetVm.OilRatio;
            print_Info.m_OnlySelfAddWhite = PrintDataSetVm.OnlySelfAddWhite;

            print_Info.m_AddWhiteMode = PrintDataSetVm.AddWhiteMode;
            print_Info.m_AutoAddWhite = PrintDataSetVm.AutoAddWhite;
            print_Info.m_AddWhiteEdge = PrintDataSetVm.AddWhiteEdge;

            print_Info.m_AddWhiteChannel = PrintDataSetVm.AddWhiteChannel;
            print_Info.m_AddOilChannel = PrintDataSetVm.AddOilChannel;
        }

        /// <summary>
        /// Holds the signed Z displacement of the last accepted move command; 0 means nothing is
        /// pending.
        /// </summary>
        private float moveDistance_Z = 0;
        private void GlobalDelegateService_ZAxisMoveFinishedEvent(string errCode)
        {
            // Only code "-1" with a pending distance is applied. Example: location 12, a move down
            // of 5 records -5, and on finish the location becomes 7. The reset stops a repeat
            // event from applying it twice. Any other code leaves the pending distance in place.
            if (errCode == "-1" && moveDistance_Z != 0)
            {
                GlobalStatus.G_PrintLocation_Z += moveDistance_Z;
                moveDistance_Z = 0;
            }
        }

        private void GlobalDelegateService_DownloadParamFromFileEvent()
        {
            // Publishing both events routes a file download through ParamLoadedHandle and
            // ProjectLoadedHandle. Nothing happens while the aggregator is unset.
            if (EventAggregator != null)
            {
                EventAggregator.GetEvent<ParamLoadedEvent>().Publish(true);
                EventAggregator.GetEvent<ProjectLoadedEvent>().Publish(true);
            }
        }

        /// <summary>
        /// 喷头信息更新通知
        /// </summary>
        /// <param name="obj"></param>
        private void GlobalDelegateService_NozzleInfoUpdataEvent(List<string> obj)
        {
            // Invoke runs synchronously on the UI thread, which owns the bound collection. A null
            // or empty list leaves the current entries untouched. Otherwise the list is replaced,
            // with every head marked selected.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (obj != null && obj.Count() > 0)
                {
                    PrintDataSetVm.HeadSelectedInfoList.Clear();
                    foreach (var item in obj)
                    {
                        var info = new HeadSelectedInfo();
                        info.Name = item;
                        info.IsSelected = true;
                        PrintDataSetVm.HeadSelectedInfoList.Add(info);
                    }
                }
            });
        }
        private void GlobalDelegateService_PrintInfoEventHandle(ref PRINT_INFO print_Info, bool isSpotColorEdited)
        {
            print_Info.PrintLocation_X = GlobalStatus.G_PrintLocation_X;
            print_Info.PrintLocation_Y = GlobalStatus.G_PrintLocation_Y;
            print_Info.PrintDirction = GlobalStatus.G_PrintDirction;
            // A flag value of 1 enables the bar; any other value disables it.
            print_Info.BeginBar = PrintDataSetVm.G_BeginFlashBar == 1 ? true : false;
            print_Info.EndBar = PrintDataSetVm.G_EndFlashBar == 1 ? true : false;
            print_Info.BeginBarOffset = PrintDataSetVm.G_BeginFlashBarOffset;
            print_Info.EndBarOffset = PrintDataSetVm.G_EndFlashBarOffset;
            print_Info.FlashBarWidth = PrintDataSetVm.G_FlashBarWidth;
            print_Info.FlashBarRatio = PrintDataSetVm.G_FlashBarRatio;
            print_Info.FlashBarType = PrintDataSetVm.G_FlashBarType;
            print_Info.MaskRatio = GlobalStatus.G_DefaultMaskRatio;
            print_Info.ScanSpeedLevel = GlobalStatus.PrintSpeedSelect;

            // When the caller has edited spot colour, its values are kept. The channel masks below
            // are overwritten either way.
            if (!isSpotColorEdited)
            {
                print_Info.m_WhitePrintMode = PrintDataSetVm.PrintMode;
                print_Info.m_OverlapWhiteNumber = PrintDataSetVm.OverlapWhiteNumber;
                print_Info.m_OverlapOilNumber = PrintDataSetVm.OverlapOilNumber;
                print_Info.m_WhiteRatio = PrintDataSetVm.WhiteRatio;
                print_Info.m_OilRatio = PrintDataSetVm.OilRatio;
                print_Info.m_OnlySelfAddWhite = PrintDataSetVm.OnlySelfAddWhite;

                print_Info.m_AddWhiteMode = PrintDataSetVm.AddWhiteMode;
                print_Info.m_AutoAddWhite = PrintDataSetVm.AutoAddWhite;
                print_Info.m_AddWhiteEdge = PrintDataSetVm.AddWhiteEdge;
            }
            print_Info.m_AddWhiteChannel = PrintDataSetVm.AddWhiteChannel;
            print_Info.m_AddOilChannel = PrintDataSetVm.AddOilChannel;

        }

        /// <summary>
        /// Fills only the position, direction, flash-bar, mask and speed fields, leaving the
        /// spot-colour and channel fields as the caller passed them.
        /// </summary>
        private void GlobalDelegateService_PrintCalibrationEventHandle(ref PRINT_INFO print_Info)
        {
            print_Info.PrintLocation_X = GlobalStatus.G_PrintLocation_X;
            print_Info.PrintLocation_Y = GlobalStatus.G_PrintLocation_Y;
            print_Info.PrintDirction = GlobalStatus.G_PrintDirction;
            print_Info.BeginBar = PrintDataSetVm.G_BeginFlashBar == 1 ? true : false;
            print_Info.EndBar = PrintDataSetVm.G_EndFlashBar == 1 ? true : false;
            print_Info.BeginBarOffset = PrintDataSetVm.G_BeginFlashBarOffset;
            print_Info.EndBarOffset = PrintDataSetVm.G_EndFlashBarOffset;
            print_Info.FlashBarWidth = PrintDataSetVm.G_FlashBarWidth;
            print_Info.FlashBarRatio = PrintDataSetVm.G_FlashBarRatio;
            print_Info.FlashBarType = PrintDataSetVm.G_FlashBarType;
            print_Info.MaskRatio = GlobalStatus.G_DefaultMaskRatio;
            print_Info.ScanSpeedLevel = GlobalStatus.PrintSpeedSelect;
        }

        /// <summary>
        /// 加载设置参数
        /// </summary>
        /// <param name="bRet"></param>
        public void LoadConfig(ref bool bRet)
        {
            // Without a board connection nothing is loaded, so bRet reports failure.
            if (!GlobalStatus.IsConnect)
            {
                LogHelper.Instance.WriteInfoLog("Error:板卡没有连上!");
                bRet = false;
                return;
            }
            //加载页面参数
            bRet &= PrintDataSetVm.LoadConfigs();
            // The &= on a bool evaluates both loaders even after one fails, and the result is true
            // only if bRet was true on entry and both succeed. The cast throws if GlobalStatus is
            // another implementation.
            bRet &= ((GlobalStatusService)PrintDataSetVm.GlobalStatus).LoadConfigs();
        }

        /// <summary>
        /// 查询驱动板信息
        /// </summary>
        private bool LoadProject()
        {
            // The SDK writes the head module description as JSON into a 1024-capacity buffer.
            StringBuilder strPrintheadModuleInfo = new StringBuilder(1024);
            if (!SDKService.GetPrintheadModuleInfo_SDK(strPrintheadModuleInfo))
            {
                LogHelper.Instance.WriteInfoLog("get print head info failue!");
                return false;
            }
            // Deserializing the text "null" gives null, which is reported as failure.
            PrintProjectInfo m_ProjectInfo = JsonConvert.DeserializeObject<PrintProjectInfo>(strPrintheadModuleInfo.ToString());
            if (m_ProjectInfo == null)
            {
                LogHelper.Instance.WriteInfoLog("print project info convert failue!");
                return false;
            }
            StringBuilder insertDotModSb = new StringBuilder(1024);
            // This is read once and parsed separately for each nozzle below.
            SDKService.GetProfile_SDK("m_InsertDotMode", insertDotModSb);

            //通道号与染色的关系 
            StringBuilder strChannelColor = new StringBuilder(1024);
            SDKService.GetProfile_SDK("m_ChannelColor", strChannelColor);
            // These static arrays are shared by every nozzle and indexed by global channel number,
            // head index × colours per head + colour slot.
            NozzleSettingViewModel.ChannelColor = JsonConvert.DeserializeObject<int[]>(strChannelColor.ToString());

            //通道点数与墨量的关系
            StringBuilder strPrintDotSelect = new StringBuilder(1024);
            SDKService.GetProfile_SDK("m_PrintDotSelect", strPrintDotSelect);
            NozzleSettingViewModel.PrintDotSelect = JsonConvert.DeserializeObject<int[]>(strPrintDotSelect.ToString());

            StringBuilder strChannelInkRatio = new StringBuilder(1024);
            SDKService.GetProfile_SDK("m_ChannelInkRatio", strChannelInkRatio);
            if (string.IsNullOrEmpty(strChannelInkRatio.ToString()))
            {
                // An empty profile gives all-zero ratios. Example: 4 heads × 8 colours gives 32
                // zeros.
                NozzleSettingViewModel.PrintInkRatio = new int[m_ProjectInfo.PrintHeadNumber * m_ProjectInfo.OneHeadColorNumber];
            }
            else
            {
                NozzleSettingViewModel.PrintInkRatio = JsonConvert.DeserializeObject<int[]>(strChannelInkRatio.ToString());
            }
            // Invoke returns the lambda's bool. All changes to bound collections and the static
            // dictionaries run on the UI thread.
            bool bChannelLoaded = Application.Current.Dispatcher.Invoke(() =>
            {
                NozzleList.Clear();

                // The static tables are rebuilt from scratch. For a colour or channel key seen on
                // several heads, the first head's value is kept.
                NozzleSettingViewModel.AllColorDic.Clear();
                NozzleSettingViewModel.AllChannelDic.Clear();

                //定义喷头
                for (int i = 0; i < m_ProjectInfo.PrintHeadNumber; i++)
                {
                    var nozzle = new NozzleSettingViewModel();
                    AttributedModelServices.ComposeParts(compositionContainer, nozzle);
                    nozzle.NozzleIndex = i;
                    nozzle.InsertDotMode = JsonConvert.DeserializeObject<int>(insertDotModSb.ToString());
                    PrintHeadInfo info = m_ProjectInfo.HeadInfo[i];
                    // Row and column are shown 1-based, so row 0, column 2 gives "1-3".
                    nozzle.HeadLabel = string.Format("{0}-{1}", info.Row + 1, info.Column + 1);
                    // Each head is 40 units wide per colour with a 10-unit gap. With 4 colours,
                    // heads start at 10, 180 and 350.
                    nozzle.Left = (i * 40 * m_ProjectInfo.OneHeadColorNumber + 10 * (i + 1));
                    nozzle.Top = 20;

                    #region 获取整个喷头通道的所有颜色
                    for (int j = 0; j < m_ProjectInfo.OneHeadColorNumber; j++)
                    {
                        if (!NozzleSettingViewModel.AllColorDic.ContainsKey(info.Color[j]))
                        {
                            // Formats the RGB integer as lowercase hex padded to six digits, so
                            // 255 becomes "#0000ff".
                            NozzleSettingViewModel.AllColorDic.Add(info.Color[j], string.Format("#{0:x6}", info.ColorRGB[j]));
                        }
                        if (!NozzleSettingViewModel.AllChannelDic.ContainsKey(info.Channel[j]))
                        {
                            NozzleSettingViewModel.AllChannelDic.Add(info.Channel[j], info.Color[j]);
                        }
                    }
                    #endregion

                    NozzleList.Add(nozzle);
                }

                // Dictionary.Add throws on an existing key, so head data must not already use the
                // colour "OFF" or channel -1.
                NozzleSettingViewModel.AllColorDic.Add("OFF", "#FFFFFF");
                NozzleSettingViewModel.AllChannelDic.Add(-1, "OFF");
                //对喷头每个通道进行设置
                foreach (var nozzle in NozzleList)
                {
                    for (int j = 0; j < m_ProjectInfo.OneHeadColorNumber; j++)
                    {
                        // j is already below the colour count, so the modulo leaves it unchanged.
                        // Example: head 2 with 4 colours and j=1 gives channel 9.
                        int channelNo = nozzle.NozzleIndex * m_ProjectInfo.OneHeadColorNumber + j % m_ProjectInfo.OneHeadColorNumber; //通道号
                        string key1 = string.Empty;
                        string key2 = string.Empty;
                        // ChannelColor maps a channel to a channel key. AllChannelDic maps that
                        // key to a colour name, and AllColorDic maps the name to RGB. If any
                        // lookup misses, the whole dispatcher block stops and LoadProject reports
                        // failure. Nozzles already built keep their partial channel lists, and the
                        // sort at the end is skipped.
                        if (!NozzleSettingViewModel.AllChannelDic.TryGetValue(NozzleSettingViewModel.ChannelColor[channelNo], out key1) || !NozzleSettingViewModel.AllColorDic.TryGetValue(key1, out key2))
                        {
                            LogHelper.Instance.WriteErrorLog("Error", new Exception($"获取字典中的值失败!key1={NozzleSettingViewModel.ChannelColor[channelNo]},key2={key1}"));
                            return false;
                        }

                        NozzleChannelModel nozzleChannel = new NozzleChannelModel()
                        {
                            ChannelNo = j + 1, //新协议通道号是从1开始的
                            Color = key1,
                            ColorRGB = key2,
                            CurrDotType = NozzleSettingViewModel.PrintDotSelect[channelNo],
                            CurrInkRatio = NozzleSettingViewModel.PrintInkRatio[channelNo]
                        };

                        nozzle.NozzleChannelList.Add(nozzleChannel);
                    }

                    // This is built only after the head's full channel list is filled.
                    nozzle.CurrNozzleChannelList = nozzle.Clone<ObservableCollection<NozzleChannelModel>>(nozzle.NozzleChannelList);
                }

                // Replaces the static instance with one built from the entries sorted by key.
                // Anything holding the old reference keeps the unsorted dictionary.
                NozzleSettingViewModel.AllChannelDic = NozzleSettingViewModel.AllChannelDic.OrderBy(r => r.Key).ToDictionary(o => o.Key, p => p.Value);
                return true;
            });

            #region 白油通道配置
            // This part runs even when channel setup failed, and it does not change the returned
            // result.
            int m_MaxChannelNum = m_ProjectInfo.PrintHeadNumber * m_ProjectInfo.OneHeadColorNumber;
            StringBuilder strWhiteChannel = new StringBuilder(1024);
            SDKService.GetProfile_SDK("m_AddWhiteChannel", strWhiteChannel);
            int m_AddWhiteChannel = JsonConvert.DeserializeObject<int>(strWhiteChannel.ToString());
            StringBuilder strOilChannel = new StringBuilder(1024);
            SDKService.GetProfile_SDK("m_AddOilChannel", strOilChannel);
            int m_AddOilChannel = JsonConvert.DeserializeObject<int>(strOilChannel.ToString());
            // Bit i of a mask marks channel i+1. Example: 6 channels and white mask 5 give
            // "000101", so channels 1 and 3 are white.
            string m_strWhiteChannel = Convert.ToString(m_AddWhiteChannel, 2).PadLeft(m_MaxChannelNum, '0');
            string m_strOilChannel = Convert.ToString(m_AddOilChannel, 2).PadLeft(m_MaxChannelNum, '0');

            // Clearing and each Add are marshalled to the UI thread separately, because the list
            // is bound.
            Application.Current.Dispatcher.Invoke(() => {
                WhiteOilChannels.Clear();
            });
            for (int i = 0; i < m_MaxChannelNum; i++)
            {
                WhiteOilChannelModel whiteModel = new WhiteOilChannelModel();
                whiteModel.ChannelIndex = i + 1;
                whiteModel.ChannelStr = LanguageService.Setting_Channel + whiteModel.ChannelIndex.ToString();
                // Reads character i from the right end of the padded string, which is bit i.
                whiteModel.IsWhiteChannel = (m_strWhiteChannel.Substring(m_MaxChannelNum - i - 1, 1) == "1") ? true : false;
                whiteModel.IsOilChannel = (m_strOilChannel.Substring(m_MaxChannelNum - i - 1, 1) == "1") ? true : false;
                Application.Current.Dispatcher.Invoke(() => {
                    WhiteOilChannels.Add(whiteModel);
                });
            }
            #endregion

            return bChannelLoaded;
        }

        /// <summary>
        /// 配置白油通道
        /// </summary>
        private void SetWhiteOilChannel()
        {
            // Inserting each digit at the front puts the first channel in the lowest bit. For
            // example, white, not, white becomes "101", or 5, which matches how LoadProject
            // decodes the mask.
            string strWhiteChannel = string.Empty, strOilChannel = string.Empty;
            //按照逆序拼接字符串才是真实正确的药水通道号
            foreach (var wom in WhiteOilChannels)
            {
                strWhiteChannel = strWhiteChannel.Insert(0, wom.IsWhiteChannel == true ? "1" : "0");
                strOilChannel = strOilChannel.Insert(0, wom.IsOilChannel == true ? "1" : "0");
            }
            // With no channels loaded the masks stay as they are. The mask has to fit in an Int32,
            // which limits it to 31 channels.
            if (WhiteOilChannels.Count == 0)
            {
                return;
            }
            // Parses the digit string as base 2.
            PrintDataSetVm.AddWhiteChannel = Convert.ToInt32(strWhiteChannel, 2);
            PrintDataSetVm.AddOilChannel = Convert.ToInt32(strOilChannel, 2);
        }

        /// <summary>
        /// The handler always returns true and reports the real outcome through bRet.
        /// </summary>
        private bool ParamLoadedHandle(ref bool bRet)
        {
            LoadConfig(ref bRet);
            return true;
        }

        private bool ProjectLoadedHandle(ref bool bRet)
        {
            // Overwrites bRet with the project result instead of combining it with the value
            // passed in.
            bRet = LoadProject();
            return true;
        }

        #endregion

        #region 字段
        private int m_NozzleCheckValue;
        #endregion

    }
}
