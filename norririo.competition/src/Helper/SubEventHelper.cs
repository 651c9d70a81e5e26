/*
 * Links a child event under a parent event as a Subevent, and undoes that link. It keeps the
 * parent's multi or team entries, squads, classes and child order consistent. Both operations
 * collect the entities they changed into a caller-supplied list, which the short overloads create
 * and discard. Each one shows a message box and stops early when entries already placed in heats
 * conflict with squads.
 */
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using WPFLocalizeExtension.Extensions;
using MoreLinq;
using norririo.resources;
using norririo.resources.Helper;


namespace norririo.competition.Helper
{
    public static class SubEventHelper
    {
        /// <summary>
        /// The list of changed entities is discarded, and missing parent classes are always added
        /// to the child.
        /// </summary>
        public static Subevent AddSubevent(Event parent, Event child, int generateRelaysInTeamEvents = 0, int index = -1)
        {
            List<EntityBase> ebl = new List<EntityBase>();
            return AddSubevent(parent, child, ref ebl, generateRelaysInTeamEvents, index, true);
        }

        /// <summary>
        /// ebl receives the entities changed or linked, and a null list is replaced by a new one.
        /// With index -1 the subevent is appended after the existing children.
        /// generateRelaysInTeamEvents is passed on to InitializeTeamEntry for team parents.
        /// </summary>
        public static Subevent AddSubevent(Event parent, Event child, ref List<EntityBase> ebl, int generateRelaysInTeamEvents = 0, int index = -1, bool addEvclIfNeeded = true)
        {
            if (ebl == null)
            {
                ebl = new List<EntityBase>();
            }
            // Points table type None is the only one allowed on a child of a non-team event.
            if (!parent.IsTeamEvent && child.PointsTable != null && child.PointsTable.intType != (int)Dradetra.Athletics.Enums.PointTableType.None)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:addSubevent_failed_alreadyPointtable"));
                return null;
            }
            // When the parent's first round has squads, the add is blocked by any child round
            // entry that is in a heat group but has no squad.
            if (parent.FirstRound.RoundSquads.Any())
            {
                foreach (var r in child.Rounds)
                {
                    if (r.RealCompetingSingleEntries.Any(se => se.HeatGroup != null && se.Squad == null))
                    {
                        MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:squads_add_startlist_with_entries"), r));
                        return null;
                    }
                }
            }

            // Only an appended subevent (index -1) has the order renumbered later, and only for
            // KiLa team parents.
            bool recalculateOrder = false;
            if (index == -1)
            {
                index = parent.Children.Count();
                recalculateOrder = true;
            }


            Subevent sev = new Subevent(child.Serie)
            {
                Parent = parent,
                Order = index,
                Competition = parent.Competition,
                Child = child
            };
            // Shifts the siblings at or after the insert slot up by one. Example: orders 0,1,2
            // with index 1 become 0,2,3, and the new subevent takes 1.
            foreach (var ce in parent.Children.Where(ce => ce.Order >= index))
            {
                ce.Order++;
            }

            sev.Parent.Children.AddIfNotExists(sev);
            sev.Child.Parents.AddIfNotExists(sev);

            // Multi-event parents get squads, missing classes and a child entry for each existing
            // multi entry. Team parents instead link team children and rebuild jokers.
            if (EventTypeHelper.isMultiEvent(sev.Parent.Type))
            {
                sev.SetUpMultiOrTeamDefaults();
                // Round dates are announced only when squads were actually added.
                if (parent.AddAllSquadsToSingleChild(sev).Any())
                {
                    parent.Competition?.NotifyRoundDatesChange();
                }

                //add the parent's classes missing on the child
                if (addEvclIfNeeded)
                {
                    bool add = false;

                    // Each parent class missing on the child gets a new EventsClasses link
                    // registered in the JSON store. Wind settings are recomputed once, after all
                    // such links are added.
                    foreach (Class cl in parent.EventsClasses.Select(evcl => evcl.Class))
                    {
                        if (sev.Child.EventsClasses.All(evcl => evcl.Class != cl))
                        {
                            EventsClasses evcl = new EventsClasses(sev.Child.Serie)
                            {
                                Class = cl,
                                Event = sev.Child,
                                Competition = sev.Competition
                            };
                            evcl.UpdateNavigation();
                            StaticJsonStore.JEventsClasses.Copy(evcl);
                            StaticJsonStore.JEventsClasses.SetOfficial(evcl);
                            add = true;
                        }
                    }

                    if(add)
                        sev.Child.SetWindByEventClasses();
                }


                // do for all exsiting multientries
                parent.MultiEntries.ForEach(me => me.BuildSingleEventChild(sev.Child));
            }
            else if (EventTypeHelper.isTeamEvent(sev.Parent.Type))
            {
                sev.SetUpMultiOrTeamDefaults();
                if (EventTypeHelper.isKilaTeamEvent(sev.Parent.Type))
                {
                    if (parent.AddAllSquadsToSingleChild(sev).Any())
                    {
                        parent.Competition?.NotifyRoundDatesChange();
                    }

                    if (recalculateOrder)
                    {
                        int i = 0;
                        // Renumbers all subevents from 0 upward by the child events' own Order, so
                        // the appended one is placed by its child's Order rather than left last.
                        parent.Children.OrderBy(ce => ce.Child.Order).ForEach(ce => ce.Order = i++);
                    }
                }


                // do for all exsiting teamentries
                parent.MultiEntries.ForEach(me => me.LinkSingleEventTeamChildren(sev.Child));
                // regenerate jokers
                sev?.Parent?.MultiEntries?.ForEach(par => par?.InitializeTeamEntry(generateRelaysInTeamEvents));

            }

            //remove pointtable
            if (child.PointtableId != "0")
            {
                // Whatever the parent type, the child's points table id is reset and the change is
                // logged.
                child.PointtableId = "0";

                GlobalListener.Instance.NotifyGlobalLog("SubEventHelper", "Removed Pointtable from " + child);
            }

            // Gathers the siblings, the child's classes, first-round squads and timeslots, its
            // entries and their parent links.
            ebl.AddRange(sev.Parent.Children);
            ebl.AddRange(sev.Child.EventsClasses);
            ebl.AddRange(sev.Child.FirstRound.RoundSquads);
            ebl.AddRange(sev.Child.FirstRound.Timeslots);
            ebl.AddRange(sev.Child.SingleEntries);
            ebl.AddRange(sev.Child.SingleEntries.SelectMany(se => se.Parents));


            // Short IDs are generated only in a networked app, using this client's number.
            if (Application.Current is INetworkApp networkApp)
            {
                sev.Serie.GenerateAllShortIDs(networkApp.ClientShortNumber);
            }

            return sev;
        }


        /// <summary>
        /// The list of changed entities is discarded.
        /// </summary>
        public static void RemoveSubEvent(Subevent sev)
        {
            List<EntityBase> ebl = new List<EntityBase>();
            RemoveSubEvent(sev, ref ebl);
        }

        public static void RemoveSubEvent(Subevent sev, ref List<EntityBase> ebl)
        {
            if (ebl == null)
            {
                ebl = new List<EntityBase>();
            }

            bool deleteChildEntries = false;

            // The squad check and the delete prompt apply only to multi events without KiLa
            // evaluation. Other parents detach without deleting child entries.
            if (EventAndEvaluationTypeHelper.IsMultiEventWithoutKiLa(sev.Parent.Type, sev.Parent.EvaluationType))
            {
                if (sev.Child.FirstRound.RoundSquads.Any())
                {
                    foreach (var r in sev.Child.Rounds)
                    {
                        // Removal is blocked when a child entry in a heat group sits on one of the
                        // parent's squads.
                        if (r.RealCompetingSingleEntries.Any(se => se.HeatGroup != null && sev.Parent.FirstRound.RoundSquads.Any(pers => pers.SquadStart == se.Squad)))
                        {
                            MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:squads_add_startlist_with_entries"), r));
                            return;
                        }
                    }
                }

                // Counts the multi-entry parts whose single entry belongs to the child event, so
                // the user can be asked whether to delete them too.
                int entriesCount = sev.Parent.MultiEntries.Sum(me => me.Children.Count(mp => mp.SingleEntry.Round.Event == sev.Child));
                if (entriesCount > 0)
                {
                    if (MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:removeSubEvent_deleteAlsoEntries_text"), entriesCount, sev.Parent.NameWithClass, sev.Child.Name), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:removeSubEvent_deleteAlsoEntries_caption"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        deleteChildEntries = true;
                    }
                }
            }

            int preventedDeletion = 0;
            foreach (var me in sev.Parent.MultiEntries)
            {
                // Each call returns how many entries it did not delete, and the total is reported
                // once.
                preventedDeletion += me.DetachSingleEventChildren(sev.Child, deleteChildEntries);
            }

            if (preventedDeletion > 0)
            {
                MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:removeSubEvent_deleteAlsoEntries_nonDelete"), preventedDeletion, sev.Child.Name), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:removeSubEvent_deleteAlsoEntries_caption"));
            }

            if (sev.Parent.RemoveSquadsFromSingleChild(sev))
            {
                sev.Parent.Competition?.NotifyRoundDatesChange();
            }

            //if the child is not used in another subevent anymore
            if (!sev.Child.Parents.Any(childsev => childsev.Parent != sev.Parent))
            {
                //set the child as MedalEvent (if not set already)
                sev.Child.IsMedalEvent = true;
            }

            // The child and its rounds are added as changed entities.
            ebl.Add(sev.Child);
            ebl.AddRange(sev.Child.Rounds);

            // Taken before DeleteNavigations and used for every later step.
            Event par = sev.Parent;

            sev.DeleteNavigations();

            int i = 0;
            // Closes the gap left in the order. Example: orders 0,2,3 become 0,1,2.
            par.Children.OrderBy(ce => ce.Order).ForEach(ce => ce.Order = i++);

            ebl.AddRange(par.Children);

            if (par.IsTeamEvent)
            {
                // Team parents rebuild joker events for every multi entry.
                par.MultiEntries?.ForEach(me => me?.RebuildJokerEvents());
            }

            if (par.MultiEntries != null)
            {
                ebl.AddRange(par.MultiEntries);
            }
        }
    }
}
