/*
 * Classes that XmlSerializer maps onto the XML datasets. WatDataset and KidDataset each carry an
 * event, accounts and athletes, while MeetDataset carries disciplines. Each Discipline in turn
 * holds athletes, relays and teams, and an athlete's results are reached through Athlete,
 * Performances, Performance and Effort. Every scalar value is kept as the raw string from the XML.
 * The only derived members are Discipline.NorririoFilteredCatCode and Athlete.SortAsInt; both are
 * read-only, so XmlSerializer neither reads nor writes them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace norririo.resources.ExternalInterfaces.GARNEMEX.AlabusBaseData
{
    /// <summary>
    /// XmlRoot names the element only when Effort is the document root. Used as a property, the
    /// element name comes from that property's own attribute, which is why bestEffort, seasonEffort
    /// and notificationEffort all deserialize into this one class.
    /// </summary>
    [XmlRoot(ElementName = "effort")]
    public class Effort
    {
        [XmlAttribute(AttributeName = "date")]
        public string Date { get; set; }
        [XmlAttribute(AttributeName = "event")]
        public string Event { get; set; }
        /// <summary>
        /// Receives any text written directly inside the element next to its child elements. Any
        /// attribute or child element missing from the XML leaves its property null.
        /// </summary>
        [XmlText]
        public string Text { get; set; }
        /// <summary>
        /// Dates, times, wind and distances are all kept as unparsed strings, so any conversion or
        /// validation is left to the code that reads them.
        /// </summary>
        [XmlElement(ElementName = "DateOfEffort")]
        public string DateOfEffort { get; set; }
        [XmlElement(ElementName = "timeResult")]
        public string TimeResult { get; set; }
        [XmlElement(ElementName = "wind")]
        public string Wind { get; set; }
        [XmlElement(ElementName = "kindOfLap")]
        public string KindOfLap { get; set; }
        [XmlElement(ElementName = "lap")]
        public string Lap { get; set; }
        [XmlElement(ElementName = "place")]
        public string Place { get; set; }
        [XmlElement(ElementName = "placeAddon")]
        public string PlaceAddon { get; set; }
        [XmlElement(ElementName = "indoor")]
        public string Indoor { get; set; }
        [XmlElement(ElementName = "relevant")]
        public string Relevant { get; set; }
        [XmlElement(ElementName = "effortDetails")]
        public string EffortDetails { get; set; }
        [XmlElement(ElementName = "accountinfo")]
        public string Accountinfo { get; set; }
        [XmlElement(ElementName = "homologate")]
        public string Homologate { get; set; }
        [XmlElement(ElementName = "distanceResult")]
        public string DistanceResult { get; set; }
        [XmlElement(ElementName = "scoreResult")]
        public string ScoreResult { get; set; }
    }

    /// <summary>
    /// XmlElement on a List means each effort element is a direct child of efforts, with no
    /// wrapping collection element.
    /// </summary>
    [XmlRoot(ElementName = "efforts")]
    public class Efforts
    {
        [XmlElement(ElementName = "effort")]
        public List<Effort> Effort { get; set; }
        /// <summary>
        /// run, throw, jump, totalPoints and position are single string elements that sit beside
        /// the repeated effort entries.
        /// </summary>
        [XmlElement(ElementName = "run")]
        public string Run { get; set; }
        [XmlElement(ElementName = "throw")]
        public string Throw { get; set; }
        [XmlElement(ElementName = "jump")]
        public string Jump { get; set; }
        [XmlElement(ElementName = "totalPoints")]
        public string TotalPoints { get; set; }
        [XmlElement(ElementName = "position")]
        public string Position { get; set; }
    }

    /// <summary>
    /// Holds only the svmCategoryCode attribute of one svmCatCode element.
    /// </summary>
    [XmlRoot(ElementName = "svmCatCode")]
    public class SvmCatCode
    {
        [XmlAttribute(AttributeName = "svmCategoryCode")]
        public string SvmCategoryCode { get; set; }
    }

    /// <summary>
    /// The repeated svmCatCode children of one svmCatCodes element, read directly into the list
    /// without a wrapper.
    /// </summary>
    [XmlRoot(ElementName = "svmCatCodes")]
    public class SvmCatCodes
    {
        [XmlElement(ElementName = "svmCatCode")]
        public List<SvmCatCode> SvmCatCode { get; set; }
    }

    /// <summary>
    /// Identity fields come from attributes on the team element, while relayId, svmId and efforts
    /// are child elements; an attribute spelled as a child element, or the reverse, is not picked
    /// up.
    /// </summary>
    [XmlRoot(ElementName = "team")]
    public class Team
    {
        [XmlAttribute(AttributeName = "type")]
        public string Type { get; set; }
        [XmlAttribute(AttributeName = "teamID")]
        public string TeamID { get; set; }
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
        [XmlAttribute(AttributeName = "svmCategoryCode")]
        public string SvmCategoryCode { get; set; }
        [XmlAttribute(AttributeName = "teamCode")]
        public string TeamCode { get; set; }
        [XmlElement(ElementName = "relayId")]
        public string RelayId { get; set; }
        [XmlElement(ElementName = "svmId")]
        public string SvmId { get; set; }
        [XmlElement(ElementName = "efforts")]
        public Efforts Efforts { get; set; }
    }

    [XmlRoot(ElementName = "teams")]
    public class Teams
    {
        [XmlElement(ElementName = "team")]
        public List<Team> Team { get; set; }
    }

    /// <summary>
    /// Nests accounts, disciplines and athletes. The start and end values stay strings, so no date
    /// format is enforced during deserialization.
    /// </summary>
    [XmlRoot(ElementName = "event")]
    public class Event
    {
        [XmlElement(ElementName = "eventNumber")]
        public string EventNumber { get; set; }
        [XmlElement(ElementName = "name")]
        public string Name { get; set; }
        [XmlElement(ElementName = "eventStart")]
        public string EventStart { get; set; }
        [XmlElement(ElementName = "eventEnd")]
        public string EventEnd { get; set; }
        [XmlElement(ElementName = "location")]
        public string Location { get; set; }
        [XmlElement(ElementName = "stadium")]
        public string Stadium { get; set; }
        [XmlElement(ElementName = "amountSpectators")]
        public string AmountSpectators { get; set; }
        [XmlElement(ElementName = "accounts")]
        public Accounts Accounts { get; set; }
        [XmlElement(ElementName = "disciplines")]
        public Disciplines Disciplines { get; set; }
        [XmlElement(ElementName = "athletes")]
        public Athletes Athletes { get; set; }
    }

    /// <summary>
    /// Athletes, relays and teams for one discipline are child elements. The codes, name, fee, id
    /// and date are attributes on the discipline element.
    /// </summary>
    [XmlRoot(ElementName = "discipline")]
    public class Discipline
    {
        [XmlAttribute(AttributeName = "sportDiscipline")]
        public string SportDiscipline { get; set; }
        [XmlAttribute(AttributeName = "licenseCategory")]
        public string LicenseCategory { get; set; }
        [XmlAttribute(AttributeName = "svmEvent")]
        public string SvmEvent { get; set; }
        [XmlAttribute(AttributeName = "svmCategoryCode")]
        public string SvmCategoryCode { get; set; }
        [XmlElement(ElementName = "athletes")]
        public Athletes Athletes { get; set; }
        [XmlElement(ElementName = "relays")]
        public Relays Relays { get; set; }
        [XmlElement(ElementName = "teams")]
        public Teams Teams { get; set; }
        [XmlAttribute(AttributeName = "catCode")]
        public string CatCode { get; set; }
        [XmlAttribute(AttributeName = "disCode")]
        public string DisCode { get; set; }
        [XmlAttribute(AttributeName = "disName")]
        public string DisName { get; set; }
        [XmlAttribute(AttributeName = "disInfo")]
        public string DisInfo { get; set; }
        [XmlAttribute(AttributeName = "disSpecial")]
        public string DisSpecial { get; set; }
        [XmlAttribute(AttributeName = "disFee")]
        public string DisFee { get; set; }
        [XmlAttribute(AttributeName = "disId")]
        public string DisId { get; set; }
        [XmlAttribute(AttributeName = "disDate")]
        public string DisDate { get; set; }
        /// <summary>
        /// Removes every underscore from CatCode, for example "X_1_Y" becomes "X1Y". Reading it
        /// when the catCode attribute is absent throws NullReferenceException, since CatCode is
        /// then null.
        /// </summary>
        public string NorririoFilteredCatCode => CatCode.Replace("_", "");
    }

    /// <summary>
    /// Svm category codes, teams and the repeated discipline elements all sit directly under
    /// disciplines; each discipline child becomes one list entry.
    /// </summary>
    [XmlRoot(ElementName = "disciplines")]
    public class Disciplines
    {
        [XmlElement(ElementName = "svmCatCodes")]
        public SvmCatCodes SvmCatCodes { get; set; }
        [XmlElement(ElementName = "teams")]
        public Teams Teams { get; set; }
        [XmlElement(ElementName = "discipline")]
        public List<Discipline> Discipline { get; set; }
    }

    /// <summary>
    /// Relay members are athlete elements placed directly under relay. The remaining data is split
    /// between child elements and attributes.
    /// </summary>
    [XmlRoot(ElementName = "relay")]
    public class Relay
    {
        [XmlElement(ElementName = "relayName")]
        public string RelayName { get; set; }
        /// <summary>
        /// liceseCategory and licenseCategory bind to separate properties and are filled
        /// independently, so an element spelled one way leaves the other property null.
        /// </summary>
        [XmlElement(ElementName = "liceseCategory")]
        public string LiceseCategory { get; set; }
		[XmlElement(ElementName = "licenseCategory")]
        public string LicenseCategory { get; set; }
        [XmlElement(ElementName = "sportDiscipline")]
        public string SportDiscipline { get; set; }
        [XmlAttribute(AttributeName = "isAthleticaGenerated")]
        public string IsAthleticaGenerated { get; set; }
        [XmlElement(ElementName = "athlete")]
        public List<Athlete> Athlete { get; set; }
        [XmlAttribute(AttributeName = "id")]
        public string Id { get; set; }
        [XmlAttribute(AttributeName = "paid_amount")]
        public string Paid_amount { get; set; }
        [XmlAttribute(AttributeName = "paid")]
        public string Paid { get; set; }
        [XmlAttribute(AttributeName = "teamID")]
        public string TeamID { get; set; }
    }

    /// <summary>
    /// Root type for a meet dataset: disciplines as a child element, with version, approval and the
    /// fee values as attributes on the root.
    /// </summary>
    [XmlRoot(ElementName = "meetDataset")]
    public class MeetDataset
    {
        [XmlElement(ElementName = "disciplines")]
        public Disciplines Disciplines { get; set; }
        [XmlAttribute(AttributeName = "version")]
        public string Version { get; set; }
        [XmlAttribute(AttributeName = "approval")]
        public string Approval { get; set; }
        [XmlAttribute(AttributeName = "entry_fee")]
        public string Entry_fee { get; set; }
        [XmlAttribute(AttributeName = "entry_fee_reduction")]
        public string Entry_fee_reduction { get; set; }
        [XmlAttribute(AttributeName = "penalty")]
        public string Penalty { get; set; }
    }

    /// <summary>
    /// Three Effort slots under different element names share the Effort class. sportDiscipline and
    /// licenseCategory identify which discipline the entry belongs to.
    /// </summary>
    [XmlRoot(ElementName = "performance")]
    public class Performance
    {
        [XmlElement(ElementName = "bestEffort")]
        public Effort BestEffort { get; set; }
        [XmlElement(ElementName = "seasonEffort")]
        public Effort SeasonEffort { get; set; }
        [XmlElement(ElementName = "notificationEffort")]
        public Effort NotificationEffort { get; set; }
        [XmlAttribute(AttributeName = "sportDiscipline")]
        public string SportDiscipline { get; set; }
        [XmlAttribute(AttributeName = "licenseCategory")]
        public string LicenseCategory { get; set; }
    }

    /// <summary>
    /// Outdoor entries come from performance elements and indoor ones from performanceIndoor
    /// elements. They are kept in separate lists, so outdoor and indoor results are never merged.
    /// </summary>
    [XmlRoot(ElementName = "performances")]
    public class Performances
    {
        [XmlElement(ElementName = "performance")]
        public List<Performance> Performance { get; set; }
        [XmlElement(ElementName = "performanceIndoor")]
        public List<Performance> IndoorPerformance { get; set; }
    }

    /// <summary>
    /// Mixes child elements and attributes. The notificationEffort here is a plain string
    /// attribute, unlike Performance.NotificationEffort, which is a full Effort element.
    /// </summary>
    [XmlRoot(ElementName = "athlete")]
    public class Athlete
    {
        [XmlElement(ElementName = "lastName")]
        public string LastName { get; set; }
        [XmlElement(ElementName = "firstName")]
        public string FirstName { get; set; }
        [XmlElement(ElementName = "birthDate")]
        public string BirthDate { get; set; }
        [XmlElement(ElementName = "sex")]
        public string Sex { get; set; }
        [XmlElement(ElementName = "nationality")]
        public string Nationality { get; set; }
        [XmlElement(ElementName = "accountCode")]
        public string AccountCode { get; set; }
        [XmlElement(ElementName = "secondaccountCode")]
        public string SecondaccountCode { get; set; }
        [XmlElement(ElementName = "lastKnownAccountinfo")]
        public string LastKnownAccountinfo { get; set; }
        [XmlElement(ElementName = "performances")]
        public Performances Performances { get; set; }
        [XmlAttribute(AttributeName = "kidID")]
        public string KidID { get; set; }
        [XmlAttribute(AttributeName = "announcement")]
        public string Announcement { get; set; }
        [XmlElement(ElementName = "personalData")]
        public PersonalData PersonalData { get; set; }
        [XmlAttribute(AttributeName = "license")]
        public string License { get; set; }
        [XmlAttribute(AttributeName = "paid_amount")]
        public string Paid_amount { get; set; }
        [XmlAttribute(AttributeName = "paid")]
        public string Paid { get; set; }
        [XmlAttribute(AttributeName = "notificationEffort")]
        public string NotificationEffort { get; set; }
        [XmlAttribute(AttributeName = "SVMTeamID")]
        public string SVMTeamID { get; set; }
        [XmlAttribute(AttributeName = "sort")]
        public string Sort { get; set; }
        /// <summary>
        /// Yields 0 for a missing, blank or non-numeric sort attribute. Example: "3" gives 3, while
        /// "" or "abc" gives 0, so unsorted athletes tie with an explicit sort of 0.
        /// </summary>
        public int SortAsInt => !string.IsNullOrWhiteSpace(Sort) && int.TryParse(Sort, out var ret) ? ret : 0;
        [XmlElement(ElementName = "efforts")]
        public Efforts Efforts { get; set; }
        [XmlAttribute(AttributeName = "licensePaid")]
        public string LicensePaid { get; set; }
        [XmlAttribute(AttributeName = "licenseCat")]
        public string LicenseCat { get; set; }
        [XmlAttribute(AttributeName = "inMasterData")]
        public string InMasterData { get; set; }
    }

    /// <summary>
    /// The lastName, firstName and sex values here are separate from the same-named elements
    /// directly on Athlete. They are read independently and not reconciled with each other.
    /// </summary>
    [XmlRoot(ElementName = "personalData")]
    public class PersonalData
    {
        [XmlElement(ElementName = "street")]
        public string Street { get; set; }
        [XmlElement(ElementName = "zipCode")]
        public string ZipCode { get; set; }
        [XmlElement(ElementName = "city")]
        public string City { get; set; }
        [XmlElement(ElementName = "club")]
        public string Club { get; set; }
        [XmlElement(ElementName = "email")]
        public string Email { get; set; }
        [XmlElement(ElementName = "canton")]
        public string Canton { get; set; }
        [XmlElement(ElementName = "lastName")]
        public string LastName { get; set; }
        [XmlElement(ElementName = "firstName")]
        public string FirstName { get; set; }
        [XmlElement(ElementName = "ageGroup")]
        public string AgeGroup { get; set; }
        [XmlElement(ElementName = "sex")]
        public string Sex { get; set; }
    }

    /// <summary>
    /// Repeated athlete children become list entries. goballastchange is an attribute on the
    /// athletes element itself.
    /// </summary>
    [XmlRoot(ElementName = "athletes")]
    public class Athletes
    {
        [XmlElement(ElementName = "athlete")]
        public List<Athlete> Athlete { get; set; }
        [XmlAttribute(AttributeName = "goballastchange")]
        public string Goballastchange { get; set; }
    }

    /// <summary>
    /// Root type with event, accounts and athletes as child elements and version as an attribute.
    /// </summary>
    [XmlRoot(ElementName = "watDataset")]
    public class WatDataset
    {
        [XmlElement(ElementName = "event")]
        public Event Event { get; set; }
        [XmlElement(ElementName = "accounts")]
        public Accounts Accounts { get; set; }
        [XmlElement(ElementName = "athletes")]
        public Athletes Athletes { get; set; }
        [XmlAttribute(AttributeName = "version")]
        public string Version { get; set; }
    }

    /// <summary>
    /// eventNumber is an attribute on the root, while event is a child element. The two are
    /// deserialized separately and are not checked against each other.
    /// </summary>
    [XmlRoot(ElementName = "kidDataset")]
    public class KidDataset
    {
        [XmlElement(ElementName = "accounts")]
        public Accounts Accounts { get; set; }
        [XmlElement(ElementName = "athletes")]
        public Athletes Athletes { get; set; }
        [XmlAttribute(AttributeName = "generatedon")]
        public string Generatedon { get; set; }
        [XmlAttribute(AttributeName = "eventNumber")]
        public string EventNumber { get; set; }
        [XmlElement(ElementName = "event")]
        public Event Event { get; set; }
        [XmlAttribute(AttributeName = "version")]
        public string Version { get; set; }
    }
}
