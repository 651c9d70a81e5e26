/*
 * Converts a Category to and from a network JSON form that carries its references as ObjId Guids.
 * The constructor flattens the competition and the classes to IDs. getEntity resolves them back
 * against a Serie through NetworkJsonCompetition lookups, applies the base data, and then syncs
 * the class list in both directions before calling UpdateNavigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using norririo.localization;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;


namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonCategory : NetworkJsonEntity
    {
        public NetworkJsonCategory()
        {
        }

        public NetworkJsonCategory(Category c)
            : base(c)
        {
            if (c.Competition != null)
            {
                this.CompetitionID = c.Competition.ObjId;
            }

            this.Name = c.Name;

            // The list is always created, even when the category has no classes. An empty list
            // therefore reaches getEntity and removes all classes there, whereas a null list
            // leaves them untouched.
            this.ClassIDs = new List<Guid>();
            foreach (var t in c.Classes)
            {
                ClassIDs.Add(t.ObjId);
            }

        }

        public Guid? CompetitionID { get; set; }
        public List<Guid> ClassIDs { get; set; }
        public string Name { get; set; }



        public override EntityBase getEntity(Serie serie)
        {
            Category e = NetworkJsonCompetition.GetCategory(serie, this.ObjID);

            SetBaseData(e);

            if (CompetitionID != null)
            {
                e.Competition = NetworkJsonCompetition.GetCompetition(serie, this.CompetitionID.Value);
            }
            if (Name != null)
            {
                e.Name = this.Name;
            }

            if (e.Classes == null)
            {
                e.Classes = new ObservableList<Class>();
            }

            // Classes named in ClassIDs that resolve are added first, then classes that are not
            // named are dropped, and each Class's Categories list is updated too. For example,
            // ClassIDs {A,B} with current classes {B,C} gives {B,C,A} after the first loop and
            // {B,A} after the second.
            if (ClassIDs != null)
            {
                foreach(Guid t in ClassIDs)
                {
                    Class k = NetworkJsonCompetition.GetClass(serie, t, false);
                    if (k != null)
                    {
                        e.Classes.AddIfNotExists(k);
                        k.Categories.AddIfNotExists(e);
                    }

                }
                foreach (var t in e.Classes.Reverse())   // Reverse is needed, because the collection gets changed during the foreach-statement
                {
                    if (ClassIDs.Contains((Guid)t.ObjId) == false)
                    {
                        e.Classes.Remove(t);
                        t.Categories.Remove(e);
                    }
                }

            }


            e.UpdateNavigation();

            return e;

        }
    }
}
