namespace SyvotoStructure.Enums
{
    /// <summary>
    /// Pointssystem that should be used in multi-discipline
    /// </summary>
    public enum SyvotoPointssystem
    {
        /// <summary>
        /// Use Pointssystem IAAF_Points
        /// </summary>
        IAAF_Points = 0,
        /// <summary>
        /// Use Pointssystem GER_Points
        /// </summary>
        GER_Points = 1,
        /// <summary>
        /// Use Pointssystem SUI_Table_2010
        /// </summary>
        SUI_Table_2010 = 2,
        /// <summary>
        /// Use Pointssystem AUT_Points
        /// </summary>
        AUT_Points = 3,
        /// <summary>
        /// Use Pointssystem FLA_Points
        /// </summary>
        FLA_Points = 4,
        /// <summary>
        /// Use Pointssystem SWE_Points
        /// </summary>
        SWE_Points = 5,
        /// <summary>
        /// Use Pointssystem IAAF_Table_2011
        /// </summary>
        IAAF_Table_2011 = 6,
        /// <summary>
        /// Use Pointssystem PerformanceAddition
        /// </summary>
        PerformanceAddition = 7,
        /// <summary>
        /// Use Pointssystem Average
        /// </summary>
        Average = 8,
        /// <summary>
        /// Use Pointssystem Manual
        /// </summary>
        Manual = 9,
        /// <summary>
        /// Use Pointssystem Cup
        /// </summary>
        Cup = 10,
        /// <summary>
        /// Use Pointssystem Ranking_Points
        /// </summary>
        Ranking_Points = 11,
        /// <summary>
        /// Use Pointssystem DTB_Points
        /// </summary>
        DTB_Points = 12,
        /// <summary>
        /// Use Pointssystem Para_Raza
        /// </summary>
        Para_Raza = 13,
        /// <summary>
        /// Use Pointssystem Para_Raza_Youth
        /// </summary>
        Para_Raza_Youth = 14,
        /// <summary>
        /// Use Pointssystem Para_Germany
        /// </summary>
        Para_Germany = 15,
        /// <summary>
        /// Use Pointssystem NED_Points
        /// </summary>
        NED_Points = 16,
        /// <summary>
        /// Use Pointssystem NED_Points_Juniors
        /// </summary>
        NED_Points_Juniors = 17,
        /// <summary>
        /// Use Pointssystem NED_Points_Kids
        /// </summary>
        NED_Points_Kids = 18
    }
}
