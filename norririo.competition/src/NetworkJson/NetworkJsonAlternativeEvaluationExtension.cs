/*
 * Converts alternative evaluations between their network JSON DTO and the serie's entity model.
 * GetEntity looks up the entity by the DTO's id, copies base data and scalar fields, then
 * reconciles the event, class, parent and child links so both ends of each link agree, and
 * finishes with UpdateNavigation. ToNetworkJsonAlternativeEvaluation goes the other way and
 * flattens every relation into a list of object ids, which is the shape GetEntity reads back.
 */
namespace norririo.competition.NetworkJson
{
    using System.Linq;
    using MoreLinq;
    using norririo.resources;

    public static class NetworkJsonAlternativeEvaluationExtension
    {
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonAlternativeEvaluation dto,
            Serie serie)
        {
            // The entity is fetched with the second argument true, while the parent and child
            // lookups further down pass none; base data is copied onto it before the specific
            // fields.
            var ae = serie.GetAlternativeEvaluation(dto.ObjID, true);
            dto.SetBaseData(ae);

            // A null CompetitionID leaves the current competition in place rather than clearing
            // it.
            if(dto.CompetitionID != null)
                ae.Competition = serie.GetCompetition((System.Guid)dto.CompetitionID);

            // Code, calculation, name, type, key and OnlyOneTeam are overwritten unconditionally,
            // so a null or default in the DTO replaces the stored value.
            ae.Code = dto.Code;
            ae.Calculation = dto.EvaluationCalculation;
            ae.Name = dto.Name;
            ae.Type = dto.EvaluationType;
            ae.Key = dto.EvaluationKey;
            ae.OnlyOneTeam = dto.OnlyOneTeam;
            // The nullable counts and flags below are copied only when present; a null keeps the
            // entity's existing value, e.g. MaleMembers null leaves a stored 3 as 3.
            if(dto.FemaleMembers != null)
                ae.FemaleMembers = (int)dto.FemaleMembers;
            if(dto.MaleMembers != null)
                ae.MaleMembers = (int)dto.MaleMembers;
            if(dto.Members != null)
                ae.Members = (int)dto.Members;
            if(dto.Order != null)
                ae.Order = (int)dto.Order;
            if(dto.Relays != null)
                ae.Relays = (int)dto.Relays;
            if(dto.SplitClasses != null)
                ae.SplitClasses = (bool)dto.SplitClasses;
            ae.CategoryString = dto.CategoryString;
            ae.CeremonyDate = dto.CeremonyDate;
            ae.CeremonyTime = dto.CeremonyTime;
            ae.IsMedalEvent = dto.IsMedalEvent;

            // Value links are reconciled by id through SyncChildCollection instead of the add and
            // remove loops used for the other relations.
            ae.Values.SyncChildCollection(dto.ValueIDs);

            // The collection is created if missing so the loops below and the DTO conversion can
            // enumerate it.
            if(ae.Events == null)
                ae.Events = new ObservableList<Event>();

            // A null id list means the DTO carries no event information and existing links are
            // kept, while an empty list removes them all. Ids that resolve to no event are
            // skipped, and both sides are linked so the event also lists this evaluation.
            if(dto.EventIDs != null)
            {
                foreach(var id in dto.EventIDs)
                {
                    var ev = serie.GetEvent(id);
                    if(ev != null)
                    {
                        ae.Events.AddIfNotExists(ev);
                        ev.AlternativeEvaluations.AddIfNotExists(ae);
                    }
                }

                // Removes events not named in the DTO, unlinking both sides; looping over the
                // reversed sequence rather than the list itself lets items be removed mid-loop.
                // Example: linked {A, B} with EventIDs {B, C} ends as {B, C}.
                foreach(var item in ae.Events.Reverse())
                {
                    if(!dto.EventIDs.Contains(item.ObjId))
                    {
                        ae.Events.Remove(item);
                        item.AlternativeEvaluations.Remove(ae);
                    }
                }
            }

            if(ae.Classes == null)
                ae.Classes = new ObservableList<Class>();

            // Classes follow the same reconcile-by-id rule as events, updating each class's
            // AlternativeEvaluations as well.
            if(dto.ClassIDs != null)
            {
                foreach(var id in dto.ClassIDs)
                {
                    var cl = serie.GetClass(id);
                    if(cl != null)
                    {
                        ae.Classes.AddIfNotExists(cl);
                        cl.AlternativeEvaluations.AddIfNotExists(ae);
                    }
                }

                foreach(var item in ae.Classes.Reverse())
                {
                    if(!dto.ClassIDs.Contains(item.ObjId))
                    {
                        ae.Classes.Remove(item);
                        item.AlternativeEvaluations.Remove(ae);
                    }
                }
            }

            if(ae.AeParents == null)
                ae.AeParents = new ObservableList<AlternativeEvaluation>();

            // Parent links are mirrored in the parent's AeChildren, so this evaluation becomes a
            // child of every parent listed here.
            if(dto.AeParentIDs != null)
            {
                foreach(var id in dto.AeParentIDs)
                {
                    var p = serie.GetAlternativeEvaluation(id);
                    if(p != null)
                    {
                        ae.AeParents.AddIfNotExists(p);
                        p.AeChildren.AddIfNotExists(ae);
                    }
                }

                foreach(var item in ae.AeParents.Reverse())
                {
                    if(!dto.AeParentIDs.Contains(item.ObjId))
                    {
                        ae.AeParents.Remove(item);
                        item.AeChildren.Remove(ae);
                    }
                }
            }

            if(ae.AeChildren == null)
                ae.AeChildren = new ObservableList<AlternativeEvaluation>();

            // Child ids are reconciled after parents; a listed child gets this evaluation in its
            // AeParents, and one dropped from the DTO loses it.
            if(dto.AeChildrenIDs != null)
            {
                foreach(var id in dto.AeChildrenIDs)
                {
                    var ch = serie.GetAlternativeEvaluation(id);
                    if(ch != null)
                    {
                        ae.AeChildren.AddIfNotExists(ch);
                        ch.AeParents.AddIfNotExists(ae);
                    }
                }

                foreach(var item in ae.AeChildren.Reverse())
                {
                    if(!dto.AeChildrenIDs.Contains(item.ObjId))
                    {
                        ae.AeChildren.Remove(item);
                        item.AeParents.Remove(ae);
                    }
                }
            }

            // Navigation is refreshed only after all links are in place.
            ae.UpdateNavigation();
            return ae;
        }

        public static NetworkJsonCompetition.NetworkJsonAlternativeEvaluation ToNetworkJsonAlternativeEvaluation(
            this AlternativeEvaluation ae)
        {
            // A null entity maps to a null DTO.
            if(ae == null)
                return null;

            var dto = new NetworkJsonCompetition.NetworkJsonAlternativeEvaluation
            {
                ObjID = ae.ObjId,
                BradatroId = ae.BradaTroId,
                GenericJsonStoreContent = ae.GenericJsonStoreContent,
            };

            // CompetitionID stays unset when no competition is linked, which GetEntity reads as
            // keeping the current one.
            if(ae.Competition != null)
                dto.CompetitionID = ae.Competition.ObjId;
            dto.Code = ae.Code;
            dto.EvaluationCalculation = ae.Calculation;
            dto.FemaleMembers = ae.FemaleMembers;
            dto.MaleMembers = ae.MaleMembers;
            dto.Members = ae.Members;
            dto.Name = ae.Name;
            dto.Order = ae.Order;
            dto.Relays = ae.Relays;
            dto.EvaluationType = ae.Type;
            dto.EvaluationKey = ae.Key;
            // Every relation is written as a fresh id list, empty rather than null when nothing is
            // linked, so applying the DTO through GetEntity clears links the entity no longer has.
            dto.ValueIDs = new System.Collections.Generic.List<System.Guid>();
            dto.SplitClasses = ae.SplitClasses;
            dto.CategoryString = ae.CategoryString;
            dto.OnlyOneTeam = ae.OnlyOneTeam;
            ae.Values.ForEach(av => { dto.ValueIDs.Add(av.ObjId); });
            dto.EventIDs = new System.Collections.Generic.List<System.Guid>();
            foreach(var ev in ae.Events)
            {
                dto.EventIDs.Add(ev.ObjId);
            }

            dto.ClassIDs = new System.Collections.Generic.List<System.Guid>();
            foreach(var cl in ae.Classes)
            {
                dto.ClassIDs.Add(cl.ObjId);
            }

            dto.AeChildrenIDs = new System.Collections.Generic.List<System.Guid>();
            foreach(var ch in ae.AeChildren)
            {
                dto.AeChildrenIDs.Add(ch.ObjId);
            }

            dto.AeParentIDs = new System.Collections.Generic.List<System.Guid>();
            foreach(var p in ae.AeParents)
            {
                dto.AeParentIDs.Add(p.ObjId);
            }

            dto.IsMedalEvent = ae.IsMedalEvent;
            dto.CeremonyDate = ae.CeremonyDate;
            dto.CeremonyTime = ae.CeremonyTime;
            return dto;
        }
    }
}
