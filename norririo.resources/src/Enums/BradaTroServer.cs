namespace norririo.resources.Enums
{
    /// <summary>
    /// Live is 0, so an unset server setting points at the live system.
    /// </summary>
    public enum BradaTroServer
    {
        /// <summary>
        /// LIVE 146 und 147(Doppelprozessorsystem)
        /// </summary>
        Live,
        /// <summary>
        /// Cluster D14 und D17
        /// </summary>
        Demo,
        /// <summary>
        /// Test 19 und 17
        /// </summary>
        Develop
    }
}
