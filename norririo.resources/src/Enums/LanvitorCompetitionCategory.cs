/*
 * Every member has an explicit code, so declaration order does not affect the numbers, and numeric
 * ranges group the categories. No member has value 0, so a default or uninitialised value of this
 * enum matches no name. The codes have gaps: 235 to 295, 330 to 395, 535 to 595, with further
 * holes where the step grows to 10.
 */
namespace norririo.resources.Enums
{
    /// <summary>
    /// LANVITOR categories with explicit codes in steps of 5: 2xx and 3xx stadium, 4xx World Athletics
    /// stadium, 5xx and 6xx non-stadium.
    /// </summary>
    public enum LanvitorCompetitionCategory
    {
        // Stadium Category (LANVITOR)
        Stadia_Kreismeisterschaften = 200,
        Stadia_Bezirksmeisterschaften = 205,
        Stadia_Landesmeisterschaften = 210,
        Stadia_Regionalmeisterschaften = 215,
        Stadia_DeutscheMeisterschaften = 220,
        Stadia_Vergleichskämpfe = 225,
        Stadia_Länderkämpfe = 230,
        /// <summary>
        /// After Stadia_Länderkämpfe at 230 the codes jump to 300, leaving 235 to 295 unused.
        /// </summary>
        Stadia_VereinsoffeneVeranstaltungen = 300,
        Stadia_KreisoffeneVeranstaltungen = 305,
        Stadia_BezirksoffeneVeranstaltungen = 310,
        Stadia_LandesoffeneVeranstaltungen = 315,
        Stadia_Veranstaltungen3LVoderLVNachbarland = 320,
        Stadia_StadionnaheLeichtathletischeErlebnisveranstaltungen = 325,
        /// <summary>
        /// The 4xx block starts at 400 after 325, so 330 to 395 are unused.
        /// </summary>
        Stadia_NationaleVeranstaltungWACatF = 400,
        Stadia_InternationaleVeranstaltungWACatF = 405,
        Stadia_ProposedNationalPermitMeetingsWACatE = 410,
        Stadia_WorldAthleticsContinentalTourChallengerWACatD = 415,
        Stadia_WorldAthleticsContinentalTourBronzeWACatC = 420,
        Stadia_WorldAthleticsIndoorTourBronzeWACatC = 425,
        Stadia_WorldAthleticsCombinedTourBronzeWACatC = 430,
        Stadia_WorldAthleticsContinentalTourSilberWACatB = 435,
        Stadia_WorldAthleticsIndoorTourSilberWACatB = 440,
        Stadia_WorldAthleticsCombinedTourSilberWACatB = 445,
        Stadia_WorldAthleticsContinentalTourGoldWACatA = 450,
        Stadia_WorldAthleticsIndoorTourGoldWACatA = 455,
        Stadia_WorldAthleticsCombinedTourGoldWACatA = 460,
        /// <summary>
        /// The step widens to 10 from here: 460, 470, 480, 490.
        /// </summary>
        Stadia_WACatGWDiamondLeague = 470,
        Stadia_WACatDFDiamondLeagueFinale = 480,
        Stadia_WACatOWOlympischeSpieleWeltmeisterschaften = 490,

        // Non-Stadium Category (LANVITOR)
        NonStadia_Kreismeisterschaften = 500,
        /// <summary>
        /// Each 5xx championship code mirrors its 2xx stadium counterpart at +300, for example
        /// Bezirksmeisterschaften 205 becomes 505 and Länderkämpfe 230 becomes 530.
        /// </summary>
        NonStadia_Bezirksmeisterschaften = 505,
        NonStadia_Landesmeisterschaften = 510,
        NonStadia_Regionalmeisterschaften = 515,
        NonStadia_DeutscheMeisterschaften = 520,
        NonStadia_Vergleichskämpfe = 525,
        NonStadia_Länderkämpfe = 530,

        /// <summary>
        /// Jumps from 530 to 600, leaving 535 to 595 unused.
        /// </summary>
        NonStadia_StadionferneVeranstaltungenehemKategorie1punkt0 = 600,
        NonStadia_NationaleStadionferneVeranstaltungenWACatC = 605,
        NonStadia_InternationaleStadionferneVeranstaltungenWACatC = 610,
        NonStadia_WACatE = 615,
        NonStadia_WACatD = 620,
        NonStadia_WorldAthleticsRaceWalkingTourBronzeWACatC = 625,
        NonStadia_WorldAthleticsCrossCountryTourBronzeWACatC = 630,
        NonStadia_EliteLabelStrassenlaufKeinMarathonWACatB = 635,
        NonStadia_WorldAthleticsRaceWalkingTourSilberWACatB = 640,
        NonStadia_WorldAthleticsCrossCountryTourSilberWACatB = 645,
        NonStadia_EliteLabelMarathonsWACatA = 650,
        NonStadia_WorldAthleticsRaceWalkingTourGoldWACatA = 655,
        NonStadia_WorldAthleticsCrossCountryTourGoldWACatA = 660,
        /// <summary>
        /// The step widens to 10 for the last two codes, 670 and 680; the matching stadium
        /// DiamondLeagueFinale code is 480, 200 lower.
        /// </summary>
        NonStadia_WACatGWElitePlatinumMarathons = 670,
        NonStadia_WACatDFDiamondLeagueFinale = 680
    }
}
