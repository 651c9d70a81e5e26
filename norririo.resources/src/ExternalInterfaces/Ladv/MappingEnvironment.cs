namespace norririo.resources.ExternalInterfaces.Ladv
{
    /// <summary>
    /// This is separate from norririo.resources.Enums.MappingEnvironment; its values only line up with
    /// that type by order.
    /// </summary>
    public enum MappingEnvironment
    {
        Indoor,
        Outdoor,        
        All
    }
}
