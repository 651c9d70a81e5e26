namespace norririo.resources
{
    /// <summary>
    /// The first stage of a plugin description, which IntermediatePluginTwo refers to.
    /// </summary>
    public class IntermediatePluginOne
    {
        public string Name { get; set; }
    }
}
