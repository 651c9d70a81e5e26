/*
 * Holds evaluation settings for each pairing of a multi event and a class, and uses them to decide
 * whether an event-class pairing or a whole multi event is official. BuildObject builds a fresh
 * instance from the "Values" array of a JObject, and Init appends three seeded entries. Both
 * SetOfficial overloads look up entries by exact, case-sensitive comparison of Multi with the
 * event's short name. A pairing is official when any entry also matches the class short name. A
 * multi event is official only when its entries match its class list both in count and in class
 * names.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace norririo.jsondata
{
    [Serializable]
    public class JsonEvaluationClasses : norririo.resources.JsonSettings
    {
        public JsonEvaluationClasses() : base()
        {
            FullTypeSerialization = false;
            // Values starts empty, and Init only appends, so calling Init twice leaves each seeded
            // entry in the list twice.
            Values = new resources.ObservableList<EvaluationClass>();
        }

        public resources.ObservableList<EvaluationClass> Values { get; set; }

        public void Copy(competition.EventsClasses evcl)
        {
            
        }

        /// <summary>
        /// Returns a new instance and leaves this one unchanged; a missing "Values" property gives
        /// a null token, and calling Children on it throws.
        /// </summary>
        public override object BuildObject(JObject o)
        {
            JsonEvaluationClasses newJClasses = new JsonEvaluationClasses();
            StringBuilder sb = new StringBuilder();
            foreach (var jo in o["Values"].Children())
            {
                EvaluationClass ev = new EvaluationClass()
                {
                    Multi = (string)jo["Multi"],
                    Class = (string)jo["Class"],
                    EvaluatedCompetitors = resources.Helper.JsonHelper.ParseInt32(jo["EvaluatedCompetitors"]),
                    EvaluatedRelays = resources.Helper.JsonHelper.ParseInt32(jo["EvaluatedRelays"]),
                    MaxStarts = resources.Helper.JsonHelper.ParseInt32(jo["MaxStarts"]),
                    MaxMembers = resources.Helper.JsonHelper.ParseInt32(jo["MaxMembers"]),
                    MinMaleMembers = resources.Helper.JsonHelper.ParseInt32(jo["MinMaleMembers"]),
                    MinFemaleMembers = resources.Helper.JsonHelper.ParseInt32(jo["MinFemaleMembers"]),
                    Pointstable = (string)jo["Pointstable"],
                    MastersFactors = resources.Helper.JsonHelper.ParseBool(jo["MastersFactors"]),
                };
                // Entries keep the order of the JSON array.
                newJClasses.Values.Add(ev);
                sb.Append("Created EvaluationClass "); sb.Append(ev.Multi); sb.Append(":"); sb.Append(ev.Class); sb.Append(Environment.NewLine);
            }
            return newJClasses;
        }
        
        public override void Init()
        {
            // The three seeds share Multi "10-K" and differ in Class and Pointstable;
            // MastersFactors keeps the constructor's false.
            Values.Add(new EvaluationClass()
            {
                Multi = "10-K",
                Class = "M",
                EvaluatedCompetitors = 3,
                EvaluatedRelays = 1,
                MaxStarts = 5,
                MaxMembers = 10,
                MinMaleMembers = 1,
                MinFemaleMembers = 1,
                Pointstable = "IAAF"
            });
            Values.Add(new EvaluationClass()
            {
                Multi = "10-K",
                Class = "W",
                EvaluatedCompetitors = 3,
                EvaluatedRelays = 1,
                MaxStarts = 5,
                MaxMembers = 10,
                MinMaleMembers = 1,
                MinFemaleMembers = 1,
                Pointstable = "German"
            });
            Values.Add(new EvaluationClass()
            {
                Multi = "10-K",
                Class = "M15",
                EvaluatedCompetitors = 3,
                EvaluatedRelays = 1,
                MaxStarts = 5,
                MaxMembers = 10,
                MinMaleMembers = 1,
                MinFemaleMembers = 1,
                Pointstable = "LANVITOR"
            });
        }

        public void SetOfficial(competition.EventsClasses evcl)
        {
            // With the seeds, event "10-K" with class "W" matches one entry and becomes official,
            // while class "U20" matches none.
            var q = Values.Where(ee => ee.Multi == evcl.Event.Short && ee.Class == evcl.Class.Short);
            if (q != null && q.Count() > 0)
            {
                evcl.Official = true;
                return;
            }
            evcl.Official = false;
        }

        public void SetOfficial(competition.Event multievent)
        {
            var q = Values.Where(ee => ee.Multi == multievent.Short);
            // The count test compares every entry for this multi event with the number of classes:
            // with the seeds, "10-K" has three entries (M, W, M15), so an event with classes M and
            // W fails here even though both names exist.
            if (q == null || q.Count() != multievent.Classes.Count)
            {
                multievent.Official = false;
                return;
            }
            List<competition.Class> clss = multievent.Classes;
            foreach (var cls in clss)
            {
                // The name check catches a list whose count matches only because of duplicates,
                // such as entries M, M for classes M and W.
                if (!q.Select(c => c.Class).Contains(cls.Short))
                {
                    multievent.Official = false;
                    return;
                }
            }
            multievent.Official = true;
        }        
    }

    [Serializable]
    public class EvaluationClass
    {
        /// <summary>
        /// Numeric limits default to 1 and strings to empty, so a new entry matches no event until
        /// Multi and Class are set.
        /// </summary>
        public EvaluationClass()
        {
            Multi = "";
            Class = "";
            EvaluatedCompetitors = 1;
            EvaluatedRelays = 1;
            MaxStarts = 1;
            MaxMembers = 1;
            MinMaleMembers = 1;
            MinFemaleMembers = 1;
            Pointstable = "";
            MastersFactors = false;
        }

        public string Multi { get; set; }
        public string Class { get; set; }
        public int EvaluatedCompetitors { get; set; }
        public int EvaluatedRelays { get; set; }
        public int MaxStarts { get; set; }
        public int MaxMembers { get; set; }
        public int MinMaleMembers { get; set; }
        public int MinFemaleMembers { get; set; }
        public string Pointstable { get; set; }
        public bool MastersFactors { get; set; }

        public competition.EventsClasses SetNORRIRIOEvaluationClassSettings(competition.EventsClasses evcl)
        {
            return evcl;
        }

        public override string ToString()
        {
            // For example, the first seed prints as "10-K M".
            return Multi + " " + Class;
        }
    }
}
