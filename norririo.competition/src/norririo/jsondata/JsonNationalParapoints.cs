/*
 * Loads national para scoring entries from JSON. BuildObject reads each child of "Values" into a
 * NationalParapoint and returns a new JsonNationalParapoints. Init adds nothing, so a default
 * instance keeps an empty list. The three static strings are IDs named for German, Austrian and
 * Swiss parapoints.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using PointtableUnit = Dradetra.Athletics.Enums.PointTableUnit;

namespace norririo.jsondata
{
    [Serializable]
    public class JsonNationalParapoints : JsonSettings
    {
        public static String GERMAN_PARAPOINTS_ID = "67";
        public static String AUSTRIAN_PARAPOINTS_ID = "68";
        public static String SWISS_PARAPOINTS_ID = "72";

        public JsonNationalParapoints()
        {
            FullTypeSerialization = false;
            Values = new ObservableList<NationalParapoint>();
        }

        public ObservableList<NationalParapoint> Values { get; set; }

        public override object BuildObject(JObject o)
        {
            JsonNationalParapoints obj = new JsonNationalParapoints();

            StringBuilder sb = new StringBuilder();
            foreach (JToken jValues in o["Values"].Children())
            {
                NationalParapoint value = new NationalParapoint();
                value.idPointTable = JsonHelper.ParseInt32(jValues["idPointTable"]);
                value.strIdEvent = (string)jValues["strIdEvent"];
                value.strParaClass = (string)jValues["strParaClass"];
                value.dblConstant = JsonHelper.ParseDouble(jValues["dblConstant"]);
                // Sex and unit are parsed together. If the sex fails, the unit is not attempted
                // and both keep the constructor defaults (Mixed, M); if only the unit fails, the
                // parsed sex stays. The exception text goes into the builder and the entry is
                // still added.
                try
                {
                  value.intSex = (Gender)Enum.Parse(typeof(Gender), (string)jValues["intSex"]);
                  value.intUnit = (PointtableUnit)Enum.Parse(typeof(PointtableUnit), (string)jValues["intUnit"]);
                }
                catch(Exception ex)
                {
                  sb.Append(ex);
                }

            obj.Values.Add(value);

            sb.Append("Created National Para Points/Formula ");
            sb.Append(value.strIdEvent);
            sb.Append(":");
            sb.Append(value.strParaClass);
            sb.Append(Environment.NewLine);
        }

        return obj;
    }

    public override void Init()
    {
    }
  }

    [Serializable]
    public class NationalParapoint
    {
      /// <summary>
      /// These defaults keep the string fields non-null and supply the fallbacks that BuildObject
      /// keeps when enum parsing fails.
      /// </summary>
      public NationalParapoint()
      {
        idPointTable = 0;
        strIdEvent = "";
        dblConstant = 0;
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
      /// Display text is class then event, so class "T11" and event "100" give "T11 100".
      /// </summary>
      public override string ToString()
      {
        return strParaClass + " " + strIdEvent;
      }
    }
}
