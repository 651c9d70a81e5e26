/*
 * Keeps a list of Mastersfactor entries, each holding a factor tied to an event code, a class code
 * and an indoor flag. BuildObject rebuilds the list from a JObject's Values array, while Init
 * replaces it with three built-in entries.
 */
using System;
using System.Linq;
using System.Text;

using norririo.competition;
using norririo.resources;

namespace norririo.jsondata {
    [Serializable]
    public class JsonMastersfactors : JsonSettings {


        /// <summary>
        /// Starts with an empty list so BuildObject can append entries at once.
        /// </summary>
        public JsonMastersfactors() {
            FullTypeSerialization = false;
            Values = new ObservableList<Mastersfactor>();
        }


        public JsonMastersfactors(Newtonsoft.Json.Linq.JObject o): this() {            
        }

        public ObservableList<Mastersfactor> Values { get; set; } 


        public bool CheckIfOfficial(Class cl) {
            Boolean bo = true;

            return bo;
        }


        /// <summary>
        /// Converts a JObject to a complete shape with types and more
        /// We must always assign first to a temporary variable !!!
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public override object BuildObject(Newtonsoft.Json.Linq.JObject o) {
            JsonMastersfactors jsett = new JsonMastersfactors();
            StringBuilder sb = new StringBuilder();
            Mastersfactor ev;

            // Each element of the root Values array becomes one Mastersfactor, kept in array
            // order; Factor and Indoor go through the JsonHelper parsers, while Event and Class
            // are cast directly to string.
            foreach (Newtonsoft.Json.Linq.JToken o2 in o["Values"].Children()) {
                ev = new Mastersfactor {
                    Event = (string)o2["Event"],
                    Class = (string)o2["Class"],
                    Factor = norririo.resources.Helper.JsonHelper.ParseDouble(o2["Factor"]),
                    Indoor = norririo.resources.Helper.JsonHelper.ParseBool(o2["Indoor"])
                }; 
                
                jsett.Values.Add(ev);

                sb.Append("Created Masterfactor "); sb.Append(ev.Event); sb.Append(':'); sb.Append(ev.Class); sb.Append(Environment.NewLine);
            }
            return jsett;
        }


        public override void Init() {
            // Assigns a new list before adding, so earlier entries are discarded and repeated
            // calls always leave exactly these three.
            Values = new ObservableList<Mastersfactor>();
            Values.Add(new Mastersfactor { Event = "100", Class = "M", Factor = 0.8112, Indoor = false}); 
            Values.Add(new Mastersfactor { Event = "HOC", Class = "W", Factor = 1.10, Indoor = true }); 
            Values.Add(new Mastersfactor { Event = "DIS", Class = "M15", Factor = 1.50, Indoor = false });
        }
    }



    [Serializable]
    public class Mastersfactor {

        /// <summary>
        /// Factor defaults to 1.0 and Indoor to false for entries that do not set them.
        /// </summary>
        public Mastersfactor() {
            Class = "";
            Event = "";
            Factor = 1.0d;
            Indoor = false;
        }


        public string Class { get; set; }

        public string Event { get; set; }

        // Factor to Apply to Mark
        public double Factor { get; set; }

        public bool Indoor { get; set; }


        public void Copy(Class cl){
            
            
        }

        public override string ToString() {
            // Factor.ToString() uses the current culture, so the decimal separator may be a comma,
            // for example "100 M 0,8112".
            return Event + " " + Class + " " + Factor.ToString();
        }
    }

}
