/*
 * Transfers a SquadStart as its competition id, count, name, number and the id lists of its round
 * squads, single entries and multi entries, and applies these back onto the squad found by ObjID
 * in a Serie. Scalars are copied only when non-null. Round squads missing from the incoming list
 * are detached through DeleteNavigations. Entries missing from their lists are removed from the
 * squad's collections only when the entry's own Squad points elsewhere, so an entry that still
 * refers to this squad stays listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonSquadStart : NetworkJsonEntity
    {
        #region Construction and Destruction

        public NetworkJsonSquadStart() : base()
        {
        }

        public NetworkJsonSquadStart(SquadStart s) : base(s)
        {
            if (s.Competition != null) CompetitionID = s.Competition.ObjId;
            Count = s.Count;
            Name = s.Name;
            Number = s.Number;

            RoundSquads = new List<Guid>();
            if (s.RoundSquads != null && s.RoundSquads.Count > 0)
            {
                foreach (RoundSquad r in s.RoundSquads)
                {
                    RoundSquads.Add(r.ObjId);
                }
            }
            SingleEntryIDs = new List<Guid>();
            if (s.SingleEntries != null && s.SingleEntries.Count > 0)
            {
                foreach (SingleEntry se in s.SingleEntries)
                {
                    SingleEntryIDs.Add(se.ObjId);
                }
            }
            MultiEntryIDs = new List<Guid>();
            if (s.MultiEntries != null && s.MultiEntries.Count > 0)
            {
                foreach (MultiEntry me in s.MultiEntries)
                {
                    MultiEntryIDs.Add(me.ObjId);
                }
            }
        }
        #endregion

        #region Properties
    
        public Guid? CompetitionID { get; set; }
        public List<Guid> RoundSquads { get; set; }
        public string Count { get; set; }
        public string Name { get; set; }
        public int? Number { get; set; }
        public List<Guid> SingleEntryIDs { get; set; }
        public List<Guid> MultiEntryIDs { get; set; }

        #endregion

        public override EntityBase getEntity(Serie serie)
        {
            var sqStart = GetSquad(serie, ObjID);
            SetBaseData(sqStart);
            if (CompetitionID != null) sqStart.Competition = GetCompetition(serie, CompetitionID.Value);

            if (Count != null) sqStart.Count = Count;
            if (Name != null) sqStart.Name = Name;
            if (Number != null) sqStart.Number = Number.Value;

            // A null list skips this step; an empty list detaches every round squad of the squad.
            if (RoundSquads != null)
            {
                foreach (RoundSquad rs in sqStart.RoundSquads.Reverse())
                {
                    if (!RoundSquads.Contains(rs.ObjId))
                    {
                        rs.DeleteNavigations();
                    }
                }

            }
            if (MultiEntryIDs != null)
            {
                // LINQ's Reverse copies the items before the loop starts, which lets Remove change
                // MultiEntries during the loop without breaking the enumeration.
                foreach (MultiEntry me in sqStart.MultiEntries.Reverse())
                {
                    if (!MultiEntryIDs.Contains(me.ObjId))
                    {
                        // Example: incoming ids [M1] against local M1, M2 and M3, where M2.Squad
                        // is this squad and M3.Squad is another. M3 is removed and M2 stays.
                        if (me.Squad != sqStart)
                        {
                            sqStart.MultiEntries.Remove(me);
                        }
                    }
                }
            }
            if (SingleEntryIDs != null)
            {
                foreach (SingleEntry se in sqStart.SingleEntries.Reverse())
                {
                    if (!SingleEntryIDs.Contains(se.ObjId))
                    {
                        // The same rule as for multi entries applies: only entries whose Squad is
                        // another object are dropped from SingleEntries.
                        if (se.Squad != sqStart)
                        {
                            sqStart.SingleEntries.Remove(se);
                        }
                    }
                }
            }
            sqStart.UpdateNavigation();

            return sqStart;
        }
    }
}
