/*
 * Display output for technical events. Its methods take a heat group with optional entry lists, a
 * single entry, or a result. The before-try and concentration calls also take an optional time
 * span.
 */
using System;
using System.Collections.Generic;
using norririo.resources;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices.DisplayOutput
{
    public interface ITecDisplayOutputDevice : IDisplayOutputDevice, IExternalHardware
    {
        void ShowEventData(HeatGroup hg);
        void ShowWarmUpCountdown(HeatGroup hg);
        void ShowStartList(HeatGroup hg, List<SingleEntry> list);
        void ShowResultList(HeatGroup hg, List<SingleEntry> list);
        void ShowWinners(HeatGroup hg, List<SingleEntry> list);
        void ShowBeforeTry(Result result, TimeSpan? ts);
        void UpdateTryValidity(Result result);
        void UpdateConcentrationTime(TimeSpan? ts);
        void ShowAfterTry(Result result);
        void ShowSinglePresentation(SingleEntry entry);
        void ShowSingleResult(SingleEntry entry);
    }
}
