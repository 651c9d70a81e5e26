namespace norririo.competition.Ladv
{
    /// <summary>
    /// Gender of a LADV athlete.
    /// </summary>
    [System.SerializableAttribute()]
    public enum sex
    {
        M,
        W
    }

    /// <summary>
    /// Kind of a LADV club: club, start community (STG) or training group (LG).
    /// </summary>
    [System.SerializableAttribute()]
    public enum clubType
    {
        CLUB,
        STG,
        LG
    }

    /// <summary>
    /// The LADV age codes (the LADV column of LadvClassMappingTable).
    /// </summary>
    [System.SerializableAttribute()]
    public enum AgeCode
    {
        M3, M4, M5, M6, M7, M8, M9, M10, M11, M12, M13, M14, M15, MKU8, MKU10, MKU12, MJU14, MJU16,
        MJU18, MJU20, MU23, M, M30, M35, M40, M45, M50, M55, M60, M65, M70, M75, M80, M85, M90, M95,
        W3, W4, W5, W6, W7, W8, W9, W10, W11, W12, W13, W14, W15, WKU8, WKU10, WKU12, WJU14, WJU16,
        WJU18, WJU20, WU23, W, W30, W35, W40, W45, W50, W55, W60, W65, W70, W75, W80, W85, W90, W95,
        T6, T7, T8, T9, T10, T11, TU8, TU10, TU12, XJU14, XJU16, XJU18, XJU20, X, XU23, X30, X35,
        X40, X50, X60, X70, WKU6, MKU6, WJEDER, MJEDER
    }
}
