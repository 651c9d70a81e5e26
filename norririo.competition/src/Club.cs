/*
 * Holds one club of a series: its address and identity fields and the competitors that belong to
 * it. Constructing it with a serie puts it into the serie's Clubs list. UpdateNavigation re-adds
 * it to the serie's and competition's lists, and DeleteNavigations undoes every link, including
 * each competitor's Club. NationObj and RegionObj look the Nation and Region codes up in
 * StaticJsonStore's nations list on every read. Teams, Relays and GetSwissStartFee filter the
 * Competitors collection afresh on each call, so nothing derived is cached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Newtonsoft.Json;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Dto.GARNEMEX;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using ClubType = Dradetra.Athletics.Enums.ClubType;
using CompetitorType = Dradetra.Athletics.Enums.CompetitorType;

namespace norririo.competition
{
    [Serializable]
    [Table("Clubs")]
    public class Club : EntityBase
    {
        private string _name;
        private string _nation;
        private string _region;
        private string _code;
        private string _town;
        private string _area;
        private string _district;
        private ClubType _type;
        private string _secondaryName;
        private Guid? _dradetraGuid;
        private string _street;
        private int _organisationPercentage;
        private string _zip;
        private string _fax;
        private string _mail;
        private string _tel;
        private int _townstart;
        private string _web;

        /// <summary>
        /// With no serie the club is put into no list; it must be linked later, for example by
        /// setting Serie and Competition and calling UpdateNavigation.
        /// </summary>
        public Club() : this(null)
        {
        }

        public Club(Serie serie)
        {
            Serie = serie;
            // AddIfNotExists keeps the club from appearing twice when UpdateNavigation registers
            // it with the same serie again.
            Serie?.Clubs.AddIfNotExists(this);
            Competitors = new ObservableList<Competitor>();
            // Name, Nation, Region, Code, Town and Street start as empty strings, so a new club
            // gives "" for them rather than null. Area, District, SecondaryName and the contact
            // fields stay null until they are set.
            Name = "";
            Nation = "";
            Region = "";
            Code = "";
            Town = "";
            Street = "";
        }

        public int Id { get; set; }

        public virtual Serie Serie { get; set; }

        public virtual Competition Competition { get; set; }

        public virtual ObservableList<Competitor> Competitors { get; set; }

        public string Name { get => _name; set => SetProperty(ref _name, value); }
        public string Nation { get => _nation; set => SetProperty(ref _nation, value); }
        public string Region { get => _region; set => SetProperty(ref _region, value); }
        public string Code { get => _code; set => SetProperty(ref _code, value); }
        public string Town { get => _town; set => SetProperty(ref _town, value); }
        public string Area { get => _area; set => SetProperty(ref _area, value); }
        public string District { get => _district; set => SetProperty(ref _district, value); }
        public ClubType Type { get => _type; set => SetProperty(ref _type, value); }
        public string SecondaryName { get => _secondaryName; set => SetProperty(ref _secondaryName, value); }
        public Guid? DradetraGuid { get => _dradetraGuid; set => SetProperty(ref _dradetraGuid, value); }
        public string Street { get => _street; set => SetProperty(ref _street, value); }
        public int OrganisationPercentage { get => _organisationPercentage; set => SetProperty(ref _organisationPercentage, value); }
        public string Zip { get => _zip; set => SetProperty(ref _zip, value); }
        public string Fax { get => _fax; set => SetProperty(ref _fax, value); }
        public string Mail { get => _mail; set => SetProperty(ref _mail, value); }
        public string Tel { get => _tel; set => SetProperty(ref _tel, value); }
        public int Townstart { get => _townstart; set => SetProperty(ref _townstart, value); }
        public string Web { get => _web; set => SetProperty(ref _web, value); }

        /// <summary>
        /// Club number in the federation's base data (kept in the generic store).
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public string BaseId
        {
            get => RetrieveGenericStoreItemString();
            set => UpsertGenericStoreItem(value);
        }

        [NotMapped]
        [JsonIgnore]
        public Guid? GuidCode
        {
            get => RetrieveGenericStoreItem<Guid?>();
            set => UpsertGenericStoreItem(value);
        }

        /// <summary>
        /// The nation of the club from the nations list (matched on the IOC code), or null.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Nation NationObj => string.IsNullOrEmpty(Nation)
            ? null
            : StaticJsonStore.JNations?.Values?.FirstOrDefault(n => string.Equals(n.IOCCode, Nation, StringComparison.CurrentCultureIgnoreCase));

        /// <summary>
        /// The region of the club within its nation (matched on the region code), or null.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Region RegionObj => string.IsNullOrEmpty(Region)
            ? null
            : NationObj?.Regions?.FirstOrDefault(r => string.Equals(r.Code, Region, StringComparison.CurrentCultureIgnoreCase));

        /// <summary>
        /// Team competitors of this club.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public List<Competitor> Teams => getTeams();

        /// <summary>
        /// Relay competitors of this club.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public List<Competitor> Relays => Competitors.Where(c => c.Type == CompetitorType.Relay).ToList();

        /// <summary>
        /// Each call builds a new list, so adding to the result does not add a competitor to the
        /// club.
        /// </summary>
        public List<Competitor> getTeams() => Competitors.Where(c => c.Type == CompetitorType.Team).ToList();

        /// <summary>
        /// The club name followed by its region (or district, area) code in brackets, e.g.
        /// "LC Zürich (ZH)". A missing suffix value or ClubSuffix.None gives the bare name.
        /// </summary>
        public string GetNameWithSuffix(ClubSuffix suffix = ClubSuffix.Region)
        {
            // ClubSuffix.None and any other unlisted value map to null, which the check below
            // turns into the bare name.
            string value = suffix switch
            {
                ClubSuffix.Region => Region,
                ClubSuffix.District => District,
                ClubSuffix.Area => Area,
                _ => null
            };
            // A name that already ends with the code is not suffixed twice. Name "TV Bern BE" with
            // Region "BE" returns "TV Bern BE", while "TV Bern" gives "TV Bern (BE)". A blank code
            // returns Name as it is, even when Name is null.
            if (string.IsNullOrWhiteSpace(value) || (Name ?? "").EndsWith(value))
                return Name;
            return Name + " (" + value + ")";
        }

        /// <summary>
        /// Counts the starts that the Swiss federation charges the club for: single and multi
        /// entries by age (under 14, 14-16, over 16) and relays (under 16, 16 and over) of the
        /// club's competitors that really start (entry type WE, start set, no DNS).
        /// </summary>
        public SwissStartFee GetSwissStartFee()
        {
            var fee = new SwissStartFee();
            foreach (var competitor in Competitors)
            {
                foreach (var se in competitor.SingleEntries.Where(IsCharged))
                {
                    if (se.Round?.Event?.MultiParent != null)
                        continue; // part of a combined event: charged through the multi entry
                    // The age is the class's End value when the entry has a class, otherwise the
                    // competitor's Age. An entry in a class with End 15 counts in Singles16 even
                    // when the competitor is older.
                    int age = se.Class?.End ?? competitor.Age;
                    // An entry counts as a relay when either the competitor is a relay or the
                    // event is a relay event. Relays split at 16, so age 16 goes to RelayOver16,
                    // while singles and multis put 16 in the 14-16 bracket.
                    if (competitor.Type == CompetitorType.Relay || se.Round?.Event?.IsRelayEvent == true)
                    {
                        if (age < 16) fee.RelayUnder16++; else fee.RelayOver16++;
                    }
                    else if (age < 14) fee.SinglesUnder14++;
                    else if (age <= 16) fee.Singles16++;
                    else fee.SinglesOver16++;
                }
                // Multi entries use the same age source and brackets as single entries. Their
                // child single entries were skipped above, so each combined event is counted once.
                foreach (var me in competitor.MultiEntries.Where(IsCharged))
                {
                    int age = me.Class?.End ?? competitor.Age;
                    if (age < 14) fee.MultiUnder14++;
                    else if (age <= 16) fee.Multi16++;
                    else fee.MultiOver16++;
                }
            }
            return fee;
        }

        /// <summary>
        /// Only entries of type WE are counted. Entries in state Dns or Can are excluded, and every
        /// other state is charged.
        /// </summary>
        private static bool IsCharged(Entry e) => e.Type == EntryType.WE && e.State != EntryState.Dns && e.State != EntryState.Can;

        /// <summary>
        /// Re-adds the club to its serie's and competition's Clubs, skipping any list that already
        /// holds it; a null Serie or Competition is passed over.
        /// </summary>
        public override void UpdateNavigation()
        {
            Serie?.Clubs.AddIfNotExists(this);
            Competition?.Clubs.AddIfNotExists(this);
        }

        public override bool DeleteNavigations()
        {
            // A copy is iterated, so the loop does not depend on whether clearing c.Club also
            // edits Competitors.
            foreach (var c in Competitors.ToList())
            {
                c.Club = null;
            }
            // Both list entries are removed and both references cleared, so a later
            // UpdateNavigation adds nothing back. The method always returns true.
            Competition?.Clubs.Remove(this);
            Competition = null;
            Serie?.Clubs.Remove(this);
            Serie = null;
            return true;
        }

        public override string ToString() => Name;
    }
}
