using System;

namespace norririo.competition
{
    /// <summary>
    /// Stringkonstanten für die Arbeit mit dem GenericStore-Feature
    /// </summary>
    public static class GenericStoreKeys
    {
        /// <summary>
        /// Emailadresse des Wettkampf-Erstellers
        /// </summary>
        public const string Creator = "Creator";
        /// <summary>
        /// Version des letzten Öffnens
        /// </summary>
        public const string LastOpenerVersion = "LastOpenerVersion";
        /// <summary>
        /// Wettkampf ist offen
        /// </summary>
        public const string IsOpen = "IsOpen";
        /// <summary>
        /// Wettkampf kommt von Download and muss beim Oeffnen nicht hochgeladen werden
        /// </summary>
        public const string IsDownload = "NetworkDownload";
        /// <summary>
        /// Datum und Zeit des Wettkampf-Abschlusses (String InvariantCulture)
        /// </summary>
        public const string CompetitionClosed = "CompetitionClosed";
    }
}
