using System;

namespace norririo.resources.Annotations
{
    /// <summary>
    /// Marker for parameters only; it carries no data and changes nothing at runtime.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InvokerParameterNameAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvokerParameterNameAttribute"/> class.
        /// </summary>
        public InvokerParameterNameAttribute()
        {
        }
    }
}
