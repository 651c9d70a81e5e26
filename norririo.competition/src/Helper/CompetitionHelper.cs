/*
 * Moves every dated part of a competition by the same number of days so the schedule follows the
 * competition start, then clamps the results into the Start–End range. The day shift is measured
 * from previousStart, or else from the earliest dated round or squad override. It is applied to
 * rounds, squad date overrides, event and alternative-evaluation ceremonies, and sessions. Every
 * entity whose value changes is collected once and returned. A failure is logged rather than
 * thrown, and the round-date change notification is raised in both cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using norririo.resources;
using norririo.resources.Annotations;
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;

namespace norririo.competition.Helper
{
    public static class CompetitionHelper
    {
        /// <summary>
        /// A date counts as set only if its day is more than 365 days after
        /// DateTimeHelper.MinDateTime and before DateTimeHelper.MaxDateTime, so values at or near
        /// these sentinels are treated as unset.
        /// </summary>
        public static bool IsDated(this DateTime d) => d.Date > DateTimeHelper.MinDateTime.Date.AddDays(365) && d.Date < DateTimeHelper.MaxDateTime.Date;

        public static List<EntityBase> ApplyDatesToRounds([NotNull] this Competition competition, DateTime previousStart, bool showMessage = true)
        {
            var changed = new List<EntityBase>();
            try
            {
                var rounds = competition.Events.SelectMany(ev => ev.Rounds).ToList();

                // Without a usable previousStart, the reference is the earliest dated round date
                // or squad override; if none exists, competition.Start is used, which makes the
                // shift zero.
                DateTime previous = IsDated(previousStart) ? previousStart : rounds.Select(r => r.Date)
                    .Concat(rounds.Where(r => r.RoundSquads != null).SelectMany(r => r.RoundSquads).Where(rs => rs.DateOverride is not null).Select(rs => rs.DateOverride.Value))
                    .Where(IsDated).DefaultIfEmpty(competition.Start).Min();

                // Only the date parts are subtracted, so the shift is a whole number of days. For
                // example, an earliest round on day 3 with the start moved to day 10 gives a shift
                // of 7.
                double deltaDays = (IsDated(previous) && IsDated(competition.Start)) ? (competition.Start.Date - previous.Date).TotalDays : 0;

                foreach (Round round in rounds)
                {
                    // An undated round takes the competition start day and keeps its own time of
                    // day; dated rounds are only shifted here and are clamped by the final loop.
                    DateTime date = IsDated(round.Date) ? round.Date.AddDays(deltaDays) : (competition.Start.Date + round.Date.TimeOfDay);
                    if (date != round.Date)
                    {
                        round.Date = date;
                        AddChanged(round);
                    }
                }

                foreach (RoundSquad roundSquad in rounds.Where(r => r.RoundSquads != null).SelectMany(r => r.RoundSquads))
                {
                    if (roundSquad.DateOverride != null && IsDated(roundSquad.DateOverride.Value))
                    {
                        // Ensure keeps the shifted override inside the competition range.
                        DateTime date = Ensure(roundSquad.DateOverride.Value.AddDays(deltaDays));
                        if (date != roundSquad.DateOverride.Value)
                        {
                            roundSquad.DateOverride = date;
                            AddChanged(roundSquad);
                        }
                    }
                }

                foreach (Event ev in competition.Events.Where(ev => IsDated(ev.CeremonyDate)))
                {
                    DateTime date = Ensure(ev.CeremonyDate.AddDays(deltaDays));
                    if (date != ev.CeremonyDate)
                    {
                        ev.CeremonyDate = date;
                        AddChanged(ev);
                    }
                }

                if (competition.AlternativeEvaluations != null)
                {
                    foreach (AlternativeEvaluation ae in competition.AlternativeEvaluations.Where(ae => IsDated(ae.CeremonyDate)))
                    {
                        DateTime date = Ensure(ae.CeremonyDate.AddDays(deltaDays));
                        if (date != ae.CeremonyDate)
                        {
                            ae.CeremonyDate = date;
                            AddChanged(ae);
                        }
                    }
                }

                if (competition.Sessions != null)
                {
                    foreach (Session session in competition.Sessions)
                    {
                        // Each end of a session is shifted only if it is dated, so an unset start
                        // or end keeps its sentinel value.
                        DateTime start = IsDated(session.StartDate) ? Ensure(session.StartDate.AddDays(deltaDays)) : session.StartDate;
                        DateTime end = IsDated(session.EndDate) ? Ensure(session.EndDate.AddDays(deltaDays)) : session.EndDate;
                        if (start != session.StartDate || end != session.EndDate)
                        {
                            session.StartDate = start;
                            session.EndDate = end;
                            AddChanged(session);
                        }
                    }
                }

                // ToList takes a snapshot of the rounds that still fall outside the range after
                // shifting. Each of those rounds is set to End or Start, which replaces its time
                // of day.
                foreach (Round round in rounds.Where(r =>
                             r.Date.Date > competition.End || r.Date.Date < competition.Start.Date).ToList())
                {
                    DateTime date = round.Date.Date > competition.End ? competition.End : competition.Start;
                    round.Date = date;
                    AddChanged(round);
                }

                // Only rounds are counted for the message; changed ceremonies, overrides and
                // sessions are not reported.
                int changedRounds = changed.OfType<Round>().Count();
                if (showMessage && changedRounds > 0)
                {
                    MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:competitionSetup_rounds_date_updated"), changedRounds));
                }

                // A day after End returns End itself and a day before the start day returns Start;
                // any other value is returned unchanged.
                DateTime Ensure(DateTime d)
                {
                    if (d.Date > competition.End) return competition.End;
                    return d.Date < competition.Start.Date ? competition.Start : d;
                }

                // A round that is shifted and then clamped is added only once, so it is counted
                // once.
                void AddChanged(EntityBase entity)
                {
                    if (!changed.Contains(entity))
                        changed.Add(entity);
                }
            }
            catch (Exception e)
            {
                // After an exception the list may hold only the entities changed before the
                // failure; it is still returned, and the notification below still runs.
                GlobalListener.Instance.NotifyGlobalLog(competition, "Error applying competition dates to rounds:" + Environment.NewLine + e,
                    GlobalLogLevel.Error);
            }

            competition.NotifyRoundDatesChange();
            return changed;
        }
    }
}
