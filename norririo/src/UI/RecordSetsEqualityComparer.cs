/*
 * Converts record-database entries into norririo competition records and compares those records by
 * content. RecordDbRecordSet describes one downloadable set, and RecordDbRecord is one entry in a
 * set. ToNorririoRecord merges a RecordDbRecord with its parent set, taking athlete and result
 * data from the record and class, code, environment and validity qualifier from the set.
 * RecordEqualityComparer then decides whether a converted record already exists in a competition
 * by comparing athlete, event, class, value and town fields.
 */
using System.Linq;
using norririo.Helpers.PagedApi;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.UI
{
    /// <summary>
    /// Compares records field by field, not by reference, so a freshly converted copy of a record
    /// can match one already stored in a competition.
    /// </summary>
    internal class RecordEqualityComparer : System.Collections.Generic.IEqualityComparer<norririo.competition.Record>
    {
        public bool Equals(norririo.competition.Record r1, norririo.competition.Record r2)
        {
            // String fields use ordinal == comparison, so two null names count as equal, and
            // differing letter case makes records unequal. Code and TypeValue come from the parent
            // set, so the same performance from two sets with different codes stays distinct.
            if (r1.CompetitorFirstName == r2.CompetitorFirstName
                && r1.CompetitorLastName == r2.CompetitorLastName
                && r1.CompetitorYob == r2.CompetitorYob
                && r1.Code == r2.Code
                && r1.Value == r2.Value
                && r1.TypeValue == r2.TypeValue
                && r1.EventShort == r2.EventShort
                && r1.ClassShort == r2.ClassShort
                && r1.Location_Town == r2.Location_Town)
                return true;
            return false;
        }

        public int GetHashCode(norririo.competition.Record r1) => r1.GetHashCode();
    }

    public class RecordDbRecordSet : BRARETEC.SimpleBindableBase
    {
        private bool _useForDownload;

        /// <summary>
        /// This is the only property here that raises a change notification, so a bound checkbox
        /// shows changes to it. Changes to the other properties are not reported to bindings.
        /// </summary>
        public bool UseForDownload
        {
            get => _useForDownload;
            set => SetProperty(ref _useForDownload, value, "UseForDownload");
        }

        public System.Guid Id { get; set; }
        public System.Guid OwnerOrganizationId { get; set; }
        public string OwnerOrganizationName { get; set; }
        public int RecordCount { get; set; }
        public System.DateTime CreatedAt { get; set; }
        public string CreatedByUsername { get; set; }
        public System.DateTime? UpdatedAt { get; set; }
        public string UpdatedByUsername { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string NationalClassShort { get; set; }
        public int StartAge { get; set; }
        public int EndAge { get; set; }
        public Gender Gender { get; set; }
        public RecordType RecordType { get; set; }
        public RecordValidity RecordValidity { get; set; }
        public string ValidityQualifier { get; set; }
        public bool IsMultiRecord { get; set; }
        public CompetitionEnvironment EventEnvironment { get; set; }

        /// <summary>
        /// Identity is the database Id alone, so two instances fetched by separate searches are
        /// equal whenever their Ids match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is RecordDbRecordSet r2)) return false;
            return Id == r2.Id;
        }

        public override int GetHashCode() => Id.GetHashCode();
    }

    public class RecordDbRecord
    {
        public System.Guid Id { get; set; }
        public System.Guid RecordSetId { get; set; }
        public System.DateTime CreatedAt { get; set; }
        public string CreatedByUsername { get; set; }
        public System.DateTime? UpdatedAt { get; set; }
        public string UpdatedByUsername { get; set; }
        public string AthleteFirstname { get; set; }
        public string AthleteLastname { get; set; }
        public string AthleteIocCode { get; set; }
        public Gender Gender { get; set; }
        public System.Nullable<int> YearOfBirth { get; set; }
        public string NationalAthleteCode { get; set; }
        public string WorldAthleteNumber { get; set; }
        public System.Nullable<System.Guid> GlobalCompetitorGuid { get; set; }
        public string InternationalEventShort { get; set; }
        public string RecordCountry { get; set; }
        public string RecordTown { get; set; }
        public System.Nullable<decimal> HeightWeight { get; set; }
        public System.Nullable<decimal> WindSpeed { get; set; }
        public System.DateTime Date { get; set; }
        public string FormattedValue { get; set; }
        public decimal Value { get; set; }

        /// <summary>
        /// The set supplies the fields that all of its records share. These are class, environment,
        /// validity qualifier (stored as TypeValue) and code.
        /// </summary>
        public norririo.competition.Record ToNorririoRecord(RecordDbRecordSet recordset)
        {
            var rec = new norririo.competition.Record();
            // The database id is kept in BradaTroIds so the record can be traced back to its source
            // entry.
            rec.BradaTroIds.AddIfNotExists(Id.ToString());
            rec.OriginalRecordSetId = recordset.Id;
            rec.Gender = Gender;
            // The international short name is looked up case-insensitively among the known events.
            // If nothing matches, EventShort and EventShortInternational keep their defaults, and
            // such records cannot match a competition event later.
            var ev = norririo.competition.StaticJsonStore.JEvents.Values.FirstOrDefault(v =>
                string.Equals(v.ShortnameInternational, InternationalEventShort,
                    System.StringComparison.InvariantCultureIgnoreCase));
            if (ev != null)
            {
                rec.EventShortInternational = ev.ShortnameInternational;
                rec.EventShort = ev.Shortname;
            }
            // The set's national class short goes on every record from that set.
            rec.ClassShort = recordset.NationalClassShort;
            rec.CompetitorFirstName = AthleteFirstname;
            rec.CompetitorLastName = AthleteLastname;
            rec.CompetitorNation = AthleteIocCode;
            // CompetitorYob is written only when the source has a year, so records without one
            // keep the record's default.
            if (YearOfBirth != null)
            {
                rec.CompetitorYob = YearOfBirth.Value;
            }
            rec.Environment = recordset.EventEnvironment;
            rec.Date = Date;
            rec.Location_Nation = RecordCountry;
            rec.Location_Town = RecordTown;
            rec.TypeValue = recordset.ValidityQualifier;
            // The decimal value is converted to double, which can lose precision in the last
            // digits.
            rec.Value = (double)Value;
            rec.Wind = WindSpeed;
            rec.Code = recordset.Code;
            return rec;
        }
    }
}
