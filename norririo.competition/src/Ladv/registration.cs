namespace norririo.competition.Ladv
{
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using norririo.resources;
    using System;
    using System.Data;
    using Dradetra.Athletics.Enums;
    using System.Linq;
    using System.Globalization;
    using System.Diagnostics;
    using norririo.resources.Helper;
    using MoreLinq;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class registration : LadvObject
    {
        private athlete[] athletesField;

        private club[] clubsField;

        private @event[] eventsField;

        private individual[] individualsField;

        private relay[] relaysField;

        private kila[] kilasField;

        private run[] runsField;

        private string _location;

        private string _version;

        private string _date;

        private string _name;

        private string _competitionnumber;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public athlete[] athletes
        {
            get
            {
                return this.athletesField;
            }
            set
            {
                this.athletesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public club[] clubs
        {
            get
            {
                return this.clubsField;
            }
            set
            {
                this.clubsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public @event[] events
        {
            get
            {
                return this.eventsField;
            }
            set
            {
                this.eventsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public individual[] individuals
        {
            get
            {
                return this.individualsField;
            }
            set
            {
                this.individualsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public relay[] relays
        {
            get
            {
                return this.relaysField;
            }
            set
            {
                this.relaysField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public kila[] kilas
        {
            get
            {
                return this.kilasField;
            }
            set
            {
                this.kilasField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public run[] runs
        {
            get
            {
                return this.runsField;
            }
            set
            {
                this.runsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string location
        {
            get
            {
                return this._location;
            }
            set
            {
                this._location = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string version
        {
            get
            {
                return this._version;
            }
            set
            {
                this._version = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string date
        {
            get
            {
                return this._date;
            }
            set
            {
                this._date = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string competitionnumber
        {
            get
            {
                return this._competitionnumber;
            }
            set
            {
                this._competitionnumber = value;
            }
        }


        public override EntityBase getEntity(Competition comp, EntityBase eb = null, setStatusDelegate setStatus = default(setStatusDelegate))
        {
            comp.Town = this.location;
            try
            {
                comp.Start = DateTime.ParseExact(this.date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {

            }
            comp.Name = name;
            comp.SetExternalId(ExternalIdProvider.LADV, competitionnumber);

            if (clubs != null)
            {
                setStatus("Loading Clubs from LADV", 30);
                foreach (var club in clubs)
                {
                    club.getEntity(comp, eb, setStatus, this);
                }
            }

            if (athletes != null)
            {
                setStatus("Loading Athletes from LADV", 15);
                foreach (var ath in athletes)
                {
                    ath.getEntity(comp, eb, setStatus, this);
                }
            }

            var multis = new List<EntityBase>();

            if (events != null)
            {
                setStatus("Loading Events from LADV", 50);
                foreach (var ev in events)
                {
                    var eventEntity = ev.getEntity(comp, eb, setStatus, this);
                    if (eventEntity != null && eventEntity.Item2)
                    {
                        multis.Add(eventEntity.Item1);
                    }
                }
            }

            var evs = from Event ent in multis
                      select ent;
            foreach (var ev in evs)
            {
                
                if (ev.Type == Dradetra.Athletics.Enums.EventType.Multi)
                {
                    if (!ev.IsCorrectMultiEvent())
                    {
                        if (ev.IsAutoExistingAvailable())
                        {
                            ev.AttachExistingMultiEventChildren();
                        }
                        else
                        {
                            ev.BuildMultiEventChildren(false, false);
                        }
                    }
                    if (ev.EventsClasses != null && ev.EventsClasses.Any())
                    {
                        foreach (var multiClass in ev.EventsClasses)
                        {
                            ev.SetMultiParameters(multiClass);
                        }
                    }
                }
                if (EventTypeHelper.isTeamEvent(ev.Type) && !ev.IsCorrectMultiEvent())
                {
                    if (ev.IsAutoExistingAvailable())
                    {
                        ev.AttachExistingMultiEventChildren();
                    }
                    else
                    {
                        ev.BuildMultiEventChildren(false, true);
                    }
                }
            }

            if (individuals != null)
            {
                setStatus("Loading Entries from LADV", 70);
                foreach (var ind in individuals)
                {
                    ind.getEntity(comp, eb, setStatus, this);
                }
            }

            if (relays != null)
            {
                setStatus("Loading Relays from LADV", 90);
                foreach (var rel in relays)
                {
                    rel.getEntity(comp, eb, setStatus, this);
                }
            }
            comp.Types.AddIfNotExists(Dradetra.Athletics.Enums.CompetitionType.Stadium_Competition);
            if (comp.Events.Any(e => EventTypeHelper.isTeamEvent(e.Type)))
            {
                comp.Types.AddIfNotExists(Dradetra.Athletics.Enums.CompetitionType.Team_Competition);
            }
            if (comp.Events.Any(e => e.Type == Dradetra.Athletics.Enums.EventType.Multi))
            {
                comp.Types.AddIfNotExists(Dradetra.Athletics.Enums.CompetitionType.Multievent_Competition);
            }

            setStatus("Done", 99);
            return comp;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class relay : LadvObject
    {
        private performance performanceField;

        private performance yearbestField;

        private performance personalbestField;

        private comment[] commentField;

        private string clubField;

        private string eventField;

        private participant[] participantField;

        private bool lateregistrationField;

        private bool notrankedField;

        /// <remarks/>
        public performance performance
        {
            get
            {
                return this.performanceField;
            }
            set
            {
                this.performanceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public performance yearbest
        {
            get
            {
                return this.yearbestField;
            }
            set
            {
                this.yearbestField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public performance personalbest
        {
            get
            {
                return this.personalbestField;
            }
            set
            {
                this.personalbestField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("comment", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public comment[] comment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("participant")]
        public participant[] participant
        {
            get
            {
                return this.participantField;
            }
            set
            {
                this.participantField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "IDREF")]
        public string club
        {
            get
            {
                return this.clubField;
            }
            set
            {
                this.clubField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "IDREF")]
        public string @event
        {
            get
            {
                return this.eventField;
            }
            set
            {
                this.eventField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool lateregistration
        {
            get
            {
                return this.lateregistrationField;
            }
            set
            {
                this.lateregistrationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool notranked
        {
            get
            {
                return this.notrankedField;
            }
            set
            {
                this.notrankedField = value;
            }
        }

        public override EntityBase getEntity(Competition comp, EntityBase eb = null, setStatusDelegate setStatus = default(setStatusDelegate))
        {
            return this.getEntity(comp, eb, setStatus, null);
        }

        public EntityBase getEntity(Competition comp, EntityBase eb, setStatusDelegate setStatus, registration parentRegistration)
        {
            var newEnts = new List<EntityBase>();
            var tmpRelays = parentRegistration.relays.Where(r => r.club == this.club && r.@event == this.@event).ToList();
            var relayNumber = tmpRelays.IndexOf(this) + 1;
            var ev = parentRegistration.events.FirstOrDefault(e => e.id == this.@event);
            if (ev == null)
            {
                setStatus("Unable to find LADV-Event for Relay with id: " + this.id, 1);
                return null;
            }
            var norririoEvent = ev.getEntity(comp, eb, setStatus) as Event;
            if (norririoEvent == null)
            {
                setStatus("Unable to find NORRIRIO-Event for Relay with id: " + this.id + " and LADV Event" + ev.standardevent.disciplinecode, 1);
                return null;
            }

            var cl = parentRegistration.clubs.FirstOrDefault(e => e.id == this.club);
            if (cl == null)
            {
                setStatus("Unable to find LADV-Club for Relay with id: " + this.id, 1);
                return null;
            }
            var norririoClub = cl.getEntity(comp, eb, setStatus, parentRegistration) as Club;
            if (norririoClub == null)
            {
                setStatus("Unable to find NORRIRIO-Club for Relay with id: " + this.id + " and LADV Club" + cl.name, 1);
                return null;
            }
            var round = norririoEvent.FirstRound;
            if (round == null)
            {
                round = norririoEvent.CreateDefaultRound();
            }

            var se = norririoEvent.SingleEntries.FirstOrDefault(c => c.Competitor.Type == Dradetra.Athletics.Enums.CompetitorType.Team && c.Competitor?.Club == norririoClub && c.Competitor.Firstname == relayNumber.ToString() );
            if (se == null)
            {
                var relayCompetitor = new Competitor(comp.Serie);
                relayCompetitor.Type = Dradetra.Athletics.Enums.CompetitorType.Team;
                relayCompetitor.Competition = comp;
                comp.Competitors.AddIfNotExists(relayCompetitor);
                relayCompetitor.Firstname = relayNumber.ToString();
                relayCompetitor.Club = norririoClub;
                if (relayNumber == 1 && tmpRelays.Count == 1)
                {
                    relayCompetitor.Lastname = relayCompetitor.Club.Name;
                }
                else
                {
                    relayCompetitor.Lastname = relayCompetitor.Club.Name + " " + relayNumber.ToString();
                }
                relayCompetitor.Nation = relayCompetitor.Club.Nation;
                relayCompetitor.Gender = norririoEvent.Gender;
                relayCompetitor.UpdateNavigation();
                se = new SingleEntry(comp.Serie);
                se.Competitor = relayCompetitor;
                se.Type = EntryType.NO;
                se.Round = round;
                var c = round.Classes.FirstOrDefault();
                var agec = norririo.resources.ExternalInterfaces.Ladv.LadvClassMappingTable.GetNORRIRIOCode(ev.agecode);
                if (agec != null)
                {
                    var mappedClass = round.Classes.FirstOrDefault(d => d.Short == agec);
                    if (mappedClass != null)
                    {
                        c = mappedClass;
                    }
                }
                se.Class = c;
                se.UpdateNavigation();
            }
            if (this.performance != null)
            {
                se.EntryValue = ConvertPerformanceFields(norririoEvent, this.performance.value);
                se.EntryValueLocation = this.performance.location;
                if (DateTime.TryParseExact(this.performance.date, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) == true)
                {
                    se.EntryValueMoment = date;
                }
                if (this.performance.indoor)
                {
                    se.EntryValueEnvironment = Dradetra.Athletics.Enums.CompetitionEnvironment.Indoor;
                }
                else
                {
                    se.EntryValueEnvironment = Dradetra.Athletics.Enums.CompetitionEnvironment.Outdoor;
                }
            }
            if (this.personalbest != null)
            {
                se.Personalbest = ConvertPerformanceFields(norririoEvent, this.personalbest.value);
                if (DateTime.TryParseExact(this.personalbest.date, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) == true)
                {
                    se.PersonalBestMoment = date;
                }
            }
            if (this.yearbest != null)
            {
                se.Seasonbest = ConvertPerformanceFields(norririoEvent, this.yearbest.value);
            }
            if (this.comment != null && this.comment.Any())
            {
                var commentList = this.comment.ToList().DistinctBy(c => c.Value);
                se.Info = "";
                se.Info = commentList.Select(c => TextHelper.MultiTextToOneLine(c.Value)).ToDelimitedString(";");
            }
            if (this.lateregistration)
            {
                se.Fee = FeeType.Increased;
            }
            if (this.notranked)
            {
                se.Type = EntryType.WE;
            }
            var i = 1;
            foreach (var p in this.participant ?? new participant[0])
            {
                var ath = parentRegistration.athletes.FirstOrDefault(a => a.id == p.athlete);
                if (ath == null)
                 continue;
                var aa = ath.getEntity(comp, null, setStatus, parentRegistration) as Competitor;
                if (aa == null)
                    continue;
                var rm = se.RelayMembers.FirstOrDefault(r => r.Competitor == aa);
                if (rm == null)
                {
                    rm = se.AddRelayMember(aa, ref newEnts);
                }
                rm.Order = i++;
                rm.UpdateNavigation();
                if (cl.type != clubType.STG && norririoClub != aa.Club && aa.SingleEntries.Count == 0 && aa.MultiEntries.Count == 0)
                {
                    aa.Club = norririoClub;
                }
            }
            return null;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class run
    {

        private performance performanceField;

        private performance yearbestField;

        private performance personalbestField;

        private participant[] participantField;

        private comment[] commentField;

        private string idField;

        private string disciplinecodeField;

        private string nameField;

        private AgeCode[] agecodesField;

        private int distanceField;

        private bool distanceFieldSpecified;

        private string propertyField;

        private string trackidField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public performance performance
        {
            get
            {
                return this.performanceField;
            }
            set
            {
                this.performanceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public performance yearbest
        {
            get
            {
                return this.yearbestField;
            }
            set
            {
                this.yearbestField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public performance personalbest
        {
            get
            {
                return this.personalbestField;
            }
            set
            {
                this.personalbestField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("participant", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public participant[] participant
        {
            get
            {
                return this.participantField;
            }
            set
            {
                this.participantField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("comment", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public comment[] comment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "ID")]
        public string id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string disciplinecode
        {
            get
            {
                return this.disciplinecodeField;
            }
            set
            {
                this.disciplinecodeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AgeCode[] agecodes
        {
            get
            {
                return this.agecodesField;
            }
            set
            {
                this.agecodesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int distance
        {
            get
            {
                return this.distanceField;
            }
            set
            {
                this.distanceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool distanceSpecified
        {
            get
            {
                return this.distanceFieldSpecified;
            }
            set
            {
                this.distanceFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string property
        {
            get
            {
                return this.propertyField;
            }
            set
            {
                this.propertyField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string trackid
        {
            get
            {
                return this.trackidField;
            }
            set
            {
                this.trackidField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class standardevent : LadvObject
    {
        private string disciplinecodeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string disciplinecode
        {
            get
            {
                return this.disciplinecodeField;
            }
            set
            {
                this.disciplinecodeField = value;
            }
        }
    }

}
