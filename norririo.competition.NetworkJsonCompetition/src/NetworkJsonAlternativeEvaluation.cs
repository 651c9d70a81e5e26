/*
 * Describes one alternative evaluation of a competition as a JSON record that inherits ObjID,
 * BradatroId and GenericJsonStoreContent from NetworkJsonEntity. It reaches values, events,
 * classes and related evaluations only through Guid lists, so resolving them needs the matching
 * records from the same data set.
 */
using System;
using System.Collections.Generic;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonAlternativeEvaluation : NetworkJsonEntity
    {
        public bool OnlyOneTeam { get; set; }
        public Guid? CompetitionID { get; set; }
        public string Code { get; set; }
        public EvaluationCalculation EvaluationCalculation { get; set; }
        public int? FemaleMembers { get; set; }
        public int? MaleMembers { get; set; }
        public int? Members { get; set; }
        public string Name { get; set; }
        public int? Order { get; set; }
        public int? Relays { get; set; }
        public EvaluationType EvaluationType { get; set; }
        public EvaluationKeyType EvaluationKey { get; set; }
        /// <summary>
        /// These Guid lists stay null, not empty, when never assigned, so iterate them only after a
        /// null check; nothing here keeps AeParentIDs and AeChildrenIDs in step.
        /// </summary>
        public List<Guid> ValueIDs { get; set; }
        public List<Guid> EventIDs { get; set; }
        public List<Guid> ClassIDs { get; set; }
        public string CategoryString { get; set; }
        public List<Guid> AeParentIDs { get; set; }
        public List<Guid> AeChildrenIDs { get; set; }
        public bool? SplitClasses { set; get; }
        public bool IsMedalEvent { get; set; }
        public DateTime CeremonyDate { get; set; }
        public TimeSpan CeremonyTime { get; set; }
    }
}
