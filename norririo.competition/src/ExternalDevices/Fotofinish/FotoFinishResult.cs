/*
 * Holds photo-finish timing results for one heat and for each athlete in it, and writes them into
 * a competition's heat group. FotofinishHeatResult carries heat-level data such as wind, start
 * time and file name, plus a list of FotofinishSingleResult rows. On submission, each row is
 * matched to an entry of the target HeatGroup through ExternalDataModelHelper using the submission
 * mode, bib and lane. The entry then receives the row's state, best value and resolution, and
 * optionally its comment, reaction time and decoder intermediates. The heat group's results are
 * then recalculated asynchronously. FotofinishDeleteSingleResult is a row preset to no state and
 * zero value that writes to a single entry the same way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using norririo.resources;
using norririo.resources.Annotations;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using BRARETEC;

namespace norririo.competition.ExternalDevices.Fotofinish {
   /// <summary>
   /// One athlete's line of a photo-finish result. Setting Bib, Lane, Value, Rank, Comment or
   /// ReactionTime raises PropertyChanged; the other properties do not notify.
   /// </summary>
   public class FotofinishSingleResult : INotifyPropertyChanged {
      private string _bib;
      private int _lane;
      private int _rank;
      /// <summary>
      /// Backing field for Value; in MacFinish it receives the integer returned by
      /// TextHelper.TimestringToMillisecondsInt.
      /// </summary>
      private double _value;
      private string _comment;
      private decimal? _ReactionTime;


      /// <summary>
      /// Resolution starts at 2 and Comment at an empty string. Setting Comment here already raises
      /// PropertyChanged, before anyone can have subscribed.
      /// </summary>
      public FotofinishSingleResult() {
         Resolution = 2;
         Comment = "";
      }
      public int Eventnumber { get; set; }

      public int Roundnumber { get; set; }

      public int Heatnumber { get; set; }

      public int Lap { get; set; }

      public bool ContainsReactionTime { get; set; }
      public string Bib {
         get => _bib;

         set {
            _bib = value;
            OnPropertyChanged(nameof(Bib));
         }
      }

      public string Comment {
         get => _comment;
         set {
            _comment = value;
            OnPropertyChanged(nameof(Comment));
         }
      }

      public int Lane {
         get => _lane;

         set {
            _lane = value;
            OnPropertyChanged(nameof(Lane));
         }
      }
      /// <summary>
      /// Get-only list, so readers add to it rather than replace it; SubmitToHeatgroupAsync pairs
      /// its values by index with the entry's decoder intermediate timelines.
      /// </summary>
      public List<int> Intermediates { get; } = new List<int>();


      public EntryState Status { get; set; }

      public double Value {
         get => _value;

         set {
            _value = value;
            OnPropertyChanged(nameof(Value));
         }
      }

      /// <summary>
      /// Passed along with Value to the TextHelper formatters and copied to the entry's
      /// Best.Resolution on submission.
      /// </summary>
      public int Resolution { get; set; }

      public int Rank {
         get => _rank;
         set {
            _rank = value;
            OnPropertyChanged(nameof(Rank));
         }
      }
      public decimal? ReactionTime {
         get => _ReactionTime;
         set { _ReactionTime = value; OnPropertyChanged(nameof(ReactionTime)); }
      }


      #region HELPER
      /// <summary>
      /// Target heat group set by the reader; it may be null, in which case GetTimeString falls
      /// back to the normal format.
      /// </summary>
      public HeatGroup HeatGroup { get; set; }
      #endregion

      #region NOTIFY-PROPERTY-CHANGED
      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Returns the nullable answer of ExternalDataModelHelper.EntryInHeatGroup for this row's bib
      /// and lane in its HeatGroup under the given mode.
      /// </summary>
      public bool? ResultInHg(FotofinishSubmissionType mode) {
         return ExternalDataModelHelper.EntryInHeatGroup(mode, HeatGroup, Bib, Lane);
      }


      /// <summary>
      /// Chooses the formatter by the event's ValueFormat: "s" uses the seconds form, while "m",
      /// any other format, or a missing HeatGroup, Round or Event uses the normal form. A unit is
      /// appended only for "s" and "m" and only when withunit is true; text containing ':' gets the
      /// minute abbreviation, otherwise the second abbreviation.
      /// </summary>
      public string GetTimeString(bool withunit = false) {
         if (HeatGroup?.Round?.Event == null) return GetTimeNormalString();

         if (HeatGroup.Round.Event.ValueFormat == "s") {
            var seconds = GetTimeSecondsString();
            if (withunit) seconds += " " + (seconds.Contains(":") ? "norririo.resources:printing:minute_short".GetLocalizedValue<string>() : "norririo.resources:printing:second_short".GetLocalizedValue<string>());
            return seconds;
         }

         if (HeatGroup.Round.Event.ValueFormat == "m") {
            var normal = GetTimeNormalString();
            if (withunit) normal += " " + (normal.Contains(":") ? "norririo.resources:printing:minute_short".GetLocalizedValue<string>() : "norririo.resources:printing:second_short".GetLocalizedValue<string>());
            return normal;
         }

         return GetTimeNormalString();
      }

      public string GetTimeNormalString() => resources.TextHelper.GetTimeNormalString(Value, Resolution);

      public string GetTimeSecondsString() => resources.TextHelper.GetTimeSecondsString(Value, Resolution);

      [NotifyPropertyChangedInvocator]

      protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
         PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
      }
      #endregion
   }

   /// <summary>
   /// Constructor resets Status to None, Value to 0 and Resolution to 2, so submitting this row
   /// overwrites the matching entry's result with these values.
   /// </summary>
   public class FotofinishDeleteSingleResult : FotofinishSingleResult {
      public FotofinishDeleteSingleResult() {
         base.Status = EntryState.None;
         base.Value = 0;
         base.Resolution = 2;
      }

      /// <summary>
      /// Returns without effect if hg is null or no entry matches. Unlike the heat-level submit, it
      /// writes no reaction time, intermediates or heat metadata before recalculating.
      /// </summary>
      public async Task SubmitToHeatgroup(FotofinishSubmissionType submissionMode, bool useComments, HeatGroup hg) {
         if (hg == null) return;
         var ent = ExternalDataModelHelper.GetEntryOfHeatGroup(submissionMode, hg, this.Bib, this.Lane);
         if (ent == null) return;
         ent.State = Status;
         ent.Best.Value = Value;
         ent.Best.Resolution = Resolution;
         // With comments enabled, a null or whitespace comment is stored as an empty string,
         // replacing whatever comment the entry had.
         if (useComments) ent.Comment = (string.IsNullOrWhiteSpace(Comment) ? "" : Comment);
         await hg.RecalcResultChangeAsync();
      }
   }

   /// <summary>
   /// Contents of one photo-finish result file. Only Eventnumber and SingleResults raise
   /// PropertyChanged.
   /// </summary>
   public class FotofinishHeatResult : INotifyPropertyChanged {
      public FotofinishHeatResult() {
         SingleResults = new ObservableList<FotofinishSingleResult>();
         // Time starts at the sentinel built from SqlDateTime.MinValue.TimeTicks; ToString and
         // SubmitToHeatgroupAsync treat only values strictly above it as a real start time.
         Time = TimeSpan.FromTicks(System.Data.SqlTypes.SqlDateTime.MinValue.TimeTicks);
         UseFilenameForOutput = false;
         // -1 marks the event, round and heat numbers as unknown; ToString prints them unchanged.
         Eventnumber = -1;
         Roundnumber = -1;
         Heatnumber = -1;
      }

      public void ResetTime() {
         Time = TimeSpan.FromTicks(System.Data.SqlTypes.SqlDateTime.MinValue.TimeTicks);
      }

      private int _eventnumber;

      public int Eventnumber {
         get => _eventnumber;
         set {
            _eventnumber = value;
            OnPropertyChanged(nameof(Eventnumber));
         }
      }

      public int Roundnumber { get; set; }

      public int Heatnumber { get; set; }

      public DateTime Date { get; set; }

      public TimeSpan Time { get; set; }

      public decimal? Wind { get; set; }

      public double Temperature { get; set; }


      public string Filename { get; set; }

      public bool Official { get; set; }

      public bool ContainsReactionTimes { get; set; }
      public bool IsLive { get; set; }
      public bool ImportDecoderIntermediates { get; set; }

      /// <summary>
      /// Computed from ToString, so it raises no change notification of its own.
      /// </summary>
      public string Name => ToString();

      public bool UseFilenameForOutput { get; set; }

      public bool UseTimeWhenFilenameOutput { get; set; }

      private ObservableList<FotofinishSingleResult> _singleResults;
      public ObservableList<FotofinishSingleResult> SingleResults {
         get => _singleResults;
         set {
            _singleResults = value;
            OnPropertyChanged(nameof(SingleResults));
         }
      }


      #region HELPER
      public HeatGroup HeatGroup { get; set; }

      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Builds the label: "LIVE: " when IsLive, then the heat group's FullInfoNameLined if linked.
      /// Otherwise, with UseFilenameForOutput and a file name, it uses the file name, optionally
      /// prefixed by "[hh:mm] ". Otherwise it uses "[hh:mm event/round/heat]" plus the file name.
      /// Example: no HeatGroup, UseFilenameForOutput false, Time 14:05, numbers 3/1/2 and Filename
      /// "a.txt" give "[14:05 3/1/2] a.txt".
      /// </summary>
      public override string ToString() {
         var text = "";
         if (IsLive) {
            text += "LIVE: ";
         }

         if (HeatGroup != null) {
            text += HeatGroup.FullInfoNameLined;
         }
         else if (UseFilenameForOutput && !string.IsNullOrWhiteSpace(Filename)) {
            if (UseTimeWhenFilenameOutput && Time > TimeSpan.FromTicks(System.Data.SqlTypes.SqlDateTime.MinValue.TimeTicks)) text += "[" + Time.ToString(@"hh\:mm") + "] ";
            text += Filename;
         }
         else {
            text += "[";
            if (Time > TimeSpan.FromTicks(System.Data.SqlTypes.SqlDateTime.MinValue.TimeTicks)) text += Time.ToString(@"hh\:mm") + " ";
            text += Eventnumber + "/" + Roundnumber + "/" + Heatnumber + "]";
            if (!string.IsNullOrWhiteSpace(Filename)) text += " " + Filename;
         }

         return text;
      }


      /// <summary>
      /// Returns at once if hg is null. Wind is copied only when the event records wind and a value
      /// is present. The file name and current time of day always overwrite the heat group's
      /// photo-finish fields, and the start time is copied only if above the sentinel.
      /// </summary>
      public async Task SubmitToHeatgroupAsync(FotofinishSubmissionType submissionMode, bool useComments, HeatGroup hg) {
         // Ranglisten der Entries aktualisieren
         if (hg == null) return;
         if (hg.Round.Event.Wind)
            if (Wind.HasValue)
               hg.Wind = Wind;
         hg.FotofinishFile = Filename;
         hg.FotofinishSubmission = DateTime.Now.TimeOfDay;
         if (Time.Ticks > System.Data.SqlTypes.SqlDateTime.MinValue.TimeTicks) hg.RealStarttime = Time;

         foreach (var result in SingleResults) {
            var ent = ExternalDataModelHelper.GetEntryOfHeatGroup(submissionMode, hg, result.Bib, result.Lane);
            // Rows with no matching entry are skipped without notice.
            if (ent == null) continue;
            ent.State = result.Status;
            ent.Best.Value = result.Value;
            ent.Best.Resolution = result.Resolution;
            if (useComments) ent.Comment = (string.IsNullOrWhiteSpace(result.Comment) ? "" : result.Comment);
            // Copied whenever the heat flags reaction times, so a row with a null ReactionTime
            // clears the entry's value.
            if (ContainsReactionTimes) ent.ReactionTime = result.ReactionTime;
            if (ImportDecoderIntermediates && result.Intermediates.Count > 0) ApplyDecoderIntermediates(ent, result.Intermediates);
         }
         // After all rows are written, each transponder intermediate of the event is re-ranked in
         // ascending distance order, before the final recalculation.
         if (ImportDecoderIntermediates && !hg.Round.Event.TransponderIntermediates.IsNullOrEmtpy()) {
            foreach (var inter in hg.Round.Event.TransponderIntermediates.OrderBy(d => d.Distance)) {
               inter.CalculateRanking(hg, true);
            }
         }
         await hg.RecalcResultChangeAsync();
      }

      /// <summary>
      /// Regenerates the entry's intermediate timelines, keeps those marked as decoder
      /// intermediates, sorts them by distance and assigns the values by index. Surplus on either
      /// side is ignored: 3 values and 2 decoder timelines set only the first two.
      /// </summary>
      private static void ApplyDecoderIntermediates(SingleEntry ent, List<int> intermediates) {
         ent.GenerateIntermediateTimes();
         var timelines = ent.IntermediateTimelines
            .Where(t => t.IntermediateTime != null && t.IntermediateTime.IsDecoderIntermediate)
            .OrderBy(t => t.IntermediateTime.Distance)
            .ToList();

         var count = Math.Min(intermediates.Count, timelines.Count);
         for (var i = 0; i < count; i++) {
            timelines[i].TimeValue = intermediates[i];
         }
      }

      [NotifyPropertyChangedInvocator]

      protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
         PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
      }
      #endregion
   }

}
