/*
 * Models nations as a tree in which each Nation holds Regions, and each Region holds Districts and
 * Areas, all in ObservableList collections. BuildObject walks a JObject whose Values array lists
 * the nations and builds that tree level by level. Init leaves an empty list, since there are no
 * built-in nations.
 */
using System;
using System.Linq;
using System.Text;

using norririo.resources;

namespace norririo.jsondata {
    [Serializable]
    public class JsonNations : JsonSettings {


        /// <summary>
        /// The empty list lets BuildObject append nations directly.
        /// </summary>
        public JsonNations() : base()     {
            FullTypeSerialization = false;
            Values = new ObservableList<Nation>();
        }




        public ObservableList<Nation> Values { get; set; } 



        /// <summary>
        /// Converts a JObject to a complete shape with types and more
        /// We must always assign first to a temporary variable !!!
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public override object BuildObject(Newtonsoft.Json.Linq.JObject o) {
            JsonNations jsett = new JsonNations();
            StringBuilder sb = new StringBuilder();
            Nation ns;
            Region reg;
            District reg2;
            Area reg3;

            foreach (Newtonsoft.Json.Linq.JToken o2 in o["Values"].Children()) {
                ns = new Nation {
                    Shortname = (string)o2["Shortname"],
                    Longname = (string)o2["Longname"],
                    IOCCode = (string)o2["IOCCode"]
                };
                // Every nation object needs a Regions array, because this loop is outside any try,
                // so a missing one makes the null lookup throw out of BuildObject.
                foreach (Newtonsoft.Json.Linq.JToken oReg in o2["Regions"].Children()) {
                    reg = new Region {
                        Code = (string)oReg["Code"],
                        Name = (string)oReg["Name"],
                        DetailName = (string)oReg["DetailName"],
                    };
                    // The region is attached before its children are read, so it stays in the
                    // nation even if reading its districts or areas fails.
                    ns.Regions.Add(reg);

                    // Districts and Areas share one try, so an exception in either, such as a
                    // missing Districts array, ends both loops for this region. Children added so
                    // far are kept, and parsing continues with the next region.
                    try {
                        foreach (Newtonsoft.Json.Linq.JToken oReg2 in oReg["Districts"].Children()) {
                            reg2 = new District {
                                Code = (string)oReg2["Code"],
                                Name = (string)oReg2["Name"],
                                DetailName = (string)oReg2["DetailName"],
                            };
                            reg.Districts.Add(reg2);
                        }

                        foreach (Newtonsoft.Json.Linq.JToken oReg3 in oReg["Areas"].Children()) {
                            reg3 = new Area {
                                Code = (string)oReg3["Code"],
                                Name = (string)oReg3["Name"],
                                DetailName = (string)oReg3["DetailName"],
                            };
                            reg.Areas.Add(reg3);
                        }
                    }
                    catch (Exception) {
                    }
                }

                sb.Append("Created Nation "); sb.Append(ns.Longname); sb.Append(':'); sb.Append(ns.Longname); sb.Append(Environment.NewLine);
                // A nation is added only after all its regions are read, in the order of the
                // Values array.
                jsett.Values.Add(ns);

            }
            return jsett;
        }

        // no inits
        public override void Init() {
            // Assigns a fresh empty list instead of clearing the old one, so any list object held
            // before is left as it was.
            Values = new ObservableList<Nation>();
        }
    }

  

    [Serializable]
    public class Nation {
        /// <summary>
        /// Regions starts empty so BuildObject can add to it without a null check.
        /// </summary>
        public Nation() {
            Regions = new ObservableList<Region>();
        }

        public string Shortname { get; set; }
        public string Longname { get; set; }
        public string IOCCode { get; set; }
        public ObservableList<Region> Regions { get; set; } 

        public override string ToString() {
            return Longname;
        }
    }


    [Serializable]
    public class Region {

        /// <summary>
        /// Both child lists start empty, so a region whose districts or areas could not be read
        /// keeps empty lists rather than null.
        /// </summary>
        public Region() {
            Areas = new ObservableList<Area>();
            Districts = new ObservableList<District>();
        }

        public string Name { get; set; }
        public string Code { get; set; }
        public string DetailName { get; set; }
        public ObservableList<Area> Areas { get; set; }
        public ObservableList<District> Districts { get; set; }

        public override string ToString() {
            return Name;
        }

    }


    [Serializable]
    public class District {

        public string Name { get; set; }
        public string Code { get; set; }
        public string DetailName { get; set; }
        public override string ToString() {
            return Name;
        }


    }



    [Serializable]
    public class Area {


        public string Name { get; set; }
        public string Code { get; set; }
        public string DetailName { get; set; }
        public override string ToString() {
            return Name;
        }


    }
}
