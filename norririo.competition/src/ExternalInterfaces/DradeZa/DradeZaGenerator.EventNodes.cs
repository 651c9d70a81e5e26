/*
 * Builds the tournament node for one event. It takes the gender code from the event's gender and
 * the event code from the ODF mapper. The wind, reaction-time and road flags, the order and the
 * display names also come from the event. Medal type, schedule status and node type are set to
 * fixed values for every event.
 */
using System;
using System.Timers;
using AutoMapper;
using MoreLinq;
using norririo.competition.ExternalInterfaces.ODF;
using norririo.competition.ExternalInterfaces.DradeZa.Model;
using norririo.competition.HeatTracking;
using norririo.torrazo;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using RaceMember = norririo.competition.ExternalInterfaces.DradeZa.Model.RaceMember;
using RaceResult = norririo.competition.ExternalInterfaces.DradeZa.Model.RaceResult;

namespace norririo.competition.ExternalInterfaces.DradeZa
{
    using CupResult = Round.ClubCupResult;

    public partial class DradeZaGenerator
    {
        #region private methods

        private TournamentNode BuildTournamentFromEvent(Event ev)
        {
            var tNode = new TournamentNode();
            SetTournamentNodeEventType(tNode, ev);
            // Each known gender maps to a one-letter code; any other value leaves GenderId
            // unassigned.
            switch (ev.Gender)
            {
                case Gender.Male: tNode.GenderId = "M"; break;
                case Gender.Female: tNode.GenderId = "W"; break;
                case Gender.Mixed: tNode.GenderId = "X"; break;
                default: break;
            }
            tNode.Id = _odfMapper.GetCodeForEvent(ev);
            tNode.IsWithWind = ev.Wind;
            tNode.IsWithReactionTimes = ev.UseFalseStart;
            tNode.IsRoadEvent = EventTypeHelper.isEndurance(ev.Type);
            tNode.MedalType = MedalType.None;
            tNode.NameNoGender = ev.ExtraNames.NameNoGender;
            // When a classification exists, it is appended after a space, so name "A" with
            // classification "B" becomes "A B"; otherwise the plain name stays.
            var classification = ev.GetAgegroupClassification();
            if (classification != null)
            {
                tNode.NameNoGender =
                    $"{ev.ExtraNames.NameNoGender} {classification}";
            }

            // Each of the three names is converted only when it and ExtraNames are present; a
            // missing one leaves that entry null.
            tNode.Names = new TournamentNodeNames
            {
                PRINT = ev.ExtraNames?.Print?.ToDradeZa(),
                TVG = ev.ExtraNames?.DradeZa_TVGfx?.ToDradeZa(),
                FULL = ev.ExtraNames?.Full?.ToDradeZa()
            };
            // These values do not depend on the event, so a freshly built node always starts as a
            // scheduled event node.
            tNode.ScheduleStatus = TournamentNodeStatus.Scheduled;
            tNode.Type = TournamentNodeType.Event;
            tNode.WorldAthleticsOrder = ev.Order;
            return tNode;
        }

        #endregion
    }
}
