/*
 * Loads and seeds per-event split definitions. BuildObject turns the "Values" array of a JSON
 * object into a new JsonIntermediateTimes, and Init replaces the list with built-in defaults. Each
 * IntermediateTime is later copied onto a competition.IntermediateTime, where its Name also sets
 * the distance.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using norririo.resources;
using norririo.resources.Helper;
using Dradetra.Athletics.Enums;

namespace norririo.jsondata
{
    [Serializable]
    public class JsonIntermediateTimes : JsonSettings
    {
        /// <summary>
        /// Starts with an empty list so entries can be added to Values without a null check.
        /// </summary>
        public JsonIntermediateTimes()
        {
            FullTypeSerialization = false;
            Values = new ObservableList<IntermediateTime>();
        }

        public ObservableList<IntermediateTime> Values { get; set; }

        /// <summary>
        /// Fills a new instance rather than this one, with one IntermediateTime for each child of
        /// "Values", in document order.
        /// </summary>
        public override object BuildObject(JObject o)
        {
            JsonIntermediateTimes obj = new JsonIntermediateTimes();

            StringBuilder sb = new StringBuilder();
            foreach (JToken jValues in o["Values"].Children())
            {
                IntermediateTime value = new IntermediateTime();

                value.Name = (string)jValues["Name"];
                value.Order = JsonHelper.ParseInt32(jValues["Order"]);
                value.Outdoor = JsonHelper.ParseBool(jValues["Outdoor"]);
                value.EventShort = (string)jValues["EventShort"];
                // Enum.Parse accepts a member name or a numeric string; an unknown or missing
                // value throws and stops the whole build.
                value.Type = (Dradetra.Athletics.Enums.IntermediateType)Enum.Parse(typeof(Dradetra.Athletics.Enums.IntermediateType), (string)jValues["Type"]);
                value.RoundNumber = JsonHelper.ParseInt32(jValues["RoundNumber"]);

                obj.Values.Add(value);

                sb.Append("Created Intermediate Time ");
                sb.Append(value.Name);
                sb.Append(Environment.NewLine);
            }

            return obj;
        }

        /// <summary>
        /// Discards the current entries and seeds pairs: a 400m split plus finish for the 800
        /// outdoors and indoors, and a round split plus finish for the indoor 4x1.
        /// </summary>
        public override void Init()
        {
            Values = new ObservableList<IntermediateTime>();
            Values.Add(new IntermediateTime { Order = 0, EventShort = "800", Type = Dradetra.Athletics.Enums.IntermediateType.Round, Name = "400m", RoundNumber = 1, Outdoor = true });
            Values.Add(new IntermediateTime { Order = 1, EventShort = "800", Type = Dradetra.Athletics.Enums.IntermediateType.Finish, Name = "Finish", RoundNumber = 2, Outdoor = true });

            Values.Add(new IntermediateTime { Order = 0, EventShort = "800", Type = Dradetra.Athletics.Enums.IntermediateType.Round, Name = "400m", RoundNumber = 1, Outdoor = false });
            Values.Add(new IntermediateTime { Order = 1, EventShort = "800", Type = Dradetra.Athletics.Enums.IntermediateType.Finish, Name = "Finish", RoundNumber = 2, Outdoor = false });

            Values.Add(new IntermediateTime { Order = 0, EventShort = "4x1", Type = Dradetra.Athletics.Enums.IntermediateType.Round, Name = "Round 1", RoundNumber = 1, Outdoor = false });
            Values.Add(new IntermediateTime { Order = 1, EventShort = "4x1", Type = Dradetra.Athletics.Enums.IntermediateType.Finish, Name = "Finish", RoundNumber = 2, Outdoor = false });
        }
    }

    [Serializable]
    public class IntermediateTime
    {
        public int Order { get; set; }

        public bool Outdoor { get; set; }

        public string EventShort { get; set; }

        public int RoundNumber { get; set; }

        public Dradetra.Athletics.Enums.IntermediateType Type { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Copies from this template into the competition split; Channel is fixed to "1" and
        /// TimeStops is set on every copy.
        /// </summary>
        public void Copy(competition.IntermediateTime inter)
        {
            inter.Order = Order;
            inter.Channel = "1";
            inter.Name = Name;
            inter.Type = Type;
            inter.Round = RoundNumber;
            inter.TimeStops = true;

            // Distance comes from Name with every "m" removed, so "400m" gives 400. "Finish" takes
            // the event's course length instead and needs inter.Event set. A name like "Round 1"
            // matches neither branch and leaves Distance unchanged.
            int iDist;
            if (int.TryParse(inter.Name.Replace("m", ""), out iDist))
            {
                inter.Distance = iDist;
            }
            else if (inter.Name == "Finish")
            {
                inter.Distance = (int)inter.Event.CourseLength;
                inter.IsFinish = true;
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
