// Stands in for the host program's services, which the host hands to its plug-ins through MEF.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ObriRa.Core;

namespace Host
{
    /// <summary>
    /// One instance of each event type per aggregator.
    /// </summary>
    [Export(typeof(IEventAggregator))]
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, object> events = new Dictionary<Type, object>();

        public TEvent GetEvent<TEvent>() where TEvent : new()
        {
            lock (events)
            {
                if (!events.TryGetValue(typeof(TEvent), out object ev))
                {
                    ev = new TEvent();
                    events.Add(typeof(TEvent), ev);
                }
                return (TEvent)ev;
            }
        }
    }

    /// <summary>
    /// The host's events; its other modules raise them through the Raise methods.
    /// </summary>
    [Export(typeof(IGlobalDelegate))]
    public class GlobalDelegate : IGlobalDelegate
    {
        public event Action MoveToSettingPageEvent;
        public event Action MoveToNozzleCleanPageEvent;
        public event PrintInfoEventHandler PrintInfoEventHandle;
        public event PrintParamsEventHandler PrintCalibrationEventHandle;
        public event PrintParamsEventHandler GetSpotColorParamsEvent;
        public event Action<List<string>> NozzleInfoUpdataEvent;
        public event Action DownloadParamFromFileEvent;
        public event Action<string> ZAxisMoveFinishedEvent;

        public void RaiseMoveToSettingPage() => MoveToSettingPageEvent?.Invoke();
        public void RaiseMoveToNozzleCleanPage() => MoveToNozzleCleanPageEvent?.Invoke();
        public void RaisePrintInfo(ref PRINT_INFO printInfo, bool isSpotColorEdited) => PrintInfoEventHandle?.Invoke(ref printInfo, isSpotColorEdited);
        public void RaisePrintCalibration(ref PRINT_INFO printInfo) => PrintCalibrationEventHandle?.Invoke(ref printInfo);
        public void RaiseGetSpotColorParams(ref PRINT_INFO printInfo) => GetSpotColorParamsEvent?.Invoke(ref printInfo);
        public void RaiseNozzleInfoUpdata(List<string> heads) => NozzleInfoUpdataEvent?.Invoke(heads);
        public void RaiseDownloadParamFromFile() => DownloadParamFromFileEvent?.Invoke();
        public void RaiseZAxisMoveFinished(string errCode) => ZAxisMoveFinishedEvent?.Invoke(errCode);

        /// <summary>
        /// The host's print modules would take the new channel colours; none runs here.
        /// </summary>
        public void UpgradeChannelColorFunc(int[] channelColor)
        {
        }
    }

    /// <summary>
    /// Chinese by default.
    /// </summary>
    [Export(typeof(ILanguage))]
    public class Language : ILanguage
    {
        public LanguageEnum CurrentLanguage { get; set; } = LanguageEnum.Chinese;

        public string Nozzle => CurrentLanguage == LanguageEnum.Chinese ? "喷头" : "Nozzle";

        public string Setting_Channel => CurrentLanguage == LanguageEnum.Chinese ? "通道" : "Channel";

        public LanguageEnum GetCurLanguageType()
        {
            return CurrentLanguage;
        }
    }

    [Export(typeof(IServiceController))]
    public class ServiceController : IServiceController
    {
        [Import(typeof(IGlobalDelegate))]
        public IGlobalDelegate GlobalDelegateService { get; set; }

        [Import(typeof(ISDK))]
        public ISDK SDKService { get; set; }
    }
}
