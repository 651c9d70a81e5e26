using System;

namespace norririo.resources.Annotations
{
    /// <summary>
    /// Marker for methods only; it does not enforce anything at runtime.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PureAttribute : Attribute
    {
        /// <summary>
        /// Initializes new instance of PureAttribute.
        /// </summary>
        public PureAttribute()
        {
        }
    }
}
