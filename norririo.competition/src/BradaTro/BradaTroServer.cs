namespace norririo.competition.BradaTro
{
    /// <summary>
    /// The BradaTro server environment in use: live, demo or development.
    /// </summary>
    public enum BradaTroServer
    {
        Live,
        Demo,
        Develop
    }
}
