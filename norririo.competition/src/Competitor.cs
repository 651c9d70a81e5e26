/*
 * Models one competitor: a single athlete, a relay or a team, as chosen by Type. It holds names,
 * birth date parts, transponder codes and Bib, plus the entries that tie it to a Competition, Club
 * and Serie. Some values have their own fields; others go through the base class's generic store
 * helpers and are kept out of table columns and JSON. Names, classes, card warnings, fees and
 * possible events are worked out on each read from SingleEntries, MultiEntries, RelayMembers and
 * the Competition settings, so setters raise change notifications for the properties that depend
 * on them. Changing Gender or Birthdate re-derives each non-WE single entry's EntryType through
 * GetEntryTypeForClass. Club's setter, UpdateNavigation and DeleteNavigations keep the
 * back-collections in Club, Competition and Serie in step with this object.
 */
using Dradetra.Athletics.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Linq;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Annotations;
using norririo.resources.Enums;
using Gender = Dradetra.Athletics.Enums.Gender;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using norririo.competition.Helper;
using Newtonsoft.Json;
using MoreLinq;
using System.Collections.Specialized;
using WPFLocalizeExtension.Extensions;
using System.ComponentModel.DataAnnotations;


namespace norririo.competition
{
	/// <summary>
	/// Only Type tells a single athlete, relay or team apart. For relays and teams, Lastname
	/// carries the name and Firstname holds the relay or team number (see RelayNumber and
	/// TeamNumber).
	/// </summary>
	[Serializable]
	[Table("Competitors")]
	public class Competitor : EntityBase, IShortIdEntity
	{
		
		/// <summary>
		/// The constructor adds the new competitor to Serie.Competitors; DeleteNavigations removes
		/// it and sets this to null.
		/// </summary>
		public virtual Serie Serie { get; set; }

		/// <summary>
		/// Like every other NotMapped property here that calls RetrieveGenericStoreItem, this value
		/// has no field of its own. It is read and written only through the base class's generic
		/// store helpers.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public Guid? GuidCode
		{
			get { return RetrieveGenericStoreItem<Guid?>(); }
			set { UpsertGenericStoreItem(value);}
		}

		/// <summary>
		/// Fills all four ExtraName slots (Print, DisplayBoard, TVGfx, DradeZa_TVGfx) from
		/// NameGenerator, one call per style. It creates any missing container or slot first, so
		/// callers need not prepare ExtraNames. Only CompetitorType.Relay takes the first branch.
		/// Singles and teams both take the else branch, which passes Firstname to the generator.
		/// </summary>
		public void SetExtraNames()
		{
			// The local may be a new object that the store does not hold yet. Nothing is saved
			// until the assignment at the end of the method.
			ExtraNames extraNames = ExtraNames;
			if(extraNames==null)
				extraNames=new ExtraNames();

			if(extraNames.Print==null)
				extraNames.Print=new ExtraName();

			if(extraNames.DisplayBoard==null)
				extraNames.DisplayBoard=new ExtraName();

			if(extraNames.TVGfx==null)
				extraNames.TVGfx=new ExtraName();

			if(extraNames.DradeZa_TVGfx == null)
				extraNames.DradeZa_TVGfx=new ExtraName();

			// Relays and teams have no first name for these names, so only Lastname, Infix and
			// Nation are used. TVGfx and DradeZa_TVGfx get identical values.
			if(Type==CompetitorType.Relay)
			{
				//DradeZa_Print
				extraNames.Print.Name=NameGenerator.GenerateName(null,this.Lastname,this.Infix,this.Nation,NameStyles.DradeZa_Print_NameStyle);
				extraNames.Print.ShortName=NameGenerator.GenerateName(null,this.Lastname,this.Infix,this.Nation,NameStyles.DradeZa_Print_ShortNameStyle);

				//DradeZa_TVG
				extraNames.TVGfx.Name=NameGenerator.GenerateName(null,this.Lastname,this.Infix,this.Nation,NameStyles.DradeZa_TVG_NameStyle);
				extraNames.TVGfx.ShortName=NameGenerator.GenerateName(null,this.Lastname,this.Infix,this.Nation,NameStyles.DradeZa_TVG_ShortNameStyle);
				extraNames.DradeZa_TVGfx.Name = NameGenerator.GenerateName(null, this.Lastname, this.Infix, this.Nation, NameStyles.DradeZa_TVG_NameStyle);
				extraNames.DradeZa_TVGfx.ShortName = NameGenerator.GenerateName(null, this.Lastname, this.Infix, this.Nation, NameStyles.DradeZa_TVG_ShortNameStyle);

				//DradeZa_Scoreboard
				extraNames.DisplayBoard.Name=NameGenerator.GenerateName(null,this.Lastname,this.Infix,this.Nation,NameStyles.DradeZa_Scoreboard_NameStyle);
				extraNames.DisplayBoard.ShortName=NameGenerator.GenerateName(null,this.Lastname,this.Infix,this.Nation,NameStyles.DradeZa_Scoreboard_ShortNameStyle);
				extraNames.DisplayBoard.LongName=NameGenerator.GenerateName(null,this.Lastname,this.Infix,this.Nation,NameStyles.DradeZa_Scoreboard_LongNameStyle);
			}
			else
			{
				// Every name in this branch uses this value instead of Lastname, so the privacy
				// shortening reaches print, TV graphics and scoreboard alike.
				String lastnameForGdpr = Lastname;

				if (IsU12GermanGdprAthlete)
				{
					// Keeps only the first letter, so "Meier" becomes "M". Substring(0, 1) needs
					// Lastname to hold at least one character.
					lastnameForGdpr=Lastname.Substring(0, 1);
				}

				//DradeZa_Print
				extraNames.Print.Name = NameGenerator.GenerateName(this.Firstname, lastnameForGdpr, this.Infix, this.Nation, NameStyles.DradeZa_Print_NameStyle);
				extraNames.Print.ShortName = NameGenerator.GenerateName(this.Firstname, lastnameForGdpr, this.Infix, this.Nation, NameStyles.DradeZa_Print_ShortNameStyle);

				//DradeZa_TVG
				extraNames.TVGfx.Name = NameGenerator.GenerateName(this.Firstname, lastnameForGdpr, this.Infix, this.Nation, NameStyles.DradeZa_TVG_NameStyle);
				extraNames.TVGfx.ShortName = NameGenerator.GenerateName(this.Firstname, lastnameForGdpr, this.Infix, this.Nation, NameStyles.DradeZa_TVG_ShortNameStyle);
				// DradeZa_TVGfx gets the same TVG styles as TVGfx, so the two slots always match
				// after this call.
				extraNames.DradeZa_TVGfx.Name = NameGenerator.GenerateName(this.Firstname, lastnameForGdpr, this.Infix, this.Nation, NameStyles.DradeZa_TVG_NameStyle);
				extraNames.DradeZa_TVGfx.ShortName = NameGenerator.GenerateName(this.Firstname, lastnameForGdpr, this.Infix, this.Nation, NameStyles.DradeZa_TVG_ShortNameStyle);

				//DradeZa_Scoreboard
				extraNames.DisplayBoard.Name = NameGenerator.GenerateName(this.Firstname, lastnameForGdpr, this.Infix, this.Nation, NameStyles.DradeZa_Scoreboard_NameStyle);
				extraNames.DisplayBoard.ShortName = NameGenerator.GenerateName(this.Firstname, lastnameForGdpr, this.Infix, this.Nation, NameStyles.DradeZa_Scoreboard_ShortNameStyle);
				extraNames.DisplayBoard.LongName = NameGenerator.GenerateName(this.Firstname, lastnameForGdpr, this.Infix, this.Nation, NameStyles.DradeZa_Scoreboard_LongNameStyle);
			}

			// Writing back through the setter stores the container. Without this line, a newly
			// created ExtraNames would be lost on return.
			ExtraNames = extraNames;
		}

		[NotMapped]
		[JsonIgnore]
		public ExtraNames ExtraNames
		{
			get { return RetrieveGenericStoreItem<ExtraNames>(); }
			set { UpsertGenericStoreItem(value);}
		}


		[NotMapped]
		[JsonIgnore]
		public TenantIdentifier? Tenant
		{
			get { return RetrieveGenericStoreItem<TenantIdentifier?>(); }
			set { UpsertGenericStoreItem(value);}
		}

        [NotMapped]
        [JsonIgnore]
        public string SpeakerComment
        {
            get { return RetrieveGenericStoreItemString(); }
            set { UpsertGenericStoreItem(value); }
        }

        [NotMapped]
        [JsonIgnore]
        public string UKC_KidId
        {
            get { return RetrieveGenericStoreItemString(); }
            set { UpsertGenericStoreItem(value); }
        }

        /// <summary>
        /// DynamicRegion depends on this value, so the setter also notifies it.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public string Region
        {
            get { return RetrieveGenericStoreItemString(); }
            set 
            { 
                UpsertGenericStoreItem(value);
                Notify("DynamicRegion");
            }
        }

        /// <summary>
        /// The competitor's own Region wins over the club's. A null, empty or whitespace Region
        /// falls back to Club.Region. The result is null when there is no club. Both sources pass
        /// through NationText.CleanRegion.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public string DynamicRegion
        {
            get { 
                if(!string.IsNullOrWhiteSpace(Region))
                    return Helper.NationText.CleanRegion(Region);

                if (Club == null)
                    return null;

                return Helper.NationText.CleanRegion(Club.Region);
            }
        }

        [NotMapped]
        [JsonIgnore]
        public string Town
        {
            get { return RetrieveGenericStoreItemString(); }
            set { UpsertGenericStoreItem(value);}
        }

        [NotMapped]
        [JsonIgnore]
        public string Zip
        {
            get { return RetrieveGenericStoreItemString(); }
            set { UpsertGenericStoreItem(value);}
        }

        [NotMapped]
        [JsonIgnore]
        public string Email
        {
            get { return RetrieveGenericStoreItemString(); }
            set { UpsertGenericStoreItem(value); }
        }

        [NotMapped]
        [JsonIgnore]
        public string Street
        {
            get { return RetrieveGenericStoreItemString(); }
            set { UpsertGenericStoreItem(value); }
        }

        [NotMapped]
        [JsonIgnore]
        public string SdmsId
        {
            get { return RetrieveGenericStoreItemString(); }
            set { UpsertGenericStoreItem(value); }
        }

        /// <summary>
        /// SetProperty returns a bool. The setters for Yob, Mob, Dob and the name parts use it to
        /// raise extra notifications only when it returns true.
        /// </summary>
        private string _worldAthleticsId;
        public string WorldAthleticsId
        {
            get { return _worldAthleticsId; }
            set { SetProperty(ref _worldAthleticsId, value); }
        }

        /// <summary>
        /// The constructor creates this list. HasTranspondercode reads each member's Competitor
        /// from it, while FeeRelevantEntries and IsU12GermanGdprAthlete read the members'
        /// MultiEntry and SingleEntry.
        /// </summary>
        public ObservableList<RelayMember> RelayMembers { get; set; }


		private string _nedExternalId = null;
		public string NEDExternalId
		{
			get { return _nedExternalId; }
			set { SetProperty(ref _nedExternalId, value); }
		}

		private Guid? _dradetraGuid;
		public Guid? DradetraGuid
		{
			get { return _dradetraGuid; }
			set { SetProperty(ref _dradetraGuid, value); }
		}

		private string _secondaryLastname;
		public string SecondaryLastname
		{
			get { return _secondaryLastname; }
			set { SetProperty(ref _secondaryLastname, value);}
		}

		private string _secondaryFirstname;
		public string SecondaryFirstname
		{
			get { return _secondaryFirstname; }
			set { SetProperty(ref _secondaryFirstname, value);}
		}

		public int Id
		{
			get;
			set;
		}

		/// <summary>
		/// The constructor creates this list and hooks Entries_CollectionChanged to it. Assigning a
		/// new list through the setter does not carry that subscription over.
		/// </summary>
		public virtual ObservableList<MultiEntry> MultiEntries
		{
			get;
			set;
		}

		/// <summary>
		/// Same as MultiEntries: the constructor hooks the collection-changed handler to the
		/// instance it creates, not to a list assigned later.
		/// </summary>
		public virtual ObservableList<SingleEntry> SingleEntries
		{
			get;
			set;
		}

        public virtual ObservableList<CompetitorFeeItem> CompetitorFeeItems { get; set; }


        public Competition Competition
		{
			get;
			set;
		}

		/// <summary>
		/// Builds a new list on each read, with MultiEntries first and then SingleEntries. Adding
		/// to or removing from the returned list does not change the competitor.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public List<Entry> Entries
		{
			get
			{
				List<Entry> list = new List<Entry>();

				list.AddRange(MultiEntries);
				list.AddRange(SingleEntries);

				return list;
			}
		}

        /// <summary>
        /// Shows one item per distinct event, joined by " | ". DistinctBy keeps the first entry for
        /// each event. An item is the event's Short name plus that entry's class Short, or the
        /// event's ClassesShortList when the entry has no class. Example: "100m U16 | LJ U16".
        /// Teams leave out KiLa single events.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public string EntriesInfo
        {
            get
            {
                string result = "";
                int countInfoList = 0;
                // Each read scans both entry lists again through Entries.
                var eventList = Entries.DistinctBy(e => e.Round.Event);

                if (Type == CompetitorType.Team)
                {
                    eventList = eventList.Where(e => !e.Round.Event.IsKiLaSingleEvent);
                }

                foreach (var entry in eventList)
                {
                    if (countInfoList > 0)
                        result += " | ";

                    result += entry.Round.Event.Short + " " + (entry.Class != null ? entry.Class.Short : entry.Round.Event.ClassesShortList);
                    countInfoList++;
                }

                return result;
            }
        }

		/// <summary>
		/// Scans every team competitor of the competition for a multi entry whose RelayMembers
		/// contain this object, and returns the owner of the first match. Null without a
		/// Competition or without a match. getCompetitorTeams returns all such teams instead of
		/// only the first.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public Competitor Team
		{
			get
			{
				if(Competition == null)
					return null;

				var relayEntries =Competition.Competitors
					.Where(c=>c.Type==CompetitorType.Team)
					.SelectMany((t) => t.MultiEntries.Where(e => e.RelayMembers.Any(rm => rm.Competitor == this)));

				// Turns the query into a list once, so the Any check and the Select below do not
				// run the whole scan twice.
				var teamEntries = relayEntries as IList<MultiEntry> ?? relayEntries.ToList();
				if(teamEntries.Any())
					return teamEntries.Select(t => t.Competitor).FirstOrDefault();

				return null;
			}
		}

		/// <summary>
		/// Null for a team itself or for a competitor in no team. Otherwise this is the first
		/// distinct class, across the team's team events, whose gender equals this competitor's
		/// Gender or is Mixed.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public Class TeamClass
		{
			get
			{
				if(Team==null || Type==CompetitorType.Team)
					return null;

				return Team.TeamEntries.SelectMany(te => te.Round.Event.Classes).Distinct().FirstOrDefault(c => c!=null && (c.Gender==Gender || c.Gender==Gender.Mixed));
			}
		}

		/// <summary>
		/// The event of the first multi entry in a team event, or null when there is none.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public Event TeamEvent
		{
			get
			{   
				return TeamEntries.Select(te => te.Round.Event).FirstOrDefault();
			}
		}


		/// <summary>
		/// The first class from getClasses, so it depends on the order of SingleEntries. Null when
		/// no single entry has a class.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public Class Class
		{
            get
            {
                return getClasses.FirstOrDefault();
            }
		}

		/// <summary>
		/// Looks only at single entries whose event has exactly one parent. It returns the Parent
		/// of that link for the first such entry, or null when there are no single entries or none
		/// qualifies.
		/// </summary>
		public Event getDMMParentEventForImport
		{
			get
			{
				if((SingleEntries == null || SingleEntries.Count == 0))
					return null;
				
					return SingleEntries.Where(se=>se.Round.Event.Parents.Count==1).DistinctBy(se=>se.Round.Event.Parents[0]).Select(se => se.Round.Event.Parents[0].Parent).FirstOrDefault();
			}
		}

		/// <summary>
		/// Matches Nation against strCode by exact string equality across all countries in
		/// StaticJsonStore. Null when nothing matches.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public Country Country
		{
			get
			{
				return StaticJsonStore.JCountries.Values.FirstOrDefault(j=>j.strCode==Nation);
			}
		}

		/// <summary>
		/// Distinct non-null classes of the single entries, in entry order. The list is rebuilt on
		/// each read.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public List<Class> getClasses
		{
			get
			{
				return  SingleEntries.Where(c=>c.Class!=null).Select<SingleEntry, Class>(e => e.Class).Distinct().ToList();
			}
		}
	
		/// <summary>
		/// Prefers the class of an existing single entry. Otherwise it returns the first class, by
		/// Order, whose FitInCompetitor accepts this competitor, or null if none does. That
		/// fallback reads Competition.Classes, so Competition must be set.
		/// </summary>
		public Class BestFittingClass
		{
			get
			{
				if(Class!=null)
					return Class;

				foreach(var currentClass in Competition.Classes.OrderBy(c=>c.Order))
				{
					if (currentClass.FitInCompetitor(this))
						return currentClass;
				}

				return null;
			}
		}

		/// <summary>
		/// Empty string when no class fits. The BestFittingClass search runs twice when a class is
		/// found.
		/// </summary>
		public string BestFittingClassShort
		{
			get
			{
				if (BestFittingClass != null)
					return BestFittingClass.Short;

				return "";
			}
		}

		/// <summary>
		/// "12" gives 12. "12a", an empty Bib and null give -1. A Bib of "-1" also gives -1 and
		/// cannot be told apart from a non-numeric one.
		/// </summary>
		public int NumericBib
		{
			get
			{
				int result = -1;

				if(Int32.TryParse(this.Bib, out result))
					return result;

				return -1;
			}
		}

		/// <summary>
		/// One line per heat-grouped single entry that carries a card. A red card wins over a
		/// yellow card on the same entry. Run events use the "lane" wording and all others use
		/// "position", giving for example "Red card - &lt;round&gt; - Lane 4". Trim drops the final
		/// newline.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public string WarningsTooltip
		{
			get
			{
				string retValue = "";

				foreach(var entry in SingleEntries.Where(h=>h.HeatGroup!=null))
				{
                    string word = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:position");
                    if (EventTypeHelper.isRun(entry.Round.Event.Type))
                        word= WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:lane");
					if(entry.RedCard)
						retValue +=WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:redcard")+" - " + entry.Round + " - " + word + " "+entry.Position+System.Environment.NewLine;
					else if(entry.Warning)
						retValue += WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:yellowcard") + " - " + entry.Round + " - " + word + " " + entry.Position + System.Environment.NewLine;
				}
				retValue = retValue.Trim();

				return retValue;
			}
		}

		/// <summary>
		/// These four properties are computed on read and have no setters. Bindings see card or
		/// seeding changes only through these notifications. Each single entry also reruns its
		/// automatic startlist check.
		/// </summary>
		public void NotifyWarnings()
		{
			Notify("Warnings");
			Notify("WarningsTooltip");
			Notify("HasRelaySeedingWarning");
			Notify("RelaySeedingTooltip");
			SingleEntries.ForEach(s => s.SetAutomaticStartlistCheck());
		}

		/// <summary>
		/// True for a red card, or when any single entry is in one of the two NET seeding states.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public bool HasRelaySeedingWarning
		{
			get
			{
				if (Warnings == CompetitorWarnings.RedCard)
					return true;

				if (SingleEntries == null)
					return false;

				return SingleEntries.Any(se => se.State == EntryState.NETRaceSeeding || se.State == EntryState.NETTimeSeeding);
			}
		}

		/// <summary>
		/// Starts from WarningsTooltip and adds one line per single entry in a NET seeding state.
		/// The text comes from the printing resource "EntryState_" plus the state name, followed by
		/// " - " and the round.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public string RelaySeedingTooltip
		{
			get
			{
				var result = WarningsTooltip;

				if (SingleEntries == null)
					return result;

				foreach(var se in SingleEntries.Where(se => se.State == EntryState.NETRaceSeeding || se.State == EntryState.NETTimeSeeding))
				{
					result += Environment.NewLine;
					result += WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + se.State) +" - "+se.Round;
				}

				return result.Trim();
			}
		}

		/// <summary>
		/// Scratch value only. The Warnings getter resets and recomputes it on each read.
		/// </summary>
		private CompetitorWarnings _warnings = CompetitorWarnings.None;

		/// <summary>
		/// Walks the heat-grouped single entries in order. Any red card gives RedCard, the first
		/// yellow gives YellowCard, and a second yellow gives YellowRedCard. The loop stops at the
		/// first red or at the second yellow, so [yellow, red] ends as RedCard, but [yellow,
		/// yellow, red] ends as YellowRedCard before the red is reached.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public CompetitorWarnings Warnings
		{
			get
			{
				_warnings = CompetitorWarnings.None;

				foreach(var entry in SingleEntries.Where(h=>h.HeatGroup!=null))
				{
					if(entry.RedCard)
					{
						_warnings = CompetitorWarnings.RedCard;
						break;
					}
					else if(entry.Warning && _warnings == CompetitorWarnings.YellowCard)
					{
						_warnings = CompetitorWarnings.YellowRedCard;
						break;
					}
					else if(entry.Warning && _warnings == CompetitorWarnings.None)
					{
						_warnings = CompetitorWarnings.YellowCard;
					}
				}

				return _warnings;
			}
		}

		/// <summary>
		/// Each comparison below reads Warnings again, and each read recomputes it from the
		/// entries. No card gives an empty string.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public string PrintWarningText
		{
			get
			{
				if(Warnings==CompetitorWarnings.None)
					return "";
				else if(Warnings==CompetitorWarnings.YellowCard)
					return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:yellow_card");
				else if(Warnings==CompetitorWarnings.YellowRedCard)
					return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:yellowred_card");
				else if(Warnings==CompetitorWarnings.RedCard)
					return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:red_card");
				else
					return "";
			}
		}

		/// <summary>
		/// The constructor starts ShortID at -1.
		/// </summary>
		private int _shortID;
		public int ShortID
		{
			get { return _shortID; }
			set { SetProperty(ref _shortID, value); }
		}

		/// <summary>
		/// ParaClassification is a comma-separated list. For track it returns the first part
		/// containing "T", otherwise the first part containing "F". "T12,F13" gives "T12" for track
		/// and "F13" for field. Parts are not trimmed, so "T12, F13" gives " F13". The result is
		/// empty when nothing matches or the list is empty.
		/// </summary>
		public string GetParaClassificationForEventType(bool isTrack)
		{
			if (string.IsNullOrEmpty(ParaClassification))
				return "";

			var uClasses=ParaClassification.Split(',');

			foreach (var subClass in uClasses)
			{
				if(isTrack)
				{
					if (subClass.Contains("T"))
						return subClass;
				}
				else
				{
					if (subClass.Contains("F"))
						return subClass;
				}
			}

			return "";
		}

		private string _paraClassification;
		public string ParaClassification
		{
			get { return _paraClassification;}
			set { SetProperty(ref _paraClassification, value);}
		}

		/// <summary>
		/// Singles show "Bib Name", such as "12 Anna Meier". With an empty Bib the result starts
		/// with a space. Relays and teams show Name only.
		/// </summary>
		public override string ToString()
		{
			if(Type==CompetitorType.Single)
				return Bib + " " + Name;
			else
				return Name;
		}

		/// <summary>
		/// Shallow copy of the listed fields only. Prefix, Infix, Postfix, ParaClassification,
		/// ShortID, the generic-store values, entries, relay members and fee items are not copied.
		/// The constructor adds the copy to Serie.Competitors and the Club setter adds it to
		/// Club.Competitors, but Competition is only assigned, so Competition.Competitors does not
		/// list the copy.
		/// </summary>
		public Competitor Copy()
		{
			return new Competitor(Serie) { Club=Club, Bib=this.Bib, Competition=this.Competition, Gender=this.Gender, Dob=this.Dob, Mob=Mob, Yob=Yob, Firstname=Firstname, Lastname=Lastname, Code=Code, Hometown=Hometown, Info1=Info1, Info2=Info2, Nation=Nation,Type=this.Type, Transpondercode=Transpondercode,BradaTroId=BradaTroId};
		}

		/// <summary>
		/// Returns an empty list without a Competition. Under OC and other types, a Team competitor
		/// matches none of the event filters and also gets an empty list. AddIfNotExists keeps an
		/// event listed once even when several of its classes fit.
		/// </summary>
		public ObservableList<Event> GetPossibleEvents(EntryType type,bool allowDuplicate)
		{
			ObservableList<Event> list = new ObservableList<Event>();

			if(Competition==null)
				return list;

			// NO (normal) lists only events whose classes fit the athlete. OC needs only a gender match,
			// either the athlete's gender or Mixed. Any other type lists every event of the
			// matching kind. Teams under NO get team events of their own gender that they are not
			// yet entered in. An event counts as already entered when either entry list holds its
			// first round, unless allowDuplicate is set.
			if(type==EntryType.NO)
			{
				if(Type==CompetitorType.Team)
				{
					foreach (var teamEvent in Competition.TeamEvents.Where(te=>te.Gender==this.Gender))
					{
						// Teams compare by event across MultiEntries and ignore allowDuplicate.
						if (MultiEntries.All(e => e.Round.Event!=teamEvent))
						{
							list.AddIfNotExists(teamEvent);
						}
					}
				}
				else
				{
					foreach (var possEvent in Competition.Events.Where(e => (Type == CompetitorType.Relay && e.IsRelayEvent) || (Type == CompetitorType.Single && !e.IsRelayEvent && !e.IsTeamEvent && !e.IsKiLaSingleTeamEvent)))
					{
						foreach (var eventClass in possEvent.EventsClasses)
						{
							if (eventClass.Class.FitInCompetitor(this))
							{
								// Only the event's first round is compared, so an entry in a later
								// round does not count as already entered.
								if ((SingleEntries.All(ee => ee.Round != possEvent.FirstRound) && MultiEntries.All(ee => ee.Round != possEvent.FirstRound)) || allowDuplicate)
								{
									list.AddIfNotExists(possEvent);
								}
							}
						}
					}
				}
			}
			else
			{
				if(type==EntryType.OC)
				{
					foreach (var possEvent in Competition.Events.Where(e => (Type == CompetitorType.Relay && e.IsRelayEvent) || (Type == CompetitorType.Single && !e.IsRelayEvent && !e.IsTeamEvent && !e.IsKiLaSingleTeamEvent)))
					{	
						foreach (var eventClass in possEvent.EventsClasses)
						{
							if (eventClass.Class.Gender == Gender || eventClass.Class.Gender == Gender.Mixed)
							{
								if((SingleEntries.All(ee => ee.Round!=possEvent.FirstRound) && MultiEntries.All(ee => ee.Round!=possEvent.FirstRound)) || allowDuplicate)
								{
									list.AddIfNotExists(possEvent);
								}
							}
						}
					}
				}
				else
				{
					foreach(var possEvent in Competition.Events.Where(e => (Type == CompetitorType.Relay && e.IsRelayEvent) || (Type == CompetitorType.Single && !e.IsRelayEvent && !e.IsTeamEvent && !e.IsKiLaSingleTeamEvent)))
					{
						if ((SingleEntries.All(ee => ee.Round != possEvent.FirstRound) && MultiEntries.All(ee => ee.Round != possEvent.FirstRound)) || allowDuplicate)
						{
							list.AddIfNotExists(possEvent);
						}
					}
				}
			}

			return list;
		}

		/// <summary>
		/// Null or a fitting class gives NO. A class that does not fit but has the same gender or
		/// Mixed gives OC, and any other gives WE. For example, a female athlete who does not fit
		/// gets OC for a Mixed class and WE for a Male class.
		/// </summary>
		public EntryType GetEntryTypeForClass(Class c)
		{
			if (c==null)
				return EntryType.NO;

			if (c.FitInCompetitor(this))
				return EntryType.NO;
			if (c.Gender == Gender || c.Gender == Gender.Mixed)
				return EntryType.OC;
			else
				return EntryType.WE;
		}

		/// <summary>
		/// Child entries and relay members run their own DeleteNavigations first. The list is then
		/// cleared, whatever the children did. After that the competitor unlinks from Club,
		/// Competition and Serie, and the method always returns true.
		/// </summary>
		public override bool DeleteNavigations()
		{
			
			
			foreach (var entry in MultiEntries.Reverse())
			{
				entry.DeleteNavigations();
			}

			MultiEntries.Clear();

			foreach (var entry in SingleEntries.Reverse())
			{
				entry.DeleteNavigations();
			}

			SingleEntries.Clear();

			foreach (var relayMember in RelayMembers.Reverse())
			{
				relayMember.DeleteNavigations();
			}
			RelayMembers.Clear();

			// The removal runs before Club is set to null, so the Club setter's own removal finds
			// nothing left to remove.
			Club?.Competitors.Remove(this);
			Club = null;

			Competition?.Competitors.Remove(this);
			Competition = null;

			Serie?.Competitors.Remove(this);
			Serie = null;

			return true;
		}

		/// <summary>
		/// Counterpart to DeleteNavigations. AddIfNotExists makes repeated calls harmless.
		/// </summary>
		public override void UpdateNavigation()
		{
			Club?.Competitors.AddIfNotExists(this);
			Competition?.Competitors.AddIfNotExists(this);
			Serie?.Competitors.AddIfNotExists(this);
		}

		/// <summary>
		/// Searches relays and teams (every non-single competitor) for single entries that list
		/// this object as a relay member. Empty without a Competition.
		/// </summary>
		public List<SingleEntry> getRelayParticipations()
		{
			if (Competition == null) return new List<SingleEntry>();
			return Competition.Competitors.Where(t=>t.Type!=CompetitorType.Single).SelectMany(t => t.SingleEntries)
				.Where(e => e.RelayMembers.Any(rm => rm.Competitor == this)).ToList();
		}

		/// <summary>
		/// Like getRelayParticipations, but only team competitors are searched, and both their
		/// multi and their single entries are checked.
		/// </summary>
		public List<Entry> getTeamParticipations()
		{
			if (Competition == null) return new List<Entry>();
			return 	Competition.Competitors.Where(t => t.Type == CompetitorType.Team).SelectMany(t => t.Entries)
				.Where(e => e.RelayMembers.Any(rm => rm.Competitor==this)).ToList();
		}

		/// <summary>
		/// Counts single entries placed in a heat group, plus every multi entry. With
		/// onlyparentless, a heat-grouped single entry counts only if it has no parents or if one
		/// parent's multi entry is in a non-Cup event. Example: one parentless entry, one under a
		/// Multi parent and one under a Cup parent, plus one multi entry, give 3 instead of 4.
		/// </summary>
		public int StartsCount(bool onlyparentless=false)
		{   
			int multiCount = MultiEntries.Count;
			if (onlyparentless)
			{
				int parentHeatCount = SingleEntries.Count(e => e.HeatGroup!= null && e.Parents.Count==0);
				int parentCount = SingleEntries.Count(e => e.HeatGroup!= null && e.Parents.Any(p => p.MultiEntry!=null && p.MultiEntry.Round.Event.Type!=EventType.Cup));
				return parentHeatCount + parentCount + multiCount;
			}
			else
			{
				return SingleEntries.Count(e => e.HeatGroup!= null) + multiCount;
			}

		}

		/// <summary>
		/// Counts first-round single entries (no PreviousRound), plus every multi entry. Unlike
		/// StartsCount it ignores heat grouping. With onlyparentless, entries without any parent
		/// multi entry count, plus those whose parent multi entry is in a non-Cup event.
		/// </summary>
		public int EntriesCount(bool onlyparentless = false)
		{
			int multiCount = MultiEntries.Count;
			if (onlyparentless)
			{
				int parentHeatCount = SingleEntries.Count(e => e.Round.PreviousRound==null && e.Parents.Where(p=>p.MultiEntry!=null).Count() == 0);
				int parentCount = SingleEntries.Count(e => e.Round.PreviousRound == null && e.Parents.Any(p => p.MultiEntry != null && p.MultiEntry.Round.Event.Type != EventType.Cup));
				return parentHeatCount + parentCount + multiCount;
			}
			else
			{
				return SingleEntries.Count(e => e.Round.PreviousRound == null) + multiCount;
			}

		}

        #region Fee

        /// <summary>
        /// Rebuilt on each read. Competitor fee items come first; after them, each fee-relevant
        /// entry's own fee is followed by its extra fees.
        /// </summary>
        public IEnumerable<PaymentItem> PaymentItems
        {
            get
            {
                List<PaymentItem> stati = new List<PaymentItem>();

                foreach (var cfi in CompetitorFeeItems)
                {
                    stati.Add(PaymentItem.CreateCompetitorFeeItem(cfi));
                }

                foreach (var entry in FeeRelevantEntries)
                {
                    stati.Add(PaymentItem.CreateEntryFee(entry));
                    foreach (var efi in entry.EntryExtraFees)
                    {
                        stati.Add(PaymentItem.CreateEntryExtraFee(efi));
                    }
                }

                return stati;
            }
        }

        /// <summary>
        /// A single entry counts when it is in its event's first round, has no parent multi entry
        /// and is not in a KiLa single event. A multi entry counts when its event has no parents.
        /// Reads Competition without a null check, so Competition must be set.
        /// </summary>
        public IEnumerable<Entry> FeeRelevantEntries
        {
            get
            {
                var fEntries = new List<Entry>();
                fEntries.AddRange(SingleEntries.Where(e => !e.Parents.Any(p => p.MultiEntry != null)&& e.Round==e.Round.Event.FirstRound && !e.Round.Event.IsKiLaSingleEvent).ToList());
                fEntries.AddRange(MultiEntries.Where(e => !e.Round.Event.Parents.Any()).ToList());

                // With this switch on, a team drops its KiLa team-event entries. Each member
                // instead gets the multi entry it belongs to. Such an added entry belongs to the
                // team, which is why PayableFeeRelevantEntries filters on e.Competitor.
                if (Competition.CalcKiLaTeamFeePerAthlete)
                {
                    if (Type == CompetitorType.Team)
                    {
                        fEntries.RemoveAll(e => EventTypeHelper.isKilaTeamEvent(e.Round.Event.Type));
                    }
                    else
                    {
                        fEntries.AddRange(RelayMembers.Where(rm => rm.MultiEntry != null && EventTypeHelper.isKilaTeamEvent(rm.MultiEntry.Round.Event.Type)).Select(rm => rm.MultiEntry));
                    }
                }
                return fEntries;
            }
        }

        /// <summary>
        /// Keeps only entries owned by this competitor that have a positive fee, which drops the
        /// KiLa team entries added for members.
        /// </summary>
        public IEnumerable<Entry> PayableFeeRelevantEntries
        {
            get
            {
                var payableEntries = FeeRelevantEntries.ToList();
                payableEntries.RemoveAll(e => e.Competitor != this || e.getFee() <= 0m);
                return payableEntries;
            }
        }

        /// <summary>
        /// An entry with fee 0 counts as paid. An unpaid entry with a negative fee counts as
        /// neither paid nor unpaid.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public IEnumerable<Entry> PayedFeeRelevantEntries
        {
            get { return FeeRelevantEntries.Where(e => e.FeePayed || e.getFee()==0); }
        }

        [NotMapped]
        [JsonIgnore]
        public IEnumerable<Entry> UnPayedFeeRelevantEntries
        {
            get { return FeeRelevantEntries.Where(e => !e.FeePayed && e.getFee()>0m); }
        }

        /// <summary>
        /// Any filter other than Payed or UnPayed counts all fee-relevant entries.
        /// </summary>
        public int GetFeeStartsCount(FeePaymentFilter filter)
        {
            switch (filter)
            {
                case FeePaymentFilter.Payed:
                    return PayedFeeStartsCount;
                case FeePaymentFilter.UnPayed:
                    return UnPayedFeeStartsCount;
                default:
                    return FeeStartsCount();
            }
        }

        public int FeeStartsCount()
        {
            return FeeRelevantEntries.Count();
        }

        [NotMapped]
        [JsonIgnore]
        public int PayedFeeStartsCount
        {
            get { return PayedFeeRelevantEntries.Count(); }
        }

        [NotMapped]
        [JsonIgnore]
        public int UnPayedFeeStartsCount
        {
            get { return UnPayedFeeRelevantEntries.Count(); }
        }

        public int GetIncreasedFeeStartsCount(FeePaymentFilter filter)
        {
            switch (filter)
            {
                case FeePaymentFilter.Payed:
                    return PayedIncreasedFeeStartsCount;
                case FeePaymentFilter.UnPayed:
                    return UnPayedIncreasedFeeStartsCount;
                default:
                    return IncreasedFeeStartsCount();
            }
        }

        /// <summary>
        /// Counts fee-relevant entries charged the Increased fee type. The Payed and UnPayed
        /// variants below apply the same test to their subsets.
        /// </summary>
        public int IncreasedFeeStartsCount()
        {
            return FeeRelevantEntries.Count(e => e.Fee==FeeType.Increased);
        }

        [NotMapped]
        [JsonIgnore]
        public int PayedIncreasedFeeStartsCount
        {
            get { return PayedFeeRelevantEntries.Count(e => e.Fee == FeeType.Increased); }
        }

        [NotMapped]
        [JsonIgnore]
        public int UnPayedIncreasedFeeStartsCount
        {
            get { return UnPayedFeeRelevantEntries.Count(e => e.Fee == FeeType.Increased); }
        }

        /// <summary>
        /// Sorts by competitor type and name, then competitor fee items before entry items (false
        /// sorts first), then event Order and entry ObjId, with each entry fee ahead of its extra
        /// fees. Entry fees themselves are skipped, so only competitor fee items and entry extra
        /// fees end up in the result. Any other item type throws.
        /// </summary>
        public List<FeelistItem> getExtraFeeList(FeePaymentFilter filter = FeePaymentFilter.All)
        {
            var extraFeeItems = PaymentItems.OrderBy(pi => pi.Competitor.Type).ThenBy(pi => pi.Competitor.Name)
                .ThenBy(pi => pi.CompetitorFeeItem == null)
                .ThenBy(pi => pi.Entry?.Round.Event.Order).ThenBy(pi => pi.Entry?.ObjId)
                .ThenBy(pi => pi.EntryExtraFee != null).ToList();

            var result = new List<FeelistItem>();

            foreach (var item in extraFeeItems)
            {
                // With the All filter neither condition holds, so every item is kept.
                if ((filter == FeePaymentFilter.UnPayed && item.IsPayed == true) || (filter == FeePaymentFilter.Payed && item.IsPayed == false))
                    continue;

                switch (item.Type)
                {
                    case PaymentItem.PaymentItemType.EntryFee:
                        break;
                    case PaymentItem.PaymentItemType.FeeItemCompetitor:
                        result.Add(new FeelistItem(item.CompetitorFeeItem.FeeItem));
                        break;
                    case PaymentItem.PaymentItemType.FeeItemEntry:
                        result.Add(new FeelistItem(item.EntryExtraFee.ExtraFee));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            return result;
        }

        public decimal getFee(FeePaymentFilter filter)
        {
            switch (filter)
            {
                case FeePaymentFilter.Payed:
                    return getPayedFee();
                case FeePaymentFilter.UnPayed:
                    return getUnPayedFee();
                default:
                    return getFee();
            }
        }

        /// <summary>
        /// Sums only entry fees. Competitor fee items and entry extra fees are not included.
        /// </summary>
        public decimal getFee()
        {
            decimal fee = 0;

            foreach (Entry e in FeeRelevantEntries)
            {
                fee += e.getFee();
            }
            
            return fee;
        }

        /// <summary>
        /// Sums AmountFeePayed, the amount recorded as paid, rather than getFee. The paid total can
        /// therefore differ from the fee of the same entries.
        /// </summary>
        public decimal getPayedFee()
        {
            decimal fee = 0;

            foreach (Entry e in PayedFeeRelevantEntries)
            {
                fee += e.AmountFeePayed;
            }
            
            return fee;
        }

        public decimal getUnPayedFee()
        {
            decimal fee = 0;

            foreach (Entry e in UnPayedFeeRelevantEntries)
            {
                fee += e.getFee();
            }

            return fee;
        }

        /// <summary>
        /// True when an entry fee or an extra fee item is unpaid. Each read rebuilds the
        /// fee-relevant entries and the full payment item list.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public bool HasUnPayedFees
        {
            get {return (UnPayedFeeRelevantEntries.Any() || 
                         getExtraFeeList(FeePaymentFilter.UnPayed).Any());}
            
        }

        [NotMapped]
        [JsonIgnore]
        public bool HasPayedFees
        {
            get
            {
                return (PayedFeeRelevantEntries.Any() || getExtraFeeList(FeePaymentFilter.Payed).Any());
            }
        }

        #endregion
        #region Helper Functions for UI

        /// <summary>
        /// Hooked in the constructor to both entry lists. It notifies the derived entry and fee
        /// lists so that bindings re-read them.
        /// </summary>
        void Entries_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Notify("SingleEntriesWithoutParents");
            Notify("TeamEntries");
            Notify("Entries");
            Notify("EntriesInfo");
            Notify("FeeRelevantEntries");
            Notify("PayableFeeRelevantEntries");
        }

        #region YOB MOB DOB

        /// <summary>
        /// Yob 0 gives an empty string, and a missing month or day gives only the year. Parts are
        /// not zero-padded: 5 March shows as "5-3-&lt;year&gt;" when the default thread UI culture
        /// is nl-NL, and as "5.3.&lt;year&gt;" otherwise.
        /// </summary>
        [NotMapped]
        public virtual String Birthdate
        {
            get
            {
                if (Yob == 0)
                    return "";
                if (Mob == 0 || Dob == 0)
                    return Yob.ToString();
                // Checks CultureInfo.DefaultThreadCurrentUICulture, the process-wide default, not
                // the current thread's culture.
                if ((CultureInfo.DefaultThreadCurrentUICulture != null && CultureInfo.DefaultThreadCurrentUICulture.Name=="nl-NL"))
                    return Dob + "-" + Mob + "-" + Yob;
                else
                    return Dob + "." + Mob + "." + Yob;
            }
            // The formats are tried in order and the first match wins. "3/5/<yyyy>" is read as day
            // 3, month 5. A two-digit year fails every dashed four-digit format and reaches
            // "M-d-yy", which swaps to month first and takes the century from the invariant
            // calendar. Text that matches nothing, null included, clears all three parts.
            set
            {
                string val = value;

                DateTime date = DateTime.MinValue;

                if (DateTime.TryParseExact(val, "d.M.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    Yob = date.Year;
                    Mob = date.Month;
                    Dob = date.Day;
                } else if (DateTime.TryParseExact(val, "d/M/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    Yob = date.Year;
                    Mob = date.Month;
                    Dob = date.Day;
                } else if (DateTime.TryParseExact(val, "d-M-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    Yob = date.Year;
                    Mob = date.Month;
                    Dob = date.Day;
                } else if (DateTime.TryParseExact(val, "yyyy-M-d", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    Yob = date.Year;
                    Mob = date.Month;
                    Dob = date.Day;
                } else if (DateTime.TryParseExact(val, "M-d-yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    Yob = date.Year;
                    Mob = date.Month;
                    Dob = date.Day;
                }
                else
                {
                    Yob = 0;
                    Mob = 0;
                    Dob = 0;
                }

                //Falls nur das Jahr angegeben wurde
                int result = 0;
                // A year given alone fails every format above and clears the parts. This parse
                // then restores it as Yob, so Birthdate shows only the year. Numbers of 1800 or
                // less are ignored.
                Int32.TryParse(val, out result);
                if (result > 1800)
                {
                    Yob = result;
                }

                Notify("Yob");
                Notify("Mob");
                Notify("Dob");
                Notify("Age");
                Notify("ClassAge");

                if(SingleEntries==null || SingleEntries.Count==0)
                    return;

                // Age can change whether a class fits, so each entry's EntryType is derived again.
                // WE entries keep their type.
                foreach (var entry in SingleEntries)
                {
                    if(entry.Type==EntryType.WE)
                        continue;
                    
                    entry.Type=GetEntryTypeForClass(entry.Class);
                }
            }
        }
        #endregion

        /// <summary>
        /// This and the three GateCheck properties below hold a nullable time per transponder slot
        /// in the generic store.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public DateTime? GateCheck_Transponder
        {
            get { return RetrieveGenericStoreItem<DateTime?>(); }
            set { UpsertGenericStoreItem(value);}
        }

        [NotMapped]
        [JsonIgnore]
        public DateTime? GateCheck_SecondaryTransponder
        {
            get { return RetrieveGenericStoreItem<DateTime?>(); }
            set { UpsertGenericStoreItem(value); }
        }

        [NotMapped]
        [JsonIgnore]
        public DateTime? GateCheck_TertiaryTransponder
        {
            get { return RetrieveGenericStoreItem<DateTime?>(); }
            set { UpsertGenericStoreItem(value);}
        }

        [NotMapped]
        [JsonIgnore]
        public DateTime? GateCheck_QuaternaryTransponder
        {
            get { return RetrieveGenericStoreItem<DateTime?>(); }
            set { UpsertGenericStoreItem(value);}
        }

        private string _transpondercode;
        public string Transpondercode
        {
            get { return _transpondercode; }
            set { SetProperty(ref _transpondercode, value); }
        }

        [NotMapped]
        [JsonIgnore]
        public string SecondaryTranspondercode
        {
            get { return RetrieveGenericStoreItemString(); }
            set { UpsertGenericStoreItem(value); }
        }

        [NotMapped]
        [JsonIgnore]
        public string TertiaryTranspondercode
        {
            get { return RetrieveGenericStoreItemString(); }
            set { UpsertGenericStoreItem(value); }
        }

        [NotMapped]
        [JsonIgnore]
        public string QuaternaryTranspondercode
        {
            get { return RetrieveGenericStoreItemString(); }
            set { UpsertGenericStoreItem(value); }
        }

        /// <summary>
        /// Singles match any of their four codes. Relays also ask each member's Competitor, which
        /// must be non-null. Teams and other types always return false. The comparison is an exact
        /// string match.
        /// </summary>
        public bool HasTranspondercode(string transpondercode)
		{
            if (Type == CompetitorType.Single)
            {
                return (Transpondercode == transpondercode || SecondaryTranspondercode == transpondercode || TertiaryTranspondercode==transpondercode || QuaternaryTranspondercode == transpondercode);
            }
            else if(Type==CompetitorType.Relay)
            {
                if (Transpondercode == transpondercode || SecondaryTranspondercode == transpondercode || TertiaryTranspondercode == transpondercode || QuaternaryTranspondercode == transpondercode)
                    return true;

                foreach (var relayMember in RelayMembers)
                {
                    if (relayMember.Competitor.HasTranspondercode(transpondercode))
                        return true;
                }

                return false;
            }

            return false;
		}

		private string _info1;
		public string Info1
		{
			get { return _info1; }
			set { SetProperty(ref _info1, value);}
		}

		private string _info2;
		public string Info2
		{
			get { return _info2; }
			set { SetProperty(ref _info2, value);}
		}

		private string _hometown;
		public string Hometown
		{
			get { return _hometown; }
			set { SetProperty(ref _hometown, value);}
		}

		private string _nation;
		public string Nation
		{
			get { return _nation; }
			set { SetProperty(ref _nation, value);}
		}

		/// <summary>
		/// Birthdate is built from Yob, Mob and Dob, so each of the three setters notifies it when
		/// its value changes.
		/// </summary>
		private int _yob;
		public int Yob
		{
			get { return _yob; }
			set { 
				if (SetProperty(ref _yob, value))
				{
					Notify("Birthdate");
				}
			}
		}

		private int _mob;
		public int Mob
		{
			get { return _mob; }
			set { 
				if (SetProperty(ref _mob, value))
				{
					Notify("Birthdate");
				}
			}
		}

		private int _dob;
		public int Dob
		{
			get { return _dob; }
			set { 
				if (SetProperty(ref _dob, value))
				{
					Notify("Birthdate");
				}
			}
		}

        private CompetitorType _type;
        public CompetitorType Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }

		/// <summary>
		/// Uses the Gender_*_short resource keys. LocalizedShortGenderString uses the separate
		/// male_short, female_short and mixed_short keys.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public string GenderShort
		{
			get {
				if (Gender == Gender.Female)
					return WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Gender_Female_short");
				else if (Gender == Gender.Male)
                    return WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Gender_Male_short");
				else if (Gender == Gender.Mixed)
                    return WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Gender_Mixed_short");
				else
					return "";
			}
		}

		private string _code;
		public string Code
		{
			get { return _code; }
			set { SetProperty(ref _code, value);}
		}

		/// <summary>
		/// Name and NameSeperated are built from the name parts, so each name-part setter notifies
		/// both.
		/// </summary>
		private string _prefix;
		public string Prefix
		{
			get { return _prefix; }
			set
			{
				if (SetProperty(ref _prefix, value))
				{
					Notify("Name");
					Notify("NameSeperated");
				}
			}
		}
		
		private string _postfix;
		public string Postfix
		{
			get { return _postfix; }
			set
			{
				if (SetProperty(ref _postfix, value))
				{
					Notify("Name");
					Notify("NameSeperated");
				}
			}
		}
		
		private string _infix;
		public string Infix
		{
		get { return _infix; }
			set{
				if (SetProperty(ref _infix, value))
				{
					Notify("Name");
					Notify("NameSeperated");
				}	
			} 
		}

		private string _Firstname;
		public string Firstname
		{
			get { return _Firstname; }
			set { 
				if (SetProperty(ref _Firstname, value))
				{
					Notify("Name");
					Notify("NameSeperated");
					// Relays and teams keep their number in Firstname, so RelayNumber is notified
					// as well.
					Notify("RelayNumber");
				}
			}
		}

		private string _lastname;
		public string Lastname
		{
			get { return _lastname; }
			set { 
				if (SetProperty(ref _lastname, value))
				{
					Notify("Name");
					Notify("NameSeperated");
				}
			}
		}

        /// <summary>
        /// GetNameSeperated(null) adds nothing after the last name, because concatenating null
        /// gives an empty string.
        /// </summary>
        [NotMapped]
		public string Name
		{
			get
			{
				return GetNameSeperated(null);
			}
		}

		/// <summary>
		/// Privacy shortening applies only to single athletes in LANVITOR competitions. It applies when
		/// some class, or some relay member's class, ends at age 11 or below, or when the athlete
		/// has no entries at all and NationalAge is 11 or below. A German license code always
		/// switches it off.
		/// </summary>
		public bool IsU12GermanGdprAthlete
		{
			// NationalAge is the competition start year minus Yob. In hasClassForU12, a class or
			// member class whose End is null makes the comparison false. possiblyIsU12Athlete
			// needs Yob > 0, because with Yob 0 NationalAge would equal the whole start year.
			get
			{
				if (Competition?.GoverningBody != "LANVITOR")
					return false;

				
				if (Type != CompetitorType.Single)
                    return false;

                bool hasClassForU12 = getClasses.Any(g => g.End <= 11) || RelayMembers.Any(r => r.SingleEntry?.Class?.End <= 11);



                bool possiblyIsU12Athlete = !SingleEntries.Any() && !MultiEntries.Any() && !RelayMembers.Any() &&
                                             Yob > 0 && NationalAge <= 11;

                return (hasClassForU12 || possiblyIsU12Athlete) && !HasGermanLicenseCode();
			}
		}


        /// <summary>
        /// Code must parse as an int, so non-numeric codes give false. With a club, region "HE"
        /// rejects codes from 6000000, "PF" from 1000000, and any other region from 600000. For
        /// example, "512345" in any region gives true, while "700000" in a region other than HE or
        /// PF gives false. Without a club, any numeric code gives true.
        /// </summary>
        public bool HasGermanLicenseCode()
        {
            if (string.IsNullOrEmpty(Code))
                return false;

            int code = 0;

            if (int.TryParse(Code, out code))
            {
                if (Club!=null)
                {
                    if (Club.Region=="HE" && code>=6000000)
                        return false;

                    if (Club.Region == "PF" && code >= 1000000)
                        return false;

                    if (Club.Region!="PF" && Club.Region!="HE" && code >= 600000)
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The shortened form is always "Firstname L". It ignores Prefix, Infix, Postfix and the
        /// competition's name order settings, and needs a non-empty Lastname.
        /// </summary>
        public string GetGdprFilteredName(bool ignoreGdpr)
        {
            if (IsU12GermanGdprAthlete && !ignoreGdpr)
            {
                return Firstname + " " + Lastname.Substring(0, 1);
            }

            return Name;
        }

        /// <summary>
        /// For singles, the order is "Prefix Firstname Infix Lastname Postfix" or "Infix
        /// Lastname&lt;separator&gt; Prefix Firstname Postfix". Infix "van", Lastname "Dijk",
        /// Firstname "Jan", separator "," and uppercase give "van DIJK, Jan". The separator is used
        /// only in the lastname-first order. Singles need Competition set; others return Lastname.
        /// </summary>
        public string GetNameSeperated(string seperator)
        {
            if (Type == CompetitorType.Single)
            {
                string result = "";

                if (Competition.FirstnameFirst)
                {
                    if (!String.IsNullOrWhiteSpace(Prefix))
                        result += Prefix + " ";

                    if (!String.IsNullOrWhiteSpace(Firstname))
                        result += Firstname + " ";

                    if (!String.IsNullOrWhiteSpace(Infix))
                        result += Infix + " ";

                    if (!String.IsNullOrWhiteSpace(Lastname))
                        if(Competition.LastnameUppercase)
                            result += Lastname.ToUpperInvariant() + " ";
                        else
                            result += Lastname + " ";

                    if (!String.IsNullOrWhiteSpace(Postfix))
                        result += Postfix;
                }
                else
                {
                    if (!String.IsNullOrWhiteSpace(Infix))
                        result += Infix + " ";

                    if (!String.IsNullOrWhiteSpace(Lastname))
                        if (Competition.LastnameUppercase)
                            result += Lastname.ToUpperInvariant() + seperator + " ";
                        else
                            result += Lastname + seperator + " ";

                    if (!String.IsNullOrWhiteSpace(Prefix))
                        result += Prefix + " ";

                    if (!String.IsNullOrWhiteSpace(Firstname))
                        result += Firstname + " ";

                    if (!String.IsNullOrWhiteSpace(Postfix))
                        result += Postfix;
                }

                return result.Trim();
            }
            else
                return Lastname;
        }

        [NotMapped]
        public string NameSeperated
		{
			get
			{
                return GetNameSeperated(",");
			}
		}

        /// <summary>
        /// Same as the first-name-first form of GetNameSeperated. In lastname-first order, Lastname
        /// comes before Infix and no separator is added, so the earlier example sorts as "DIJK van
        /// Jan".
        /// </summary>
        [NotMapped]
        public string SortName
        {
            get
            {
                if (Type == CompetitorType.Single)
                {
                    string result = "";

                    if (Competition.FirstnameFirst)
                    {
                        if (!String.IsNullOrWhiteSpace(Prefix))
                            result += Prefix + " ";

                        if (!String.IsNullOrWhiteSpace(Firstname))
                            result += Firstname + " ";

                        if (!String.IsNullOrWhiteSpace(Infix))
                            result += Infix + " ";

                        if (!String.IsNullOrWhiteSpace(Lastname))
                            if(Competition.LastnameUppercase)
                                result += Lastname.ToUpperInvariant() + " ";
                            else
                                result += Lastname + " ";

                        if (!String.IsNullOrWhiteSpace(Postfix))
                            result += Postfix;
                    }
                    else
                    {
                        if (!String.IsNullOrWhiteSpace(Lastname))
                            if (Competition.LastnameUppercase)
                                result += Lastname.ToUpperInvariant() + " ";
                            else
                                result += Lastname + " ";

                        if (!String.IsNullOrWhiteSpace(Infix))
                            result += Infix + " ";


                        if (!String.IsNullOrWhiteSpace(Prefix))
                            result += Prefix + " ";

                        if (!String.IsNullOrWhiteSpace(Firstname))
                            result += Firstname + " ";

                        if (!String.IsNullOrWhiteSpace(Postfix))
                            result += Postfix;
                    }

                    return result.Trim();
                }
                else
                    return Lastname;
            }
        }

        /// <summary>
        /// -1 for non-relays. A blank or non-numeric Firstname gives 1.
        /// </summary>
        [NotMapped]
		public int RelayNumber
		{
			get
			{
				if (Type != CompetitorType.Relay)
					return -1;
				int result = 0;
				if (String.IsNullOrWhiteSpace(Firstname))
					return 1;
				else if (!Int32.TryParse(Firstname, out result))
					return 1;

				return result;
			}
			// Writes the number as text into Firstname, so 2 becomes "2". The setter does not
			// check Type, so on a single athlete it overwrites the first name.
			set
			{
				String valString = value.ToString();
				if (Firstname != valString)
				{
					Firstname = valString;
					Notify("RelayNumber");
				}
			}
		}

        /// <summary>
        /// Same scheme as RelayNumber, for Type Team: -1 for other types and 1 for a blank or
        /// non-numeric Firstname.
        /// </summary>
        [NotMapped]
        public int TeamNumber
        {
            get
            {
                if (Type != CompetitorType.Team)
                    return -1;
                int result = 0;
                if (String.IsNullOrWhiteSpace(Firstname))
                    return 1;
                else if (!Int32.TryParse(Firstname, out result))
                    return 1;

                return result;
            }
            set
            {
                String valString = value.ToString();
                if (Firstname != valString)
                {
                    Firstname = valString;
                    Notify("TeamNumber");
                }
            }
        }

		private Gender _gender;
		public virtual Gender Gender
		{
			get { return _gender; }
			// The constructor sets Gender before SingleEntries exists, so the null check ends the
			// setter there. Later changes re-derive the EntryType of each non-WE entry.
			set {
				if (SetProperty(ref _gender, value))
				{
					Notify("LocalizedShortGenderString");
					if (SingleEntries == null)
						return;

					foreach (var entry in SingleEntries)
					{
						if (entry.Type != EntryType.WE)
							entry.Type = GetEntryTypeForClass(entry.Class);
					}
				}
			}
		}

		private Club _club;
		public virtual Club Club
		{
			get { return _club; }
			set { 
				// Reassigning the same club returns early, so no notification is raised and no
				// list is touched.
				if (Object.Equals(_club, value))
					return;
				
				if (Club!=null && Club.Competitors.Contains(this))
					Club.Competitors.Remove(this);

				_club = value;

				if (Club!=null)
					Club.Competitors.AddIfNotExists(this);

				// A competitor with Nation "SUI" and no own Region copies the club's Region once.
				// In Copy's initializer Club is assigned before Nation, so this step does not run
				// there.
				if ( String.IsNullOrEmpty(Region) && _club!=null && Nation=="SUI")
					Region=_club.Region;

				Notify("Club");
			}
		}

		[NotMapped]
		[JsonIgnore]
		public int ClassAge
		{
			get
			{
				return CompetitorHelper.GetClassAge(this);
			}
		}

        [NotMapped]
        [JsonIgnore]
        public int Age
        {
            get
            {
                return CompetitorHelper.GetAge(this);
            }
        }
		/// <summary>
		/// Year difference only: the start year minus Yob, with no month or day. It returns 0
		/// without a Competition.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public int NationalAge
		{
			get
			{
                if (Competition!=null)
				    return Competition.Start.Year - Yob;

                return 0;
			}
		}
		private string _bib;
		public virtual String Bib
		{
			get { return _bib; }
			set { SetProperty(ref _bib, value); }
		}

		/// <summary>
		/// Infix and Lastname joined by a single space through StringExtensions.ToDelimitedString.
		/// </summary>
		public string InfixLastname
		{
				get
				{
                    return StringExtensions.ToDelimitedString(new List<String>() { Infix, Lastname }, " ", true, true);
				}
		}

        /// <summary>
        /// The name without the first name, as DisplayHelper.GetName lays it out: a single athlete's infix and
        /// last name (upper case with lastNameToUpper), any other competitor's Name (upper case with teamNameToUpper).
        /// </summary>
        public string GetDisplayLastName(bool lastNameToUpper, bool teamNameToUpper)
        {
            if (Type == CompetitorType.Single)
                return (lastNameToUpper ? InfixLastname.ToUpper() : InfixLastname)?.Trim();
            return (teamNameToUpper ? Name?.ToUpper() : Name)?.Trim();
        }

        /// <summary>
        /// Every distinct team competitor that lists this object as a relay member in one of its
        /// multi entries. Empty without a Competition. Count() runs the whole scan once, and the
        /// Select runs it again.
        /// </summary>
        public List<Competitor> getCompetitorTeams()
            {
            if (Competition == null) return new List<Competitor>();
            var multiEntries = Competition.Competitors.Where(c => c.Type == CompetitorType.Team)
                .SelectMany(c => c.MultiEntries.Where(e => e.RelayMembers.Select(rm => rm.Competitor).Contains(this)));

            if (multiEntries == null || multiEntries.Count() == 0)
                return new List<Competitor>();

            return multiEntries.Select(te=>te.Competitor).Distinct().ToList();
        }

        #region Constructors
        public Competitor() : this(null)
		{
		}

		/// <summary>
		/// Defaults are set through the property setters, so their notifications and side effects
		/// run. The entry lists are created only after Gender, and the collection-changed handlers
		/// are hooked to those instances.
		/// </summary>
		public Competitor(Serie serie)
		{
			this.Serie = serie;

			if (this.Serie != null)
				this.Serie.Competitors.AddIfNotExists(this);

			this.Bib = "";
			this.Type = CompetitorType.Single;
			this.Lastname = "";
			this.Firstname = "";
			this.Code = "";
			this.Gender = Gender.Male;
			this.Hometown = "";
			this.Dob = 0;
			this.Mob = 0;
			this.Yob = 0;
			this.Nation = "";
			this.Transpondercode = "";
			this.ParaClassification = "";

			this.SingleEntries = new ObservableList<SingleEntry>();
			this.MultiEntries = new ObservableList<MultiEntry>();
			
			this.RelayMembers = new ObservableList<RelayMember>();

			SingleEntries.CollectionChanged += Entries_CollectionChanged;
			MultiEntries.CollectionChanged += Entries_CollectionChanged;

            ShortID = -1;
            CompetitorFeeItems = new ObservableList<CompetitorFeeItem>();
		}

		void DataBase_DataBaseInitialized(DataContext obj)
		{
		}
		#endregion

		/// <summary>
		/// Parentless single entries in endurance, vertical jump, run, children or multi events.
		/// Entries with a null Round or Event are skipped. Any exception is logged through
		/// GlobalListener and gives an empty list.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public List<SingleEntry> SingleEntriesWithoutParents
		{
			get {
				if (SingleEntries == null) return new List<SingleEntry>();
				try
				{

					return SingleEntries.Where(ee =>
						ee != null && ee.Round != null && ee.Round.Event != null &&
						(EventTypeHelper.isEndurance(ee.Round.Event.Type) || ee.Round.Event.Type == EventType.VerticalJump ||
						 EventTypeHelper.isRun(ee.Round.Event.Type) || ee.Round.Event.Type == EventType.Children || ee.Round.Event.Type==EventType.Multi) &&
						ee.Parents.Count == 0).ToList();
				}
				catch (Exception e)
				{
					GlobalListener.Instance.NotifyGlobalLog(this, e.ToString(), GlobalLogLevel.Error);
					return new List<SingleEntry>();
				}
			}
		}

		/// <summary>
		/// Multi entries whose event type counts as a team event. Each read builds a new list.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public List<MultiEntry> TeamEntries
		{
			get { return MultiEntries.Where(ee => EventTypeHelper.isTeamEvent(ee.Round.Event.Type)).ToList(); }
		}
		#endregion
		#region EntityBase Members

		/// <summary>
		/// The Gender setter notifies this property, so bindings refresh when the gender changes.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public string LocalizedShortGenderString
		{
			get
			{

				switch (Gender)
				{
					case Gender.Male:
						return WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:male_short");
					case Gender.Female:
						return WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:female_short");
					case Gender.Mixed:
						return WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:mixed_short");
					default:
						return "";
				}
			}

		}
		#endregion
    }
}
