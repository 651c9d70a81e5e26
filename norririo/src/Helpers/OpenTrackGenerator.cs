/*
 * Collects heat groups and single entries handed in by callers and writes them as XML files into
 * TargetFolder from a one-shot timer that re-arms itself after every tick. GenerateOutput queues
 * items only while IsActivated is set. Each tick drains the shared queue, keeps the newest object
 * per type and ObjId, and works out which heat groups were touched. If any were, it rewrites the
 * timetable, one file per heat group, and one file per parent event of type Multi.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using norririo.competition;
using norririo.competition.OpenTrack.ExtendedOT;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using BRARETEC.Core.Dispatcher;

namespace norririo.Helpers
{
    public class OpenTrackGenerator
    {
        private readonly BlockingCollection<EntityBase> UploadQueue;
        protected readonly Timer WorkTimer;

        public OpenTrackGenerator()
        {
            this.UploadQueue = new BlockingCollection<EntityBase>();
            // The timer is created stopped and then started as one-shot with XmlBufferTime, which
            // is still 0 here, so the first tick is due at once.
            this.WorkTimer = new Timer(this.WorkTimer_Tick, null, Timeout.Infinite, Timeout.Infinite);
            this.WorkTimer.Change(this.XmlBufferTime, Timeout.Infinite);
        }

        public bool IsActivated { get; set; }

        public bool WorkTimerRunning { get; set; }

        public string TargetFolder { get; set; }

        public Competition Competition { get; set; }

        public int XmlBufferTime { get; set; }

        private void WorkTimer_Tick(object state)
        {
            try
            {
                // Returning here still runs the finally block, which re-arms the timer.
                if (this.WorkTimerRunning)
                {
                    return;
                }

                this.WorkTimerRunning = true;

                // While deactivated the queue is left as it is and the finally block keeps the
                // timer polling.
                if (!this.IsActivated)
                {
                    return;
                }

                var entries = new List<EntityBase>();

                while (this.UploadQueue.Count > 0)
                {
                    try
                    {
                        this.UploadQueue.TryTake(out EntityBase payloadSourceEntity, 200);
                        // Later items replace earlier ones with the same type and ObjId, keeping
                        // the earlier slot. For example, queuing SingleEntry 5, HeatGroup 5 and
                        // SingleEntry 5 leaves two entries, and the first slot holds the third
                        // item.
                        int index = entries.FindIndex(delegate (EntityBase i) { return i.GetType() == payloadSourceEntity.GetType() && i.ObjId == payloadSourceEntity.ObjId; });
                        if (index == -1)
                        {
                            entries.Add(payloadSourceEntity);
                        }
                        else
                        {
                            entries[index] = payloadSourceEntity;
                        }

                        // Lets the dispatcher process pending events between items while a large
                        // queue is drained.
                        DispatcherHelper.DoEvents();
                    }
                    catch (Exception ex)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "Error in Lap Upload Generator" + ex, GlobalLogLevel.Error);
                    }
                }

                var hgs = new ObservableList<HeatGroup>();
                var evs = new ObservableList<Event>();
                if (entries.Count > 0)
                {
                    foreach (EntityBase entry in entries)
                    {
                        // A single entry stands for its heat group, and AddIfNotExists makes
                        // several entries of one heat produce one heat file.
                        if (entry is SingleEntry)
                        {
                            if ((entry as SingleEntry).HeatGroup != null)
                            {
                                hgs.AddIfNotExists((entry as SingleEntry)?.HeatGroup);
                            }
                        }
                        else if (entry is HeatGroup)
                        {
                            hgs.AddIfNotExists(entry as HeatGroup);
                        }
                    }

                    if (hgs.Any())
                    {
                        // The timetable covers the whole Competition, so it is written once per
                        // tick and only when at least one heat group changed.
                        this.GenerateTimetable();
                    }

                    foreach (HeatGroup heatgroup in hgs)
                    {
                        if (heatgroup != null)
                        {
                            this.GenerateHeatgroup(heatgroup);
                            if (!heatgroup.Round.Event.HasNoParent)
                            {
                                // Only parents of type Multi are collected, so their combined
                                // results are rewritten after the heat files they draw on.
                                evs.AddIfNotExists(heatgroup.Round.Event.Parents.Select(p => p.Parent).Where(p => p.Type == EventType.Multi));
                            }
                        }
                    }

                    foreach (Event ev in evs)
                    {
                        this.GenerateCombinedEvent(ev);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "XML Output Error: " + ex, GlobalLogLevel.Error);
            }
            finally
            {
                // Re-arming here rather than using a period keeps ticks from overlapping and picks
                // up any change to XmlBufferTime.
                this.WorkTimer.Change(this.XmlBufferTime, Timeout.Infinite);
                this.WorkTimerRunning = false;
            }
        }

        public void GenerateTimetable()
        {
            if (this.Competition == null)
            {
                // Only the timetable depends on Competition, so with none set no timetable file is
                // written, while heat and combined-event files are still produced.
                return;
            }

            OT_Timetable timetable = new OT_Timetable(this.Competition);
            System.Xml.Serialization.XmlSerializer xmlSerializer
                = new System.Xml.Serialization.XmlSerializer(typeof(OT_Timetable));

            // StreamWriter replaces any existing file of the same name.
            using (TextWriter file = new StreamWriter(Path.Combine(this.TargetFolder, "timetable.xml")))
            {
                xmlSerializer.Serialize(file, timetable);
            }
        }

        public void GenerateCombinedEvent(Event ev)
        {
            OT_Combined_Event_Result result = new OT_Combined_Event_Result(ev);

            System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(OT_Combined_Event_Result));

            // The file is named after the event's ObjId, so each regeneration overwrites that
            // event's previous result.
            using (TextWriter file = new StreamWriter(Path.Combine(this.TargetFolder, ev.ObjId.ToString() + ".xml")))
            {
                xmlSerializer.Serialize(file, result);
            }
        }

        public void GenerateHeatgroup(HeatGroup hg)
        {
            OT_Result_Heat result = new OT_Result_Heat(hg);

            System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(OT_Result_Heat));

            // The file is named after the heat group's ObjId, so each regeneration overwrites that
            // heat's previous result.
            using (TextWriter file = new StreamWriter(Path.Combine(this.TargetFolder, hg.ObjId.ToString() + ".xml")))
            {
                xmlSerializer.Serialize(file, result);
            }
        }

        public void GenerateOutput(EntityBase eb)
        {
            if (this.IsActivated)
            {
                // Other entity types are dropped, and so is everything while deactivated, so
                // nothing reaches the tick.
                if (eb is HeatGroup || eb is SingleEntry)
                {
                    this.UploadQueue.Add(eb);
                }
            }
        }

        public void GenerateOutput(IEnumerable<EntityBase> ebs)
        {
            // Every item goes through the single-item overload and gets the same activation and
            // type checks.
            foreach (EntityBase eb in ebs)
            {
                this.GenerateOutput(eb);
            }
        }
    }
}
