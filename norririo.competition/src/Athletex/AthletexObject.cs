/*
 * Base class for the Athletex nodes, carrying the id, lanetid and tafid keys and a virtual
 * getEntity that subclasses override to write their data into a Competition; the base version
 * returns null.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Linq;
using norririo.resources;
using norririo.resources.Helper;

namespace norririo.competition.Athletex
{
    public class AthletexObject
    {
        public static bool BradaTroImportMultiMerge = false;
        #region static
        /// <summary>
        /// Shared format with '.' as decimal separator, so values are written and parsed the same
        /// way under any current culture.
        /// </summary>
        public static NumberFormatInfo defaultNfi = new NumberFormatInfo { NumberDecimalSeparator = "." };
        #endregion static
        #region attributes
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string id { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string lanetid { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string tafid { get; set; }
        [JsonIgnore]
        public resources.Helper.setStatusDelegate setStatus { get; set; }
        #endregion attributes
        #region constructors
        public AthletexObject()
        {
        }

        /// <summary>
        /// Export keys: tafid and id take the entity's ObjId, lanetid its BradaTroIds joined by
        /// commas, e.g. ids a and b give "a,b".
        /// </summary>
        public AthletexObject(EntityBase e)
        {
            tafid = e.ObjId.ToString();
            lanetid = String.Join(",", e.BradaTroIds);
            id = tafid;
        }
        #endregion constructors
        #region methods
        /// <summary>
        /// Convert object from BradaTro format to norririo format
        /// </summary>
        public virtual EntityBase getEntity(Competition comp, EntityBase eb = null, resources.Helper.setStatusDelegate setStatus = null)
        {
            return null;
        }
        #endregion methods
    }
}
