using System;

namespace norririo.resources.Annotations
{
    /// <summary>
    /// Marks a parameter that holds a path to a file or folder, relative to basePath if given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class PathReferenceAttribute : Attribute
    {
        public PathReferenceAttribute() { }
        public PathReferenceAttribute(string basePath)
        {
            BasePath = basePath;
        }

        public string BasePath { get; private set; }
    }
}
