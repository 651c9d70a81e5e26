/*
 * Holds a case-insensitive set of property names. The set can be built from, or extended with,
 * strings that list several names separated by commas, spaces or tabs, and it prints back as a
 * comma-joined list.
 */
namespace norririo.competition.JsonContractResolver
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;

    // helper class that models a collection of properties
    public class PropertiesCollection : HashSet<string>
    {
        private const char CommaSeparator = ',';
        private const char SpaceSeparator = ' ';
        private const char TabSeparator = '\t';

        public PropertiesCollection()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        public PropertiesCollection(IEnumerable<string> collection)
            : base(collection, StringComparer.OrdinalIgnoreCase)
        {
        }

        public PropertiesCollection(string properties)
            : base(ParseProperties(properties), StringComparer.OrdinalIgnoreCase)
        {
        }

        protected PropertiesCollection(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Hides HashSet.Add, so calls made through a HashSet&lt;string&gt; reference skip the
        /// splitting. The bitwise | adds every piece without short-circuiting. For example,
        /// Add("Name, name Id") yields Name, name and Id; the second is a case-insensitive
        /// duplicate, and the call returns true if Name or Id was new.
        /// </summary>
        public new bool Add(string item)
        {
            return ParseProperties(item).Aggregate(false, (current, property) => current | base.Add(property));
        }

        public override string ToString()
        {
            return String.Join(CommaSeparator.ToString(CultureInfo.InvariantCulture), this);
        }

        /// <summary>
        /// Splits raw string to property candidates
        /// </summary>
        /// <param name="properties">raw properties, separated by comma, space or tab</param>
        /// <returns>all properties</returns>
        private static IEnumerable<string> ParseProperties(string properties)
        {
            // The check runs before Split, so a null argument throws immediately, including from
            // the string constructor.
            if (properties == null)
            {
                throw new ArgumentNullException("properties");
            }

            return properties.Split(CommaSeparator,
                                    SpaceSeparator,
                                    TabSeparator).Where(p => !String.IsNullOrWhiteSpace(p));
        }
    }
}
