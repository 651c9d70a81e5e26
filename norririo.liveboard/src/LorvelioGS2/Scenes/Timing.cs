/*
 * Drives the timing insert graphic from the application's timing handler. The constructor
 * subscribes to the handler's reset, running time, intermediate, round/km, finish, correction,
 * wind, laps-to-go and hide-info events. Each handler updates a set of public ...In flags that
 * record which sub-elements count as shown. Text and scene actions reach the scene only while
 * isHidden is false and State is OnAir or Drawn; otherwise only the flags change, and
 * OnInitialize, OnShow and OnHide later rebuild the graphic from those flags and the handler's
 * current values. Load, Set and SetOptions supply heat, records, time-to-beat data and enable
 * switches from outside.
 */
using norririo.competition.ExternalDevices.Livetime;
using norririo.liveboard.LorvelioGS2;
using System.Collections.Generic;
using BRARETEC.WelleNo;
using norririo.competition;
using norririo.resources.Language;
using norririo.competition.ExternalDevices.DisplayOutput;

namespace norririo.liveboard.LorvelioGS2.Scenes {
    /// <summary>
    /// Every sub-element has an in/out action pair, and its ...In flag must match whether its in
    /// action was the last one played. Reset, HideInfo, OnShow and OnHide decide from these flags
    /// alone which actions to call.
    /// </summary>
    public class Timing : Scene
    {
        /// <summary>
        /// Scene action names: each in/out pair is called directly by the handlers below and also
        /// collected into the pipe-joined lists built by OnShow and OnHide.
        /// </summary>
        private string ActionInTime = "time.in";
        private string ActionOutTime = "time.out";
        private string ActionInWind = "wind.in";
        private string ActionOutWind = "wind.out";
        private string ActionInRoundKM = "intermediate.in";
        private string ActionOutRoundKM = "intermediate.out";
        private string ActionInIntermediateName = "info.in";
        private string ActionOutIntermediateName = "info.out";
        private string ActionInSecondaryTime = "time2.in";
        private string ActionOutSecondaryTime = "time2.out";
        private string ActionInRecords = "records.in";
        private string ActionOutRecords = "records.out";
        private string ActionInTimeToBeat = "timeToBeat.in";
        private string ActionOutTimeToBeat = "timeToBeat.out";
        private string ActionInSponsor = "sponsor.in";
        private string ActionOutSponsor = "sponsor.out";
        private string ActionInLapsToGo = "lapstogo.in";
        private string ActionOutLapsToGo = "lapstogo.out";

        /// <summary>
        /// True while the sub-element counts as shown. These flags change even while the scene is
        /// hidden or not drawn, so OnInitialize and OnShow can replay the state later.
        /// </summary>
        public bool RecordsIn = false;
        public bool TimeToBeatIn = false;
        public bool SecondaryTimeIn = false;
        public bool WindIn = false;
        public bool RoundKMIn = false;
        public bool IntermediateNameIn = false;
        public bool SponsorIn = false;
        public bool LapsToGoIn = false;

        /// <summary>
        /// Operator switches set through Load and SetOptions. RecordsIn, TimeToBeatIn and
        /// SecondaryTimeIn become true only while their switch is on.
        /// </summary>
        public bool RecordsEnabled = false;
        public bool SecondaryTimeEnabled = false;
        public bool TimeToBeatEnabled = false;

        /// <summary>
        /// Replaced by SetRecords and emptied when there is no heat group; SetRecordsInTitle
        /// displays only the one- and two-record cases.
        /// </summary>
        public List<Record> Records;
        public string TimeToBeatValue;
        public bool TimeToBeatIsQualification;

        /// <summary>
        /// Set by OnHide and cleared by OnShow; together with State it gates every direct scene
        /// update in this class.
        /// </summary>
        public bool isHidden = false;
        private App app;
        public TvBehaviour Behaviour;

        public Competitor Competitor;
        public Entry Entry;
        public HeatGroup HG;

        /// <summary>
        /// Loads timing.gse with insert.in/insert.out as the base scene's in and out actions, then
        /// attaches all timing handlers once per instance. The current WPF application is cast to
        /// App, so app is null if it is another type.
        /// </summary>
        public Timing(GStudio gstudio, TvBehaviour behaviour) : base(gstudio, @"timing.gse", "timing", "insert.in", "insert.out") {
            Behaviour = behaviour;
            app = System.Windows.Application.Current as App;

            Records = new List<Record>();

            app.TimingHandler.Reset += TimingHandler_Reset;
            app.TimingHandler.RunningTime += TimingHandler_RunningTime;
            app.TimingHandler.SecondaryRunningTime += TimingHandler_SecondaryRunningTime;
            app.TimingHandler.IntermediateTime += TimingHandler_IntermediateTime;
            app.TimingHandler.RoundKM += TimingHandler_RoundKM;
            app.TimingHandler.FinishTime += TimingHandler_StopTime;
            app.TimingHandler.CorrectionTime += TimingHandler_CorrectionTime;
            app.TimingHandler.Wind += TimingHandler_Wind;
            app.TimingHandler.LapsToGo += TimingHandler_LapsToGo;
            app.TimingHandler.HideInfo += TimingHandler_HideInfo;
        }

        /// <summary>
        /// Removes only the intermediate-related elements: round/km, intermediate name and laps to
        /// go. Main time, wind, secondary time, records and time to beat stay as they are. The
        /// three flags are cleared even when nothing is drawn, so a later OnShow does not replay
        /// them.
        /// </summary>
        private void TimingHandler_HideInfo()
        {
            // With automatic sponsor enabled, the sponsor brought in by finish or intermediate
            // events is taken out here.
            if (Behaviour.AutomaticTimingSponsorEndabled)
            {
                ShowSponsor(false);
            }
            if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
            {
                if (RoundKMIn)
                {
                    CallSceneAction(ActionOutRoundKM);
                }
                if (IntermediateNameIn)
                {
                    CallSceneAction(ActionOutIntermediateName);
                    // Blanks the name that TimingHandler_IntermediateTime wrote into text_laps.
                    SetText("text_laps", "");
                }
                if (LapsToGoIn)
                {
                    CallSceneAction(ActionOutLapsToGo);
                }
            }
            RoundKMIn = false;
            IntermediateNameIn = false;
            LapsToGoIn = false;
        }

        /// <summary>
        /// Positive values show the counter when the behaviour allows it; zero, negative values or
        /// a disabled behaviour hide it. For example, 3 then 2 then 0: the first call writes the
        /// text and plays lapstogo.in, the second only rewrites the text, and the third plays
        /// lapstogo.out.
        /// </summary>
        private void TimingHandler_LapsToGo(int lapsToGo)
        {
            if (lapsToGo > 0 && Behaviour.LapsToGoEndabled)
            {
                // Captures the previous flag so the in action plays only on the transition from
                // not shown to shown.
                bool wasLapsToGoIn = LapsToGoIn;
                LapsToGoIn = true;
                if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
                {
                    // Text is written on every call, so the count stays current while the element
                    // is already in.
                    SetLapsToGoInTitle(null, lapsToGo);
                    if (!wasLapsToGoIn)
                    {
                        CallSceneAction(ActionInLapsToGo);
                    }
                }
            }
            else
            {
                if (LapsToGoIn)
                {
                    LapsToGoIn = false;
                    if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
                    {
                        CallSceneAction(ActionOutLapsToGo);
                    }
                }
            }
        }

        /// <summary>
        /// Each wind value rewrites the text and plays wind.in again, even when wind is already
        /// shown; only Reset removes wind.
        /// </summary>
        private void TimingHandler_Wind(decimal windVal)
        {
            WindIn = true;
            if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
            {
                SetText("text_wind", DisplayHelper.GetWindFormatted(windVal));
                CallSceneAction(ActionInWind);
            }
        }

        /// <summary>
        /// A finish brings in the sponsor (if automatic) and writes the final time. All other
        /// elements stay until Reset or HideInfo.
        /// </summary>
        private void TimingHandler_StopTime(LivetimeData ltd)
        {
            if (Behaviour.AutomaticTimingSponsorEndabled)
            {
                ShowSponsor(true);
            }
            if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
            {
                SetText("text_time", ltd.ToString());
            }
        }

        /// <summary>
        /// Overwrites the displayed time with the corrected value; no flags or sponsor state
        /// change.
        /// </summary>
        private void TimingHandler_CorrectionTime(LivetimeData ltd)
        {
            if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
            {
                SetText("text_time", ltd.ToString());
            }
        }

        /// <summary>
        /// When both are given, km takes precedence over round. set_km or set_round selects the
        /// label before intermediate.in plays. If both are null, RoundKMIn keeps its previous value
        /// and nothing is drawn.
        /// </summary>
        private void TimingHandler_RoundKM(LivetimeData roundVal, LivetimeData kmVal)
        {
            //show intermediates
            if (kmVal != null || roundVal != null)
            {
                RoundKMIn = true;
            }
            if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
            {
                if (kmVal != null)
                {
                    string kmStr = kmVal.ToString();
                    kmStr = DisplayHelper.FormartValue(kmStr, true);
                    SetText("text_intermediate", kmStr);
                    CallSceneAction("set_km");
                }
                else if (roundVal != null)
                {
                    string roundStr = roundVal.ToString();
                    roundStr = DisplayHelper.FormartValue(roundStr, true);
                    SetText("text_intermediate", roundStr);
                    CallSceneAction("set_round");
                }
                else
                {
                    // Neither value present: leave without playing the in action.
                    return;
                }
                CallSceneAction(ActionInRoundKM);
            }
        }

        /// <summary>
        /// A blank name still updates the main time but sets no flag and plays no info.in. A
        /// non-blank name goes into text_laps, the same field HideInfo and Reset blank.
        /// </summary>
        private void TimingHandler_IntermediateTime(LivetimeData ltd, string name)
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                IntermediateNameIn = true;
            }
            if (Behaviour.AutomaticTimingSponsorEndabled)
            {
                ShowSponsor(true);
            }
            if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
            {
                SetText("text_time", ltd.ToString());
                if (!string.IsNullOrWhiteSpace(name))
                {
                    SetText("text_laps", name);
                    CallSceneAction(ActionInIntermediateName);
                }
            }
        }

        /// <summary>
        /// Runs for every running-time tick. Any exception from formatting or SetText is caught and
        /// ignored, so that tick is skipped.
        /// </summary>
        private void TimingHandler_RunningTime(LivetimeData ltd)
        {
            if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
            {
                try
                {
                    SetText("text_time", ltd.ToString());
                }
                catch (System.Exception)
                { }
            }
        }

        /// <summary>
        /// The first tick while enabled and not yet shown sets SecondaryTimeIn and plays time2.in
        /// once; later ticks only update text_time2. While disabled and not shown, ticks are
        /// ignored. If the scene is hidden on that first tick, the flag is still set and OnShow
        /// plays the in action instead.
        /// </summary>
        private void TimingHandler_SecondaryRunningTime(LivetimeData ltd)
        {
            bool actionIn = false;
            if (!SecondaryTimeIn && SecondaryTimeEnabled)
            {
                SecondaryTimeIn = true;
                actionIn = true;
            }
            if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
            {
                if (SecondaryTimeIn)
                {
                    try
                    {
                        SetText("text_time2", ltd.ToString());
                        if (actionIn)
                        {
                            CallSceneAction(ActionInSecondaryTime);
                        }
                    }
                    catch (System.Exception)
                    { }
                }
            }
        }

        /// <summary>
        /// When nothing is drawn, the run-related flags are cleared without calling any action.
        /// RecordsIn and TimeToBeatIn are kept because they follow heat data, not the run.
        /// </summary>
        private void TimingHandler_Reset(LivetimeData ltd)
        {
            if (isHidden || (State != SceneState.OnAir && State != SceneState.Drawn))
            {
                WindIn = false;
                RoundKMIn = false;
                IntermediateNameIn = false;
                SecondaryTimeIn = false;
                SponsorIn = false;
                LapsToGoIn = false;
                return;
            }
            // Drawn case: write the reset time, then play the out action of each shown element and
            // clear its flag.
            SetText("text_time", ltd.ToString());
            //animation outs
            if (WindIn)
            {
                CallSceneAction(ActionOutWind);
                WindIn = false;
            }
            if (RoundKMIn)
            {
                CallSceneAction(ActionOutRoundKM);
                RoundKMIn = false;
            }
            if (IntermediateNameIn)
            {
                CallSceneAction(ActionOutIntermediateName);
                SetText("text_laps", "");
                IntermediateNameIn = false;
            }
            if (LapsToGoIn)
            {
                CallSceneAction(ActionOutLapsToGo);
                LapsToGoIn = false;
            }
            if (SecondaryTimeIn)
            {
                CallSceneAction(ActionOutSecondaryTime);
                SetText("text_time2", "");
                SecondaryTimeIn = false;
            }
            if (SponsorIn)
            {
                CallSceneAction(ActionOutSponsor);
                SponsorIn = false;
            }
        }

        /// <summary>
        /// Order matters. HG must be set before SetRecords and SetTimeToBeat, which drop their data
        /// when HG is null. The data must be in place before the Enable calls, which bring records
        /// and time to beat in only when data exists. ShowAfterPreload runs when not on air.
        /// Returns the switches as stored afterwards.
        /// </summary>
        public TimingOptions Load(TimingValues values, TimingOptions options)
        {
            HG = values.Heat;
            SetRecords(values.Records);
            SetTimeToBeat(values.TimeToBeatValue, values.TimeToBeatIsQualification);

            EnableSecondaryTime(options.SecondaryTimeEnabled);
            EnabledRecords(options.RecordsEnabled);
            EnableTimeToBeat(options.TimeToBeatEnabled);

            if (State != SceneState.OnAir)
            {
                ShowAfterPreload();
            }

            return new TimingOptions { SecondaryTimeEnabled = SecondaryTimeEnabled, RecordsEnabled = RecordsEnabled, TimeToBeatEnabled = TimeToBeatEnabled };
        }
        /// <summary>
        /// Like Load but keeps the current switches and leaves secondary time alone. Re-running
        /// EnabledRecords and EnableTimeToBeat takes an element out when its new data is empty, or
        /// brings it in when data has arrived. The event line is written only while drawn and not
        /// hidden.
        /// </summary>
        public void Set(TimingValues values)
        {
            HG = values.Heat;
            SetRecords(values.Records);
            SetTimeToBeat(values.TimeToBeatValue, values.TimeToBeatIsQualification);

            EnabledRecords(RecordsEnabled);
            EnableTimeToBeat(TimeToBeatEnabled);
            if (HG != null)
            {
                string text = DisplayHelper.GetShortEventAndClassName(HG);
                if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
                {
                    SetText("text_event", text);
                }
            }
            else
            {
                if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
                {
                    SetText("text_event", "");
                }
            }
        }
        /// <summary>
        /// Changes only the three switches; records, time to beat and heat stay as they are.
        /// </summary>
        public TimingOptions SetOptions(TimingOptions options)
        {
            EnableSecondaryTime(options.SecondaryTimeEnabled);
            EnabledRecords(options.RecordsEnabled);
            EnableTimeToBeat(options.TimeToBeatEnabled);
            return new TimingOptions { SecondaryTimeEnabled = SecondaryTimeEnabled, RecordsEnabled = RecordsEnabled, TimeToBeatEnabled = TimeToBeatEnabled };
        }
        /// <summary>
        /// Records are accepted only together with a heat group; otherwise the current list is
        /// cleared in place. When records are shown, their text is redrawn, but bringing the block
        /// in or out is left to EnabledRecords.
        /// </summary>
        private void SetRecords(List<Record> records)
        {
            if (HG != null && records != null)
            {
                Records = records;
            }
            else
            {
                Records.Clear();
            }
            if (RecordsIn && !isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
            {
                SetRecordsInTitle(null);
            }
        }
        /// <summary>
        /// Keeps the value only with a heat group and non-blank text, otherwise null. The
        /// qualification flag is always stored. A shown block gets its texts redrawn.
        /// </summary>
        private void SetTimeToBeat(string timeToBeatValue, bool isQualification)
        {
            if (HG != null && !string.IsNullOrWhiteSpace(timeToBeatValue))
            {
                TimeToBeatValue = timeToBeatValue;
            }
            else
            {
                TimeToBeatValue = null;
            }
            TimeToBeatIsQualification = isQualification;
            if (TimeToBeatIn && !isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
            {
                SetTimeToBeatInTitle(null);
            }
        }
        public void SetRecordsInTitle(Title title)
        {
            if (Records.Count > 0)
            {
                string recordTrackerUci = Records[0].ResolverTracker.PrintCode;
                string recordData = DisplayHelper.FormartValue(Records[0].OutputValue(HG.Round.Event.ValueFormat), true);
                if (Records.Count == 1)
                {
                    if(title != null) {
                        title.SetText("group_line1/text_recordName", recordTrackerUci);
                        title.SetText("group_line1/text_recordTime", recordData);
                        title.CallSceneAction("set_record1");
                    } else {
                        SetText("group_line1/text_recordName", recordTrackerUci);
                        SetText("group_line1/text_recordTime", recordData);
                        CallSceneAction("set_record1");
                    }
                }
                else if (Records.Count == 2)
                {
                    string recordTrackerUci2 = Records[1].ResolverTracker.PrintCode;
                    string recordData2 = DisplayHelper.FormartValue(Records[1].OutputValue(HG.Round.Event.ValueFormat), true);

                    if (title != null) {
                        title.SetText("group_line1/text_recordName", recordTrackerUci);
                        title.SetText("group_line1/text_recordTime", recordData);
                        title.SetText("group_line2/text_recordName", recordTrackerUci2);
                        title.SetText("group_line2/text_recordTime", recordData2);
                        title.CallSceneAction("set_record2");
                    } else {
                        SetText("group_line1/text_recordName", recordTrackerUci);
                        SetText("group_line1/text_recordTime", recordData);
                        SetText("group_line2/text_recordName", recordTrackerUci2);
                        SetText("group_line2/text_recordTime", recordData2);
                        CallSceneAction("set_record2");
                    }
                }
            }
        }
        /// <summary>
        /// Writes nothing when the value is blank. The label chooses the qualification or win text
        /// from DisplayLanguage by TimeToBeatIsQualification.
        /// </summary>
        public void SetTimeToBeatInTitle(Title title)
        {
            if (!string.IsNullOrWhiteSpace(TimeToBeatValue))
            {
                if (title != null) 
                {
                    title.SetText("text_timeToBeatValue", TimeToBeatValue);
                    title.SetText("text_timeToBeatLabel", TimeToBeatIsQualification ? DisplayLanguage.Instance.TimeToBeatQualificationLabel : DisplayLanguage.Instance.TimeToBeatWinLabel );
                } 
                else 
                {
                    SetText("text_timeToBeatValue", TimeToBeatValue);
                    SetText("text_timeToBeatLabel", TimeToBeatIsQualification ? DisplayLanguage.Instance.TimeToBeatQualificationLabel : DisplayLanguage.Instance.TimeToBeatWinLabel );
                }
            }
        }
        
        /// <summary>
        /// Acts only on a real transition, so in and out actions never repeat. For example, with
        /// SponsorIn true, show true does nothing and returns true. The flag changes even when
        /// hidden; the action is skipped then.
        /// </summary>
        public bool ShowSponsor(bool show)
        {
            if (SponsorIn && !show)
            {
                SponsorIn = false;
                if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
                {
                    CallSceneAction(ActionOutSponsor);
                }
            }
            else if (!SponsorIn && show)
            {
                SponsorIn = true;
                if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
                {
                    CallSceneAction(ActionInSponsor);
                }
            }
            return SponsorIn;
        }

        /// <summary>
        /// Flips the current sponsor state through ShowSponsor and returns the new state.
        /// </summary>
        public bool ToggleSponsor()
        {
            return ShowSponsor(!SponsorIn);
        }
        /// <summary>
        /// Disabling takes the second time out and blanks text_time2. Enabling brings it in at once
        /// only if the handler holds a current, non-reset secondary time; otherwise the next
        /// SecondaryRunningTime tick brings it in. Returns SecondaryTimeIn, not the switch.
        /// </summary>
        public bool EnableSecondaryTime(bool enable)
        {
            SecondaryTimeEnabled = enable;
            if (SecondaryTimeIn && !enable)
            {
                SecondaryTimeIn = false;
                if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
                {
                    CallSceneAction(ActionOutSecondaryTime);
                    SetText("text_time2", "");
                }
            }
            else if (!SecondaryTimeIn && enable && app.TimingHandler.CurrentSecondaryTime != null && !app.TimingHandler.CurrentSecondaryTime.IsReset)
            {
                SecondaryTimeIn = true;
                if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
                {
                    SetText("text_time2", app.TimingHandler.CurrentSecondaryTime.ToString());
                    CallSceneAction(ActionInSecondaryTime);
                }
            }
            return SecondaryTimeIn;
        }
        /// <summary>
        /// A shown records block leaves when it is disabled or the list has become empty. An
        /// enabled block stays out while the list is empty. Records text is written before
        /// records.in plays. Returns RecordsIn.
        /// </summary>
        public bool EnabledRecords(bool enable)
        {
            RecordsEnabled = enable;
            if (RecordsIn && (!enable || Records.Count <= 0))
            {
                RecordsIn = false;
                if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
                {
                    CallSceneAction(ActionOutRecords);
                }
            }
            else if (!RecordsIn && enable && Records.Count > 0)
            {
                RecordsIn = true;
                if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
                {
                    SetRecordsInTitle(null);
                    CallSceneAction(ActionInRecords);
                }
            }
            return RecordsIn;
        }
        /// <summary>
        /// Same rules as EnabledRecords, with a blank TimeToBeatValue playing the role of an empty
        /// record list.
        /// </summary>
        public bool EnableTimeToBeat(bool enable)
        {
            TimeToBeatEnabled = enable;
            if (TimeToBeatIn && (!enable || string.IsNullOrWhiteSpace(TimeToBeatValue)))
            {
                TimeToBeatIn = false;
                if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
                {
                    CallSceneAction(ActionOutTimeToBeat);
                }
            }
            else if (!TimeToBeatIn && enable && !string.IsNullOrWhiteSpace(TimeToBeatValue))
            {
                TimeToBeatIn = true;
                if (!isHidden && (State == SceneState.OnAir || State == SceneState.Drawn))
                {
                    SetTimeToBeatInTitle(null);
                    CallSceneAction(ActionInTimeToBeat);
                }
            }
            return TimeToBeatIn;
        }

        /// <summary>
        /// A value of 1 uses the last-lap text and set_lastLap; any other value formats
        /// LapsToGoInfo with the count and uses set_lapsToGo. A null title draws through the scene
        /// itself.
        /// </summary>
        public void SetLapsToGoInTitle(Title title, int lapsToGo)
        {
            string lapsToGoInfo = DisplayLanguage.Instance.LapsToGoLastLapInfo;
            string actionSetLapsToGoInfo = "set_lastLap";
            if (lapsToGo != 1)
            {
                lapsToGoInfo = string.Format(DisplayLanguage.Instance.LapsToGoInfo, lapsToGo);
                actionSetLapsToGoInfo = "set_lapsToGo";

            }
            if (title == null)
            {
                SetText("text_lapsToGoNumber", lapsToGo);
                SetText("text_lapsToGoInfo", lapsToGoInfo);
                CallSceneAction(actionSetLapsToGoInfo);
            }
            else
            {
                title.SetText("text_lapsToGoNumber", lapsToGo);
                title.SetText("text_lapsToGoInfo", lapsToGoInfo);
                title.CallSceneAction(actionSetLapsToGoInfo);
            }
        }

        /// <summary>
        /// Rebuilds a fresh title from the flags and the handler's current values, because events
        /// that arrived while hidden or not drawn only changed flags. insert.in is called before
        /// base.OnInitialize.
        /// </summary>
        public override void OnInitialize(Title title)
        {
            title.SetText("text_time", app.TimingHandler.CurrentTime.ToString());
            if (HG != null)
            {
                string text = DisplayHelper.GetShortEventAndClassName(HG);
                title.SetText("text_event", text);
            }
            else
            {
                title.SetText("text_event", "");
            }

            if (WindIn)
            {
                // Wind text is written only while the handler still holds a non-reset wind value.
                if (app.TimingHandler.CurrentWind.Wind.HasValue && !app.TimingHandler.CurrentWind.IsReset)
                {
                    title.SetText("text_wind", DisplayHelper.GetWindFormatted(app.TimingHandler.CurrentWind.Wind.Value));
                }
            }
            if (RoundKMIn)
            {
                // The same km-before-round precedence as TimingHandler_RoundKM.
                if (app.TimingHandler.CurrentKM != null)
                {
                    string kmStr = app.TimingHandler.CurrentKM.ToString();
                    kmStr = DisplayHelper.FormartValue(kmStr, true);
                    title.SetText("text_intermediate", kmStr);
                    title.CallSceneAction("set_km");
                }
                else if (app.TimingHandler.CurrentRound != null)
                {
                    string roundStr = app.TimingHandler.CurrentRound.ToString();
                    roundStr = DisplayHelper.FormartValue(roundStr, true);
                    title.SetText("text_intermediate", roundStr);
                    title.CallSceneAction("set_round");
                }
            }
            // text_laps is always written: the name when active, otherwise blank.
            if (IntermediateNameIn && !string.IsNullOrWhiteSpace(app.TimingHandler.CurrentIntermediateName))
            {
                title.SetText("text_laps", app.TimingHandler.CurrentIntermediateName);
            }
            else
            {
                title.SetText("text_laps", "");
            }
            if (LapsToGoIn)
            {
                SetLapsToGoInTitle(title, app.TimingHandler.CurrentLapsToGo);
            }
            // text_time2 is blanked unless the second time is shown and the handler holds a
            // current, non-reset value.
            if (SecondaryTimeIn && app.TimingHandler.CurrentSecondaryTime != null && !app.TimingHandler.CurrentSecondaryTime.IsReset)
            {
                title.SetText("text_time2", app.TimingHandler.CurrentSecondaryTime.ToString());
            }
            else
            {
                title.SetText("text_time2", "");
            }

            if (RecordsIn)
            {
                SetRecordsInTitle(title);
            }

            title.CallSceneAction("insert.in");

            base.OnInitialize(title);
        }

        /// <summary>
        /// Builds the pipe-joined AnimationIn list: time.in always, plus the in action of each
        /// flagged element, e.g. "time.in|wind.in|sponsor.in". AnimationIn and isHidden are set
        /// before base.OnShow runs.
        /// </summary>
        public override void OnShow(Title title)
        {
            List<string> animationIn = new List<string>();
            animationIn.Add(ActionInTime);
            if (WindIn)
            {
                animationIn.Add(ActionInWind);
            }
            if (RoundKMIn)
            {
                animationIn.Add(ActionInRoundKM);
            }
            if (IntermediateNameIn)
            {
                animationIn.Add(ActionInIntermediateName);
            }
            if (LapsToGoIn)
            {
                animationIn.Add(ActionInLapsToGo);
            }
            if (SecondaryTimeIn)
            {
                animationIn.Add(ActionInSecondaryTime);
            }
            if (RecordsIn)
            {
                animationIn.Add(ActionInRecords);
            }
            if (TimeToBeatIn)
            {
                animationIn.Add(ActionInTimeToBeat);
            }
            if (SponsorIn)
            {
                animationIn.Add(ActionInSponsor);
            }
            AnimationIn = string.Join("|", animationIn);
            isHidden = false;
            base.OnShow(title);
        }

        /// <summary>
        /// Mirror of OnShow for out actions. Only SponsorIn is cleared here, so the sponsor does
        /// not return on the next show; all other flags are kept and replayed by OnShow.
        /// </summary>
        public override void OnHide(Title title)
        {
            List<string> animationOut = new List<string>();
            animationOut.Add(ActionOutTime);
            if (WindIn)
            {
                animationOut.Add(ActionOutWind);
            }
            if (RoundKMIn)
            {
                animationOut.Add(ActionOutRoundKM);
            }
            if (IntermediateNameIn)
            {
                animationOut.Add(ActionOutIntermediateName);
            }
            if (LapsToGoIn)
            {
                animationOut.Add(ActionOutLapsToGo);
            }
            if (SecondaryTimeIn)
            {
                animationOut.Add(ActionOutSecondaryTime);
            }
            if (RecordsIn)
            {
                animationOut.Add(ActionOutRecords);
            }
            if (TimeToBeatIn)
            {
                animationOut.Add(ActionOutTimeToBeat);
            }
            if (SponsorIn)
            {
                animationOut.Add(ActionOutSponsor);
                SponsorIn = false;
            }
            AnimationOut = string.Join("|", animationOut);
            isHidden = true;
            base.OnHide(title);
        }
    }
}
