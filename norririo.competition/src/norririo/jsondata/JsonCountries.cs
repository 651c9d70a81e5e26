using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using norririo.resources;

namespace norririo.jsondata
{
    /// <summary>
    /// The continental area a country belongs to; AMA joins the two American areas.
    /// </summary>
    public enum CountryArea
    {
        UNKNOWN,
        AAA,
        CAA,
        CONSUDATLE,
        EAA,
        NACAC,
        OAA,
        AMA
    }

    /// <summary>
    /// The countries (IOC code, name, area).
    /// </summary>
    [Serializable]
    public class JsonCountries : JsonSettings
    {
        public JsonCountries()
        {
            FullTypeSerialization = false;
            Values = new ObservableList<Country>();
        }

        public ObservableList<Country> Values { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public List<Country> ValuesByName
        {
            get { return Values.OrderBy(c => c.strName).ToList(); }
        }

        public override object BuildObject(JObject o)
        {
            JsonCountries r = new JsonCountries();
            foreach (JToken j in o["Values"].Children())
            {
                Country c = new Country
                {
                    strCode = (string)j["strCode"],
                    strName = (string)j["strName"]
                };
                string area = (string)j["Area"];
                if (!string.IsNullOrEmpty(area) && Enum.TryParse(area, out CountryArea a))
                {
                    c.Area = a;
                }

                r.Values.Add(c);
            }

            return r;
        }

        public override void Init()
        {
            Values = new ObservableList<Country>();
        }

        private Country Find(string code)
        {
            return Values.FirstOrDefault(c => string.Equals(c.strCode, code, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The name of the country with the code; null for an unknown code.
        /// </summary>
        public string getNameForCountry(string code)
        {
            return Find(code)?.strName;
        }

        /// <summary>
        /// The area of the country with the code; UNKNOWN for an unknown code.
        /// </summary>
        public CountryArea getAreaForCountry(string code)
        {
            return Find(code)?.Area ?? CountryArea.UNKNOWN;
        }

        /// <summary>
        /// The number of the country's area, as area records store it.
        /// </summary>
        public int getAreaCodeForCountry(string code)
        {
            return (int)getAreaForCountry(code);
        }
    }

    [Serializable]
    public class Country
    {
        public string strCode { get; set; }
        public string strName { get; set; }
        public CountryArea Area { get; set; }

        public override string ToString()
        {
            return strName;
        }
    }
}
