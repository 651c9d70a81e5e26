/*
 * Carries a Competitor as flat values plus Guid references to its competition, club, entries and
 * fee items, and maps such a snapshot back onto a Competitor. The constructor fills the snapshot
 * from a live Competitor. getEntity resolves the Competitor by ObjID within a Serie and copies the
 * values onto it. Most optional values overwrite only when present. Fee items missing from the
 * snapshot are unlinked, and navigation is refreshed last.
 */
using System;
using System.Linq;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using System.Collections.Generic;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonCompetitor : NetworkJsonEntity
    {

        /// <summary>
        /// Leaves every property at its default, so the Guid lists stay null until they are
        /// assigned.
        /// </summary>
        public NetworkJsonCompetitor() { }

        public NetworkJsonCompetitor(Competitor c)
            : base(c)
        {
            CompetitionID = c.Competition.ObjId;
            // Without a club, ClubID stays null, and getEntity then leaves the target's Club
            // untouched rather than clearing it.
            if (c.Club != null)
                ClubID = c.Club.ObjId;
            Bib = c.Bib;
            Type = c.Type;
            Lastname = c.Lastname;
            Firstname = c.Firstname;
            Code = c.Code;
            Gender = c.Gender;
            Dob = c.Dob;
            Mob = c.Mob;
            Yob = c.Yob;
            Nation = c.Nation;
            Hometown = c.Hometown;
            Info1 = c.Info1;
            Info2 = c.Info2;
            Transpondercode = c.Transpondercode;
            Prefix = c.Prefix;
            Infix = c.Infix;
            Postfix = c.Postfix;
            SecondaryFirstname = c.SecondaryFirstname;
            SecondaryLastname = c.SecondaryLastname;
            ShortID = c.ShortID;
            ParaClassification = c.ParaClassification;
            NEDExternalId = c.NEDExternalId;
            WorldAthleticsId = c.WorldAthleticsId;
            DradetraGuid = c.DradetraGuid;

            // Each Guid list is always created, even when the source collection is null or empty,
            // so a snapshot built here never carries a null list.
            SingleEntryIDs = new List<Guid>();
            if (c.SingleEntries != null && c.SingleEntries.Count > 0)
                SingleEntryIDs.AddRange(c.SingleEntries.Select(s => s.ObjId));
            MultiEntryIDs = new List<Guid>();
            if (c.MultiEntries != null && c.MultiEntries.Count > 0)
                MultiEntryIDs.AddRange(c.MultiEntries.Select(s => s.ObjId));

            // An empty list here is meaningful: in getEntity it unlinks every existing fee item,
            // whereas a null list keeps them all.
            CompetitorFeeItems = new List<Guid>();
            if (c.CompetitorFeeItems != null && c.CompetitorFeeItems.Count > 0)
            {
                foreach (var cfi in c.CompetitorFeeItems)
                {
                    CompetitorFeeItems.Add(cfi.ObjId);
                }
            }
        }

        public string NEDExternalId { get; set; }
        public string WorldAthleticsId { get; set; }
        public int? ShortID { get; set; }
        public string SecondaryFirstname { get; set; }
        public string SecondaryLastname { get; set; }

        public List<Guid> SingleEntryIDs { get; set; }
        public List<Guid> MultiEntryIDs { get; set; }

        public Guid? ClubID { get; set; }
        public Guid? CompetitionID { get; set; }
        public string Bib { get; set; }
        public CompetitorType Type { get; set; }
        public string Lastname { get; set; }
        public string Firstname { get; set; }
        public string Code { get; set; }
        public Gender Gender { get; set; }
        public int? Dob { get; set; }
        public int? Mob { get; set; }
        public int? Yob { get; set; }
        public string Nation { get; set; }
        public string Hometown { get; set; }
        public string Info1 { get; set; }
        public string Info2 { get; set; }
        public string Transpondercode { get; set; }
        public string ParaClassification { get; set; }

        public string Infix { get; set; }
        public string Postfix { get; set; }
        public string Prefix { get; set; }
        public Guid? DradetraGuid { get; set; }

        public List<Guid> CompetitorFeeItems { get; set; }

        public override EntityBase getEntity(Serie serie)
        {
            // Competition and Club references are resolved through the same Serie, after the base
            // data has been applied.
            Competitor c = GetCompetitor(serie, ObjID, true);

            SetBaseData(c);
            if (CompetitionID.HasValue)
                c.Competition = GetCompetition(serie, CompetitionID.Value, true);
            if (ClubID.HasValue)
                c.Club = GetClub(serie, ClubID.Value, true);

            // For strings and nullable numbers, null means "leave as is": a null Bib keeps the
            // current bib, while an empty string replaces it.
            if (Bib != null)
                c.Bib = Bib;
            // Type and Gender are non-nullable, so they always overwrite; a snapshot that never
            // set them carries the enums' default values.
            c.Type = Type;
            if (Lastname != null)
                c.Lastname = Lastname;
            if (Firstname != null)
                c.Firstname = Firstname;
            if (Prefix != null)
                c.Prefix = Prefix;
            if (Infix != null)
                c.Infix = Infix;
            if (Postfix != null)
                c.Postfix = Postfix;
            if (Code != null)
                c.Code = Code;
            c.Gender = Gender;
            if (Dob != null)
                c.Dob = Dob.Value;
            if (Mob != null)
                c.Mob = Mob.Value;
            if (Yob != null)
                c.Yob = Yob.Value;
            if (Nation != null)
                c.Nation = Nation;
            if (Hometown != null)
                c.Hometown = Hometown;
            if (Info1 != null)
                c.Info1 = Info1;
            if (Info2 != null)
                c.Info2 = Info2;
            if (Transpondercode != null)
                c.Transpondercode = Transpondercode;
            if (ShortID != null)
                c.ShortID = ShortID.Value;
            // Unlike the fields above, these are assigned even when null, so a null here clears
            // the value on the Competitor.
            c.ParaClassification = ParaClassification;
            c.SecondaryFirstname = SecondaryFirstname;
            c.SecondaryLastname = SecondaryLastname;
            c.NEDExternalId = NEDExternalId;
            c.WorldAthleticsId = WorldAthleticsId;

            c.DradetraGuid = DradetraGuid;

            // Example: the Competitor holds fee items A and B, and the list holds only A's id, so
            // B gets DeleteNavigations while A stays linked.
            if (CompetitorFeeItems != null)
            {
                // loop over a reversed copy so a removal of a fee item doesn't upset the iteration
                foreach (var cfi in Enumerable.Reverse(c.CompetitorFeeItems))
                {
                    if (!CompetitorFeeItems.Contains(cfi.ObjId))
                        cfi.DeleteNavigations();
                }
            }
            // Runs once, after the competition, club and fee-item links have all been settled.
            c.UpdateNavigation();

            return c;
        }
    }
}
