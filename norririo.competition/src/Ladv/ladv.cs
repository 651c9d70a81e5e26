using System;
using System.Linq;
using System.Xml.Serialization;

// Dieser Quellcode wurde automatisch generiert von xsd, Version=4.0.30319.17929.

namespace norririo.competition.Ladv
{
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class athlete : LadvObject
{

    private string clubField;

    private string countryField;

    private string forenameField;

    private string lastnameField;

    private int licencenumberField;

    private int bibField;

    private int waidField;


    private bool waidFieldSpecified;

    private bool licencenumberFieldSpecified;


    private sex sexField;

    private int yearofbirthField;

	private string _guid;
	[System.Xml.Serialization.XmlAttributeAttribute()]
	public string guid
	{
		get { return _guid; }
		set { _guid = value; }
	}
	[System.Xml.Serialization.XmlAttributeAttribute(DataType="IDREF")]
    public string club {
        get {
            return this.clubField;
        }
        set {
            this.clubField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string country{
        get{
            return this.countryField;
        }
        set {
            this.countryField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string forename {
        get {
            return this.forenameField;
        }
        set {
            this.forenameField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string lastname {
        get {
            return this.lastnameField;
        }
        set {
            this.lastnameField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int licencenumber {
        get {
            return this.licencenumberField;
        }
        set {
            this.licencenumberField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int bib {
        get {
            return this.bibField;
        }
        set {
            this.bibField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int waid {
        get {
            return this.waidField;
        }
        set {
            this.waidField = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool waidSpecified {
        get {
            return this.waidFieldSpecified;
        }
        set {
            this.waidFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool licencenumberSpecified {
        get {
            return this.licencenumberFieldSpecified;
        }
        set {
            this.licencenumberFieldSpecified = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public sex sex {
        get {
            return this.sexField;
        }
        set {
            this.sexField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int yearofbirth {
        get {
            return this.yearofbirthField;
        }
        set {
            this.yearofbirthField = value;
        }
    }

	public override norririo.resources.EntityBase getEntity(Competition competition, norririo.resources.EntityBase eb = null, norririo.resources.Helper.setStatusDelegate setStatus = null)
	{
		return getEntity(competition, eb, setStatus, null);
	}

	public norririo.resources.EntityBase getEntity(Competition competition, norririo.resources.EntityBase eb, norririo.resources.Helper.setStatusDelegate setStatus,	registration parentRegistration)
	{
		var gender = Dradetra.Athletics.Enums.Gender.Mixed;
		switch (sex)
		{
			case sex.M:
				gender = Dradetra.Athletics.Enums.Gender.Male;
				break;
			case sex.W:
				gender = Dradetra.Athletics.Enums.Gender.Female;
				break;
		}

		var rootClubNumber = "-";
		var club = parentRegistration.clubs.FirstOrDefault(c => c.id == this.club);
		var norririoClub = club?.getEntity(competition, eb, setStatus, parentRegistration) as Club;
		if (club != null)
		{
			rootClubNumber = club.region + club.number;
		}

		Competitor competitor = null;
		if (licencenumber > 0)
		{
			competitor = 
				competition.Competitors
						   .FirstOrDefault(c => c.Type == Dradetra.Athletics.Enums.CompetitorType.Single
											 && c.Code == licencenumber.ToString()
											 && (c.Club?.Region == club?.region || c.ImportId == rootClubNumber));
		}
		else
		{
			competitor = competition.Competitors
				.FirstOrDefault( c=> c.Type == Dradetra.Athletics.Enums.CompetitorType.Single
								&& c.Gender == gender
								&& c.Yob == yearofbirth
								&& c.Lastname == lastname
								&& c.Firstname == forename
								&& (c.Club == norririoClub || c.ImportId == rootClubNumber));
		}

		if (competitor == null)
		{
			competitor = new Competitor(competition.Serie);
			competitor.Competition = competition;
			competition.Competitors.AddIfNotExists(competitor);
			competitor.Type = Dradetra.Athletics.Enums.CompetitorType.Single;
			if (norririoClub != null)
			{
				competitor.Club = norririoClub;
			}
		}

		competitor.Nation = country;
		competitor.Firstname = forename;
		competitor.Lastname = lastname;

		if (licencenumber > 0)
		{
			competitor.Code = licencenumber.ToString();
		}

		if( !string.IsNullOrWhiteSpace(guid) )
		{
			competitor.GuidCode = Guid.Parse(guid);
		}

		competitor.Gender = gender;
		competitor.Yob = yearofbirth;
		if (bib > 0)
		{
			competitor.Bib = bib.ToString();
		}
		if (waid > 0)
		{
			competitor.WorldAthleticsId = waid.ToString();
		}

		if (club != null)
		{
			competitor.ImportId = rootClubNumber;
		}

		competitor.UpdateNavigation();

		return competitor;
	}
}



[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class club : LadvObject
{
	private string countryField;

	private string nameField;

	private int numberField;

	private string regionField;

	private clubType typeField;

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public string country {
		get {
			return this.countryField;
		}
		set {
			this.countryField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public string name {
		get {
			return this.nameField;
		}
		set {
			this.nameField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public int number {
		get {
			return this.numberField;
		}
		set {
			this.numberField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public string region {
		get {
			return this.regionField;
		}
		set {
			this.regionField = value;
		}
	}

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public clubType type {
		get {
			return this.typeField;
		}
		set {
			this.typeField = value;
		}
	}

	public override norririo.resources.EntityBase getEntity(Competition comp, norririo.resources.EntityBase eb = null, norririo.resources.Helper.setStatusDelegate setStatus = null)
	{
		return getEntity(comp, eb, setStatus, null);
	}

	public norririo.resources.EntityBase getEntity(Competition comp, norririo.resources.EntityBase eb, norririo.resources.Helper.setStatusDelegate setStatus, registration parentRegistration)
	{
		var existingClub = comp.Clubs.FirstOrDefault(c => c.Code == number.ToString() && c.Region == region);
		if (existingClub == null && number > 0)
		{
			string correctCode = region + number.ToString().PadLeft(7, '0');
			existingClub = comp.Clubs.FirstOrDefault(c => c.Code == correctCode);
		}
		if (existingClub == null)
		{
			existingClub = comp.Clubs.FirstOrDefault(c => c.Name == name && c.Region == region);
		}

		if (existingClub == null)
		{
			existingClub = new Club(comp.Serie);
			existingClub.Competition = comp;
			comp.Clubs.AddIfNotExists(existingClub);

			switch (type)
			{
				case clubType.STG:
					existingClub.Type = Dradetra.Athletics.Enums.ClubType.Startgemeinschaft;
					break;
				case clubType.LG:
					existingClub.Type = Dradetra.Athletics.Enums.ClubType.Lg;
					break;
				case clubType.CLUB:
				default:
					existingClub.Type = Dradetra.Athletics.Enums.ClubType.Stammverein;
					break;
			}
		}

		existingClub.Name = name;
		existingClub.Nation = country;
		if (number > 0)
		{
			existingClub.Code = number.ToString();
		}
		existingClub.Region = region;

		existingClub.UpdateNavigation();
		norririo.competition.Helper.ClubHelper.SetClubRegionalDataSoft(existingClub);
		var ecfa = norririo.competition.Helper.ClubHelper.GetBaseClub(existingClub);
		if (ecfa != null)
		{
			existingClub.Name = ecfa.Name;
			existingClub.Nation = ecfa.Nation;
			existingClub.Code = ecfa.Code;
			existingClub.DradetraGuid = ecfa.DradetraGuid;
		}

		return existingClub;
	}
}


[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class comment : LadvObject
{

    private string authornameField;

    private int orderField;

    private string valueField;

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string authorname {
        get {
            return this.authornameField;
        }
        set {
            this.authornameField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int order {
        get {
            return this.orderField;
        }
        set {
            this.orderField = value;
        }
    }

    [XmlText]
    public string Value {
        get {
            return this.valueField;
        }
        set {
            this.valueField = value;
        }
    }

	public override norririo.resources.EntityBase getEntity(Competition comp, norririo.resources.EntityBase eb = null, norririo.resources.Helper.setStatusDelegate setStatus = null)
	{
		return getEntity(comp, eb, setStatus, null);
	}

	public norririo.resources.EntityBase getEntity(Competition comp, norririo.resources.EntityBase eb, norririo.resources.Helper.setStatusDelegate setStatus, registration parentRegistration)
	{
		return null;
	}
}


[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class @event : LadvObject
{

    private string agecodeField;

    private standardevent standardeventField;

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string agecode {
        get {
            return this.agecodeField;
        }
        set {
            this.agecodeField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("standardevent")]
    public standardevent standardevent {
        get {
            return this.standardeventField;
        }
        set {
            this.standardeventField = value;
        }
    }

	public Tuple<norririo.resources.EntityBase,bool> getEntity(Competition comp, norririo.resources.EntityBase eb, norririo.resources.Helper.setStatusDelegate setStatus, registration parentRegistration)
	{
		var created = false;

		if (standardevent == null)
		{
			setStatus("LADV Interface unterstützt derzeit noch keine CustomEvent Meldungen");
			return null;
		}
		string norririoAgeCode = resources.ExternalInterfaces.Ladv.LadvClassMappingTable.GetNORRIRIOCode(agecode);
		if (norririoAgeCode == null)
		{
			setStatus("Klassencode " + agecode + " unbekannt");
			return null;
		}

		var discode = standardevent.disciplinecode.ToLower();
		var weight = string.Empty;
		if (discode.Contains("_"))
		{
			discode = discode.Split('_').FirstOrDefault();
			weight = standardevent.disciplinecode.Split('_').LastOrDefault();

		}
		var eventMap = resources.ExternalInterfaces.Ladv.LadvEventMappingTable.eventcodeMap.FirstOrDefault(map => map.Ladv.ToLower() == discode);
		var norririoEventCode = "";
		if (eventMap != null)
		{
			norririoEventCode = eventMap.Norririo;
		}
		else
		{
			setStatus("Unable to find LADV Mapping for " + standardevent.disciplinecode);
			return null;
		}


		// Event anlegen oder finden
		var ladvevent = comp.Events
							.FirstOrDefault( e => string.Equals(e.Short, norririoEventCode, System.StringComparison.OrdinalIgnoreCase)
												&& e.Classes.Any(c => c.Short == norririoAgeCode));
		if( ladvevent == null )
		{
			ladvevent = new Event(comp.Serie);
			comp.Events.AddIfNotExists(ladvevent);
			ladvevent.Competition = comp;
			created = true;

		}
		if (created)
		{
			// Join zu JsonData
			var jEvent = StaticJsonStore.JEvents
				.Values
				.FirstOrDefault(j => string.Equals(j.Shortname, norririoEventCode, System.StringComparison.OrdinalIgnoreCase));
			if (jEvent != null)
			{
				jEvent.Copy(ladvevent);
			}
			else
			{
				setStatus("Unable to map Ladv Event. DIS: " + standardevent.disciplinecode +" NORRIRIO: " + norririoEventCode);
				ladvevent.DeleteNavigations();
				return null;
			}
		}

		// Class anlegen oder finden
		if (ladvevent.Classes.All(c => c.Short != norririoAgeCode))
		{
			var cls = comp.Classes.FirstOrDefault(c => c.Short.ToLower() == norririoAgeCode.ToLower());
			if( cls == null)
			{
				var agegroupExists = StaticJsonStore.JGlobalClasses
												.Values
												.FirstOrDefault( j => j.Shortname.ToLower() == norririoAgeCode.ToLower());
				if( agegroupExists == null)
				{
					setStatus("Unable to find Class " + agecode);
					if( created)
					{
						ladvevent.DeleteNavigations();
					}
					return null;
				}
				cls = new Class(comp.Serie);
				cls.Competition = comp;
				comp.Classes.AddIfNotExists(cls);
				cls.UpdateNavigation();
				if( agegroupExists != null)
				{
					agegroupExists.Copy(cls);
				}
			}

			var ec = StaticJsonStore.JEventsClasses
									.Values
									.FirstOrDefault(j => j.EventCode.ToLower() == ladvevent.Short.ToLower()
													&& j.ClassCode.ToLower() == cls.Short.ToLower());

			var EventsClasses = new EventsClasses(comp.Serie);
			EventsClasses.Competition = comp;
			comp.EventsClasses.AddIfNotExists(EventsClasses);
			EventsClasses.Class = cls;
			EventsClasses.Event = ladvevent;
			EventsClasses.UpdateNavigation();

			if (ec != null)
			{
				ec.SetNORRIRIOEventClassSettings(EventsClasses);
			}

			if (!string.IsNullOrWhiteSpace(weight))
			{
				try
				{
					var d = decimal.Parse(weight, System.Globalization.CultureInfo.InvariantCulture);
					if (d > decimal.Zero)
					{
						if (EventsClasses.Event.Type == Dradetra.Athletics.Enums.EventType.VerticalJump)
						{
							EventsClasses.Weight = d;
						}
						else if(resources.Helper.EventTypeHelper.isRun(EventsClasses.Event.Type))
						{
							EventsClasses.Height = d;
						}
					}
					StaticJsonStore.JEventsClasses.SetOfficial(EventsClasses);
				}
				catch (Exception)
				{
					setStatus("Unable to set Height or Weight for " + standardevent.id, 0);
				}
			}

			ladvevent.EventsClasses.AddIfNotExists(EventsClasses);
		}

		if(resources.Helper.EventTypeHelper.isRun(ladvevent.Type) && ladvevent.AvailableLanes == 0)
		{
			ladvevent.SetDefaultLanes();
		}

		ladvevent.SetCallroomTime();
		ladvevent.SetIntermediateDefininitions();

		if (ladvevent.Rounds.Count == 0)
		{
			ladvevent.CreateDefaultRound();

		}
		ladvevent.UpdateNavigation();

		return new Tuple<resources.EntityBase, bool>(ladvevent, created);
	}

	public override norririo.resources.EntityBase getEntity(Competition comp, norririo.resources.EntityBase eb, norririo.resources.Helper.setStatusDelegate setStatus)
	{
		var result = getEntity(comp, eb, setStatus, null);
		if (result == null) return null;
		return result.Item1;
	}

}

}
