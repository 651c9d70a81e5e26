/*
 * Builds the schedule nodes for medal ceremonies, one kind for a single event and one for an
 * alternative evaluation, and builds the registration record that carries an entry's best marks.
 * Both ceremony builders fill a node the same way: a one-letter gender code, a ceremony id and
 * related event and phase codes from _odfMapper, fixed display names, a venue chosen by the relay
 * flag, and a start time formatted with API_DATE_FORMAT. The alternative-evaluation builder reads
 * gender, venue, time zone and the unnamed-gender label from the first event in ae.Events. It sets
 * a start time only for medal evaluations.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using AutoMapper;
using MoreLinq;
using Newtonsoft.Json;
using norririo.competition.Converter;
using norririo.competition.ExternalInterfaces.ODF;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using norririo.competition.ExternalInterfaces.DradeZa.Model;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.ExternalInterfaces.DradeZa
{
    public partial class DradeZaGenerator
    {
        /// <summary>
        /// Produces a ceremony node for one event; the ceremony is always marked Scheduled, typed
        /// as a Unit and given MedalType.None.
        /// </summary>
        private TournamentNode BuildMedalCeremonyFromEvent(Event ev)
        {
            var ceremony = new TournamentNode();
            
            SetTournamentNodeEventType(ceremony, ev);

            // A gender other than Male, Female or Mixed matches no case, so GenderId is left
            // unassigned.
            switch (ev.Gender)
            {
                case Gender.Male:
                    ceremony.GenderId = "M";
                    break;
                case Gender.Female:
                    ceremony.GenderId = "W";
                    break;
                case Gender.Mixed:
                    ceremony.GenderId = "X";
                    break;
            }
            
            ceremony.Id = _odfMapper.GetVictoryCeremonyCodeForEvent(ev);

            ceremony.MedalType = MedalType.None;

           
            ceremony.NameNoGender = ev.ExtraNames.NameNoGender;

            // When a classification exists it is appended after a space; for example "100m" and
            // "U18" give "100m U18".
            var agsc = ev.GetAgegroupClassification();

            if (agsc != null)
            {
                ceremony.NameNoGender = ev.ExtraNames.NameNoGender + " " + agsc;
            }
            
            ceremony.Names = new TournamentNodeNames();

            // The full name gets " - Medal Ceremony" while the short name gets " Medal Ceremony"
            // without the dash, so "100m" yields "100m - Medal Ceremony" and "100m Medal
            // Ceremony".
            ceremony.Names.FULL = new BaseFormattedName
            {
                Name = ev.ExtraNames.Full.Name + " - Medal Ceremony",
                ShortName = ev.ExtraNames.Full.ShortName + " Medal Ceremony"
            };

            ceremony.Names.TVG = new BaseFormattedName
            {
                ShortName = "VC",
                Name = "Medal Ceremony"
            };

            ceremony.Names.PRINT = new BaseFormattedName
            {
                ShortName = "Medal Ceremony",
                Name = "Medal Ceremony"
            };

            ceremony.ScheduleStatus = TournamentNodeStatus.Scheduled;
            ceremony.Type = TournamentNodeType.Unit;

            // Relay ceremonies use the code "CCC" for both location and venue, and all others use
            // "STA".
            if (ev.IsRelayEvent)
            {
                ceremony.LocationCode = "CCC";
                ceremony.VenueCode = "CCC";
            }
            else
            {
                ceremony.LocationCode = "STA";
                ceremony.VenueCode = "STA";
            }

            ceremony.VarTimeZone = ev.Competition.Timezone;
            
            // Adds the ceremony time to the ceremony date and formats the result with the
            // invariant culture, so the output does not depend on the machine's culture settings;
            // the scheduled time then copies the same string.
            ceremony.ActualStartTime = ev.CeremonyDate.Add(ev.CeremonyTime).ToString(API_DATE_FORMAT,CultureInfo.InvariantCulture);
            ceremony.ScheduledStartTime = ceremony.ActualStartTime;
           
            ceremony.RelatedId = new TournamentNodeRelatedId();
            // The event relation uses the plain event code, while the phase uses the victory code.
            ceremony.RelatedId.Event = _odfMapper.GetCodeForEvent(ev);
            ceremony.RelatedId.Phase = _odfMapper.GetVictCodeForEvent(ev);

            return ceremony;
        }
        
        private TournamentNode BuildMedalCeremonyFromAlternativeEvaluation(AlternativeEvaluation ae)
        {
            var ceremony = new TournamentNode();

            // ae.Events must hold at least one event, because FirstOrDefault yields null on an
            // empty collection and the Gender read below then throws.
            var ev = ae.Events.FirstOrDefault();
            
            SetTournamentNodeEventType(ceremony, ae.Events.FirstOrDefault());

            switch (ae.Events.FirstOrDefault().Gender)
            {
                case Gender.Male:
                    ceremony.GenderId = "M";
                    break;
                case Gender.Female:
                    ceremony.GenderId = "W";
                    break;
                case Gender.Mixed:
                    ceremony.GenderId = "X";
                    break;
            }
            
            ceremony.Id = _odfMapper.GetVictoryCeremonyCodeForAlternativeEvaluation(ae);

            ceremony.MedalType = MedalType.None;

           
            ceremony.NameNoGender = ev.ExtraNames.NameNoGender;

            var agsc = ev.GetAgegroupClassification();

            if (agsc != null)
            {
                ceremony.NameNoGender = ev.ExtraNames.NameNoGender + " " + agsc;
            }
            
            ceremony.Names = new TournamentNodeNames();

            // Display names come from the evaluation's own ExtraNames, while NameNoGender above
            // comes from the first event.
            ceremony.Names.FULL = new BaseFormattedName
            {
                Name = ae.ExtraNames.Full.Name + " - Medal Ceremony",
                ShortName = ae.ExtraNames.Full.ShortName + " Medal Ceremony"
            };

            ceremony.Names.TVG = new BaseFormattedName
            {
                ShortName = "VC",
                Name = "Medal Ceremony"
            };

            ceremony.Names.PRINT = new BaseFormattedName
            {
                ShortName = "Medal Ceremony",
                Name = "Medal Ceremony"
            };

            ceremony.ScheduleStatus = TournamentNodeStatus.Scheduled;
            ceremony.Type = TournamentNodeType.Unit;

            if (ev.IsRelayEvent)
            {
                ceremony.LocationCode = "CCC";
                ceremony.VenueCode = "CCC";
            }
            else
            {
                ceremony.LocationCode = "STA";
                ceremony.VenueCode = "STA";
            }

            ceremony.VarTimeZone = ev.Competition.Timezone;
            // For an evaluation that is not a medal event, ActualStartTime is not assigned here,
            // and ScheduledStartTime copies whatever value it already holds.
            if (ae.IsMedalEvent)
            {
                ceremony.ActualStartTime = ae.CeremonyDate.Add(ae.CeremonyTime).ToString(API_DATE_FORMAT,CultureInfo.InvariantCulture);
            }
            ceremony.ScheduledStartTime = ceremony.ActualStartTime;
           
            ceremony.RelatedId = new TournamentNodeRelatedId();
            // The event relation uses the team-ranking code of the first event rather than its
            // plain event code.
            ceremony.RelatedId.Event = _odfMapper.GetCodeForTeamRanking(ev);
            ceremony.RelatedId.Phase = _odfMapper.GetVictCodeForAlternativeEvaluation(ae);

            return ceremony;
        }

        /// <summary>
        /// Builds a registration for the entry's event, passing the entry to _bestValueConverter as
        /// the conversion parameter when it turns each best mark into text.
        /// </summary>
        private EventRegistration EventRegistrationFromEntry(Entry entry)
        {
            var registration = new EventRegistration();

            registration.EventId = _odfMapper.GetCodeForEvent(entry.Round.Event);

            var sbnew = (string) _bestValueConverter.Convert(entry.Seasonbest, typeof(string), entry, null);
            var pbnew = (string) _bestValueConverter.Convert(entry.Personalbest, typeof(string), entry, null);

            // Null or blank converted marks leave the field unset, and commas become dots, so
            // "10,52" is stored as "10.52".
            if (!string.IsNullOrWhiteSpace(pbnew))
            {
                registration.PersonalBest = pbnew.Replace(",", ".");
            }

            if (!string.IsNullOrWhiteSpace(sbnew))
            {
                registration.SeasonBest = sbnew.Replace(",", ".");
            }

            registration.WorldRank = entry.WorldRank;


            return registration;
        }
    }
}
