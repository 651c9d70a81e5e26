using System;

namespace BrivaTo2.LinkObjects
{
    /// <summary>
    /// One attempt of an entry; which fields apply depends on the event type.
    /// </summary>
    public class Result
    {
        /// <summary>
        /// Eindeutige Id des Resultates
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gemessener Wert (für Sprungtabellen [LJ, TJ])
        /// </summary>
        public decimal? Wind { get; set; }

        /// <summary>
        /// Versuche (HJ, StHJ)
        /// </summary>
        public string HighjumpTries { get; set; }

        /// <summary>
        /// Gültiger Ergebniswert für Entry
        /// </summary>
        public decimal Value { get; set; }

        /// <summary>
        /// Versuchsnummer 
        /// for Jump Throw Disciplines [LJ, TJ, Hammer, Discus, Javelin, Shotput]
        ///Try numbers go upwards
        /// </summary>
        public int Try { get; set; }

        /// <summary>
        /// Auf welche Höhe bezieht sich der Versuch
        /// for Height disciplines [Highjump, Polevault]
        /// </summary>
        public Guid HeightId { get; set; }

        /// <summary>
        /// Reihenfolge der Versuche
        /// </summary>
        public int Order { get; set; }
    }
}
