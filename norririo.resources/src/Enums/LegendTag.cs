namespace norririo.resources.Enums
{
    /// <summary>
    /// The values are implicit by position, so inserting a tag renumbers every tag after it. Append
    /// new tags at the end.
    /// </summary>
    public enum LegendTag
    {
        /// <summary>q - small - run - 50mm</summary>
        smallQRun,
        /// <summary>q - big - run - 90mm</summary>
        bigQRun,
        /// <summary>q - small - tech - 50mm</summary>
        smallQTech,
        /// <summary>q - big - tech - 90mm</summary>
        bigQTech,
        /// <summary>* - q</summary>
        starQ,
        /// <summary>+ - q</summary>
        plusQ,
        /// <summary>r - resignation</summary>
        resignation,
        /// <summary>r - resignation by draw</summary>
        resignationByDraw,
        /// <summary>j - qualified by jury</summary>
        qualifiedByJury,
        /// <summary>r - qualified by referee</summary>
        qualifiedByReferee,
        /// <summary>SB - seasonbest</summary>
        Seasonbest,
        /// <summary>PB - personalbest</summary>
        Personalbest,
        /// <summary>Can - Cancel</summary>
        Can,
        /// <summary>Dnf - Did not finish</summary>
        Dnf,
        /// <summary>Dns - Did not start</summary>
        Dns,
        /// <summary>Dsq - Disqualified</summary>
        Dsq,
        /// <summary>x - marked as failed</summary>
        FailedTrial,
        /// <summary>o - marked as valid</summary>
        ValidTrial,
        /// <summary>Do not display the trial (results)</summary>
        TrialRetired,
        /// <summary>was marked as valid, has rank</summary>
        PassedTrial,
        RedCard,
        YellowCard,
        /// <summary>Entry is Not Marked, Show "!" in Performance</summary>
        NotMarked,
        /// <summary>equal pb: "nu"</summary>
        PersonalbestEqual,
        /// <summary>equal sb: "ei"</summary>
        SeasonbestEqual,
        /// <summary>lapped runner: "üb"</summary>
        Lapped,
        /// <summary>Lane Infrignement: "*l"</summary>
        LaneInfringement
    }
}
