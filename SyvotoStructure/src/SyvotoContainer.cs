/*
 * Wraps one export: who created it and when, plus any number of competitions and competitors. The
 * empty constructor leaves both lists null, and a null list is left out of the JSON, so an export
 * can carry only competitions or only competitors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace SyvotoStructure
{
    public class SyvotoContainer
    {
        /// <summary>
        /// Creator and time fields have no null handling, so unset ones are written as null.
        /// </summary>
        [Description("Name of Creating-Application"), CanBeNull]
        public string Creator_Name { get; set; }

        [Description("Version of Creating-Application im SemVer Format (x.y.z)"), CanBeNull]
        public string Creator_Version { get; set; }

        [Description("Date and Time in UTC Zulu when this File/Export was generated"), CanBeNull]
        public DateTime? Creation_DateTime { get; set; }


        [Description("One or Many requested competitions"), CanBeNull, JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<SyvotoCompetition> Competitions { get; set; }

        [Description("One or Many requested competitors"), CanBeNull, JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<SyvotoCompetitor> Competitors { get; set; }


        public SyvotoContainer()
        {

        }
    }
}
