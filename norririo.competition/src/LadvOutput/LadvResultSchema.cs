/*
 * Describes the result-upload document for XmlSerializer. A meetingresult root lists clubs,
 * athletes, events and rounds. Deeper elements refer to those entries by string ids instead of
 * nesting them, so a round names its event and a result names its athlete or club. Each round
 * carries a results element whose items may be individuals, relays, combined events,
 * combined-event teams or team championships, told apart by their element names. Value-type
 * attributes without a Specified flag are written on every serialization, even when left at their
 * defaults.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using norririo.competition.Ladv;

namespace norririo.competition.LadvOutput
{
    // The LADV result-upload schema (meetingresult) that LadvOutputObject fills: the members it sets,
    // in the shape of xsd-generated classes. Optional values carry a "Specified" flag that their
    // setter raises, so only values the export sets are written.

    public enum roundType { HEAT, QUALIFICATION, SEMIFINAL, FINAL, TIMERACE }

    /// <summary>
    /// XmlSerializer writes an enum attribute as the member's name, so eventFormatType.METRIC
    /// appears as "METRIC"; renaming a member changes what is written.
    /// </summary>
    public enum eventFormatType { TIME, METRIC, POINTS }

    public enum eventSubFormatType { TIMESHORT, TIMELONG, METERWITHCM, METERWITHOUTCM }

    public enum qualiType { QPLACE, QTIME, PASSED }

    public enum eventType { INDIVIDUAL, RELAY, COMBINEDEVENT, TEAMCHAMPIONCHIP }

    public enum jumpType { O, X, P }

    public enum variationType { G, CM }

    public enum compositeEvent { YES, NO }

    /// <summary>
    /// IsNullable = false keeps the root from being written as an xsi:nil element, and the empty
    /// namespace writes the document's elements unqualified.
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class meetingresult
    {
        /// <summary>
        /// generator is a child element rather than an attribute; left null, it is not written at
        /// all.
        /// </summary>
        public generator generator { get; set; }

        /// <summary>
        /// Each list is written as a wrapper element named after the property, here clubs, holding
        /// one club element per item; a null list writes no wrapper.
        /// </summary>
        [XmlArrayItem("club")]
        public List<club> clubs { get; set; }

        [XmlArrayItem("athlete")]
        public List<athlete> athletes { get; set; }

        [XmlArrayItem("event")]
        public List<@event> events { get; set; }

        [XmlArrayItem("round")]
        public List<round> rounds { get; set; }

        /// <summary>
        /// DataType "date" writes only the calendar day (yyyy-MM-dd) and drops the time part.
        /// begindate and enddate have no Specified flag, so an unset value is still written as the
        /// default date.
        /// </summary>
        [XmlAttribute(DataType = "date")]
        public DateTime begindate { get; set; }

        [XmlAttribute(DataType = "date")]
        public DateTime enddate { get; set; }

        [XmlAttribute]
        public string name { get; set; }

        [XmlAttribute]
        public string competitionnumber { get; set; }

        [XmlAttribute]
        public string city { get; set; }

        [XmlAttribute]
        public string country { get; set; }

        [XmlAttribute]
        public string scope { get; set; }
    }

    [Serializable]
    public class generator
    {
        [XmlAttribute]
        public string programname { get; set; }

        [XmlAttribute]
        public string programversion { get; set; }

        [XmlAttribute]
        public string vendor { get; set; }

        [XmlAttribute]
        public string website { get; set; }
    }

    [Serializable]
    public class club
    {
        private int _number;

        [XmlAttribute(DataType = "ID")]
        public string id { get; set; }

        [XmlAttribute]
        public string name { get; set; }

        /// <summary>
        /// Setting number raises numberSpecified even for 0. A club given number 0 therefore writes
        /// number="0", while a club whose number was never set writes no number attribute. Clearing
        /// numberSpecified afterwards drops the attribute again.
        /// </summary>
        [XmlAttribute]
        public int number { get => _number; set { _number = value; numberSpecified = true; } }

        [XmlIgnore]
        public bool numberSpecified { get; set; }

        [XmlAttribute]
        public string region { get; set; }

        [XmlAttribute]
        public string country { get; set; }

        /// <summary>
        /// type has no flag and is written on every club, as CLUB when never set, because that is
        /// the enum's first member.
        /// </summary>
        [XmlAttribute]
        public clubType type { get; set; }
    }

    [Serializable]
    public class athlete
    {
        private int _licencenumber;

        [XmlAttribute(DataType = "ID")]
        public string id { get; set; }

        /// <summary>
        /// As an IDREF, the value has to equal the id of a club in this document; this is how an
        /// athlete is tied to its club without nesting.
        /// </summary>
        [XmlAttribute(DataType = "IDREF")]
        public string club { get; set; }

        [XmlAttribute]
        public string lastname { get; set; }

        [XmlAttribute]
        public string forename { get; set; }

        [XmlAttribute]
        public sex sex { get; set; }

        /// <summary>
        /// dateofbirth and yearofbirth both lack a Specified flag, so both are written for every
        /// athlete, the date as yyyy-MM-dd.
        /// </summary>
        [XmlAttribute(DataType = "date")]
        public DateTime dateofbirth { get; set; }

        [XmlAttribute]
        public int yearofbirth { get; set; }

        [XmlAttribute]
        public string country { get; set; }

        [XmlAttribute]
        public int number { get; set; }

        /// <summary>
        /// Only the licence number is optional here; sex and number are value types without a flag
        /// and are written every time.
        /// </summary>
        [XmlAttribute]
        public int licencenumber { get => _licencenumber; set { _licencenumber = value; licencenumberSpecified = true; } }

        [XmlIgnore]
        public bool licencenumberSpecified { get; set; }
    }

    [Serializable]
    public class @event
    {
        public eventdefinition eventdefinition { get; set; }

        [XmlAttribute(DataType = "ID")]
        public string id { get; set; }

        [XmlAttribute]
        public string code { get; set; }
    }

    [Serializable]
    public class eventdefinition
    {
        private eventSubFormatType _subformattype;
        private int _variation1;
        private variationType _variationtype;

        /// <summary>
        /// The list is created up front so the export can add references without a null check. It
        /// is written without a wrapper, so each item becomes a direct eventreference child, and an
        /// empty list writes none.
        /// </summary>
        public eventdefinition()
        {
            eventreference = new List<eventreference>();
        }

        [XmlElement("eventreference")]
        public List<eventreference> eventreference { get; set; }

        [XmlAttribute]
        public string name { get; set; }

        [XmlAttribute]
        public string shortname { get; set; }

        [XmlAttribute]
        public eventType type { get; set; }

        [XmlAttribute]
        public eventFormatType formattype { get; set; }

        [XmlAttribute]
        public eventSubFormatType subformattype { get => _subformattype; set { _subformattype = value; subformattypeSpecified = true; } }

        [XmlIgnore]
        public bool subformattypeSpecified { get; set; }

        [XmlAttribute]
        public int attempts { get; set; }

        [XmlAttribute]
        public int members { get; set; }

        /// <summary>
        /// variation1 and variationtype carry separate flags, so either can be written without the
        /// other.
        /// </summary>
        [XmlAttribute]
        public int variation1 { get => _variation1; set { _variation1 = value; variation1Specified = true; } }

        [XmlIgnore]
        public bool variation1Specified { get; set; }

        [XmlAttribute]
        public variationType variationtype { get => _variationtype; set { _variationtype = value; variationtypeSpecified = true; } }

        [XmlIgnore]
        public bool variationtypeSpecified { get; set; }
    }

    [Serializable]
    public class eventreference
    {
        [XmlAttribute(DataType = "IDREF")]
        public string @ref { get; set; }

        [XmlAttribute]
        public int day { get; set; }

        [XmlAttribute]
        public int position { get; set; }
    }

    [Serializable]
    public class round
    {
        private int _roundid;
        private int _pool;

        public roundResults results { get; set; }

        [XmlAttribute(DataType = "ID")]
        public string id { get; set; }

        /// <summary>
        /// The attribute is named event, and its value must match the id of an event element in
        /// this document.
        /// </summary>
        [XmlAttribute(DataType = "IDREF")]
        public string @event { get; set; }

        [XmlAttribute]
        public string ageclass { get; set; }

        [XmlAttribute]
        public roundType roundtype { get; set; }

        [XmlAttribute]
        public int roundid { get => _roundid; set { _roundid = value; roundidSpecified = true; } }

        [XmlIgnore]
        public bool roundidSpecified { get; set; }

        [XmlAttribute]
        public int pool { get => _pool; set { _pool = value; poolSpecified = true; } }

        [XmlIgnore]
        public bool poolSpecified { get; set; }

        [XmlAttribute]
        public compositeEvent compositeevent { get; set; }

        [XmlAttribute]
        public bool indoor { get; set; }

        [XmlAttribute(DataType = "date")]
        public DateTime startofeventdate { get; set; }

        /// <summary>
        /// DataType "time" writes only the time of day from this DateTime, so its date part has no
        /// effect on the output; the day goes into startofeventdate.
        /// </summary>
        [XmlAttribute(DataType = "time")]
        public DateTime startofeventtime { get; set; }

        [XmlAttribute]
        public string comment { get; set; }
    }

    [Serializable]
    public class roundResults
    {
        /// <summary>
        /// XmlSerializer picks the element name from each item's runtime type, so a relay object
        /// becomes a relay element. An item of any type not listed here makes serialization throw.
        /// </summary>
        [XmlElement("individual", typeof(individual))]
        [XmlElement("relay", typeof(relay))]
        [XmlElement("combinedevent", typeof(combinedevent))]
        [XmlElement("combinedeventteam", typeof(combinedeventteam))]
        [XmlElement("teamchampionchip", typeof(teamchampionchip))]
        public List<object> Items { get; set; }
    }

    [Serializable]
    public class individual
    {
        private qualiType _qualitype;

        [XmlElement("attempt")]
        public List<attempt> attempt { get; set; }

        [XmlAttribute(DataType = "ID")]
        public string id { get; set; }

        [XmlAttribute(DataType = "IDREF")]
        public string athlete { get; set; }

        [XmlAttribute]
        public string result { get; set; }

        /// <summary>
        /// place, handtime and noncompetitive have no flag, so a result that was never placed is
        /// still written with place="0".
        /// </summary>
        [XmlAttribute]
        public int place { get; set; }

        [XmlAttribute]
        public string wind { get; set; }

        [XmlAttribute]
        public bool handtime { get; set; }

        [XmlAttribute]
        public bool noncompetitive { get; set; }

        /// <summary>
        /// qualitype is written only once set; left unset, the attribute is absent rather than
        /// written as QPLACE.
        /// </summary>
        [XmlAttribute]
        public qualiType qualitype { get => _qualitype; set { _qualitype = value; qualitypeSpecified = true; } }

        [XmlIgnore]
        public bool qualitypeSpecified { get; set; }

        [XmlAttribute]
        public string points { get; set; }

        [XmlAttribute]
        public string evaluatedpoints { get; set; }

        [XmlAttribute]
        public string comment { get; set; }
    }

    [Serializable]
    public class attempt
    {
        private jumpType _jump;

        [XmlAttribute]
        public int number { get; set; }

        [XmlAttribute]
        public string result { get; set; }

        [XmlAttribute]
        public string wind { get; set; }

        /// <summary>
        /// jump is optional per attempt; an attempt whose jump was never set writes only number,
        /// result and wind.
        /// </summary>
        [XmlAttribute]
        public jumpType jump { get => _jump; set { _jump = value; jumpSpecified = true; } }

        [XmlIgnore]
        public bool jumpSpecified { get; set; }
    }

    [Serializable]
    public class relay
    {
        private qualiType _qualitype;

        [XmlElement("relaymember")]
        public List<relaymember> relaymember { get; set; }

        [XmlAttribute(DataType = "ID")]
        public string id { get; set; }

        /// <summary>
        /// A relay names its club by id, and its members name athletes by id through relaymember,
        /// so both must exist in the clubs and athletes lists.
        /// </summary>
        [XmlAttribute(DataType = "IDREF")]
        public string club { get; set; }

        [XmlAttribute]
        public int number { get; set; }

        [XmlAttribute]
        public string result { get; set; }

        [XmlAttribute]
        public int place { get; set; }

        [XmlAttribute]
        public bool handtime { get; set; }

        [XmlAttribute]
        public bool noncompetitive { get; set; }

        [XmlAttribute]
        public qualiType qualitype { get => _qualitype; set { _qualitype = value; qualitypeSpecified = true; } }

        [XmlIgnore]
        public bool qualitypeSpecified { get; set; }

        [XmlAttribute]
        public string points { get; set; }

        [XmlAttribute]
        public string evaluatedpoints { get; set; }

        [XmlAttribute]
        public string comment { get; set; }
    }

    [Serializable]
    public class relaymember
    {
        [XmlAttribute(DataType = "IDREF")]
        public string athlete { get; set; }

        /// <summary>
        /// position has no flag and is written for every member, as 0 if never set.
        /// </summary>
        [XmlAttribute]
        public int position { get; set; }
    }

    [Serializable]
    public class combinedevent
    {
        [XmlElement("individualreference")]
        public List<individualreference> individualreference { get; set; }

        [XmlAttribute(DataType = "ID")]
        public string id { get; set; }

        [XmlAttribute(DataType = "IDREF")]
        public string athlete { get; set; }

        [XmlAttribute]
        public string result { get; set; }

        [XmlAttribute]
        public int place { get; set; }

        [XmlAttribute]
        public bool noncompetitive { get; set; }
    }

    [Serializable]
    public class combinedeventteam
    {
        [XmlElement("combinedeventreference")]
        public List<combinedeventreference> combinedeventreference { get; set; }

        [XmlAttribute(DataType = "ID")]
        public string id { get; set; }

        [XmlAttribute(DataType = "IDREF")]
        public string club { get; set; }

        [XmlAttribute]
        public string result { get; set; }

        [XmlAttribute]
        public int place { get; set; }

        [XmlAttribute]
        public bool noncompetitive { get; set; }
    }

    [Serializable]
    public class combinedeventreference
    {
        [XmlAttribute(DataType = "IDREF")]
        public string @ref { get; set; }
    }

    [Serializable]
    public class teamchampionchip
    {
        public teamchampionchipResultreferences resultreferences { get; set; }

        [XmlAttribute(DataType = "IDREF")]
        public string club { get; set; }

        [XmlAttribute]
        public string points { get; set; }

        [XmlAttribute]
        public int place { get; set; }

        [XmlAttribute]
        public bool noncompetitive { get; set; }
    }

    [Serializable]
    public class teamchampionchipResultreferences
    {
        /// <summary>
        /// Items starts as an empty list so references can be added directly; an empty list writes
        /// no child elements.
        /// </summary>
        public teamchampionchipResultreferences()
        {
            Items = new List<object>();
        }

        /// <summary>
        /// Each item becomes an individualreference or relayreference element by its type, in list
        /// order. The ref values must match ids of individual or relay results in this document.
        /// </summary>
        [XmlElement("individualreference", typeof(individualreference))]
        [XmlElement("relayreference", typeof(relayreference))]
        public List<object> Items { get; set; }
    }

    [Serializable]
    public class individualreference
    {
        [XmlAttribute(DataType = "IDREF")]
        public string @ref { get; set; }
    }

    [Serializable]
    public class relayreference
    {
        [XmlAttribute(DataType = "IDREF")]
        public string @ref { get; set; }
    }
}
