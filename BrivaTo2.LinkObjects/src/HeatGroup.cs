using System;
using System.Collections.Generic;
using BrivaTo2.LinkObjects.Enums;

namespace BrivaTo2.LinkObjects
{
    /// <summary>
    /// A heat group with its entries, heights and the current and next attempt position.
    /// </summary>
    public class HeatGroup
    {
        public Guid Id { get; set; }
        public Guid CompetitionId { get; set; }
        public string EventName { get; set; }
        public string ClassName { get; set; }
        public string SquadGroupName { get; set; }
        public bool Disabled { get; set; }

        public bool PoolMergeAllowed { get; set; }
        /// <summary>
        /// Type decides whether Heights and the height fields are used, or the try numbers.
        /// </summary>
        public EventType Type { get; set; }
        public EventState State { get; set; }


        /// <summary>
        /// Startzeit als Unixtimestamp
        /// </summary>
        public long? StartTime { get; set; }

        /// <summary>
        /// Liste der Starterdatensätze
        /// </summary>
        public List<Entry> Entries { get; set; }

        /// <summary>
        /// Liste der Höhen (Hochsprung & Stabhochsprung)
        /// </summary>
        public List<Height> Heights { get; set; }

        /// <summary>
        /// ID des aktuellen Athleten
        /// </summary>
        public Guid? CurrentEntry { get; set; }

        /// <summary>
        /// ID des nächsten Athleten
        /// </summary>
        public Guid? NextEntry { get; set; }

        /// <summary>
        /// Aktueller Versuch
        /// </summary>
        public int CurrentTry { get; set; }

        /// <summary>
        /// ID der aktuellen Höhe (Hoch- & Stabhochsprung)
        /// </summary>
        public Guid? CurrentHeight { get; set; }

        /// <summary>
        /// Nächster Versuch
        /// </summary>
        public int NextTry { get; set; }

        /// <summary>
        /// ID der nächsten Höhe
        /// </summary>
        public Guid? NextHeight { get; set; }

        /// <summary>
        /// Flag ob gemessen wird
        /// </summary>
        public bool WindMeasurement { get; set; }


        //Meta-Daten für Rankings und Co

        /// <summary>
        /// Metadata Update since LastChangedResult
        /// </summary>
        public Guid? LastChangedResult { get; set; }

        /// <summary>
        /// Metadata Update since LastChangedEntry
        /// </summary>
        public Guid? LastChangedEntry { get; set; }

        /// <summary>
        /// Metadata Update since LastChangedHeight
        /// </summary>
        public Guid? LastChangedHeight { get; set; }

        /// <summary>
        /// Metadata Update since LastChangedTry
        /// </summary>
        public int? LastChangedTry { get; set; }

        /// <summary>
        /// Time of the last change made remotely, or null when none was recorded.
        /// </summary>
        public DateTime? LastRemoteChange { get; set; }
    }

    /// <summary>
    /// Partial update carrying only ranking and next-position data, not the whole heat group.
    /// </summary>
    public class HeatGroupRankUpdate
    {
        public Guid Id { get; set; }
        public Guid? NextEntry { get; set; }
        /// <summary>
        /// Nullable, unlike HeatGroup.NextTry, so a missing value can mean no change.
        /// </summary>
        public int? NextTry { get; set; }
        public Guid? NextHeight { get; set; }
        public List<EntryRankUpdate> EntryRankUpdates { get; set; }
    }

    /// <summary>
    /// Matched to an Entry by Id; applies rank, visibility and best result.
    /// </summary>
    public class EntryRankUpdate
    {
        public Guid Id { get; set; }
        public int? Rank { get; set; }
        public bool IsEnabled { get; set; }
        public List<ResultUpdate> ResultUpdates { get; set; }
        public Guid? BestResultId { get; set; }
    }

    /// <summary>
    /// Toggles visibility of one result matched by Id.
    /// </summary>
    public class ResultUpdate
    {
        public Guid Id { get; set; }
        public bool IsEnabled { get; set; }
    }

    /// <summary>
    /// Numeric values are shared with peers and must stay stable.
    /// </summary>
    public enum EventState : int
    {
        None = 0,
        StartlistAvailable = 1,
        InProgress = 2,
        Finished = 3
    }
}
