using System;

namespace norririo.resources.Annotations
{
    /// <summary>
    /// Marker for parameters only; nothing at runtime reads or enforces it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InstantHandleAttribute : Attribute
    {
        /// <summary>
        /// Initializes new instance of InstantHandleAttribute.
        /// </summary>
        public InstantHandleAttribute()
        {
        }
    }
}
