namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Detailierter Wettbewerbtyp
    /// </summary>
    public enum AthDetailedEventType
    {
        /// <summary>
        /// Unbekannt
        /// </summary>
        Undefined = 1,

        /// <summary>
        /// Strecken-Wettbewerb
        /// </summary>
        Track,

        /// <summary>
        /// Wurf-Wettbewerb
        /// </summary>
        Throw,

        /// <summary>
        /// Vertikalsprung-Wettbewerb
        /// </summary>
        VerticalJump,

        /// <summary>
        /// 4x100 oder 4x400
        /// </summary>
        TrackRelay,

        /// <summary>
        /// Combined event made up of several disciplines.
        /// </summary>
        Combined,

        /// <summary>
        /// Strassenlauf-Wettbewerb
        /// </summary>
        Road,

        /// <summary>
        /// Horizontalsprung-Wettbewerb
        /// </summary>
        HorizontalJump,

        /// <summary>
        /// Kugelstossen-Wettbewerb
        /// </summary>
        ShotPut
    }
}
