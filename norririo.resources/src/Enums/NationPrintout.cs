namespace norririo.resources.Enums
{
    /// <summary>
    /// NationCode is 0, so nation codes print unless another choice is set.
    /// </summary>
    public enum NationPrintout
    {
        /// <summary>
        /// SUI
        /// </summary>
        NationCode,
        /// <summary>
        /// ZH AG, ZH GAT 
        /// </summary>
        ClubRegionCode
    }
}
