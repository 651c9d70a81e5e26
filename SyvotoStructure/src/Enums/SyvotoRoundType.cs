namespace SyvotoStructure.Enums
{
    /// <summary>
    /// ODF 3 RoundType
    /// https://www.odfformat.com/wma/odf3_en_spec_v3.14.0/jsonschema_Competition.html
    /// </summary>
    public enum SyvotoRoundType
    {
        /// <summary>
        /// Unknown Type
        /// </summary>
        Unknown = 0, // N/A

        /// <summary>
        /// Preliminary endrounds of thechnical events 
        /// </summary>
        Tech_PreEndRound = 1, // TEP	

        /// <summary>
        /// Tehnichal Qualification (TechQ)
        /// </summary>
        Tech_Qualification = 2, // TEQ

        /// <summary>
        /// Run Qualification = HeatQ
        /// </summary>
        Run_Qualification = 3,

        /// <summary>
        /// Run Timed heats
        /// </summary>
        Run_TimedHeats = 4,

        
        /// <summary>
        /// Run Preliminary heats (WA_Speak: HeatPre)
        /// </summary>
        Run_PreliminaryHeats = 5,// RPO

        /// <summary>
        /// Run Intermediate heats (WA_Speak: HeatInt)
        /// </summary>
        Run_IntermediateHeats = 6, //	RIO
        
        /// <summary>
        /// Run ABfinals (WA_Speak: AB_Final)
        /// </summary>
        Run_ABFinal = 7, // Dichotomous final, with separate A and B finals	RAB
        
        /// <summary>
        /// Run Final
        /// </summary>
        Run_Final = 8, //	RFI
        
        /// <summary>
        /// Technical Events Final
        /// </summary>
        Tech_Final = 9, // TFI
        
        
        /// <summary>
        /// Run Semi finals (WA_Speak: RSE)
        /// </summary>
        Run_SemiFinal = 10, //	RSE
        
    }

}
