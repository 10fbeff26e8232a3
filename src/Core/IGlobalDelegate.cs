/*
 * Declares the events the modules exchange (page switches, requests to fill a print job, head-list
 * updates, a parameter download and the end of a Z move) and one call that passes channel colours
 * on.
 */
using System;
using System.Collections.Generic;

namespace ObriRa.Core
{
    /// <summary>
    /// PRINT_INFO is a struct, so a handler's writes reach the raiser only through this ref.
    /// </summary>
    public delegate void PrintInfoEventHandler(ref PRINT_INFO print_Info, bool isSpotColorEdited);
    public delegate void PrintParamsEventHandler(ref PRINT_INFO print_Info);

    /// <summary>
    /// The events by which the host's modules talk to each other.
    /// </summary>
    public interface IGlobalDelegate
    {
        event Action MoveToSettingPageEvent;
        event Action MoveToNozzleCleanPageEvent;
        event PrintInfoEventHandler PrintInfoEventHandle;
        event PrintParamsEventHandler PrintCalibrationEventHandle;
        event PrintParamsEventHandler GetSpotColorParamsEvent;
        event Action<List<string>> NozzleInfoUpdataEvent;
        event Action DownloadParamFromFileEvent;
        event Action<string> ZAxisMoveFinishedEvent;
        void UpgradeChannelColorFunc(int[] channelColor);
    }
}
