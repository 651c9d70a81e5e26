using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.jsondata
{
    /// <summary>
    /// The class (age group) definitions: the official ones downloaded with the definitions and the
    /// custom ones of the user.
    /// </summary>
    [Serializable]
    public class JsonClasses : JsonSettings
    {
        public JsonClasses()
        {
            FullTypeSerialization = false;
            Values = new ObservableList<Class>();
        }

        public ObservableList<Class> Values { get; set; }

        public override object BuildObject(JObject o)
        {
            JsonClasses r = new JsonClasses();
            foreach (JToken j in o["Values"].Children())
            {
                Class c = new Class
                {
                    BradaTroId = (string)j["BradaTroId"],
                    Shortname = (string)j["Shortname"],
                    Longname = (string)j["Longname"],
                    Gender = (Gender)Enum.Parse(typeof(Gender), (string)j["Gender"]),
                    From = JsonHelper.ParseInt32(j["From"]),
                    To = JsonHelper.ParseInt32(j["To"]),
                    Order = JsonHelper.ParseInt32(j["Order"]),
                    ParaClassification = (string)j["ParaClassification"]
                };
                r.Values.Add(c);
            }

            return r;
        }

        public override void Init()
        {
            Values = new ObservableList<Class>();
        }

        /// <summary>
        /// The classes of children's athletics team events (U8, U10, U12).
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public List<Class> KiLaTeamClasses
        {
            get { return Values.Where(c => AgeClassHelper.IsU8(c.From, c.To) || AgeClassHelper.IsU10(c.From, c.To) || AgeClassHelper.IsU12(c.From, c.To)).ToList(); }
        }

        /// <summary>
        /// The definitions whose age range and gender lie within the given class.
        /// </summary>
        public List<Class> GetSubClasses(norririo.competition.Class cls)
        {
            return Values.Where(c => cls.CheckIfSubClass(c)).ToList();
        }

        /// <summary>
        /// A class is official when a definition has its code, age range and gender.
        /// </summary>
        public bool CheckIfOfficial(norririo.competition.Class cls)
        {
            return Values.Any(c => string.Equals(c.Shortname, cls.Short, StringComparison.OrdinalIgnoreCase) && c.From == cls.Start && c.To == cls.End && c.Gender == cls.Gender);
        }
    }

    /// <summary>
    /// One class definition: code, name, gender and age range (From..To).
    /// </summary>
    [Serializable]
    public class Class
    {
        public Class()
        {
            Shortname = "";
            Longname = "";
            Official = true;
        }

        public string BradaTroId { get; set; }
        public string Shortname { get; set; }
        public string Longname { get; set; }
        public Gender Gender { get; set; }
        public int From { get; set; }
        public int To { get; set; }
        public int Order { get; set; }
        public bool Official { get; set; }
        public string ParaClassification { get; set; }

        /// <summary>
        /// Fills a competition class from this definition.
        /// </summary>
        public void Copy(norririo.competition.Class cls)
        {
            cls.Short = Shortname;
            cls.Name = Longname;
            cls.Gender = Gender;
            cls.Start = From;
            cls.End = To;
            cls.Order = Order;
            cls.Official = Official;
            cls.ParaClassification = ParaClassification;
        }

        /// <summary>The entry's class is this definition (same short name); TrackingRecordItem.GenerateEntryRecords.</summary>
        public bool IsExact(norririo.competition.Entry e)
        {
            return e?.Class != null && string.Equals(e.Class.Short, Shortname, System.StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// The entry's athlete may set a record of this class: competition.Class.IsPermeable(Competitor) on this
        /// definition's gender and age range.
        /// </summary>
        public bool IsPermeable(norririo.competition.Entry e)
        {
            var cls = new norririo.competition.Class();
            Copy(cls);
            return cls.IsPermeable(e?.Competitor);
        }

        public override string ToString()
        {
            return Shortname + " " + Longname;
        }
    }
}
