using MoreLinq;
using System.Collections.Generic;
using System.Linq;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;


namespace norririo.competition.NetworkJsonCompetition
{
    /// <summary>
    /// Flat transfer form of an AlternativeEvaluation. The many-to-many links to events, classes,
    /// parents and children are sent as GUID lists.
    /// </summary>
    public class NetworkJsonAlternativeEvaluation : NetworkJsonEntity
    {
        public NetworkJsonAlternativeEvaluation()
        {

        }
        /// <summary>
        /// Konstruktor NetworkJsonAlternativeEvaluation
        /// Sets the properties of the AlternativeEvaluation. 
        /// </summary>
        /// <param name="ae"></param>
        public NetworkJsonAlternativeEvaluation(AlternativeEvaluation ae) : base(ae)
        {
            if (ae.Competition != null)
                this.CompetitionID = ae.Competition.ObjId;
            this.Code = ae.Code;
            this.EvaluationCalculation = ae.Calculation;
            this.FemaleMembers = ae.FemaleMembers;
            this.MaleMembers = ae.MaleMembers;
            this.Members = ae.Members;
            this.Name = ae.Name;
            this.Order = ae.Order;
            this.Relays = ae.Relays;
            this.EvaluationType = ae.Type;
            this.EvaluationKey = ae.Key;

            this.ValueIDs = new System.Collections.Generic.List<System.Guid>();
            this.SplitClasses = ae.SplitClasses;
            this.CategoryString = ae.CategoryString;

            // This constructor assumes Values, Events, Classes, AeChildren and AeParents are
            // non-null, since they are enumerated without checks.
            ae.Values.ForEach(av => ValueIDs.Add(av.ObjId));
            this.EventIDs = new List<System.Guid>();
            foreach(var evt in ae.Events)
                this.EventIDs.Add(evt.ObjId);
            this.ClassIDs = new List<System.Guid>();
            foreach (var cls in ae.Classes)
                this.ClassIDs.Add(cls.ObjId);

            this.AeChildrenIDs = new List<System.Guid>();
            foreach (var ac in ae.AeChildren)
                this.AeChildrenIDs.Add(ac.ObjId);
            this.AeParentIDs = new List<System.Guid>();
            foreach (var ac in ae.AeParents)
                this.AeParentIDs.Add(ac.ObjId);
        }

        /// <summary>
        /// The FK till Competitionen som den hör till
        /// </summary>
        public System.Guid? CompetitionID { get; set; }

        /// <summary>
        /// Code. Used by other programs to identify an evaluation. Must be unique.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// How the points/times/evaluation value are calculated for each participant in a multi event competition. Valid values: Best, All, Average, Best2, Best2Avg, Best3, Best3Avg, Best4, Best4Avg, None
        /// </summary>
        public EvaluationCalculation EvaluationCalculation { get; set; }

        /// <summary>
        /// Order of female members. First female member will be place based on points and this order. Unused for single.
        /// </summary>
        public int? FemaleMembers { get; set; }

        /// <summary>
        /// Order of male members. First male member will be place based on points and this order. Unused for single.
        /// </summary>
        public int? MaleMembers { get; set; }

        /// <summary>
        /// Order of all members. First member will be place based on points and this order. Unused for single.
        /// </summary>
        public int? Members { get; set; }

        /// <summary>
        /// Name of alternativeEvaluation.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Placement order in result lists. 
        /// </summary>
        public int? Order { get; set; }

        /// <summary>
        /// Order of relays. Only used in multi. First relay team will be place based on relay team points and this order. Unused for single.    
        /// </summary>
        public int? Relays { get; set; }

        /// <summary>
        /// Type of alternative competition (Longjumps, University, Ranking etc). Valid values: University, Multiclass, Ranking. 
        /// </summary>
        /// <remarks>
        /// This controls how results should be presented in WebResults. 
        /// </remarks>
        public EvaluationType EvaluationType { get; set; }

        /// <summary>
        /// Type of evaluation value key (City, Age, Team, Nationality). Valid values: City, Age, Team, Band, Seedtime, Nationality. 
        /// </summary>
        public EvaluationKeyType EvaluationKey { get; set; }

        /// <summary>
        /// Ordered list of AlternativeEvaluationValues
        /// </summary>
        public List<System.Guid> ValueIDs { get; set; }

        public List<System.Guid> EventIDs { get; set; }

        public List<System.Guid> ClassIDs { get; set; }

        public string CategoryString { get; set; }

        public List<System.Guid> AeParentIDs { get; set; }
        public List<System.Guid> AeChildrenIDs { get; set; }

        public bool? SplitClasses { get; set; }

        /// <summary>
        /// Retreive an entity!
        /// </summary>
        /// <param name="serie"></param>
        /// <returns>The EntityBase subclass instance updated with all changes made in the NetworkXX object</returns>
        public override EntityBase getEntity(Serie serie)
        {
            AlternativeEvaluation a = GetAlternativeEvaluation(serie, this.ObjID);

            SetBaseData(a);

            if (CompetitionID.HasValue)
                a.Competition = GetCompetition(serie, CompetitionID.Value, false);

            // Code, Name, Calculation, Type, Key and CategoryString overwrite the record even when
            // null or default. The int and bool settings below change only when supplied.
            a.Code = Code;
            a.Calculation = this.EvaluationCalculation;
            a.Name = Name;
            a.Type = this.EvaluationType;
            a.Key = EvaluationKey;
            if (FemaleMembers.HasValue)
                a.FemaleMembers = FemaleMembers.Value;
            if (MaleMembers.HasValue)
                a.MaleMembers = MaleMembers.Value;
            if (Members.HasValue)
                a.Members = Members.Value;
            if (Order.HasValue)
                a.Order = Order.Value;
            if (Relays.HasValue)
                a.Relays = Relays.Value;
            if (SplitClasses.HasValue)
                a.SplitClasses = SplitClasses.Value;
            a.CategoryString = CategoryString;

            if (ValueIDs != null)
            {
                // The value list is reconciled delete-only over a reversed copy: values that are
                // not listed are detached, and unknown IDs are not attached.
                foreach (AlternativeEvaluationValue av in a.Values.Reverse())
                {
                    if (!ValueIDs.Contains(av.ObjId))
                        av.DeleteNavigations();
                }
            }
            // The list is created first so the add and remove passes below never operate on null.
            if (a.Events == null)
                a.Events = new ObservableList<Event>();
            if (EventIDs != null)
            {
                foreach (System.Guid evt in EventIDs)
                {
                    // Called with false, and a null result is skipped. An ID that cannot be
                    // resolved is therefore ignored rather than linked.
                    Event eventObject = GetEvent(serie, evt, false);
                    if(eventObject != null)
                    {
                        a.Events.AddIfNotExists(eventObject);
                        // Both sides of the many-to-many link are updated together. AddIfNotExists
                        // keeps a repeated ID from producing duplicates.
                        eventObject.AlternativeEvaluations.AddIfNotExists(a);
                    }
                }
                // Runs after the add pass, over a reversed copy, so that removing items while
                // iterating is safe. After it, Events holds exactly the listed IDs that could be
                // resolved.
                foreach(Event evt in a.Events.Reverse())
                {
                    if(!EventIDs.Contains(evt.ObjId))
                    {
                        a.Events.Remove(evt);
                        evt.AlternativeEvaluations.Remove(a);    
                    }
                }
            }

            if (a.Classes == null)
                a.Classes = new ObservableList<Class>();
            // A null ClassIDs leaves the classes untouched, while an empty list removes all of
            // them. The same rule applies to the parent and child lists below.
            if (ClassIDs != null)
            {
                foreach (System.Guid cls in ClassIDs)
                {
                    Class cl = GetClass(serie, cls, false);
                    if (cl != null)
                    {
                        a.Classes.AddIfNotExists(cl);
                        cl.AlternativeEvaluations.AddIfNotExists(a);
                    }
                }
                foreach (Class cls in a.Classes.Reverse())
                {
                    if (!ClassIDs.Contains(cls.ObjId))
                    {
                        a.Classes.Remove(cls);
                        cls.AlternativeEvaluations.Remove(a);
                    }
                }
            }

            if (a.AeParents == null)
                a.AeParents = new ObservableList<AlternativeEvaluation>();
            // Parent and child links are mirrored. Adding a parent also adds this evaluation to
            // that parent's AeChildren, so both lists stay consistent from either direction.
            if (AeParentIDs != null)
            {
                foreach (System.Guid p in AeParentIDs)
                {
                    AlternativeEvaluation ae = GetAlternativeEvaluation(serie, p, false);
                    if (ae != null)
                    { 
                        a.AeParents.AddIfNotExists(ae);
                        ae.AeChildren.AddIfNotExists(a);
                    }
                }
                foreach (AlternativeEvaluation ae in a.AeParents.Reverse())
                {
                    if (!AeParentIDs.Contains(ae.ObjId))
                    {
                        a.AeParents.Remove(ae);
                        ae.AeChildren.Remove(a);
                    }
                }
            }

            if (a.AeChildren == null)
                a.AeChildren = new ObservableList<AlternativeEvaluation>();
            if (AeChildrenIDs != null)
            {
                foreach (System.Guid c in AeChildrenIDs)
                {
                    AlternativeEvaluation ae = GetAlternativeEvaluation(serie, c, false);
                    if (ae != null)
                    { 
                        a.AeChildren.AddIfNotExists(ae);
                        ae.AeParents.AddIfNotExists(a);
                    }
                }
                foreach (AlternativeEvaluation ae in a.AeChildren.Reverse())
                {
                    if (!AeChildrenIDs.Contains(ae.ObjId))
                    {
                        a.AeChildren.Remove(ae);
                        ae.AeParents.Remove(a);
                    }
                }
            }

            // Called after all collection edits so that the navigation properties reflect the
            // final link set.
            a.UpdateNavigation();

            return a;
        }
    }
}
