/*
 * An entity that groups events and alternative evaluations under a serie. It keeps the serie's
 * EvaluationGroups list in step with its own Serie reference: the constructor and UpdateNavigation
 * add it, and DeleteNavigations takes it out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using norririo.resources;

namespace norririo.competition
{
    [System.Serializable, Table("EvaluationGroups")]
    public class EvaluationGroup : EntityBase
    {
        public virtual Serie Serie { get; set; }

        public int Id { get; set; }

        private string _code;
        public string Code { get { return _code; } set { SetProperty(ref _code, value, "Code"); } }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, "Name"); }
        }
        public virtual ObservableList<Event> Events { get; set; }
        public virtual ObservableList<AlternativeEvaluation> Evaluations { get; set; }

        public override bool DeleteNavigations()
        {
            // Removes this group from the serie's list before the reference is cleared, and skips
            // the removal when there is no serie; it always returns true.
            Serie?.EvaluationGroups.Remove(this);
            Serie = null;
            return true;
        }
        public override void UpdateNavigation()
        {
            // AddIfNotExists keeps repeated calls from adding this group to the list twice.
            Serie?.EvaluationGroups.AddIfNotExists(this);
        }

        /// <summary>
        /// Passes a null serie, so the group is not added to any list.
        /// </summary>
        public EvaluationGroup() : this(null)
        {

        }

        public EvaluationGroup(Serie serie)
        {
            Serie = serie;
            if (Serie != null) { Serie.EvaluationGroups.AddIfNotExists(this); }

            // Name and Code start as empty strings, not null.
            Name = ""; Code = "";
            this.Events = new ObservableList<Event>();
            this.Evaluations = new ObservableList<AlternativeEvaluation>();
        }
    }
}
