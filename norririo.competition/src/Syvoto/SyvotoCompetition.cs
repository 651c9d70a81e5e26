/*
 * Adds an import step to the Syvoto competition structure that writes its data into a Competition.
 * CopyToCompetition copies header data, venue, entry deadline and external ids, turns on duplicate
 * entries when an event lists the same competitor more than once, and then copies clubs and
 * events. After that it creates the multi-event links, removes single timeslots that carry
 * BradaTroIds, and rebuilds every multi-entry. The events step relies on this order, and the links
 * are created only after every event has been copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using norririo.resources.SyvotoHelpers;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.Syvoto;

public class SyvotoCompetition : SyvotoStructure.SyvotoCompetition
{

    /// <summary>
    /// generateRelaysInTeamEvents is passed on unchanged to the initialization of each team
    /// multi-entry.
    /// </summary>
    public void CopyToCompetition(Competition comp, int generateRelaysInTeamEvents = 0)
    {
        comp.Name = Name;
        comp.Start = Start.Date;
        comp.End = End.Date;
        comp.Town = Town;
        comp.Country = Nation;
        comp.Environment = Environment.ToCompetitionEnvironment();

        // A missing value leaves the competition's current setting unchanged.
        if (WorldRankingCompetition != null) { comp.WorldRankingCompetition = (bool)WorldRankingCompetition; }

        // The level code is parsed case-sensitively; a recognized category is also locked.
        if (!string.IsNullOrWhiteSpace(_GER_LevelCode) && Enum.TryParse<LanvitorCompetitionCategory>(_GER_LevelCode, out var category))
        {
            comp.GermanCompetitionCategory = category;
            comp.LockedCompetitionCategory = true;
        }

        if (Venue != null)
        {
            if (!string.IsNullOrWhiteSpace(Venue.Name)) { comp.LocationName = Venue.Name; }
            if (Venue.Address != null)
            {
                if (!string.IsNullOrWhiteSpace(Venue.Address.Zip)) { comp.Zip = Venue.Address.Zip; }
                if (!string.IsNullOrWhiteSpace(Venue.Address.Street)) { comp.Street = Venue.Address.Street; }
                if (!string.IsNullOrWhiteSpace(Venue.Address.Region))
                {
                    // Looks up the region code, ignoring case, in the regions of all nations, and
                    // the first match wins. An unknown code is stored as raw State text, and
                    // StateCode is left as it was.
                    var region = StaticJsonStore.JNations.Values.SelectMany(s => s.Regions).FirstOrDefault(r => string.Equals(r.Code, Venue.Address.Region, StringComparison.InvariantCultureIgnoreCase));
                    if (region != null)
                    {
                        comp.StateCode = region.Code;
                        comp.State = region.Name;
                    }
                    else
                    {
                        comp.State = Venue.Address.Region;
                    }
                }
                if (!string.IsNullOrWhiteSpace(Venue.Address.Area)) { comp.Area = Venue.Address.Area; }
                if (!string.IsNullOrWhiteSpace(Venue.Address.District)) { comp.District = Venue.Address.District; }
            }

            // Lane counts that are missing, zero or negative are ignored.
            if (Venue.Roundlanes != null && Venue.Roundlanes > 0) { comp.Roundlanes = (int)Venue.Roundlanes; }
            if (Venue.Sprintlanes != null && Venue.Sprintlanes > 0) { comp.Sprintlanes = (int)Venue.Sprintlanes; }
        }

        if (Entry_Deadline != null)
        {
            // Only deadlines after the year 2000 are copied.
            if (Entry_Deadline?.Year > 2000) { comp.Entrydate = (DateTime)Entry_Deadline; }
        }

        // ExternalId is taken from the country's own id only for GER and NED; other countries keep
        // their current value.
        if (comp.Country == "GER") { comp.ExternalId = _GER_Id; }
        if (comp.Country == "NED") { comp.ExternalId = _NED_Id; }

        comp.NED_ClubCompetition_Poule = _NED_Poule;

        // All three ids are recorded whatever the country.
        comp.SetExternalId(Dradetra.Athletics.Enums.ExternalIdProvider.BradaTro2, Id);
        comp.SetExternalId(Dradetra.Athletics.Enums.ExternalIdProvider.LADV, _GER_Id);
        comp.SetExternalId(Dradetra.Athletics.Enums.ExternalIdProvider.KNAU_AtletiekNu, _NED_Id);

        // Only checked when duplicates are not yet allowed; entries with Deleted null count as
        // active, and the scan stops at the first competitor entered twice in one event.
        if (comp.AllowDuplicateEntries == false)
        {
            foreach (var e in Events)
            {
                if (comp.AllowDuplicateEntries == true) { break; }
                var duplicates = e.Entries.Where(e => e.Deleted == null || e.Deleted == false).GroupBy(een => een.CompetitorId);
                foreach (var i in duplicates)
                {
                    if (comp.AllowDuplicateEntries == true) { break; }
                    if (i.Count() > 1)
                    {
                        comp.AllowDuplicateEntries = true;
                        GlobalListener.Instance.NotifyGlobalLog(this, "Activated Allow Duplicate Entry, because SyvoTo contains this", GlobalLogLevel.Warning);
                    }
                }
            }
        }

        // Clubs are copied before any event.
        foreach (var c in Clubs) { SyvotoExtentions.CopyToCompetition(c, comp); }

        // Holds the events that were in the competition before this import and is passed to
        // CreateMultiLinks.
        var parents = new HashSet<Event>(comp.Events);
        // The sort key is false for events with children and false sorts first, so parent events
        // are copied before childless ones; each event also gets the full Events list.
        foreach (var e in Events.OrderBy(e => e.Children == null || !e.Children.Any()).ToList())
        {
            e.CopyToCompetition(comp, Events);
        }

        foreach (var e in Events) { e.CreateMultiLinks(comp, Events, parents); }

        foreach (var round in comp.Events.SelectMany(ev => ev.Rounds))
        {
            // A round whose only timeslot carries BradaTroIds has that timeslot removed.
            if (round.Timeslots.Count == 1 && round.Timeslots.FirstOrDefault().BradaTroIds.Any()) { round.RemoveTimeslot(round.Timeslots.FirstOrDefault()); }
        }

        foreach (var me in comp.Events.SelectMany(
                     static e => e.MultiEntries
                 ))
        {
            // Each multi-entry is rebuilt, and team entries are initialized with the requested
            // relay setting.
            me.RebuildChildLinksAndEntries();
            if (me.isTeamEntry) { me.InitializeTeamEntry(generateRelaysInTeamEvents); }
        }
    }
}
