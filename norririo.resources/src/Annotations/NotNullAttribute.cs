using System;

namespace norririo.resources.Annotations
{
    /// <summary>
    /// Marks an element whose value is never null. Informs tools only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
