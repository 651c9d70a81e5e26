using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace norririo.resources.EntityFrameworkExtension {

    /// <summary>
    /// Cascade Delte selected childs of this entity using Reflection
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CascadeDeleteAttribute : Attribute {
    }
}
