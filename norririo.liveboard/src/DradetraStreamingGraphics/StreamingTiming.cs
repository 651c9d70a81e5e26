/*
 * Drives a "timing" graphics layout on a Feed: running, secondary, intermediate, finish and
 * correction times, wind, laps to go, records, time to beat and a sponsor part. If the application
 * and its timing handler exist, the constructor subscribes to the handler's events, and each
 * handler writes layout texts and "Display…" switches while tracking what is shown in the …In
 * flags. Show stores the heat values, applies the operator options and builds a fresh layout; Set
 * and SetOptions then update values and options. All writes pass through CanSendToDisplayBoard,
 * which blocks them until a layout exists and, after initialization, unless that layout is the
 * feed's current output.
 */
using DisplayBoard.Client;
using System;
using System.Collections.Generic;
using norririo.competition;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.competition.ExternalDevices.Livetime;
using norririo.liveboard;
using norririo.liveboard.DradetraDisplayBoard;
using norririo.resources.Language;
using System.Windows.Controls;
using DisplayBoard.Communication;

namespace norririo.liveboard.DradetraStreamingGraphics
{
	public class StreamingTiming
	{
        private readonly Feed _feed;
        /// <summary>
        /// Null when the current WPF application is not App; every later use goes through ?. or the
        /// event subscription guard.
        /// </summary>
        private readonly App _app;

        public StreamingTiming(Feed feed, TvBehaviour behaviour)
        {
            _feed = feed;
            Behaviour = behaviour;
            _app = System.Windows.Application.Current as App;

            Records = new List<Record>();
			// Without a timing handler no events are subscribed, so only Show, Set and the option
			// calls change the layout.
			if (_app?.TimingHandler == null)
			{
				return;
			}
			_app.TimingHandler.Reset += TimingHandler_Reset;
			_app.TimingHandler.RunningTime += TimingHandler_RunningTime;
			_app.TimingHandler.SecondaryRunningTime += TimingHandler_SecondaryRunningTime;
			_app.TimingHandler.IntermediateTime += TimingHandler_IntermediateTime;
			_app.TimingHandler.RoundKM += TimingHandler_RoundKM;
			_app.TimingHandler.FinishTime += TimingHandler_StopTime;
			_app.TimingHandler.CorrectionTime += TimingHandler_CorrectionTime;
			_app.TimingHandler.Wind += TimingHandler_Wind;
			_app.TimingHandler.LapsToGo += TimingHandler_LapsToGo;
			_app.TimingHandler.HideInfo += TimingHandler_HideInfo;
		}

        public TvBehaviour Behaviour { get; }

        /// <summary>
        /// Taken from the values on every Show and Set; while it is null, records and time to beat
        /// are cleared.
        /// </summary>
        public HeatGroup HG { get; private set; }

        public List<Record> Records { get; }

        private DisplayBoardClientLayout Layout { get; set; }

        private bool IsVisible { get; set; }

        /// <summary>
        /// …In flags record what the layout currently shows, while …Enabled flags hold the operator
        /// options. Comparing them lets a "Display…" switch be sent only when the visible state
        /// actually changes.
        /// </summary>
        private bool RecordsIn { get; set; }

        private bool TimeToBeatIn { get; set; }

        private bool SecondaryTimeIn { get; set; }

        private bool WindIn { get; set; }

        private bool RoundKMIn { get; set; }

        private bool IntermediateNameIn { get; set; }

        private bool SponsorIn { get; set; }

        private bool LapsToGoIn { get; set; }

        private bool RecordsEnabled { get; set; }

        private bool SecondaryTimeEnabled { get; set; }

        private bool TimeToBeatEnabled { get; set; }

        /// <summary>
        /// Null unless a heat is set and the given value is non-blank.
        /// </summary>
        private string TimeToBeatValue { get; set; }

        private bool TimeToBeatIsQualification { get; set; }

        /// <summary>
        /// True only inside ShowLayout, so the initial writes reach a layout that is not yet the
        /// feed output.
        /// </summary>
        private bool IsInitializing { get; set; }

        /// <summary>
        /// False once the feed's output shows a different layout, which silences all writes from
        /// this object.
        /// </summary>
        private bool IsOnAir { get => Layout != null && _feed.OutputLayout == Layout; }

		/// <summary>
		/// Records and time to beat are stored before ApplyOptions, so the visibility checks use
		/// the new data and set RecordsIn and TimeToBeatIn; InitializeLayout then reads those flags
		/// to decide which texts to write into the new layout. Returns the options now in effect.
		/// </summary>
		public TimingOptions Show(TimingValues values, TimingOptions options)
		{
			HG = values?.Heat;
			SetRecords(values?.Records);
			SetTimeToBeat(values?.TimeToBeatValue, values?.TimeToBeatIsQualification ?? false);
			ApplyOptions(options);
			ShowLayout();
			return CurrentOptions();
		}

		/// <summary>
		/// Before the first Show this only stores the values. Once the layout is visible, it
		/// re-runs the visibility checks with the current enabled flags, so a new heat without
		/// records turns the records part off.
		/// </summary>
		public void Set(TimingValues values)
		{
			HG = values?.Heat;
			SetRecords(values?.Records);
			SetTimeToBeat(values?.TimeToBeatValue, values?.TimeToBeatIsQualification ?? false);
			if (!IsVisible)
			{
				return;
			}
			SetText("text_event", HG != null ? DisplayHelper.GetShortEventAndClassName(HG) : "");
			SetRecordsVisible(RecordsEnabled);
			SetTimeToBeatVisible(TimeToBeatEnabled);
		}

		public TimingOptions SetOptions(TimingOptions options)
		{
			ApplyOptions(options);
			return CurrentOptions();
		}

		/// <summary>
		/// The state is stored even while nothing is shown, and the new state is returned; the
		/// layout is touched only when visible.
		/// </summary>
		public bool ShowSponsor(bool show)
		{
			SponsorIn = show;
			if (IsVisible)
			{
				SetDisplay("Sponsor", show);
				SetFlag("SponsorIn", show);
			}
			return SponsorIn;
		}

		public bool ToggleSponsor()
		{
			return ShowSponsor(!SponsorIn);
		}

		/// <summary>
		/// A null options object leaves every setting unchanged.
		/// </summary>
		private void ApplyOptions(TimingOptions options)
		{
			if (options == null)
			{
				return;
			}
			SetSecondaryTimeVisible(options.SecondaryTimeEnabled);
			SetRecordsVisible(options.RecordsEnabled);
			SetTimeToBeatVisible(options.TimeToBeatEnabled);
		}

		private TimingOptions CurrentOptions()
		{
			return new TimingOptions
			{
				SecondaryTimeEnabled = SecondaryTimeEnabled,
				RecordsEnabled = RecordsEnabled,
				TimeToBeatEnabled = TimeToBeatEnabled
			};
		}

		/// <summary>
		/// Creates a new layout on every call and wires it to the feed's previews and outputs. The
		/// transaction wraps loading, initialization and the switch to the feed.
		/// </summary>
		private void ShowLayout()
		{
            Layout = new DisplayBoardClientLayout("timing");
            Layout.Previews = _feed.Previews;
            Layout.Outputs = _feed.Outputs;

			Layout.TransactionBegin();
			Layout.LoadAll();
			// Set after LoadAll and before InitializeLayout so its writes pass
			// CanSendToDisplayBoard even though the layout is not yet on air.
			IsInitializing = true;
			InitializeLayout();
            _feed.ShowLayout(Layout, true);
			IsInitializing = false;
			Layout.TransactionEnd();
			// Nothing in this class sets this back to false.
			IsVisible = true;
		}

		/// <summary>
		/// Brings a fresh layout up to the timing handler's current values; optional parts are
		/// written only when their …In flag says they are shown.
		/// </summary>
		private void InitializeLayout()
		{
			SetText("Time", _app?.TimingHandler?.CurrentTime?.ToString() ?? string.Empty);
			SetText("Event", HG != null ? DisplayHelper.GetShortEventAndClassName(HG) : string.Empty);
			if (WindIn && _app?.TimingHandler?.CurrentWind?.Wind != null)
			{
				SetText("Wind", DisplayHelper.GetWindFormatted(_app.TimingHandler.CurrentWind.Wind.Value));
			}
			if (SecondaryTimeIn && _app?.TimingHandler?.CurrentSecondaryTime != null)
			{
				SetText("ContinuousTime", _app.TimingHandler.CurrentSecondaryTime.ToString());
			}
			if (IntermediateNameIn && !string.IsNullOrWhiteSpace(_app?.TimingHandler?.CurrentIntermediateName))
			{
				SetText("LapsToGo", _app.TimingHandler.CurrentIntermediateName);
			}
			if (LapsToGoIn)
			{
				int? currentLapsToGo = _app?.TimingHandler?.CurrentLapsToGo;
				// A missing value becomes 0, which SetLapsToGo renders with the laps-to-go format
				// rather than the last-lap text.
				SetLapsToGo(currentLapsToGo.GetValueOrDefault());
			}
			if (RecordsIn)
			{
				SetRecordsText();
			}
			if (TimeToBeatIn)
			{
				SetTimeToBeatText();
			}
		}

		/// <summary>
		/// Clears the secondary time and laps texts, drops every transient …In flag and turns off
		/// their display switches. RecordsIn and TimeToBeatIn are left as they are.
		/// </summary>
		private void TimingHandler_Reset(LivetimeData ltd)
		{
			string name = "Time";
			string text = ltd?.ToString();
            if (text == null)
            {
                text = string.Empty;
            }
            SetText(name, text);           
            SetText("text_time2", "");
			SetText("text_laps", "");
			WindIn = false;
			RoundKMIn = false;
			IntermediateNameIn = false;
			SecondaryTimeIn = false;
			SponsorIn = false;
			LapsToGoIn = false;
			SetDisplay("Wind", value: false);
			SetDisplay("Intermediate", value: false);
			SetDisplay("Info", value: false);
			SetDisplay("Time2", value: false);
			SetDisplay("Sponsor", value: false);
			SetDisplay("LapsToGo", value: false);
		}

		private void TimingHandler_RunningTime(LivetimeData ltd)
		{
			string name = "Time";
            string text = ltd?.ToString();
            if (text == null)
            {
                text = string.Empty;
            }
            SetText(name, text);
		}

		/// <summary>
		/// Ignored unless the secondary time option is on; the Time2 switch is sent only for the
		/// first value after the part was hidden.
		/// </summary>
		private void TimingHandler_SecondaryRunningTime(LivetimeData ltd)
		{
			if (SecondaryTimeEnabled)
			{
				string name = "text_time2";
                string text = ltd?.ToString();
                if (text == null)
                {
                    text = string.Empty;
                }
				SetText(name, text);
				if (!SecondaryTimeIn)
				{
					SecondaryTimeIn = true;
					SetDisplay("Time2", value: true);
				}
			}
		}

		/// <summary>
		/// With automatic sponsor enabled, a finish time also brings the sponsor in.
		/// </summary>
		private void TimingHandler_StopTime(LivetimeData ltd)
		{
			if (Behaviour.AutomaticTimingSponsorEndabled)
			{
				ShowSponsor(show: true);
            }
			string name = "Time";
            string text = ltd?.ToString();
            if (text == null)
            {
                text = string.Empty;
            }
            SetText(name, text);
		}

		private void TimingHandler_CorrectionTime(LivetimeData ltd)
		{
			string name = "Time";
            string text = ltd?.ToString();
            if (text == null)
            {
                text = string.Empty;
            }
            SetText(name, text);
		}

		/// <summary>
		/// Unlike the secondary time, wind needs no option; any wind event shows the wind part.
		/// </summary>
		private void TimingHandler_Wind(decimal windVal)
		{
			WindIn = true;
			SetText("text_wind", DisplayHelper.GetWindFormatted(windVal));
			SetDisplay("Wind", value: true);
		}

		/// <summary>
		/// Distance takes precedence over the round when both are present. When both are null,
		/// RoundKMIn becomes false but nothing is sent, so a shown intermediate part stays on
		/// screen.
		/// </summary>
		private void TimingHandler_RoundKM(LivetimeData roundVal, LivetimeData kmVal)
		{
			RoundKMIn = kmVal != null || roundVal != null;
			if (kmVal != null)
			{
				SetText("text_intermediate", DisplayHelper.FormartValue(kmVal.ToString(), true));
				SetDisplay("KM", value: true);
				SetDisplay("Round", value: false);
			}
			else
			{
				if (roundVal == null)
				{
					return;
				}
				SetText("text_intermediate", DisplayHelper.FormartValue(roundVal.ToString(), true));
				SetDisplay("KM", value: false);
				SetDisplay("Round", value: true);
			}
			SetDisplay("Intermediate", value: true);
		}

		/// <summary>
		/// A blank name updates only the time and leaves any earlier info text and Info switch
		/// unchanged.
		/// </summary>
		private void TimingHandler_IntermediateTime(LivetimeData ltd, string name)
		{
			if (Behaviour.AutomaticTimingSponsorEndabled)
			{
				ShowSponsor(show: true);
			}
			string name2 = "Time";
			string text = ltd?.ToString();
            if (text == null)
            {
                text = string.Empty;
            }
            SetText(name2, text);
			if (!string.IsNullOrWhiteSpace(name))
			{
				IntermediateNameIn = true;
                SetText("text_laps", name);
				SetDisplay("Info", value: true);
			}
		}

		/// <summary>
		/// A positive count shows the part only when the behaviour allows it. For example, 3 shows
		/// "3" with the laps-to-go text and 1 shows the last-lap text, while 0 or a disabled
		/// behaviour hides a shown part.
		/// </summary>
		private void TimingHandler_LapsToGo(int lapsToGo)
		{
			if (lapsToGo > 0 && Behaviour.LapsToGoEndabled)
			{
				// The old state is kept so the display switch is sent only when the part first
				// appears; the number itself is updated on every call.
				bool lapsToGoIn = LapsToGoIn;
				LapsToGoIn = true;
				SetLapsToGo(lapsToGo);
				if (!lapsToGoIn)
				{
					SetDisplay("LapsToGo", value: true);
				}
			}
			else if (LapsToGoIn)
			{
				LapsToGoIn = false;
				SetDisplay("LapsToGo", value: false);
			}
		}

		/// <summary>
		/// Hides only the parts flagged as shown and then clears those flags. Wind, secondary time,
		/// records and time to beat are not affected.
		/// </summary>
		private void TimingHandler_HideInfo()
		{
			if (Behaviour.AutomaticTimingSponsorEndabled)
			{
				ShowSponsor(show: false);
            }
			if (RoundKMIn)
			{
				SetDisplay("Intermediate", value: false);
            }
			if (IntermediateNameIn)
			{
				SetDisplay("Info", value: false);
            }
			if (LapsToGoIn)
			{
				SetDisplay("LapsToGo", value: false);
            }
			RoundKMIn = false;
			IntermediateNameIn = false;
			LapsToGoIn = false;
			SetText("text_laps", "");
		}

		private void SetRecords(List<Record> records)
		{
            // Cleared on every call; without a heat the list stays empty, so records can show only
            // for a heat.
            Records.Clear();
			if (HG == null || records == null)
			{
				return;
			}
			Records.AddRange(records);
		}

		private void SetTimeToBeat(string value, bool isQualification)
		{
			TimeToBeatValue = HG != null && !string.IsNullOrWhiteSpace(value) ? value : null;
			TimeToBeatIsQualification = isQualification;
		}

		private void SetSecondaryTimeVisible(bool enable)
		{
			SecondaryTimeEnabled = enable;
			// Turning the option off hides the part at once; turning it on waits for the next
			// secondary running time event.
			if (!enable && SecondaryTimeIn)
			{
				SecondaryTimeIn = false;
				SetText("text_time2", "");
				SetDisplay("Time2", value: false);
			}
		}

		/// <summary>
		/// Record texts are refreshed whenever records show, but the Records switch is sent only
		/// when visibility changes.
		/// </summary>
		private void SetRecordsVisible(bool enable)
		{
			RecordsEnabled = enable;
			bool showRecords = enable && Records.Count > 0;
			if (showRecords)
			{
				SetRecordsText();
			}
			if (RecordsIn != showRecords)
			{
				RecordsIn = showRecords;
				SetDisplay("Records", showRecords);
			}
		}

		private void SetTimeToBeatVisible(bool enable)
		{
			TimeToBeatEnabled = enable;
			bool showTimeToBeat = enable && !string.IsNullOrWhiteSpace(TimeToBeatValue);
			if (showTimeToBeat)
			{
				SetTimeToBeatText();
			}
			if (TimeToBeatIn != showTimeToBeat)
			{
				TimeToBeatIn = showTimeToBeat;
				SetDisplay("TimeToBeat", showTimeToBeat);
			}
		}

		/// <summary>
		/// Shows at most two records, formatted with the heat event's value format; with exactly
		/// one record, Record2 is switched off.
		/// </summary>
		private void SetRecordsText()
		{
			if (Records.Count == 0 || HG == null)
			{
				return;
			}
			SetText("group_line1/text_recordName", Records[0].ResolverTracker.PrintCode);
			SetText("group_line1/text_recordTime", DisplayHelper.FormartValue(Records[0].OutputValue(HG.Round.Event.ValueFormat), true));
			if (Records.Count == 1)
			{
				SetDisplay("Record1", value: true);
				SetDisplay("Record2", value: false);
				return;
			}
			SetText("group_line2/text_recordName", Records[1].ResolverTracker.PrintCode);
			SetText("group_line2/text_recordTime", DisplayHelper.FormartValue(Records[1].OutputValue(HG.Round.Event.ValueFormat), true));
			SetDisplay("Record1", value: true);
			SetDisplay("Record2", value: true);
		}

		private void SetTimeToBeatText()
		{
			if (!string.IsNullOrWhiteSpace(TimeToBeatValue))
			{
				SetText("text_timeToBeatValue", TimeToBeatValue);
				SetText("text_timeToBeatLabel", TimeToBeatIsQualification ? DisplayLanguage.Instance.TimeToBeatQualificationLabel : DisplayLanguage.Instance.TimeToBeatWinLabel);
			}
		}

		/// <summary>
		/// Example: 1 sets the last-lap text and the LastLap switch; 5 fills the LapsToGoInfo
		/// format with 5 and turns on LapsToGoInfo instead.
		/// </summary>
		private void SetLapsToGo(int lapsToGo)
		{
			string info = DisplayLanguage.Instance.LapsToGoLastLapInfo;
			string nextState = "set_lastLap";
			if (lapsToGo != 1)
			{
				info = string.Format(DisplayLanguage.Instance.LapsToGoInfo, lapsToGo);
				nextState = "set_lapsToGo";
			}
			SetText("text_lapsToGoNumber", lapsToGo.ToString());
			SetText("text_lapsToGoInfo", info);
            SetDisplay("LastLap", (nextState == "set_lastLap"));
            SetDisplay("LapsToGoInfo", (nextState == "set_lapsToGo"));
        }

		/// <summary>
		/// Null becomes empty. Exceptions from the layout are swallowed, so a failing write never
		/// propagates into the timing event handlers.
		/// </summary>
		private void SetText(string name, string value)
		{
			if (CanSendToDisplayBoard())
			{
				try
				{
					Layout?.SetText(name, value ?? string.Empty);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Writes both the Value and the Visibility property of the named element with the same
		/// bool.
		/// </summary>
		private void SetFlag(string name, bool value)
		{
			if (CanSendToDisplayBoard())
			{
				try
				{
					Layout?.SetProperty(name, "Value", value);
					Layout?.SetProperty(name, "Visibility", value);
				}
				catch (Exception)
                {
                }
			}
		}

		/// <summary>
		/// The layout property name is "Display" plus the part name, e.g. "DisplayWind".
		/// </summary>
		private void SetDisplay(string name, bool value)
		{
			if (CanSendToDisplayBoard())
			{
				try
				{
					Layout?.SetProperty("Display"+name, "Value", value);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Nothing is sent without a layout. During initialization writes always pass; after that
		/// they pass only while this layout is on air.
		/// </summary>
		private bool CanSendToDisplayBoard()
		{
			if (Layout != null)
			{
				if (!IsInitializing)
				{
					return IsOnAir;
				}
				return true;
			}
			return false;
		}
	}
}
