/*
 * Holds per event and class settings as a flat list of EventClass entries, keyed by event code and
 * class code, and applies them to competition.EventsClasses objects. The settings are a wind flag,
 * an implement weight or bar height, and best and worst marks. BuildObject rebuilds the list from
 * a JObject's Values array, and Init appends the built-in entries. Copy finds the first entry
 * matching an event class's Class.Short and Event.Short and copies its settings over. It then
 * calls ApplyDefaultWeightHeight, which fills a still-empty weight or height only when the event
 * has exactly one distinct positive value across all classes. SetOfficial uses the same lookup to
 * compare wind and weight or height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using norririo.resources;

namespace norririo.jsondata {
    [Serializable]
    public class JsonEventsClasses : JsonSettings {


        /// <summary>
        /// Starts with an empty list so BuildObject and Init can append to Values straight away.
        /// </summary>
        public JsonEventsClasses() : base()     {
            FullTypeSerialization = false;
            Values = new ObservableList<EventClass>();
        }




        /// <summary>
        /// Lookups scan this list in order and take the first match, so when event and class codes
        /// repeat, only the earliest entry counts.
        /// </summary>
        public ObservableList<EventClass> Values { get; set; } 







        // copy the event class values to the event Class
        public void Copy(competition.EventsClasses evcl) {
            // The match compares ClassCode with evcl.Class.Short and EventCode with
            // evcl.Event.Short using string equality, so the codes are case sensitive; with no
            // match, this step leaves evcl untouched.
            EventClass ee = Values.Where(v => v.ClassCode == evcl.Class.Short && v.EventCode == evcl.Event.Short).FirstOrDefault();
            if(ee != null)
                ee.SetNORRIRIOEventClassSettings(evcl);
            // Runs after the copy, so a non-zero weight or height set from a matching entry is
            // kept, because ApplyDefaultWeightHeight only fills a value that is still zero. For
            // example, a throw whose entry has WeightHeight 0 gets Weight 0 from the copy and can
            // then take the event's single default, if one exists.
            ApplyDefaultWeightHeight(evcl);
        }


        // Is official event class or not
        public void SetOfficial(competition.EventsClasses evcl) {
            EventClass ee = Values.Where(v => v.ClassCode == evcl.Class.Short && v.EventCode == evcl.Event.Short).FirstOrDefault();
            // Official needs a matching entry, the same Wind flag, and the entry's WeightHeight
            // equal to either Height or Weight. Example: entry W/DIS has WeightHeight 5.60 and
            // Wind true from the EventClass constructor, so a W DIS event class with Weight 5.60
            // and Wind true is official, while one with Weight 5.50 is not. Entries without a
            // WeightHeight hold 0, so they match whenever Height or Weight is 0.
            if (ee != null && ee.Wind == evcl.Wind && (ee.WeightHeight == evcl.Height || ee.WeightHeight == evcl.Weight))
                evcl.Official = true;
            else evcl.Official = false;
        }




        /// <summary>
        /// Converts a JObject to a complete shape with types and more
        /// We must always assign first to a temporary variable !!!
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public override object BuildObject(Newtonsoft.Json.Linq.JObject o) {
            JsonEventsClasses jsett = new JsonEventsClasses();
            StringBuilder sb = new StringBuilder();
            EventClass ev;

            // Expects a Values array on the root object; each element becomes one EventClass,
            // appended in array order, so the first-match lookups follow that order.
            foreach (Newtonsoft.Json.Linq.JToken o2 in o["Values"].Children()) {
                ev = new EventClass {
                    BradaTroId = (string)o2["BradaTroId"],
                    BradaTroIdClass = (string)o2["BradaTroIdClass"],
                    BradaTroIdEvent = (string)o2["BradaTroIdEvent"],
                    EventCode = (string)o2["EventCode"],
                    ClassCode = (string)o2["ClassCode"],
                    Wind = norririo.resources.Helper.JsonHelper.ParseBool(o2["Wind"]),
                    WeightHeight = norririo.resources.Helper.JsonHelper.ParseDecimal(o2["WeightHeight"]),
                    Best = norririo.resources.Helper.JsonHelper.ParseDouble(o2["Best"]),
                    Worst = norririo.resources.Helper.JsonHelper.ParseDouble(o2["Worst"]),
                    bolStats = norririo.resources.Helper.JsonHelper.ParseBool(o2["bolStats"])
                };
                
                jsett.Values.Add(ev);

                sb.Append("Created EventClass "); sb.Append(ev.EventCode); sb.Append(':'); sb.Append(ev.ClassCode); sb.Append(Environment.NewLine);
            }
            return jsett;
        }

        /// <summary>
        /// Appends to the current list without clearing it, so a second call adds duplicates that
        /// the first-match lookups never reach. Entries that do not set Wind keep the constructor
        /// default of true; only the W 200 group sets it false, and only M 100 carries Best and
        /// Worst.
        /// </summary>
        public override void Init() {
            Values.Add(new EventClass { ClassCode = "M", EventCode = "4x1", Wind = true });
            Values.Add(new EventClass { ClassCode = "M20", EventCode = "4x1", Wind = true });
            Values.Add(new EventClass { ClassCode = "M30", EventCode = "4x1", Wind = true });
            Values.Add(new EventClass { ClassCode = "M40", EventCode = "4x1", Wind = true });

            // The relay hurdle heights differ per class, so GetSingleWeightHeight finds several
            // distinct values for 4x1h and supplies no default.
            Values.Add(new EventClass { ClassCode = "M", EventCode = "4x1h", Wind = true, WeightHeight = 1.33M });
            Values.Add(new EventClass { ClassCode = "M20", EventCode = "4x1h", Wind = true, WeightHeight = 1.32M });
            Values.Add(new EventClass { ClassCode = "M30", EventCode = "4x1h", Wind = true, WeightHeight = 1.31M });
            Values.Add(new EventClass { ClassCode = "M40", EventCode = "4x1h", Wind = true, WeightHeight = 1.30M });

            Values.Add(new EventClass { ClassCode = "W", EventCode = "4x1", Wind = true });
            Values.Add(new EventClass { ClassCode = "W20", EventCode = "4x1", Wind = true });
            Values.Add(new EventClass { ClassCode = "W30", EventCode = "4x1", Wind = true });
            Values.Add(new EventClass { ClassCode = "W40", EventCode = "4x1", Wind = true });

            Values.Add(new EventClass { ClassCode = "W", EventCode = "4x1h", Wind = true, WeightHeight = 1.22M });
            Values.Add(new EventClass { ClassCode = "W20", EventCode = "4x1h", Wind = true, WeightHeight = 1.21M });
            Values.Add(new EventClass { ClassCode = "W30", EventCode = "4x1h", Wind = true, WeightHeight = 1.11M });
            Values.Add(new EventClass { ClassCode = "W40", EventCode = "4x1h", Wind = true, WeightHeight = 1.10M });


            // 100m
            Values.Add(new EventClass { ClassCode = "M", EventCode = "100", Best = 6.90D, Worst = 15.50D, Wind = true});
            Values.Add(new EventClass { ClassCode = "M20", EventCode = "100", Wind = true });
            Values.Add(new EventClass { ClassCode = "M30", EventCode = "100", Wind = true });
            Values.Add(new EventClass { ClassCode = "M40", EventCode = "100", Wind = true });

            Values.Add(new EventClass { ClassCode = "W", EventCode = "100", Wind = true });
            Values.Add(new EventClass { ClassCode = "W20", EventCode = "100", Wind = true });
            Values.Add(new EventClass { ClassCode = "W30", EventCode = "100", Wind = true });
            Values.Add(new EventClass { ClassCode = "W40", EventCode = "100", Wind = true });

            // 200m
            Values.Add(new EventClass { ClassCode = "M", EventCode = "200", Wind = true });
            Values.Add(new EventClass { ClassCode = "M20", EventCode = "200", Wind = true });
            Values.Add(new EventClass { ClassCode = "M30", EventCode = "200", Wind = true });
            Values.Add(new EventClass { ClassCode = "M40", EventCode = "200", Wind = true });

            Values.Add(new EventClass { ClassCode = "W", EventCode = "200", Wind = false});
            Values.Add(new EventClass { ClassCode = "W20", EventCode = "200", Wind = false});
            Values.Add(new EventClass { ClassCode = "W30", EventCode = "200", Wind = false});
            Values.Add(new EventClass { ClassCode = "W40", EventCode = "200", Wind = false});

            // LJ
            Values.Add(new EventClass { ClassCode = "W", EventCode = "WEI", Wind = true });
            Values.Add(new EventClass { ClassCode = "W20", EventCode = "WEI", Wind = true });
            Values.Add(new EventClass { ClassCode = "W30", EventCode = "WEI", Wind = true });
            Values.Add(new EventClass { ClassCode = "W40", EventCode = "WEI", Wind = true });

            Values.Add(new EventClass { ClassCode = "M", EventCode = "WEI", Wind = true });
            Values.Add(new EventClass { ClassCode = "M20", EventCode = "WEI", Wind = true });
            Values.Add(new EventClass { ClassCode = "M30", EventCode = "WEI", Wind = true });
            Values.Add(new EventClass { ClassCode = "M40", EventCode = "WEI", Wind = true });

            // Weight Throw
            Values.Add(new EventClass { ClassCode = "W", EventCode = "DIS", WeightHeight = 5.60M });
            Values.Add(new EventClass { ClassCode = "W20", EventCode = "DIS", WeightHeight = 5.30M });
            Values.Add(new EventClass { ClassCode = "W30", EventCode = "DIS", WeightHeight = 5.20M });
            Values.Add(new EventClass { ClassCode = "W40", EventCode = "DIS", WeightHeight = 5.10M });

            Values.Add(new EventClass { ClassCode = "M", EventCode = "DIS", WeightHeight = 5.60M });
            Values.Add(new EventClass { ClassCode = "M20", EventCode = "DIS", WeightHeight = 4.60M });
            Values.Add(new EventClass { ClassCode = "M30", EventCode = "DIS", WeightHeight = 2.60M });
            Values.Add(new EventClass { ClassCode = "M40", EventCode = "DIS", WeightHeight = 1.60M });

            // 10H
            Values.Add(new EventClass { ClassCode = "M", EventCode = "10H", WeightHeight = 1.33M });
            Values.Add(new EventClass { ClassCode = "M20", EventCode = "10H", WeightHeight = 1.37M });
            Values.Add(new EventClass { ClassCode = "M30", EventCode = "10H", WeightHeight = 1.39M });
            Values.Add(new EventClass { ClassCode = "M40", EventCode = "10H", WeightHeight = 2.10M });

            Values.Add(new EventClass { ClassCode = "W", EventCode = "10H", WeightHeight = 1.33M });
            Values.Add(new EventClass { ClassCode = "W20", EventCode = "10H", WeightHeight = 1.31M });
            Values.Add(new EventClass { ClassCode = "W30", EventCode = "10H", WeightHeight = 1.32M });
            Values.Add(new EventClass { ClassCode = "W40", EventCode = "10H", WeightHeight = 1.13M });


            // HOC
            Values.Add(new EventClass { ClassCode = "W", EventCode = "HOC"});
            Values.Add(new EventClass { ClassCode = "W20", EventCode = "HOC"});
            Values.Add(new EventClass { ClassCode = "W30", EventCode = "HOC"});
            Values.Add(new EventClass { ClassCode = "W40", EventCode = "HOC" });

            Values.Add(new EventClass { ClassCode = "M", EventCode = "HOC" });
            Values.Add(new EventClass { ClassCode = "M20", EventCode = "HOC" });
            Values.Add(new EventClass { ClassCode = "M30", EventCode = "HOC" });
            Values.Add(new EventClass { ClassCode = "M40", EventCode = "HOC" });

            // MAR
            Values.Add(new EventClass { ClassCode = "M", EventCode = "MAR" });
            Values.Add(new EventClass { ClassCode = "W", EventCode = "MAR" });

        }

        /// <summary>
        /// Collects the WeightHeight of every entry with the given event code, drops duplicates and
        /// sorts ascending; a zero from entries without a value is kept. Example: 10H yields 1.13,
        /// 1.31, 1.32, 1.33, 1.37, 1.39, 2.10, with 1.33 from M and W listed once. An unknown code
        /// yields an empty list.
        /// </summary>
        public List<decimal> GetAllWeights(string eventcode){
            List<decimal> weights = new List<decimal>();
            Values.Where(v => v.EventCode == eventcode).ToList().ForEach(v => {
                weights.Add(v.WeightHeight); 
                    });
            weights = weights.Distinct().ToList();
            weights.Sort();
            return weights;
        }

        /// <summary>
        /// Same selection over the same WeightHeight field as GetAllWeights, so both return an
        /// identical list for a given code.
        /// </summary>
        public List<decimal> GetAllHeights(string eventcode) {
            List<decimal> heights = new List<decimal>();
            Values.Where(v => v.EventCode == eventcode).ToList().ForEach(v => {
                heights.Add(v.WeightHeight);
            });
            heights = heights.Distinct().ToList();
            heights.Sort();
            return heights;
        }

        public decimal? GetSingleWeightHeight(string eventcode) {
            // Unlike GetAllWeights, zero and negative values are dropped before counting distinct
            // values.
            List<decimal> heights = Values.Where(v => v.EventCode == eventcode && v.WeightHeight > 0.0M).Select(v => v.WeightHeight).Distinct().ToList();
            // Returns null both when the event has no positive value (HOC, MAR) and when classes
            // disagree (DIS). A default comes only when every positive entry for the event shares
            // one value.
            if (heights.Count != 1) {
                return null;
            }
            return heights[0];
        }

        public void ApplyDefaultWeightHeight(competition.EventsClasses evcl){
            
            // Prüfen, ob weight oder height applyed werden soll
            if (evcl == null || evcl.Event == null) {
                return;
            }

            // Only throws, which take a weight, and vertical jumps, which take a height, can get a
            // default; every other event type returns unchanged.
            var isWT = (evcl.Event.Type == Dradetra.Athletics.Enums.EventType.Throw);
            var isHJ = (evcl.Event.Type == Dradetra.Athletics.Enums.EventType.VerticalJump);

            if (!isWT && !isHJ) {
                return;
            }

            // Ist schon ein Gewicht oder Höhe gesetzt: user setting, also nicht changen
            if (isWT && evcl.Weight != 0.0M || isHJ && evcl.Height != 0.0M) {
                return;
            }

            // The lookup uses only the event code, so the default is the same for every class of
            // that event.
            decimal? wh = this.GetSingleWeightHeight(evcl.Event.Short);
            if (wh == null || !wh.HasValue) {
                return;
            }
            
            if (isWT) {
                evcl.HasWeight = true;
                evcl.Weight = wh.Value;
            }
            else {
                evcl.HasHeight = true;
                evcl.Height = wh.Value;
            }
        }

    }


    [Serializable]
    public class EventClass {

        /// <summary>
        /// The defaults are empty codes, WeightHeight 0, Best and Worst 0, and Wind true, so any
        /// entry built without setting Wind has it on.
        /// </summary>
        public EventClass() {
            EventCode = "";
            ClassCode = "";
            WeightHeight = 0.0M;
            Wind = true;
            Best = 0.0;
            Worst = 0.0;
        }


        // Event Short Name ( "100", "DIS", "WEI"), started with 20.11. Used to be "100m", "DT", "LJ"
        public string EventCode { get; set; }
        // Class Name ("W", "W20", "M"), started with 20.11. Was used to be "W35" (wrong)
        public string ClassCode { get; set; }
        // Weight or Height set for this class and event
        public decimal WeightHeight { get; set; }

        public bool bolStats { get; set; }

        public string BradaTroId { get; set; }

        public string BradaTroIdClass { get; set; }

        public string BradaTroIdEvent{ get; set; }

        /// <summary>
        /// Compared for equality in SetOfficial and copied unchanged onto the event class in
        /// SetNORRIRIOEventClassSettings.
        /// </summary>
        public bool Wind { get; set; } 

        // Best Mark For Points Calculation
        public double Best { get; set; }

        // Worst Mark For Points Calculation
        public double Worst { get; set; }


        /// <summary>
        /// Writes this entry onto evcl and returns the same object. Throws always get Weight, even
        /// when it is 0, and run types (per EventTypeHelper.isRun) get Height only for a positive
        /// WeightHeight; other types get neither. Best, Worst and Wind are copied in every case,
        /// and evcl.Event must be set.
        /// </summary>
        public competition.EventsClasses SetNORRIRIOEventClassSettings(competition.EventsClasses evcl) {
            if(evcl.Event.Type == Dradetra.Athletics.Enums.EventType.Throw)
                evcl.Weight = WeightHeight;
            else if (resources.Helper.EventTypeHelper.isRun(evcl.Event.Type) && (WeightHeight > 0.0M))
                evcl.Height = WeightHeight;
            evcl.Best = Best;
            evcl.Worst = Worst;
            evcl.Wind = Wind;
            return evcl;
        }

        public override string ToString() {
            // Event code first, then class code, for example "100 M".
            return EventCode + " " + ClassCode;
        }
    }

}
