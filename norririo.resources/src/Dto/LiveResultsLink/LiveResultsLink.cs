/*
 * Data shapes for a live results feed: a start list for one heat holds its entries and heights,
 * and each entry holds its attempt results. Times are stored as tick counts. Display strings such
 * as the short start time and the best result are derived from the stored values on each read
 * rather than kept separately.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace norririo.resources.Dto.LiveResultsLink {
    public class LiveStartlistBase {
        public long? LastRemoteChange { get; set; }

        public long? StartTime { get; set; }

        public string ShortStartTime {
            get
            {
                // StartTime holds DateTime ticks, so a value for 14:05 on any day formats as
                // "14:05", and no value yields an empty string.
                if (!StartTime.HasValue)
                    return "";
                else
                    return new DateTime(StartTime.Value).ToString("HH:mm");


            }
        }

        public LiveEventType EventType { get; set; }

        public LiveEventState EventState { get; set; }

        public string Name { get; set; }

        public Guid HeatGuid { get; set; }

        public List<LiveEntryBase> Entries { get; set; }

        public List<LiveHeightBase> Heights { get; set; }

        public int CurrentEntry { get; set; }

        public int CurrentTry { get; set; }

        public bool Wind { get; set; }

        public int Maximum_cm { get; set; }

        public int Minimum_cm { get; set; }

        public long? RealStart { get; set; }

        public long? RealEnd { get; set; }

        public LiveEntryBase LastChangedLiveEntry { get; set; }

        public LiveStartlistBase()
        {
            RealStart = null;
            RealEnd = null;
            CurrentEntry = 0;
            CurrentTry = 0;
            // Entries and Heights start empty rather than null so callers can add to them
            // directly.
            Entries = new List<LiveEntryBase>();
            Heights = new List<LiveHeightBase>();
            this.HeatGuid = new Guid();
            LastChangedLiveEntry = null;
        }
    }

    public class LiveEntryBase
    {
        public long? LastRemoteChange { get; set; }

        public bool WithoutEval { get; set; }

        public string Bib { get; set; }

        public string Name { get; set; }

        public string Nation { get; set; }

        public string Club { get; set; }

        public int Yob { get; set; }

        public Guid EntryGuid { get; set; }

        /// <summary>
        /// Derived from BestResult. With results 1.85 and 1.9 it returns "1.90", and with no
        /// non-null results it returns an empty string. The decimal separator follows the current
        /// culture.
        /// </summary>
        public string BestResultString
        {
            get{
                if (BestResult != null)
                    return BestResult.Value.ToString("F2");
                else
                    return "";
            }
        }

        /// <summary>
        /// Excluded from JSON because it is recomputed from Results on each read.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public LiveResultBase BestResult
        {
            get
            {
                
                // The highest Value wins, so a larger value counts as better, and null entries in
                // Results are ignored.
                return
                    Results.Where(r => r != null)
                        .OrderByDescending(r => r.Value)
                        .FirstOrDefault();
            }
        }

        public List<LiveResultBase> Results { get; set; }

        public int? Rank { get; set; }

        public int StartPos { get; set; }

        public bool IsEnabled { get; set; }

        public string Comment { get; set; }

        public LiveEntryState State { get; set; }

        public int CurrentTry { get; set; }

        public bool YellowCard { get; set; }
        
        public bool RedCard { get; set; }

        public LiveEntryBase()
        {
            WithoutEval = false;
            Bib = "";
            Name = "";
            Nation = "";
            Club = "";
            Yob = 0;
            Rank = 0;
            StartPos = 0;
            IsEnabled = true;
            State = LiveEntryState.OK;
            CurrentTry = 0;
            // Each new entry gets a fresh random identifier, so entries can be told apart even
            // when names or bibs are equal.
            this.EntryGuid = Guid.NewGuid();
            Results = new List<LiveResultBase>();
        }
    }

    public class LiveResultBase
    {
        public double? Wind { get; set; }

        public string HighjumpTries { get; set; }

        public double Value { get; set; }

        public int Try { get; set; }

        public LiveResultBase()
        {
            Try = 0;
            Wind = null;
            Value = 0;
            HighjumpTries = "";
        }
    }
} 
