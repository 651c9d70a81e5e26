namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Wettbewerbtyp
    /// </summary>
    public enum AthEventType
    {
        /// <summary>
        /// Unbekannt
        /// </summary>
        Undefined = 1,

        /// <summary>
        /// Rennen
        /// </summary>
        Race,

        /// <summary>
        /// Wurflänge
        /// </summary>
        ThrowLong,

        /// <summary>
        /// Höhe
        /// </summary>
        Height,

        /// <summary>
        /// Staffel
        /// </summary>
        Relay,

        /// <summary>
        /// Mehrkampf
        /// </summary>
        Combined
    }
}
