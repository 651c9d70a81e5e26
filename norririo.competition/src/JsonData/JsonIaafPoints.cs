/*
 * Holds a table of IAAF scoring rows and rebuilds it from a parsed JSON tree. Each row is an event
 * id, a gender, a performance value and a points figure. BuildObject walks the "Values" array of a
 * JObject and returns a new container instead of filling the current one. Init replaces the list
 * with a one-row sample table. IaafPoint is the row type.
 */
namespace norririo.competition.JsonData
{
    using System;
    using System.Linq;
    using System.Text;
    using norririo.resources;
    using Newtonsoft.Json.Linq;
    using norririo.resources.Enums;
    using Dradetra.Athletics.Enums;
    using norririo.resources.Helper;

    [Serializable]
    public class JsonIaafPoints : JsonSettings
    {
        private ObservableList<IaafPoint> _values;
        public JsonIaafPoints() : base()
        {
            FullTypeSerialization = false;

            Values = new ObservableList<IaafPoint>();
        }

        public ObservableList<IaafPoint> Values
        {
            get { return _values; }
            set
            {
                _values = value;
                Notify("Values");
            }
        }
        public override object BuildObject(JObject o)
        {
            JsonIaafPoints result = new JsonIaafPoints();
            StringBuilder sb = new StringBuilder();
            // The object needs a "Values" key: the JObject indexer yields null for a missing key,
            // and Children on that null throws.
            foreach (var rm in o["Values"].Children())
            {
                IaafPoint item = new IaafPoint();
                item.strIdEvent = (string)rm["strIdEvent"];
                item.curValue = JsonHelper.ParseDouble(rm["curValue"]);
                // intSex must be a Gender member name or a numeric string. Otherwise Enum.Parse
                // throws and the whole build stops.
                item.intSex = (Gender)Enum.Parse(typeof(Gender), (string)rm["intSex"]);
                item.intPoints = JsonHelper.ParseInt32(rm["intPoints"]);


                result.Values.Add(item);
                sb.Append("Created IAAF Point");
                sb.Append(item);
                sb.Append(Environment.NewLine);
            }


            return result;
        }

        public override void Init()
        {
            Values = new ObservableList<IaafPoint>();
            // The sample row is male, event "100", value 100000, scoring 0 points.
            Values.Add(new IaafPoint() { intSex = Gender.Male, strIdEvent = "100", intPoints = 0, curValue = 100000 });
        }
    }
    [System.Serializable]
    public class IaafPoint
    {
        public double curValue { get; set; }
        public int intPoints { get; set; }
        public Gender intSex { get; set; }
        public string strIdEvent { get; set; }

        public override string ToString()
        {
            // For example, curValue 10.5 and intPoints 950 print as "10.5->950" under a culture
            // that uses a dot as the decimal separator.
            return curValue.ToString() + "->" + intPoints.ToString();
        }
    }
}
