/*
 * Models point-table settings. Points is one formula row for an event, sex and unit, valid within
 * a min/max value range. JsonPointtables holds the list of available Pointtable records (id, name,
 * type). BuildObject rebuilds that list from parsed JSON, reading only each item's id, strName and
 * intType. Init appends three named default tables, and ValuesById returns the list as a sorted
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using norririo.competition;
using Newtonsoft.Json;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using Newtonsoft.Json.Linq;
using norririo.jsondata;
using norririo.resources.Helper;
using PointtableUnit = Dradetra.Athletics.Enums.PointTableUnit;

namespace norririo.jsondata
{
    [Serializable()]
    public class Points
    {
        /// <summary>
        /// Defaults give a constant formula "1" and a range of 0 to 100000, which ToString treats
        /// as "no range".
        /// </summary>
        public Points()
        {
            this.idPointTable = 0;
            this.strIdEvent = "";
            this.strIdEventInternational = "";
            this.strConstants = "";
            this.A = 0;
            this.B = 0;
            this.C = 0;
            this.strFormula = "1";
            this.intSex = Gender.Female;
            this.intUnit = PointtableUnit.Sec;
            this.minValue = 0;
            this.maxValue = 100000;
            this.intWeightHeight = 0;
        }

        public int idPointTable { get; set; }
        public string strIdEvent { get; set; }
        public string strIdEventInternational { get; set; }
        public Gender intSex { get; set; }
        public PointtableUnit intUnit { get; set; }
        public string strFormula { get; set; }
        public string strConstants { get; set; }
        public double minValue { get; set; }
        public double maxValue { get; set; }
        public decimal intWeightHeight { get; set; }

        /// <summary>
        /// ScriptIgnore keeps A, B and C out of JavaScriptSerializer output.
        /// </summary>
        [System.Web.Script.Serialization.ScriptIgnore]
        public double A { get; set; }
        [System.Web.Script.Serialization.ScriptIgnore]
        public double B { get; set; }
        [System.Web.Script.Serialization.ScriptIgnore]
        public double C { get; set; }

        public override string ToString()
        {
            string s = strIdEvent;
            // The range is shown only when it differs from the constructor defaults; e.g.
            // strIdEvent "X" with minValue 10 gives "X (10 - 100000): 1".
            if (minValue > 0 || maxValue < 100000)
            {
                s += " (" + minValue.ToString() + " - " + maxValue.ToString() + ")";
            }
            s += ": " + strFormula;
            return s;
        }
    }

    [Serializable()]
    public class JsonPointtables : JsonSettings
    {
        public JsonPointtables()
        {
            this.FullTypeSerialization = false;
            this.Values = new ObservableList<Pointtable>();
        }
        public ObservableList<Pointtable> Values { get; set; }

        [JsonIgnore]
        public List<Pointtable> ValuesById { get { return this.Values?.OrderBy(v => v.id).ToList(); } }

        public void Copy(EventsClasses evcl)
        {
        }

        public void SetOfficial(EventsClasses evcl)
        {
        }

        public override object BuildObject(JObject o)
        {
            // Returns a new instance instead of filling this one; items go into the list created
            // by its constructor.
            var res = new JsonPointtables();

            StringBuilder readResult = new StringBuilder();
            // Expects a "Values" collection on the object; each child becomes one Pointtable, and
            // other fields keep their constructor defaults.
            foreach (JToken item in o["Values"].Children())
            {
                var p = new Pointtable();
                p.id = (string)item["id"];
                p.strName = (string)item["strName"];
                p.intType = JsonHelper.ParseInt32(item["intType"]);
                res.Values.Add(p);
                readResult.Append("Created Pointtable ");
                readResult.Append(p.strName);
                readResult.Append(Environment.NewLine);
            }
            return res;
        }

        /// <summary>
        /// Appends without clearing, so calling Init twice yields duplicate ids.
        /// </summary>
        public override void Init()
        {
            this.Values.Add(new Pointtable() { id = "1", strName = "IAAF", intType = 0 });
            this.Values.Add(new Pointtable() { id = "2", strName = "LANVITOR", intType = 0 });
            this.Values.Add(new Pointtable() { id = "3", strName = "Schweizer", intType = 0 });
        }
    }


    [Serializable()]
    public class Pointtable
    {
        public Pointtable()
        {
            id = "0";
            strName = "";
            intType = 0;
        }

        public string id { get; set; }
        public string strName { get; set; }
        public int intType { get; set; }

        public override string ToString()
        {
            return strName;
        }
    }
}
