using System;
using Newtonsoft.Json.Linq;
using norririo.resources;

namespace norririo.jsondata
{
    /// <summary>
    /// The disqualification rules of the definitions, kept as they were downloaded.
    /// </summary>
    [Serializable]
    public class JsonDsqRules : JsonSettings
    {
        public JsonDsqRules()
        {
            FullTypeSerialization = false;
            Values = new JArray();
        }

        public JArray Values { get; set; }
    }
}
