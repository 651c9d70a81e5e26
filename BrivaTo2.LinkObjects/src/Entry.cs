using System;
using System.Collections.Generic;
using BrivaTo2.LinkObjects.Enums;

namespace BrivaTo2.LinkObjects
{
    /// <summary>
    /// One athlete's entry within a heat group, with results, rank and status.
    /// </summary>
    public class Entry
    {
        public string ClassShort { get; set; }
        public Guid Id { get; set; }

        public int StartPos { get; set; }

        public bool WithoutEval { get; set; }
        public string Bib { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        /// <summary>
        /// Kombinierter Name aus Vor- & Nachnamen
        /// </summary>
        public string Name => Firstname + " " + Lastname?.ToUpper();

        /// <summary>
        /// Clubname
        /// </summary>
        public string Club { get; set; }

        /// <summary>
        /// Liste der Ergebnisse
        /// </summary>
        public List<Result> Results { get; set; }

        /// <summary>
        /// Platzierung
        /// </summary>
        public int? Rank { get; set; }

        /// <summary>
        /// Sichtbarkeit des Datensatzes im Wettkampf
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Freitext-Nachricht z.B. DNS, verspätet, etc.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// State is kept apart from Comment, which holds only free text.
        /// </summary>
        public EntryState State { get; set; }

        /// <summary>
        /// Refers to the Id of one result in Results, or null when none counts as best.
        /// </summary>
        public Guid? BestResultId { get; set; }

        public bool YellowCard { get; set; }
        public bool RedCard { get; set; }

        /// <summary>
        /// Maps a key to a start position for a changed start order.
        /// </summary>
        public Dictionary<string, int> DropStartlist { get; set; }
    }
}
