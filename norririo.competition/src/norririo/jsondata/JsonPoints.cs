/*
 * Loads point table formulas as a list of Points entries. BuildObject reads each element of the
 * Values array and turns the semicolon-separated strConstants into the A, B and C coefficients,
 * according to which of the letters a, b and c appear in strFormula. It then parses the gender and
 * unit enum names. Errors while parsing constants or enums are caught per entry, so the entry is
 * still added with whatever fields were read.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

using norririo.resources;
using PointtableUnit = Dradetra.Athletics.Enums.PointTableUnit;

namespace norririo.jsondata {
    [Serializable]
    public class JsonPoints : JsonSettings {


        public JsonPoints() : base()     {
            FullTypeSerialization = false;
            Values = new ObservableList<Points>();
        }




        public ObservableList<Points> Values { get; set; } 








        /// <summary>
        /// Converts a JObject to a complete shape with types and more
        /// We must always assign first to a temporary variable !!!
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public override object BuildObject(Newtonsoft.Json.Linq.JObject o) {
            JsonPoints jsett = new JsonPoints();
            StringBuilder sb = new StringBuilder();
            Points pt;
            foreach (Newtonsoft.Json.Linq.JToken o2 in o["Values"].Children()) {
                pt = new Points {
                    idPointTable = norririo.resources.Helper.JsonHelper.ParseInt32(o2["idPointTable"]),
                    strIdEvent = (string)o2["strIdEvent"],
                    strIdEventInternational = (string)o2["strIdEventInternational"],
                    strFormula = (string)o2["strFormula"],
                    strConstants = (string)o2["strConstants"],
                    minValue = norririo.resources.Helper.JsonHelper.ParseDouble(o2["minValue"]),
                    maxValue = norririo.resources.Helper.JsonHelper.ParseDouble(o2["maxValue"]),
                    intWeightHeight = norririo.resources.Helper.JsonHelper.ParseDecimal(o2["intWeightHeight"])
                };

                // Constants are taken in order and given only to the letters the formula uses,
                // with commas turned into dots for invariant parsing. Example: a formula
                // containing a and c, with strConstants "1,5;3", gives A = 1.5 and C = 3, while B
                // keeps its default, because the index moves on only when a letter is present.
                if (pt.strConstants != null) {
                    // get A, B, C and parse to double!
                    string[] constants = pt.strConstants.Split(';');
                    int i = 0;
                    try {
                        // Looks for the lowercase letter anywhere in strFormula; if strFormula is
                        // null this throws, and the outer catch skips all three constants.
                        if (pt.strFormula.Contains('a') && (i < constants.Length)) {
                            try {
                                // i++ runs before Parse, so a constant that fails to parse still
                                // uses up its slot and the next letter reads the following one.
                                pt.A = double.Parse(constants[i++].Replace(",", "."), CultureInfo.InvariantCulture);
                            } catch (Exception ) {
                            }
                        }
                        if (pt.strFormula.Contains('b') && (i < constants.Length)) {
                            try {
                                pt.B = double.Parse(constants[i++].Replace(",", "."), CultureInfo.InvariantCulture);
                            } catch (Exception) {
                            }
                        }
                        if (pt.strFormula.Contains('c') && (i < constants.Length)) {
                            try {
                                pt.C = double.Parse(constants[i++].Replace(",", "."), CultureInfo.InvariantCulture);
                            } catch (Exception) {
                            }
                        }
                    } catch (Exception) {
                    }
                }

                try {
                    // Both enums are parsed by name inside one try, so if intSex fails, intUnit is
                    // not attempted, and the exception text is appended to sb.
                    pt.intSex = (Dradetra.Athletics.Enums.Gender)Enum.Parse(typeof(Dradetra.Athletics.Enums.Gender), (string)o2["intSex"]);
                    pt.intUnit = (PointtableUnit)Enum.Parse(typeof(PointtableUnit), (string)o2["intUnit"]);
                } catch (Exception e) {
                    sb.Append(e);
                }
                
                jsett.Values.Add(pt);

                sb.Append("Created Points/Formula "); sb.Append(pt.ToString()); sb.Append(Environment.NewLine);
            }
            return jsett;
        }

        public override void Init() {
            // Appends one fixed HOC entry without clearing the list, so repeated calls add copies.
            Values.Add(new Points { idPointTable = 1, strFormula = "1", strIdEvent = "HOC", A = 1.0, B = 2.0, C = 3.0,intSex = Dradetra.Athletics.Enums.Gender.Female});
        }
    }
}
