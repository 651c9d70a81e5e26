using System;
using Newtonsoft.Json.Linq;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.jsondata
{
    /// <summary>
    /// The DBSJ score table: per event, para class and sex a constant for the performance, factors
    /// for the youth classes and the points polynomial.
    /// </summary>
    [Serializable]
    public class JsonDbsjScorePoints : JsonSettings
    {
        /// <summary>
        /// The point table id events name to be scored by this table.
        /// </summary>
        public static int DBSJ_SCOREID = 71;

        public JsonDbsjScorePoints()
        {
            FullTypeSerialization = false;
            Values = new ObservableList<DbsjScorePoint>();
        }

        public ObservableList<DbsjScorePoint> Values { get; set; }

        public override object BuildObject(JObject o)
        {
            JsonDbsjScorePoints r = new JsonDbsjScorePoints();
            foreach (JToken j in o["Values"].Children())
            {
                DbsjScorePoint p = new DbsjScorePoint
                {
                    strIdEvent = (string)j["strIdEvent"],
                    strParaClass = (string)j["strParaClass"],
                    intSex = (Gender)Enum.Parse(typeof(Gender), (string)j["intSex"]),
                    dblConstant = JsonHelper.ParseDouble(j["dblConstant"]),
                    U20 = JsonHelper.ParseDouble(j["U20"]),
                    U17 = JsonHelper.ParseDouble(j["U17"]),
                    U14 = JsonHelper.ParseDouble(j["U14"]),
                    U12 = JsonHelper.ParseDouble(j["U12"]),
                    A = JsonHelper.ParseDouble(j["A"]),
                    B = JsonHelper.ParseDouble(j["B"]),
                    C = JsonHelper.ParseDouble(j["C"])
                };
                r.Values.Add(p);
            }

            return r;
        }
    }

    [Serializable]
    public class DbsjScorePoint
    {
        public string strIdEvent { get; set; }
        public string strParaClass { get; set; }
        public Gender intSex { get; set; }
        public double dblConstant { get; set; }
        public double U20 { get; set; }
        public double U17 { get; set; }
        public double U14 { get; set; }
        public double U12 { get; set; }
        public double A { get; set; }
        public double B { get; set; }
        public double C { get; set; }

        /// <summary>
        /// Points are A·v² + B·v + C of the weighted performance, rounded.
        /// </summary>
        public double CalcPoints(double value)
        {
            return Math.Round(A * Math.Pow(value, 2) + B * value + C);
        }

        public override string ToString()
        {
            return strParaClass + " " + strIdEvent;
        }
    }
}
