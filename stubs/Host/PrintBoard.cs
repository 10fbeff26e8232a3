// Stands in for the print board and its SDK: the profile is kept in memory, seeded from
// PrintBoard.json beside the program; a Z move ends 100 ms after it starts, unless a stop cuts it short.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObriRa.Core;

namespace Host
{
    [Export(typeof(ISDK))]
    public class PrintBoard : ISDK
    {
        private readonly JObject data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PrintBoard.json")));
        private readonly GlobalDelegate globalDelegate;
        private readonly object zLock = new object();
        /// <summary>
        /// Counts the Z moves and stops; a move reaches its target only if nothing came after it.
        /// </summary>
        private int zMove;

        [ImportingConstructor]
        public PrintBoard([Import(typeof(IGlobalDelegate))] IGlobalDelegate globalDelegate, [Import(typeof(IEventAggregator))] IEventAggregator eventAggregator)
        {
            this.globalDelegate = (GlobalDelegate)globalDelegate;
            Profile = ((JObject)data["Profile"]).Properties().ToDictionary(p => p.Name, p => p.Value.ToString(Formatting.None));
            eventAggregator.GetEvent<MoveControlEvent>().Subscribe(MoveControl);
        }

        /// <summary>
        /// Profile key to its JSON text.
        /// </summary>
        public Dictionary<string, string> Profile { get; }
        public double ZPosition { get; private set; }
        /// <summary>
        /// The channel mask of the running fill, or null when none runs.
        /// </summary>
        public byte? FillInkChannels { get; private set; }
        public float FillInkTime { get; private set; }
        public float FillInkShiftTime { get; private set; }
        public bool[] AutoMeasureHeight { get; private set; }
        /// <summary>
        /// One name per head of the head modules.
        /// </summary>
        public List<string> HeadNames => data["PrintheadModuleInfo"]["HeadInfo"].Select(h => (string)h["Name"]).ToList();

        public bool GetProfile_SDK(string key, StringBuilder value)
        {
            if (!Profile.TryGetValue(key, out string text))
            {
                return false;
            }
            value.Clear().Append(text);
            return true;
        }

        public bool SetProfile_SDK(string key, string value)
        {
            if (!Profile.ContainsKey(key))
            {
                return false;
            }
            Profile[key] = value;
            return true;
        }

        public bool GetAutoCleanActionNameAndText_SDK(StringBuilder actionNames, StringBuilder englishTexts, StringBuilder chineseTexts)
        {
            actionNames.Clear().Append(data["CleanActionNames"].ToString(Formatting.None));
            englishTexts.Clear().Append(data["CleanActionTexts_English"].ToString(Formatting.None));
            chineseTexts.Clear().Append(data["CleanActionTexts_Chinese"].ToString(Formatting.None));
            return true;
        }

        public bool GetPrintheadModuleInfo_SDK(StringBuilder info)
        {
            info.Clear().Append(data["PrintheadModuleInfo"].ToString(Formatting.None));
            return true;
        }

        /// <summary>
        /// The move ends 100 ms after this call: the axis reaches its target, unless a stop came
        /// first, and the host then raises ZAxisMoveFinishedEvent("-1").
        /// </summary>
        public bool SetAxisMoveToPos_SDK(string axis, int speedLevel, double pos, int mode)
        {
            if (axis != "ZMotor")
            {
                return false;
            }
            double target;
            int move;
            lock (zLock)
            {
                target = mode == 0 ? ZPosition + pos : pos;
                move = ++zMove;
            }
            Task.Delay(100).ContinueWith(t =>
            {
                lock (zLock)
                {
                    if (move == zMove)
                    {
                        ZPosition = target;
                    }
                }
                globalDelegate.RaiseZAxisMoveFinished("-1");
            });
            return true;
        }

        /// <summary>
        /// The host's motion control: a stop of the Z axis leaves it where it is.
        /// </summary>
        private void MoveControl(MoveInfo info)
        {
            if (info.Axis == "ZMotor" && info.Type == MoveType.STOP)
            {
                lock (zLock)
                {
                    zMove++;
                }
            }
        }

        public bool GetSprayPositionInfo_SDK(ref SPrayPositionInfo info)
        {
            info.zPosition = ZPosition;
            return true;
        }

        public bool SetZAutoMeasureHeight_SDK(bool start, bool mode)
        {
            AutoMeasureHeight = new[] { start, mode };
            return true;
        }

        public bool StartCyclicFillInk_SDK(byte channels, float inkingTime, float shiftTime)
        {
            FillInkChannels = channels;
            FillInkTime = inkingTime;
            FillInkShiftTime = shiftTime;
            return true;
        }

        public bool StopCyclicFillInk_SDK()
        {
            FillInkChannels = null;
            return true;
        }
    }
}
