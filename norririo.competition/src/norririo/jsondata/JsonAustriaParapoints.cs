/*
 * Holds a list of point constants, each keyed by table id, event, para class and sex, and restores
 * that list from JSON. BuildObject walks the JObject's Values array and copies each entry into a
 * fresh instance rather than filling the current one. Init seeds three sample entries instead.
 * Each AustriaParapoint starts from its constructor defaults, so any field that the JSON or the
 * seed data leaves out keeps those defaults.
 */
using System;
using System.Data.Entity;
using norririo.resources;
using norririo.resources.Helper;
using System.Text;
using Newtonsoft.Json.Linq;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using PointtableUnit = Dradetra.Athletics.Enums.PointTableUnit;

namespace norririo.jsondata
{
    [Serializable]
    public class JsonAustriaParapoints : JsonSettings
    {
        public static string AUSTRIAPARAPOINTSID = "68";
        public JsonAustriaParapoints()
        {
            FullTypeSerialization = false;
            Values = new ObservableList<AustriaParapoint>();
        }

        public ObservableList<AustriaParapoint> Values { get; set; }

        /// <summary>
        /// Returns a new object and leaves this instance's Values untouched. Integers and doubles
        /// go through JsonHelper, while strings are cast directly.
        /// </summary>
        public override object BuildObject(JObject o)
        {
            var d = new JsonAustriaParapoints();

            StringBuilder sb = new StringBuilder();

            foreach (var item in o["Values"].Children())
            {
                var p = new AustriaParapoint();
                p.idPointTable = JsonHelper.ParseInt32(item["idPointTable"]);
                p.strIdEvent = (string)item["strIdEvent"];
                p.strParaClass = (string)item["strParaClass"];
                p.dblConstant = JsonHelper.ParseDouble(item["dblConstant"]);
                try
                {
                    // Enum names are parsed case-sensitively, and a missing field yields null, so
                    // Enum.Parse throws and the catch records it. If the sex fails to parse, the
                    // unit line never runs and the unit stays M.
                    p.intSex = (Gender)Enum.Parse(typeof(Gender), (string)item["intSex"]);
                    p.intUnit = (PointtableUnit)Enum.Parse(typeof(PointtableUnit), (string)item["intUnit"]);
                }
                catch (Exception e)
                {
                    sb.Append(e);
                }

                // Entries are added even when parsing failed, carrying whatever defaults were
                // left.
                d.Values.Add(p);
                sb.Append("Created Austria Para Points/Formula ");
                sb.Append(p.strIdEvent);
                sb.Append(":");
                sb.Append(p.strParaClass);
                sb.Append(Environment.NewLine);
            }

            return d;
        }


        /// <summary>
        /// Appends without clearing, so each call adds three more entries. All of them share table
        /// 67 and keep the default unit M.
        /// </summary>
        public override void Init()
        {
            Values.Add(new AustriaParapoint
            {
                idPointTable = 67,
                strParaClass = "F11",
                strIdEvent = "SP",
                dblConstant = 0.01526,
                intSex = Gender.Male

            });

            Values.Add(new AustriaParapoint
            {
                idPointTable = 67,
                strParaClass = "F38",
                strIdEvent = "LJ",
                dblConstant = 0.00713,
                intSex = Gender.Male

            });

            Values.Add(new AustriaParapoint
            {
                idPointTable = 67,
                strParaClass = "T28",
                strIdEvent = "1K5",
                dblConstant = 225.5,
                intSex = Gender.Male
            });
        }
    }

    [Serializable]
    public  class AustriaParapoint
    {
        public AustriaParapoint()
        {

            idPointTable = 0;
            strIdEvent = "";
            dblConstant = 0.0;
            strParaClass = "";
            intSex = Gender.Mixed;
            intUnit = PointtableUnit.M;
        }

        public PointtableUnit intUnit { get; set; }

        public int idPointTable { get; set; }

        public string strIdEvent { get; set; }

        public Gender intSex { get; set; }

        public string strParaClass { get; set; }

        public double dblConstant { get; set; }

    

        /// <summary>
        /// For example, F11 and SP give "F11 SP".
        /// </summary>
        public override string ToString()
        {
            return strParaClass + " " + strIdEvent;
        }
    }



}
