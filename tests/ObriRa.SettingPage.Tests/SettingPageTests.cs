/*
 * Drives the settings page's view model against the host classes under stubs and checks what
 * reaches the board's profile, the shared status and the PRINT_INFO requests. xUnit builds a new
 * test-class instance per test, so each test gets a new container and view model, and a PrintBoard
 * seeded again from PrintBoard.json. Z-axis tests wait on the finish event that PrintBoard raises
 * 100 ms after a move starts. Parallel runs are off, because the INI and log files in the base
 * directory are shared by all tests.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using Host;
using ObriRa.Core;
using ObriRa.SettingPage.ViewModels;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObriRa.SettingPage.Tests
{
    public class SettingPageTests
    {
        /// <summary>
        /// Profile edits stay within one test through this per-test container; Config.ini and the
        /// log file persist across tests and runs.
        /// </summary>
        private readonly CompositionContainer container = Program.CreateContainer();
        private readonly SettingPageViewModel vm = new SettingPageViewModel();

        public SettingPageTests()
        {
            // As SettingPage's constructor does it.
            AttributedModelServices.ComposeParts(container, vm);
            vm.ContainerLoaded();
        }

        private PrintBoard Board => (PrintBoard)container.GetExportedValue<ISDK>();
        private GlobalDelegate Delegates => (GlobalDelegate)container.GetExportedValue<IGlobalDelegate>();
        private PrintDataSet Data => vm.PrintDataSetVm;
        private IGlobalStatus Status => vm.GlobalStatus;

        /// <summary>
        /// Sets IsConnect first, because the page is expected to read the board only when
        /// connected; the event's bRet is always true here.
        /// </summary>
        private void PublishParamLoaded(bool connected)
        {
            Status.IsConnect = connected;
            container.GetExportedValue<IEventAggregator>().GetEvent<ParamLoadedEvent>().Publish(true);
        }

        /// <summary>
        /// Starts a move and waits until the board reports its end.
        /// </summary>
        private void MoveAndWait(Action start)
        {
            using (var finished = new SemaphoreSlim(0))
            {
                // Only "-1" counts as the end of the move; other codes, like the "0" one test
                // raises by hand, leave the wait running.
                Action<string> onFinished = code => { if (code == "-1") finished.Release(); };
                // Subscribing before start matters: the finish comes from another thread about 100
                // ms later, and a finish raised before the handler is added would be missed.
                Delegates.ZAxisMoveFinishedEvent += onFinished;
                start();
                // Fails the test if no finish arrives within 2000 ms.
                Assert.True(finished.Wait(2000));
                Delegates.ZAxisMoveFinishedEvent -= onFinished;
            }
        }

        private static string LastLogLine()
        {
            // LogHelper appends, so with tests run one at a time the last line is the latest
            // entry.
            return File.ReadLines(Path.Combine(AppContext.BaseDirectory, "ObriRa.log")).Last();
        }

        [Fact]
        public void ParamLoaded_LoadsProfileOnlyWhenConnected()
        {
            // Disconnected, every value is expected at its type default and the clean-action list
            // empty, showing that nothing was read.
            PublishParamLoaded(false);
            Assert.Equal(0, Data.G_FlashTimes);
            Assert.Equal(0f, Status.G_PrintLocation_X);
            Assert.Empty(Data.CleanActionNameList);

            // Written before the load, so the page can read the X test position from Config.ini;
            // the other expected values come from PrintBoard.json.
            Status.ConfigParam_Ini.SetString("ZAxis", "XAxisTestPos", "1.5");
            PublishParamLoaded(true);
            Assert.Equal(40, Data.G_FlashTimes);
            Assert.Equal(new float[] { 0.1f, 0.2f, 0.3f, 0.4f, 0.5f }, Data.GradientMask);
            Assert.Equal(3, Data.G_InkingTime);
            Assert.Equal(2, Data.ColorBarPosition);
            Assert.Equal(new[] { "刮墨", "闪喷" }, Data.CleanActionNameList);
            Assert.Equal(1.5, Data.XAxisTestPos);
            // Status values are expected to be loaded too, so the same event also reads the shared
            // status's profile keys.
            Assert.Equal(10.5f, Status.G_PrintLocation_X);
            Assert.Equal(2, Status.PrintSpeedSelect);
        }

        [Fact]
        public void ParamLoaded_InEnglish_TakesEnglishCleanActionNames()
        {
            ((Language)container.GetExportedValue<ILanguage>()).CurrentLanguage = LanguageEnum.English;
            // With the same profile but English selected, the names are expected to come from the
            // English texts.
            PublishParamLoaded(true);
            Assert.Equal(new[] { "Wipe", "Flush" }, Data.CleanActionNameList);
        }

        [Fact]
        public void LoadConfig_KeyMissingFromProfile_LeavesFieldAndFails()
        {
            // Without the key, GetProfile_SDK returns false for it, so LoadConfigs skips that
            // field and returns false.
            Board.Profile.Remove("m_FlashTimes");
            Status.IsConnect = true;
            bool ok = true;
            // ok starts true and is expected to be set false by the one failing key.
            vm.LoadConfig(ref ok);
            Assert.False(ok);
            Assert.Equal(0, Data.G_FlashTimes);
            // The other keys still load, since LoadConfigs moves on to the next property after a
            // failure.
            Assert.Equal(30, Data.G_FlashShiftTime);

            // The board refuses the key it does not hold, so the value stays.
            Data.G_FlashTimes = 5;
            // BaseTypeTrySetProfile then logs a line that names the key, which LastLogLine checks.
            Assert.Equal(0, Data.G_FlashTimes);
            Assert.Contains("m_FlashTimes", LastLogLine());
        }

        [Fact]
        public void EditParameter_WritesProfileAndReadsBack()
        {
            // Expected to be stored as "5000", a thousand times the page's figure, and to read
            // back as 5.
            Data.G_InkingTime = 5;
            Assert.Equal("5000", Board.Profile["m_InkingTime"]);
            Assert.Equal(5, Data.G_InkingTime);

            // Setting 1 first makes 2 a real change; position 2 is expected to mean the begin bar
            // only and to read back from the two flags as 2.
            Data.ColorBarPosition = 1;
            Data.ColorBarPosition = 2;
            Assert.Equal("1", Board.Profile["BeginFlashBar"]);
            Assert.Equal("0", Board.Profile["EndFlashBar"]);
            Assert.Equal(2, Data.ColorBarPosition);

            // Two values, so that a value left in the file by an earlier run can't pass.
            foreach (double position in new[] { 7.5, 8.25 })
            {
                // Each position is expected to survive a reload read back from the file.
                Data.ZAxisTestPos = position;
                PublishParamLoaded(true);
                Assert.Equal(position, Data.ZAxisTestPos);
            }
        }

        [Fact]
        public void ZAxisUp_MovesByStepThenStopsAtMaximum()
        {
            Data.ZAxisMoveDistance = 48;
            MoveAndWait(() => vm.Command_ZAxisMoveUp.Execute(null));
            Assert.Equal(48, Board.ZPosition);
            Assert.Equal(48f, Status.G_PrintLocation_Z);

            // From 48, a step of 5 is expected to stop at 50 rather than 53, so up moves are
            // clamped at 50.
            Data.ZAxisMoveDistance = 5;
            MoveAndWait(() => vm.Command_ZAxisMoveUp.Execute(null));
            Assert.Equal(50, Board.ZPosition);
            Assert.Equal(50f, Status.G_PrintLocation_Z);
            // "50.0" is how JsonConvert writes the float 50.
            Assert.Equal("50.0", Board.Profile["m_PrintLocation_Z"]);

            // At the maximum, a further up command is expected to start no move, so IsZAxisMoving
            // stays false.
            Status.IsZAxisMoving = false;
            vm.Command_ZAxisMoveUp.Execute(null);
            Assert.False(Status.IsZAxisMoving);
        }

        [Fact]
        public void ZAxisDown_MovesByStepThenStopsAtZero()
        {
            Data.ZAxisMoveDistance = 20;
            MoveAndWait(() => vm.Command_ZAxisMoveUp.Execute(null));
            Data.ZAxisMoveDistance = 5;
            // Relative moves: 20 up, then 5 down, gives 15.
            MoveAndWait(() => vm.Command_ZAxisMoveDown.Execute(null));
            Assert.Equal(15, Board.ZPosition);
            Assert.Equal(15f, Status.G_PrintLocation_Z);

            // 40 down from 15 is expected to stop at 0 rather than -25.
            Data.ZAxisMoveDistance = 40;
            MoveAndWait(() => vm.Command_ZAxisMoveDown.Execute(null));
            Assert.Equal(0, Board.ZPosition);
            Assert.Equal(0f, Status.G_PrintLocation_Z);

            // At 0, a further down command is expected to start no move.
            Status.IsZAxisMoving = false;
            vm.Command_ZAxisMoveDown.Execute(null);
            Assert.False(Status.IsZAxisMoving);
        }

        [Fact]
        public void ZAxisMoveFinished_OnlyMinusOneAddsThePendingMove()
        {
            Data.ZAxisMoveDistance = 5;
            MoveAndWait(() =>
            {
                // The "0" below is expected to add nothing; only the later "-1" from PrintBoard
                // adds the step of 5.
                vm.Command_ZAxisMoveUp.Execute(null);
                Delegates.RaiseZAxisMoveFinished("0");
                Assert.Equal(0f, Status.G_PrintLocation_Z);
            });
            Assert.Equal(5f, Status.G_PrintLocation_Z);

            // A second "-1" with no move pending must not add the step again, so the pending step
            // is expected to be used once.
            Delegates.RaiseZAxisMoveFinished("-1");
            Assert.Equal(5f, Status.G_PrintLocation_Z);
        }

        [Fact]
        public void ZAxisStop_LeavesAxisWhereItWasAlsoAfterTheLateFinish()
        {
            Data.ZAxisMoveDistance = 5;
            MoveAndWait(() =>
            {
                // The stop raises PrintBoard's move counter, so its late "-1" leaves ZPosition at
                // 0, and the page is expected to keep 0 as well.
                vm.Command_ZAxisMoveUp.Execute(null);
                vm.Command_ZAxisStop.Execute(null);
                Assert.Equal(0f, Status.G_PrintLocation_Z);
            });
            Assert.Equal(0, Board.ZPosition);
            Assert.Equal(0f, Status.G_PrintLocation_Z);
        }

        [Fact]
        public void ZAxisSetHeightAndMeasure_DriveTheBoard()
        {
            // Status Z 12, then set-height, is expected to bring the board to 12 and set
            // IsZAxisSetHeight.
            Status.G_PrintLocation_Z = 12;
            MoveAndWait(() => vm.Command_ZAxisSetHeight.Execute(null));
            Assert.Equal(12, Board.ZPosition);
            Assert.True(Status.IsZAxisSetHeight);

            // PrintBoard records the start and mode flags: MeasureHeightMode 0 gives mode false,
            // and 1 gives true.
            vm.Command_ZAxisMeasureHeight.Execute(null);
            Assert.Equal(new[] { true, false }, Board.AutoMeasureHeight);
            Data.MeasureHeightMode = 1;
            vm.Command_ZAxisMeasureHeight.Execute(null);
            Assert.Equal(new[] { true, true }, Board.AutoMeasureHeight);
        }

        [Fact]
        public void FillInk_StartsWithCheckedHeadsThenStops()
        {
            PublishParamLoaded(true);
            // Heads checked, unchecked, checked are expected to give channel mask 5 (bits 0 and
            // 2).
            foreach (bool selected in new[] { true, false, true })
            {
                Data.HeadSelectedInfoList.Add(new HeadSelectedInfo { IsSelected = selected });
            }

            vm.Command_FillInk.Execute(null);
            Assert.Equal((byte)5, Board.FillInkChannels);
            Assert.Equal(3000f, Board.FillInkTime);
            Assert.Equal(2000f, Board.FillInkShiftTime);
            Assert.True(Data.IsFillInking);
            Assert.True(Status.IsInjectInk);

            // Running the same command again is expected to stop the fill, so it toggles on
            // IsFillInking.
            vm.Command_FillInk.Execute(null);
            Assert.Null(Board.FillInkChannels);
            Assert.False(Data.IsFillInking);
            Assert.False(Status.IsInjectInk);
        }

        [Fact]
        public void SetWhiteOilChannel_WritesCheckedChannelsAsMasks()
        {
            // Before the channels are loaded the masks stay as they are.
            vm.Command_SetWhiteOilChannel.Execute(null);
            // 16 is the value seeded from PrintBoard.json.
            Assert.Equal("16", Board.Profile["m_AddWhiteChannel"]);

            for (int i = 1; i <= 8; i++)
            {
                // Row i stands for bit i-1: white on 1 and 3 gives 1+4=5, and varnish on 8 gives
                // 128.
                vm.WhiteOilChannels.Add(new WhiteOilChannelModel { ChannelIndex = i, IsWhiteChannel = i == 1 || i == 3, IsOilChannel = i == 8 });
            }
            vm.Command_SetWhiteOilChannel.Execute(null);
            Assert.Equal("5", Board.Profile["m_AddWhiteChannel"]);
            Assert.Equal("128", Board.Profile["m_AddOilChannel"]);
            Assert.Equal(5, Data.AddWhiteChannel);
        }

        [Fact]
        public void PrintInfo_FillsJobAndKeepsEditedSpotColour()
        {
            PublishParamLoaded(true);
            // 99 marks the spot-colour field: with isSpotColorEdited true it is expected to stay;
            // with false it becomes 30 and the white mode is set. Location, bars and mask are
            // filled in both cases.
            var info = new PRINT_INFO { m_WhiteRatio = 99 };
            Delegates.RaisePrintInfo(ref info, true);
            Assert.Equal(10.5f, info.PrintLocation_X);
            Assert.True(info.BeginBar);
            // These flags match ColorBarPosition 2 loaded from the profile: begin bar only.
            Assert.False(info.EndBar);
            Assert.Equal(50, info.MaskRatio);
            Assert.Equal(99f, info.m_WhiteRatio);
            Assert.Equal(16, info.m_AddWhiteChannel);

            Delegates.RaisePrintInfo(ref info, false);
            Assert.Equal(30f, info.m_WhiteRatio);
            Assert.Equal(2, info.m_WhitePrintMode);
        }

        [Fact]
        public void CalibrationAndSpotColour_FillTheirOwnFields()
        {
            PublishParamLoaded(true);
            // Calibration is expected to fill the bar and speed fields but leave the white ratio
            // at 0; the spot-colour request fills the varnish fields but leaves the print location
            // at 0.
            var calibration = new PRINT_INFO();
            Delegates.RaisePrintCalibration(ref calibration);
            Assert.Equal(5.5f, calibration.FlashBarWidth);
            Assert.Equal(2, calibration.ScanSpeedLevel);
            Assert.Equal(0f, calibration.m_WhiteRatio);

            var spotColour = new PRINT_INFO();
            Delegates.RaiseGetSpotColorParams(ref spotColour);
            Assert.Equal(40f, spotColour.m_OilRatio);
            Assert.Equal(64, spotColour.m_AddOilChannel);
            Assert.Equal(0f, spotColour.PrintLocation_X);
        }

        [Fact]
        public void InsertDotCheckBoxes_SetModeAndKeepOneChecked()
        {
            // As LoadProject builds each head.
            Func<int, List<NozzleSettingViewModel>> loadHeads = mode => Enumerable.Range(0, 2).Select(i =>
            {
                var nozzle = new NozzleSettingViewModel();
                AttributedModelServices.ComposeParts(container, nozzle);
                nozzle.NozzleIndex = i;
                nozzle.InsertDotMode = mode;
                return nozzle;
            }).ToList();
            // Mode 0 is expected to check both heads; unchecking head 1 gives 3 (head 0 alone),
            // and unchecking head 0 gives 4 (head 1 alone).
            var heads = loadHeads(0);

            heads[1].IsChecked = false;
            Assert.Equal("3", Board.Profile["m_InsertDotMode"]);
            heads[1].IsChecked = true;
            Assert.Equal("0", Board.Profile["m_InsertDotMode"]);
            heads[0].IsChecked = false;
            Assert.Equal("4", Board.Profile["m_InsertDotMode"]);

            // With only head 1 left, unchecking it is refused: one head always stays checked, and
            // the profile keeps 4.
            heads[1].IsChecked = false;
            Assert.True(heads[1].IsChecked);
            Assert.Equal("4", Board.Profile["m_InsertDotMode"]);

            // Loaded again as mode 3, only head 0 is checked, so unchecking it is refused.
            Board.Profile["m_InsertDotMode"] = "3";
            // The profile is set to "3" first, so the board agrees with the heads built in mode 3.
            heads = loadHeads(3);
            heads[0].IsChecked = false;
            Assert.True(heads[0].IsChecked);
            Assert.Equal("3", Board.Profile["m_InsertDotMode"]);
        }

        [Fact]
        public void SelectedColorChanged_TakesRgbOfKnownColourOnly()
        {
            // AllColorDic is static and shared by all instances and tests, so it is cleared and
            // given one known colour here.
            NozzleSettingViewModel.AllColorDic.Clear();
            NozzleSettingViewModel.AllColorDic.Add("C", "#00ffff");
            var nozzle = new NozzleSettingViewModel();
            var channel = new NozzleChannelModel { Color = "C", ColorRGB = "#FFFFFF" };

            nozzle.Command_SelectedColorChanged.Execute(channel);
            Assert.Equal("#00ffff", channel.ColorRGB);

            // An unknown colour name is expected to keep the old RGB and log a line rather than
            // throw.
            channel.Color = "X";
            nozzle.Command_SelectedColorChanged.Execute(channel);
            Assert.Equal("#00ffff", channel.ColorRGB);
            Assert.Contains("字典中不存在对应的元素", LastLogLine());
        }
    }
}
