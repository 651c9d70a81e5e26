namespace norririo.resources.Helper
{
    /// <summary>
    /// Deep copy of a serializable object (through the framework's DeepObjectCopier); null gives
    /// default(T).
    /// </summary>
    public static class ObjectCopier
    {
        public static T Clone<T>(T source)
        {
            return global::BRARETEC.DeepObjectCopier.Clone(source);
        }
    }
}
