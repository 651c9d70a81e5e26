/*
 * Turns JSON settings into lists of point-table formulas, records and World Athletics scoring
 * coefficients, and scores performances with those coefficients. Each JsonSettings subclass holds
 * one ObservableList in Values. Its BuildObject reads a Newtonsoft JObject and returns a new
 * instance rather than filling the one it is called on, and its Init puts sample rows into Values.
 * Raza rows keep their three constants as a semicolon-separated string that BuildObject splits
 * into A, B and C. WorldAthleticsScorePoint rows get A, B and C straight from JSON number arrays
 * and turn a performance into points through CalcPoints.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using PointtableUnit = Dradetra.Athletics.Enums.PointTableUnit;

namespace norririo.jsondata
{
    /// <summary>
    /// Settings holder for Raza rows; the JSON it reads must have a "Values" array of row objects.
    /// </summary>
    [Serializable]
    public class JsonRazas : norririo.resources.JsonSettings
    {
        public static string RAZAID = "66";
        public static string RAZA_YOUTH_ID = "65";

        public JsonRazas()
        {
            this.FullTypeSerialization = false;
            this.Values = new norririo.resources.ObservableList<Raza>();
        }


        public norririo.resources.ObservableList<Raza> Values { get; set; }

        public override object BuildObject(JObject o)
        {
            // The result is a fresh JsonRazas, so callers must use the returned object; the
            // instance this is called on is left unchanged. A missing "Values" key makes the loop
            // throw, because the indexer then yields null.
            var l = new JsonRazas();
            var stb = new StringBuilder();
            foreach (JToken item in o["Values"].Children())
            {
                Raza r = new Raza();
                r.idPointTable = norririo.resources.Helper.JsonHelper.ParseInt32(item["idPointTable"]);
                r.strIdEvent = (string)item["strIdEvent"];
                r.strParaClass = (string)item["strParaClass"];
                // A missing or null strConstants leaves the string null, the split is skipped, and
                // A, B and C keep their constructor value of 0.
                r.strConstants = (string)item["strConstants"];
                if (r.strConstants != null)
                {
                    // Each of the three parts is parsed on its own with invariant culture, and i
                    // moves on even when a parse fails, so positions stay aligned. "0.5;x;3" gives
                    // A = 0.5, B = 0, C = 3. "0.5;-2" gives A = 0.5, B = -2, C = 0, because
                    // reading the missing third part throws and is caught.
                    string[] str = r.strConstants.Split(';');
                    int i = 0;
                    try
                    {
                        try { r.A = double.Parse(str[i++], System.Globalization.CultureInfo.InvariantCulture); }
                        catch (Exception) { }
                        try { r.B = double.Parse(str[i++], System.Globalization.CultureInfo.InvariantCulture); }
                        catch (Exception) { }

                        try { r.C = double.Parse(str[i++], System.Globalization.CultureInfo.InvariantCulture); }
                        catch (Exception) { }
                    }
                    catch (Exception) { }
                }
                // Enums
                try
                {
                    // Enum.Parse takes a member name or a number as text. If intSex fails, intUnit
                    // is not tried and both keep their defaults (Mixed, Sec); a bad intUnit after
                    // a good intSex keeps only the Sec default. Unlike in JsonRecords, a bad value
                    // here never stops the row from being added.
                    r.intSex = (Dradetra.Athletics.Enums.Gender)Enum.Parse(typeof(Dradetra.Athletics.Enums.Gender), (string)item["intSex"]);
                    r.intUnit = (PointtableUnit)Enum.Parse(typeof(PointtableUnit), (string)item["intUnit"]);
                }
                catch (Exception e) { stb.Append(e); }

                l.Values.Add(r);
                stb.Append("Created Raza Points/Formula ");
                stb.Append(r.strIdEvent);
                stb.Append(":");
                stb.Append(r.strParaClass);
                stb.Append(Environment.NewLine);
            }
            return l;
        }

        public override void Init()
        {
            // Init adds one sample row whose A, B and C are set directly, while strConstants stays
            // empty.
            this.Values.Add(new Raza() { idPointTable = 1, strParaClass = "", strIdEvent = "HOC", A = 1, B = 2, C = 3, intSex = Dradetra.Athletics.Enums.Gender.Male });
        }
    }

    /// <summary>
    /// One formula row whose constants travel in strConstants and are read into A, B and C by
    /// JsonRazas.BuildObject.
    /// </summary>
    [Serializable]
    public class Raza
    {
        public Raza()
        {
            this.idPointTable = 0;
            this.strIdEvent = "";
            this.strConstants = "";
            this.A = 0;
            this.B = 0;
            this.C = 0;
            this.strParaClass = "";
            this.intSex = Dradetra.Athletics.Enums.Gender.Mixed;
            this.intUnit = PointtableUnit.Sec;
        }
        public int idPointTable { get; set; }
        public string strIdEvent { get; set; }

        public Dradetra.Athletics.Enums.Gender intSex { get; set; }
        public PointtableUnit intUnit { get; set; }

        public string strParaClass { get; set; }
        public string strConstants { get; set; }
        /// <summary>
        /// ScriptIgnore keeps A, B and C out of JavaScriptSerializer output, so strConstants is the
        /// form that persists there, and A, B and C come back only through BuildObject's split.
        /// </summary>
        [ScriptIgnore()]
        public double A { get; set; }
        [ScriptIgnore()]
        public double B { get; set; }
        [ScriptIgnore()]
        public double C { get; set; }

        public override string ToString()
        {
            return this.strParaClass + " " + this.strIdEvent;
        }
    }

    /// <summary>
    /// Settings holder for Record rows, read from a "Values" array like JsonRazas.
    /// </summary>
    [Serializable]
    public class JsonRecords : norririo.resources.JsonSettings
    {
        public JsonRecords()
        {
            this.FullTypeSerialization = false;
            this.Values = new norririo.resources.ObservableList<Record>();
        }


        public norririo.resources.ObservableList<Record> Values { get; set; }

        public override object BuildObject(JObject o)
        {
            var l = new JsonRecords();
            var stb = new StringBuilder();
            foreach (JToken item in o["Values"].Children())
            {
                Record r = new Record();
                r.Priority = norririo.resources.Helper.JsonHelper.ParseInt32(item["Priority"]);
                r.Name = (string)item["Name"];
                // These enum parses are not guarded: a missing or unknown Type, SubType, Gender or
                // Environment throws out of BuildObject, and no list is returned.
                r.Type = (Dradetra.Athletics.Enums.RecordType)Enum.Parse(typeof(Dradetra.Athletics.Enums.RecordType), (string)item["Type"]);
                r.SubType = (Dradetra.Athletics.Enums.RecordSubType)Enum.Parse(typeof(Dradetra.Athletics.Enums.RecordSubType), (string)item["SubType"]);
                r.Shortname = (string)item["Shortname"];
                r.Shortcode = (string)item["Shortcode"];
                r.TypeValue = (string)item["TypeValue"];
                r.EventShort = (string)item["EventShort"];
                r.Value = norririo.resources.Helper.JsonHelper.ParseDouble(item["Value"]);
                r.Gender = (Dradetra.Athletics.Enums.Gender)Enum.Parse(typeof(Dradetra.Athletics.Enums.Gender), (string)item["Gender"]);
                r.ClassShort = (string)item["ClassShort"];
                r.Wind = norririo.resources.Helper.JsonHelper.ParseDecimal(item["Wind"]);
                r.Description = (string)item["Description"];
                r.Date = norririo.resources.Helper.JsonHelper.ParseDateTime(item["Date"]);
                r.Environment = (Dradetra.Athletics.Enums.CompetitionEnvironment)Enum.Parse(typeof(Dradetra.Athletics.Enums.CompetitionEnvironment), (string)item["Environment"]);
                r.CompetitorName = (string)item["CompetitorName"];
                r.CompetitorNation = (string)item["CompetitorNation"];
                l.Values.Add(r);
                stb.Append("Created Record ");
                stb.Append(r.Name);
                stb.Append(Environment.NewLine);
            }
            return l;
        }

        public override void Init()
        {
            // Three sample records for one event and class; the two national records are told
            // apart by TypeValue.
            this.Values.Add(new Record() { ClassShort = "M", EventShort = "800", Type = Dradetra.Athletics.Enums.RecordType.WR, SubType = Dradetra.Athletics.Enums.RecordSubType.Record, Value = 1234 });
            this.Values.Add(new Record() { ClassShort = "M", EventShort = "800", Type = Dradetra.Athletics.Enums.RecordType.NR, TypeValue = "GER", SubType = Dradetra.Athletics.Enums.RecordSubType.Record, Value = 2345 });
            this.Values.Add(new Record() { ClassShort = "M", EventShort = "800", Type = Dradetra.Athletics.Enums.RecordType.NR, TypeValue = "AUT", SubType = Dradetra.Athletics.Enums.RecordSubType.Record, Value = 2345 });
        }
    }

    [Serializable]
    public class Record
    {
        public Record()
        {
            this.Priority = 0;
            this.Name = "";
            this.Type = Dradetra.Athletics.Enums.RecordType.WR;
            this.SubType = Dradetra.Athletics.Enums.RecordSubType.Record;
            this.Shortname = "";
            this.Shortcode = "";
            this.TypeValue = "";
            this.EventShort = "";
            this.Value = 0;
            this.Gender = Dradetra.Athletics.Enums.Gender.Mixed;
            this.ClassShort = "";
            // new decimal() is 0, so Wind starts at 0, not null, although the property is
            // nullable.
            decimal wind = new decimal();
            this.Wind = wind;
            this.Description = "";
            // Date starts at the earliest value SQL Server's datetime type can hold, rather than
            // DateTime.MinValue, which that type cannot store.
            DateTime Date = System.Data.SqlTypes.SqlDateTime.MinValue.Value;
            this.Date = Date;
            this.Environment = Dradetra.Athletics.Enums.CompetitionEnvironment.Indoor;
            this.CompetitorName = "";
            this.CompetitorNation = "";
        }
        public int Priority { get; set; }
        public string Name { get; set; }
        public Dradetra.Athletics.Enums.RecordType Type { get; set; }
        public Dradetra.Athletics.Enums.RecordSubType SubType { get; set; }
        public string Shortname { get; set; }
        public string Shortcode { get; set; }
        public string TypeValue { get; set; }
        public string EventShort { get; set; }
        public double Value { get; set; }
        public Dradetra.Athletics.Enums.Gender Gender { get; set; }
        public string ClassShort { get; set; }
        public decimal? Wind { get; set; }
        public string Description { get; set; }
        public DateTime Date { get; set; }
        public Dradetra.Athletics.Enums.CompetitionEnvironment Environment { get; set; }
        public string CompetitorName { get; set; }
        public string CompetitorNation { get; set; }

        public override string ToString()
        {
            return Name + ": " + CompetitorName + " " + Value.ToString();
        }
    }

    /// <summary>
    /// Settings holder for World Athletics scoring coefficients; unlike the other holders it reads
    /// a gender-keyed object instead of a "Values" array.
    /// </summary>
    [Serializable]
    public class JsonWorldAthleticsScorePoints : norririo.resources.JsonSettings
    {
        public static string WASCOREID = "70";

        public JsonWorldAthleticsScorePoints()
        {
            this.FullTypeSerialization = false;
            this.Values = new norririo.resources.ObservableList<WorldAthleticsScorePoint>();
        }


        public norririo.resources.ObservableList<WorldAthleticsScorePoint> Values { get; set; }

        public override object BuildObject(JObject o)
        {
            var l = new JsonWorldAthleticsScorePoints();
            var stb = new StringBuilder();
            // Expected shape: {"male": {"E1": [a, b, c], ...}, "female": {...}}. Every top-level
            // property becomes one gender, and any name other than exactly "male" maps to Female.
            foreach (JProperty property in o.Children<JProperty>())
            {
                Dradetra.Athletics.Enums.Gender gender = property.Name == "male" ? Dradetra.Athletics.Enums.Gender.Male : Dradetra.Athletics.Enums.Gender.Female;
                foreach (var item in property.First.Children<JProperty>())
                {
                    WorldAthleticsScorePoint r = new WorldAthleticsScorePoint();
                    r.Eventcode = item.Name;
                    // Only JValue children are taken, and the first three become A, B and C; an
                    // array with fewer than three values throws ArgumentOutOfRangeException.
                    var consts = item.First.Children<JValue>().ToList();
                    r.A = norririo.resources.Helper.JsonHelper.ParseDouble(consts[0]);
                    r.B = norririo.resources.Helper.JsonHelper.ParseDouble(consts[1]);
                    r.C = norririo.resources.Helper.JsonHelper.ParseDouble(consts[2]);
                    r.Gender = gender;
                    l.Values.Add(r);
                    stb.Append("Created WA Point ");
                    stb.Append(r.Eventcode);
                    stb.Append(":");
                    stb.Append(r.Gender);
                    stb.Append(Environment.NewLine);
                }
            }
            return l;
        }

        public override void Init()
        {
            // Init adds one row with every coefficient 0 and no event code.
            this.Values.Add(new WorldAthleticsScorePoint());
        }
    }

    /// <summary>
    /// One event's scoring curve for one gender, where points = A·v² + B·v + C for a performance v.
    /// </summary>
    [Serializable]
    public class WorldAthleticsScorePoint
    {
        /// <summary>
        /// Rounds the quadratic with Math.Round (ties go to even), clamps negatives to 0 and caps
        /// at 1400. Example with A = 0.01, B = -2, C = 100 and v = 10: 1 - 20 + 100 = 81 points.
        /// </summary>
        public double CalcPoints(double value)
        {
            var result = Math.Round(this.A * Math.Pow(value, 2) + (this.B * value) + this.C);
            if (result < 0)
            {
                return 0;
            }
            // Above 1400, the value is checked against the performance that scores exactly 1400. A
            // value beyond it returns 0; otherwise the result is the cap. With A = 1, B = 0, C = 0
            // and v = 40, the raw 1600 triggers this check, calcPerformance(1400) gives 37, and
            // since 37 < 40 the result is 0. A -1 from calcPerformance also yields 0 for any
            // positive value.
            if (result > 1400)
            {
                if (this.calcPerformance(1400) < value)
                {
                    return 0;
                }
                result = 1400;
            }
            return result;
        }
        /// <summary>
        /// Inverts the curve by solving A·x² + B·x + (C − points) = 0 with the quadratic formula,
        /// and returns the smaller positive root, rounded. A negative discriminant returns -1. With
        /// no positive root, res is empty and Min throws InvalidOperationException.
        /// </summary>
        private double calcPerformance(double points)
        {
            var D = Math.Pow(this.B, 2) - 4 * this.A * (this.C - points);
            if (D < 0)
            {
                return -1;
            }
            var res = new System.Collections.Generic.List<double>();
            var x1 = (-this.B + Math.Sqrt(D)) / (2 * this.A);
            var x2 = (-this.B - Math.Sqrt(D)) / (2 * this.A);
            if (x1 > 0)
            {
                res.Add(x1);
            }
            if (x2 > 0)
            {
                res.Add(x2);
            }
            return Math.Round(res.Min());
        }

        public WorldAthleticsScorePoint()
        { }

        public string Eventcode { get; set; }
        public Dradetra.Athletics.Enums.Gender Gender { get; set; }
        public double A { get; set; }
        public double B { get; set; }
        public double C { get; set; }
        public override string ToString()
        {
            return this.Gender.ToString() + " " + this.Eventcode;
        }
    }
}
