using System;

namespace norririo.resources.Annotations
{
    /// <summary>
    /// Indicates that the marked method builds string by format pattern and (optional) arguments.
    /// Parameter, which contains format string, should be given in constructor. The format string
    /// should be in <see cref="string.Format(IFormatProvider,string,object[])"/>-like form.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        /// Initializes new instance of StringFormatMethodAttribute.
        /// </summary>
        /// <param name="formatParameterName">Specifies which parameter of an annotated method
        /// is the format string.</param>
        public StringFormatMethodAttribute(string formatParameterName)
        {
            FormatParameterName = formatParameterName;
        }

        /// <summary>
        /// Holds the parameter name as given; nothing here checks it against the annotated method's
        /// parameters.
        /// </summary>
        public string FormatParameterName { get; private set; }
    }
}
