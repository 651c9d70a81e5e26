/*
 * Converts a Class to a flat, serialisable form and back. The constructor copies the Class's
 * values and replaces its Competition reference with that competition's Guid. getEntity looks up
 * the matching Class in a Serie, writes the values onto it, re-links the competition by ID and
 * calls UpdateNavigation last. Nullable value properties act as optional fields: when null they
 * leave the existing value untouched, while the string and bool properties are always written.
 */
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonClass : NetworkJsonEntity
    {
        public NetworkJsonClass()
            : base()
        {
        }

        /// <summary>
        /// Competition is optional on the source. When it is missing, CompetitionID stays null and
        /// a later getEntity keeps whatever competition the target already has.
        /// </summary>
        public NetworkJsonClass(Class c) : base(c)
        {
            this.Short = c.Short;
            this.Start = c.Start;
            this.End = c.End;
            this.Name = c.Name;
            this.Official = c.Official;
            this.Order = c.Order;
            this.Gender = c.Gender;
            this.ParaClassification = c.ParaClassification;
            this.ExcludeFromSplitPrint = c.ExcludeFromSplitPrint;
            this.SecondaryName = c.SecondaryName;

            if (c.Competition != null)
            {
                this.CompetitionID = c.Competition.ObjId;
            }
        }

        public System.String SecondaryName { get; set; }
        public System.Nullable<System.Guid> CompetitionID { get; set; }
        public System.String Short { get; set; }
        /// <summary>
        /// Nullable so that a payload which leaves the number unset can be told apart from one that
        /// sends zero.
        /// </summary>
        public System.Nullable<System.Int32> Start { get; set; }
        public System.Nullable<System.Int32> End { get; set; }
        public System.String Name { get; set; }
        public System.Nullable<Gender> Gender { get; set; }
        public System.Nullable<System.Boolean> Official { get; set; }
        public System.Nullable<System.Int32> Order { get; set; }

        public System.String ParaClassification { get; set; }

        public bool ExcludeFromSplitPrint { get; set; }

        /// <summary>
        /// Applies this payload to the Class with the same ObjID in serie. Example: with Start =
        /// null and Name = null, c.Start keeps its current value but c.Name becomes null, because
        /// only the nullable value properties are guarded.
        /// </summary>
        public override EntityBase getEntity(Serie serie)
        {
            var c = GetClass(serie, this.ObjID);

            this.SetBaseData(c);

            if (this.CompetitionID != null)
            {
                c.Competition = GetCompetition(serie, this.CompetitionID.Value);
            }

            c.Short = this.Short;

            if (this.Start != null)
            {
                c.Start = this.Start.Value;
            }

            if (this.End != null)
            {
                c.End = this.End.Value;
            }

            if (this.Gender != null)
            {
                c.Gender = this.Gender.Value;
            }

            if (this.Order != null)
            {
                c.Order = this.Order.Value;
            }
            if (this.Official != null)
            {
                c.Official = this.Official.Value;
            }

            c.Name = this.Name;
            c.ParaClassification = this.ParaClassification;
            c.SecondaryName = this.SecondaryName;
            c.ExcludeFromSplitPrint = this.ExcludeFromSplitPrint;
            // Called after every field and link is set, so it sees the final state of the Class.
            c.UpdateNavigation();

            return c;
        }
    }
}
