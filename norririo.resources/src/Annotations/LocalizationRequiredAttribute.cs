using System;

namespace norririo.resources.Annotations
{
    /// <summary>
    /// Indicates, that marked element should be localized or not.
    /// </summary>
    /// <example>
    /// <code>
    /// [LocalizationRequiredAttribute(true)]
    /// class Foo {
    /// string str = "my string"; // Warning: Localizable string
    /// }
    /// </code>
    /// </example>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        /// Initializes new instance of LocalizationRequiredAttribute.
        /// </summary>
        public LocalizationRequiredAttribute() : this(true)
        {
        }

        /// <summary>
        /// Initializes new instance of LocalizationRequiredAttribute.
        /// </summary>
        public LocalizationRequiredAttribute(bool required)
        {
            // The parameterless constructor passes true, so a bare [LocalizationRequired] means
            // localization is required; pass false to mark an element as not needing it.
            Required = required;
        }

        /// <summary>
        /// Gets a value indicating whether a element should be localized.
        /// <value>True if a element should be localized; otherwise, false.</value>
        /// </summary>
        public bool Required { get; private set; }
    }
}
