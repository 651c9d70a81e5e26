/*
 * Works out an entry's best result from its tries, carries an entry over to another round, and
 * turns a performance into points from several loaded tables. RecalcBest picks one of three ways
 * to set _best: summing member bests for a team helper entry, summing the counted tries, or
 * choosing a single best try. It returns whether value, wind or Highjumptries changed.
 * CreateEntryForNextRound reuses the matching entry of the target round, or builds a new one, and
 * copies class, best marks, guides, evaluations and relay members. The points methods share a
 * chain of guards, each of which yields 0, then look up a table row, apply a formula, and reject
 * infinite, NaN or negative results.
 */
using PointtableUnit = Dradetra.Athletics.Enums.PointTableUnit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using norririo.resources;
using MoreLinq;
using System.Data.SqlTypes;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.competition.Helper;
using norririo.jsondata;

namespace norririo.competition
{
    /// <summary>
    /// a Class representing an Entry (with classical result) in a round
    /// </summary>
    public partial class SingleEntry : Entry
    {
        /// <summary>
        /// Returns true if Difference
        /// </summary>
        public bool RecalcBest()
        {
            // Without a round and its event no rule can be applied, so _best is left untouched and
            // no change is reported.
            if (Round == null || Round.Event == null)
            {
                return false;
            }

            // Takes a snapshot of the old best's value, wind and Highjumptries before _best is
            // replaced; the null-conditional reads store three nulls when there was no previous
            // best, and the snapshot decides the return value at the end.
            var prevbest = new { v = _best?.Value, h = _best?.Wind, c = _best?.Highjumptries };

            // Any exception during the calculation is logged and _best becomes an empty Result, so
            // the comparison below still runs on a defined value.
            try
            {
                // Runs first so that OrderedResults reflects the current tries for every branch
                // below.
                generateOrderedResults();
                // Team helper path: this entry's best becomes the sum of other entries' bests in
                // the same round whose competitor has a relay member bound to the same multi
                // entry.
                if (IsTeamCalcHelper)
                {
                    CreateResults();
                    // Only a parent link to a MultiEntry of the same competitor whose event
                    // IsKiLaEvent counts; without one, _best keeps its previous object.
                    var multi = this.Parents.FirstOrDefault(p => p.MultiEntry.Competitor == this.Competitor && p.MultiEntry.Round.Event.IsKiLaEvent);
                    if (multi?.MultiEntry != null)
                    {
                        var multielem = multi.MultiEntry;
                        var mulitevent = multielem.Round.Event;
                        // Entries without a Roundrank are ignored, and ordering by rank means the
                        // best-ranked members are summed first.
                        var ents = this.Round.RealCompetingSingleEntries.Where(se => se.Roundrank.HasValue && se.Competitor.RelayMembers.Any(rm => rm.MultiEntry == multielem)).OrderBy(se => se.Roundrank.Value);
                        double points = 0;
                        int count = 0;
                        // For a VerticalJump shown as points, each member adds its
                        // Best.Height.Order, with 0 when Height is null, instead of its measured
                        // value.
                        bool measureEvent = false;
                        if (Round.Event.Type == EventType.VerticalJump)
                        {
                            if (Round.Event.ValueFormatIsPoints)
                            {
                                measureEvent = true;
                            }
                        }

                        foreach (var ent in ents)
                        {
                            // Summing stops once EvaluatedMembers valid bests are counted; for
                            // example, with EvaluatedMembers 3 and five ranked members, only the
                            // first three valid ones are added.
                            if (count >= mulitevent.EvaluatedMembers)
                            {
                                break;
                            }

                            // A member with no best, or a value of -1 or lower, neither adds nor
                            // counts, so the next-ranked member takes the slot.
                            if (ent.Best != null && ent.Best.Value > -1)
                            {
                                if (measureEvent)
                                {
                                    points += ent.Best.Height?.Order ?? 0;
                                }
                                else
                                {
                                    points += ent.Best.RoundedValueWithoutCorrection;
                                }
                                count++;
                            }
                        }

                        // The sum is kept when the full member count was reached, and also for
                        // technical events and for runs in meter or points format even if fewer
                        // counted. For example, with 3 needed, 2 found and a time-format run, the
                        // best is cleared.
                        if (count == multielem.Round.Event.EvaluatedMembers || EventTypeHelper.isTechnicalEvent(Round.Event.Type) || (Round.Event.Type.isRun() && Round.Event.ValueFormatIsMeterOrPoints))
                        {
                            // The first Result is reused as the holder and its Value is
                            // overwritten with the sum; if Results is empty, _best ends up null.
                            this._best = Results.FirstOrDefault();
                            if (this._best != null)
                            {
                                this._best.Value = points;
                            }
                        }
                        else
                        {
                            // wenn nicht gewertet wird, immer auf NULL setzen, um den Best zu resetten.
                            this._best = null;
                        }
                    }
                }
                else
                {
                    // Summed-tries path, taken only when more than one try counts, more than one
                    // try exists and the event is not a VerticalJump.
                    if (Round.CountedTries > 1 && Round.Tries > 1 && Round.Event.Type != EventType.VerticalJump)
                    {
                        // SumResult holds the sum; if it is missing, CreateResults is called once
                        // and SumResult is read again, and if it is still null, _best stays as it
                        // was.
                        var bestsum = SumResult;
                        if (bestsum == null)
                        {
                            this.CreateResults();
                            bestsum = SumResult;
                        }

                        if (bestsum != null)
                        {
                            // Default selection for times: only positive values, in ascending
                            // SortValue order, so the lowest times are the ones summed.
                            var triesList = OrderedResults.Where(r => r.Value > 0).OrderBy(r => r.SortValue).ToList();
                            if (EventTypeHelper.isTechnicalEvent(Round.Event.Type) || (Round.Event.Type.isRun() && Round.Event.ValueFormatIsMeterOrPoints))
                            {
                                // For technical events and for runs measured in meters or points,
                                // all results are sorted by descending SortValue. Ties go first to
                                // results with wind, then to wind of 2 or less, then to the
                                // smaller absolute wind, because false sorts before true in
                                // ThenBy.
                                triesList = OrderedResults.OrderByDescending(r => r.SortValue).ThenBy(r => !r.Wind.HasValue)
                                    .ThenBy(r => !r.Wind.HasValue || r.Wind.Value > 2)
                                    .ThenBy(r => !r.Wind.HasValue ? decimal.Zero : Math.Abs(r.Wind.Value)).ToList();
                            }

                            // Too few candidates sets the sum to -1, which clears the best below;
                            // for example, CountedTries 3 with only 2 positive times gives -1.
                            if (triesList.Count < Round.CountedTries)
                            {
                                bestsum.Value = -1;
                            }
                            else
                            {
                                // The sum starts from 0 so that a leftover value from an earlier
                                // calculation is not added to.
                                bestsum.Value = 0;

                                // The top CountedTries results are summed; a non-positive value
                                // among them, possible in the technical ordering, adds nothing.
                                // For example, 7.10, 6.95 and 0 with CountedTries 2 give 14.05
                                // from the rounded values.
                                foreach (var result in triesList.Take(Round.CountedTries))
                                {
                                    if (result.Value > 0)
                                    {
                                        bestsum.Value += result.RoundedValueWithoutCorrection;
                                    }
                                }
                            }

                            // Only a negative sum clears the best; a sum of exactly 0 is still
                            // kept as the best.
                            if (bestsum.Value >= 0)
                            {
                                this._best = bestsum;
                            }
                            else
                            {
                                this._best = null;
                            }
                        }
                    }
                    else
                    {
                        // With no tries the best is a fresh empty Result rather than null.
                        if (OrderedResults == null || OrderedResults.Count == 0)
                        {
                            this._best = new Result();
                        }
                        else if (OrderedResults.Count == 1)
                        {
                            this._best = OrderedResults.First();
                        }
                        else if (this.Round.Event.Competition != null && !this.Round.Event.Competition.DetailedExecution)
                        {
                            this._best = OrderedResults.First();
                        }
                        else
                        {
                            if (this.Round.Event.Type == EventType.VerticalJump)
                            {
                                // For a VerticalJump the best is the highest Value among results
                                // whose oCount is above zero; if there is none, the best is null.
                                var newbest = OrderedResults.Where(r => r.oCount > 0).OrderByDescending(r => r.Value).FirstOrDefault();
                                if (newbest == null)
                                {
                                    this._best = null;
                                }
                                else
                                {
                                    this._best = newbest;
                                }
                            }
                            else
                            {
                                // For time-format runs the smallest positive SortValue wins. If
                                // there is none, the negative value closest to zero is kept, so a
                                // negative code still appears as the best.
                                if (Round.Event.Type.isRun() && !Round.Event.ValueFormatIsMeterOrPoints)
                                {
                                    this._best = OrderedResults.Where(r => r.Value > 0).OrderBy(r => r.SortValue).FirstOrDefault();
                                    if (this._best == null)
                                    {
                                        this._best = OrderedResults.Where(r => r.Value < 0).OrderByDescending(r => r.Value).FirstOrDefault();
                                    }
                                }
                                else
                                {
                                    // For all other events the best is the highest SortValue, with
                                    // the same wind tie-breakers as the summed path.
                                    this._best = OrderedResults.OrderByDescending(r => r.SortValue).ThenBy(r => !r.Wind.HasValue)
                                    .ThenBy(r => !r.Wind.HasValue || r.Wind.Value > 2)
                                    .ThenBy(r => !r.Wind.HasValue ? decimal.Zero : Math.Abs(r.Wind.Value)).FirstOrDefault();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Calc Best Error: " + ex, GlobalLogLevel.Error);
                // An empty Result, not null, is set on failure, so callers still find an object.
                _best = new Result();
            }

            try
            {
                // Equal snapshot fields mean nothing changed; two nulls compare as equal, so a
                // best that was null and is still null reports false.
                if (_best?.Value == prevbest.v && _best?.Wind == prevbest.h && _best?.Highjumptries == prevbest.c)
                {
                    //bleibt alles gleich, kein Challenge signal
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // If the comparison itself throws, the error is logged and no change is reported.
                GlobalListener.Instance.NotifyGlobalLog(this, "Calc Best Difference Error: " + ex, GlobalLogLevel.Error);
            }

            return false;
        }

        /// <summary>
        /// Get the SingleEntry for given Round
        /// </summary>
        /// <param name="round">The wanted round</param>
        /// <returns>The single entry or null if no single was found for given round</returns>
        public SingleEntry GetCorrespondingSingleEntryForRound(Round round)
        {
            // A null round yields null rather than an exception.
            if (round == null)
            {
                return null;
            }
            // Matches the same Competitor and the same Event as this entry's round; if several
            // match, only the first is returned.
            return round.SingleEntries.FirstOrDefault(e => e.Competitor == this.Competitor && e.Round.Event == this.Round.Event);
        }

        ///<summary>
        /// copies the RelayMembers of the event to another entry
        ///</summary>
        public void CopyRelayMembersToEntry(SingleEntry entry)
        {
            if (entry == null)
            {
                return;
            }

            //Rückwärts, um das erste Element wieder zu als erstes hinzuzufügen.
            Enumerable.Reverse(entry.RelayMembers).ForEach(r => entry.RemoveRelayMember(r));

            // The target's old members are gone at this point, so after the loop the target holds
            // clones of exactly this entry's members, in this entry's order.
            foreach (var relayMember in RelayMembers)
            {
                // Each clone is pointed at the target entry before UpdateNavigation runs; this
                // entry's own members are not changed.
                RelayMember newRelay = (RelayMember)relayMember.Clone();
                newRelay.SingleEntry = entry;
                newRelay.UpdateNavigation();
            }
        }

        /// <summary>
        /// creates an entry for the given round with properties by parent entry.
        /// Existing entry is used or a new ne is created.
        /// </summary>
        public SingleEntry CreateEntryForNextRound(Round round)
        {
            if (round == null)
            {
                return null;
            }

            // Stays true when the target round already has a matching entry, and selects which
            // copy branch runs at the end.
            bool updateEntries = true;

            SingleEntry se = GetCorrespondingSingleEntryForRound(round);

            if (se == null)
            {
                // A new entry shares this entry's Serie, round and competitor; updateEntries is
                // then cleared.
                se = new SingleEntry(Serie)
                {
                    Round = round,
                    Competitor = Competitor
                };

                updateEntries = false;
            }

            // Class, Squad and Type are always overwritten from this entry, for reused entries
            // too, before UpdateNavigation.
            se.Class = Class;
            se.Squad = Squad;
            se.Type = Type;
            se.UpdateNavigation();

            // Without a HeatGroup the entry, season and personal values are copied unchanged.
            if (HeatGroup == null)
            {
                se.EntryValue = EntryValue;
                se.Seasonbest = Seasonbest;
                se.Personalbest = Personalbest;
            }
            else
            {
                // With a HeatGroup, this round's rounded best becomes the new entry value; if Best
                // is null, se keeps its current EntryValue.
                if (Best != null)
                {
                    se.EntryValue = Best.RoundedValue;
                }

                //Reset SeasonBest
                se.Seasonbest = Seasonbest;
                // The copied rank is overwritten a few lines later by
                // FindSeasonBestRankFromBaseData, after a possible season best update.
                se.SeasonBestRank = SeasonBestRank;
                //Check Marka
                if (Seasonbest > 0)
                {
                    // A season best of 0 or less skips the check; only a definite true from
                    // IsNewValueBetter raises it, and null counts as not better.
                    var newBetter = ValueCompareHelper.IsNewValueBetter(Seasonbest, se.EntryValue, Round.Event.Type.isRun());
                    if (newBetter.HasValue && newBetter.Value)
                    {
                        // A better entry value becomes the new season best and is passed to
                        // EntryHelper.UpdateSeasonBest along with class and competitor.
                        se.Seasonbest = se.EntryValue;
                        //Ranklist on SeasonBest
                        EntryHelper.UpdateSeasonBest(se, se.Class, se.Competitor, se.Seasonbest);
                    }
                }
                //Check RankList on SB-Value
                se.SeasonBestRank = EntryHelper.FindSeasonBestRankFromBaseData(se, se.Class, se.Competitor);

                //Reset PersonalBest
                se.Personalbest = Personalbest;
                se.PersonalBestMoment = PersonalBestMoment;
                // The same rule applies to the personal best; when it is raised, its moment
                // becomes the heat group's start time.
                if (Personalbest > 0)
                {
                    var newBetter = ValueCompareHelper.IsNewValueBetter(Personalbest, se.EntryValue, Round.Event.Type.isRun());
                    if (newBetter.HasValue && newBetter.Value)
                    {
                        se.Personalbest = se.EntryValue;
                        se.PersonalBestMoment = HeatGroup.StartDateTime;
                    }
                }
            }

            // A reused entry gets guides only when it has none, and evaluations merged with
            // AddIfNotExists; its GuidePositionRight and relay members are left as they were.
            if (updateEntries)
            {
                if (ParaGuides.Any() && !se.ParaGuides.Any())
                {
                    foreach (var para in ParaGuides)
                    {
                        // Each guide is rebuilt as a new ParaGuide with the copied fields and
                        // linked to se, rather than moved.
                        var sePara = new ParaGuide(para.Serie) { Order = para.Order, Firstname = para.Firstname, Lastname = para.Lastname, Yob = para.Yob, Bib = para.Bib, Nation = para.Nation, SingleEntry = se };
                        sePara.UpdateNavigation();
                    }
                }

                se.Evaluations.AddIfNotExists(Evaluations.ToList());
            }
            else
            {
                // A new entry receives the guide position, every guide, all evaluations and a copy
                // of the relay members.
                se.GuidePositionRight = GuidePositionRight;

                if (ParaGuides.Any())
                {
                    foreach (var para in ParaGuides)
                    {
                        var sePara = new ParaGuide(para.Serie) { Order = para.Order, Firstname = para.Firstname, Lastname = para.Lastname, Yob = para.Yob, Bib = para.Bib, Nation = para.Nation, SingleEntry = se };
                        sePara.UpdateNavigation();
                    }
                }

                se.Evaluations.Add(Evaluations.ToList());

                CopyRelayMembersToEntry(se);
            }

            return se;
        }

        ///<summary>
        /// Calculate the Raza Value of this entry with current Pointtable value
        /// </summary>
        private double getRazaPoints(Round rd, double value = 0)
        {
            // Each guard returns 0; missing class data or tables is logged, while a missing or
            // unusable best is not.
            if (string.IsNullOrEmpty(Class.ParaClassification))
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Calc Raza, no Para Class in Class", GlobalLogLevel.Error);
                return 0;
            }

            // Reads the shared StaticJsonStore.JRazas table, which must be loaded before any entry
            // is scored.
            if (StaticJsonStore.JRazas == null || StaticJsonStore.JRazas.Values.Count == 0)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Calc Raza, Raza loaded", GlobalLogLevel.Error);
                return 0;
            }

            if (this.Best == null)
            {
                return 0;
            }

            // A passed value near 0, within 0.0001, means the best's ResolutionValue is scored;
            // any other value is scored in its place.
            double newbest = value;
            if (Math.Abs(value) < 0.0001)
            {
                newbest = Best.ResolutionValue;
            }

            // A VerticalJump best with oCount 0 scores 0, even when a value was passed.
            if (this.Round.Event.Type == EventType.VerticalJump && Best.oCount == 0)
            {
                return 0;
            }

            if (Math.Abs(newbest) < 0.0001)
            {
                return 0;
            }

            // Zero and negative measurements, such as negative codes, score 0.
            if (newbest <= 0)
            {
                return 0;
            }

            var pt = rd.Event.PointsTable;

            if (pt == null)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to load Pointstable, maybe Def missing?", GlobalLogLevel.Warning);
                return 0;
            }

            var sex = this.Competitor.Gender;
            // A row matches on the table id compared as a string with pt.id, InternationalShort
            // without regard to case, the exact para class and the competitor's gender; the first
            // match is used.
            var rz = StaticJsonStore.JRazas.Values.FirstOrDefault(jp => jp.idPointTable.ToString() == pt.id
                                              && string.Equals(jp.strIdEvent, this.Round.Event.InternationalShort, StringComparison.OrdinalIgnoreCase)
                                              && jp.strParaClass == this.Class.ParaClassification
                                              && jp.intSex == sex);
            if (rz == null)
            {
                globalListener.NotifyGlobalLog(this, string.Format("Unable to find Raza: ID={0} | Evt={1} | Sex={2}", pt.id, Round.Event.Short, sex), GlobalLogLevel.Error);
                return 0;
            }

            // For a Cm unit, 5.43 becomes 543 before the formula is applied.
            if (rz.intUnit == PointtableUnit.Cm)
            {
                //Convert to CM
                newbest *= 100;
            }

            double plist = 0;
            // The formula is A·exp(−exp(B − C/M)) for runs and A·exp(−exp(B − C·M)) otherwise;
            // with a positive C, a shorter time or a longer mark both raise the points.
            if (Round.Event.Type.isRun())
            {
                plist = rz.A * Math.Exp(-Math.Exp(rz.B - (rz.C / newbest)));
            }
            else
            {
                plist = rz.A * Math.Exp(-Math.Exp(rz.B - (rz.C * newbest)));
            }

            // Holds the class, the coefficients and the measured value, which are added to the
            // error logs below.
            String debugref = string.Format("ParaClass: {0}" + Environment.NewLine + "a={1} | b={2} | c={3} | M={4}", rz.strParaClass, rz.A, rz.B, rz.C, newbest);

            // Infinite or NaN results are logged with the coefficients and scored 0, so a bad row
            // cannot spread into rankings.
            if (double.IsInfinity(plist) || double.IsNaN(plist))
            {
                globalListener.NotifyGlobalLog(this, string.Format("Bad Points-Result: {0}" + Environment.NewLine + debugref, plist), GlobalLogLevel.Error);
                return 0;
            }

            if (plist < 0)
            {
                globalListener.NotifyGlobalLog(this, string.Format("Negative Points-Result: {0}" + Environment.NewLine + debugref, plist), GlobalLogLevel.Error);
                return 0;
            }

            // Unlike the other scorers, this result is returned without rounding.
            return plist;
        }

        ///<summary>
        /// Calculate the Raza Youth Value of this entry with current Pointtable value
        /// </summary>
        private double getRazaYouthPoints(Round rd, double value = 0)
        {
            // Follows getRazaPoints step by step, but reads rows from StaticJsonStore.JYouthRazas
            // and logs messages that mention the youth table.
            if (string.IsNullOrEmpty(Class.ParaClassification))
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Calc Youth Raza, no Para Class in Class", GlobalLogLevel.Error);
                return 0;
            }

            if (StaticJsonStore.JYouthRazas == null || StaticJsonStore.JYouthRazas.Values.Count == 0)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Calc Youth Raza, Youth Raza loaded", GlobalLogLevel.Error);
                return 0;
            }

            if (this.Best == null)
            {
                return 0;
            }

            double newbest = value;
            if (Math.Abs(value) < 0.0001)
            {
                newbest = Best.ResolutionValue;
            }

            if (this.Round.Event.Type == EventType.VerticalJump && Best.oCount == 0)
            {
                return 0;
            }

            if (Math.Abs(newbest) < 0.0001)
            {
                return 0;
            }

            if (newbest <= 0)
            {
                return 0;
            }

            var pt = rd.Event.PointsTable;

            if (pt == null)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to load Pointstable, maybe Def missing?", GlobalLogLevel.Warning);
                return 0;
            }

            var sex = this.Competitor.Gender;
            // Uses the same four-part key as the adult lookup, so a class and gender missing from
            // the youth table scores 0 with a log entry.
            var rz = StaticJsonStore.JYouthRazas.Values.FirstOrDefault(jp => jp.idPointTable.ToString() == pt.id
                                              && string.Equals(jp.strIdEvent, this.Round.Event.InternationalShort, StringComparison.OrdinalIgnoreCase)
                                              && jp.strParaClass == this.Class.ParaClassification
                                              && jp.intSex == sex);
            if (rz == null)
            {
                globalListener.NotifyGlobalLog(this, string.Format("Unable to find Youth-Raza: ID={0} | Evt={1} | Sex={2}", pt.id, Round.Event.Short, sex), GlobalLogLevel.Error);
                return 0;
            }

            // The same Cm scaling applies; 2.10 becomes 210.
            if (rz.intUnit == PointtableUnit.Cm)
            {
                //Convert to CM
                newbest *= 100;
            }

            double plist = 0;
            if (Round.Event.Type.isRun())
            {
                // Same formula as the adult table, with A, B and C taken from the youth row.
                plist = rz.A * Math.Exp(-Math.Exp(rz.B - (rz.C / newbest)));
            }
            else
            {
                plist = rz.A * Math.Exp(-Math.Exp(rz.B - (rz.C * newbest)));
            }

            String debugref = string.Format("ParaClass: {0}" + Environment.NewLine + "a={1} | b={2} | c={3} | M={4}", rz.strParaClass, rz.A, rz.B, rz.C, newbest);

            if (double.IsInfinity(plist) || double.IsNaN(plist))
            {
                globalListener.NotifyGlobalLog(this, string.Format("Bad Points-Result: {0}" + Environment.NewLine + debugref, plist), GlobalLogLevel.Error);
                return 0;
            }

            if (plist < 0)
            {
                globalListener.NotifyGlobalLog(this, string.Format("Negative Points-Result: {0}" + Environment.NewLine + debugref, plist), GlobalLogLevel.Error);
                return 0;
            }

            // Like getRazaPoints, this result is returned without rounding.
            return plist;
        }

        ///<summary>
        /// Calculate the DBSJ-Score-Points Value of this entry with current Pointtable value
        /// </summary>
        private double getDbsjScorePoints(Round rd, double value = 0)
        {
            // This scorer does not check the para class first; a missing class simply fails to
            // match any row below.
            if (StaticJsonStore.JDbsjScorePoints == null || StaticJsonStore.JDbsjScorePoints.Values.Count == 0)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Calc DBSJ Scores, No Table loaded", GlobalLogLevel.Error);
                return 0;
            }

            if (this.Best == null)
            {
                return 0;
            }

            double newbest = value;
            if (Math.Abs(value) < 0.0001)
            {
                newbest = Best.ResolutionValue;
            }

            if (this.Round.Event.Type == EventType.VerticalJump && Best.oCount == 0)
            {
                return 0;
            }

            if (Math.Abs(newbest) < 0.0001)
            {
                return 0;
            }

            if (newbest <= 0)
            {
                return 0;
            }

            // The points table only has to exist; unlike the other para lookups, its id is not
            // part of the key.
            if (rd.Event.PointsTable == null)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to load Pointstable, maybe Def missing?", GlobalLogLevel.Warning);
                return 0;
            }

            var sex = this.Competitor.Gender;
            // A row matches on event, para class and gender only, and the first match is used.
            var rz = StaticJsonStore.JDbsjScorePoints.Values.FirstOrDefault(jp => string.Equals(jp.strIdEvent, this.Round.Event.InternationalShort, StringComparison.OrdinalIgnoreCase)
                                              && jp.strParaClass == this.Class.ParaClassification
                                              && jp.intSex == sex);
            if (rz == null)
            {
                globalListener.NotifyGlobalLog(this, string.Format("Unable to find DBSJ Points: | Evt={0} | Sex={1}", Round.Event.Short, sex), GlobalLogLevel.Error);
                return 0;
            }

            double plist = 0;

            // The value is scaled by dblConstant and then by one age factor, the first that
            // applies among IsParaU20, IsU17, IsU14 and IsU12. For example, constant 1.2 and M 5.0
            // give 6.0, and a U17 factor of 1.1 gives 6.6 before CalcPoints.
            double firstcalcvalue = rz.dblConstant * newbest;
            double secondcalcvalue = firstcalcvalue;
            if (this.Class.IsParaU20)
            {
                secondcalcvalue = firstcalcvalue * rz.U20;
            }
            else if (this.Class.IsU17)
            {
                secondcalcvalue = firstcalcvalue * rz.U17;
            }
            else if (this.Class.IsU14)
            {
                secondcalcvalue = firstcalcvalue * rz.U14;
            }
            else if (this.Class.IsU12)
            {
                secondcalcvalue = firstcalcvalue * rz.U12;
            }

            // CalcPoints on the table row turns the scaled value into points.
            plist = rz.CalcPoints(secondcalcvalue);

            if (double.IsInfinity(plist) || double.IsNaN(plist))
            {
                globalListener.NotifyGlobalLog(this, string.Format("Bad Points-Result: {0}", plist), GlobalLogLevel.Error);
                return 0;
            }

            if (plist < 0)
            {
                globalListener.NotifyGlobalLog(this, string.Format("Negative Points-Result", plist), GlobalLogLevel.Error);
                return 0;
            }

            // Results are floored to whole points, so 612.9 becomes 612.
            plist = Math.Floor(plist);

            return plist;
        }

        ///<summary>
        /// Calculate the World Athletics 2022 Value of this entry with current Pointtable value
        /// </summary>
        private double getWaScorePoints(Round rd, double value = 0)
        {
            // Reads StaticJsonStore.JWorldAthleticsScorePoints; nothing is scored until it is
            // loaded.
            if (StaticJsonStore.JWorldAthleticsScorePoints == null || StaticJsonStore.JWorldAthleticsScorePoints.Values.Count == 0)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Calc WA 2022, No Table loaded", GlobalLogLevel.Error);
                return 0;
            }

            if (this.Best == null)
            {
                return 0;
            }

            double newbest = value;
            if (Math.Abs(value) < 0.0001)
            {
                newbest = Best.ResolutionValue;
            }

            if (this.Round.Event.Type == EventType.VerticalJump && Best.oCount == 0)
            {
                return 0;
            }

            if (Math.Abs(newbest) < 0.0001)
            {
                return 0;
            }

            if (newbest <= 0)
            {
                return 0;
            }

            if (rd.Event.PointsTable == null)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to load Pointstable, maybe Def missing?", GlobalLogLevel.Warning);
                return 0;
            }

            var sex = this.Competitor.Gender;
            // A row matches on Eventcode against InternationalShort without regard to case, plus
            // gender; class and table id play no part.
            var rz = StaticJsonStore.JWorldAthleticsScorePoints.Values.FirstOrDefault(jp => string.Equals(jp.Eventcode, this.Round.Event.InternationalShort, StringComparison.OrdinalIgnoreCase)
                                              && jp.Gender == sex);
            if (rz == null)
            {
                globalListener.NotifyGlobalLog(this, string.Format("Unable to find WA Points: | Evt={0} | Sex={1}", Round.Event.Short, sex), GlobalLogLevel.Error);
                return 0;
            }

            double plist = 0;
            // CalcPoints receives the measured value without scaling, whether the event is a run
            // or not.
            if (Round.Event.Type.isRun())
            {
                plist = rz.CalcPoints(newbest);
            }
            else
            {
                plist = rz.CalcPoints(newbest);
            }

            if (double.IsInfinity(plist) || double.IsNaN(plist))
            {
                globalListener.NotifyGlobalLog(this, string.Format("Bad Points-Result: {0}", plist), GlobalLogLevel.Error);
                return 0;
            }

            if (plist < 0)
            {
                globalListener.NotifyGlobalLog(this, string.Format("Negative Points-Result", plist), GlobalLogLevel.Error);
                return 0;
            }

            // Flooring keeps whole points, so 1049.99 becomes 1049.
            plist = Math.Floor(plist);

            return plist;
        }

        ///<summary>
        /// Calculate the Para Points Value of this entry with current Pointtable value
        /// </summary>
        private double getNationalParaPoints(IEnumerable<NationalParapoint> pointslist, Func<double, double, double> paraRunCalcFunction, Round rd, double value = 0)
        {
            // The caller supplies both the national table and the formula for runs, so one body
            // serves several national tables.
            if (string.IsNullOrEmpty(Class.ParaClassification))
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Calc German Paras, no Para Class in Class", GlobalLogLevel.Error);
                return 0;
            }

            if (pointslist == null || !pointslist.Any())
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Calc National Para, No Table loaded", GlobalLogLevel.Error);
                return 0;
            }

            if (this.Best == null)
            {
                return 0;
            }

            double newbest = value;
            if (Math.Abs(value) < 0.0001)
            {
                newbest = Best.ResolutionValue;
            }

            if (this.Round.Event.Type == EventType.VerticalJump && Best.oCount == 0)
            {
                return 0;
            }

            if (Math.Abs(newbest) < 0.0001)
            {
                return 0;
            }

            if (newbest <= 0)
            {
                return 0;
            }

            var pt = rd.Event.PointsTable;

            if (pt == null)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to load Pointstable, maybe Def missing?", GlobalLogLevel.Warning);
                return 0;
            }

            var sex = this.Competitor.Gender;
            // Uses the same four-part key as getRazaPoints, but searches the supplied list instead
            // of a static store.
            var rz = pointslist.FirstOrDefault(jp => jp.idPointTable.ToString() == pt.id
                                              && string.Equals(jp.strIdEvent, this.Round.Event.InternationalShort, StringComparison.OrdinalIgnoreCase)
                                              && jp.strParaClass == this.Class.ParaClassification
                                              && jp.intSex == sex);
            if (rz == null)
            {
                globalListener.NotifyGlobalLog(this, string.Format("Unable to find Points: ID={0} | Evt={1} | Sex={2}", pt.id, Round.Event.Short, sex), GlobalLogLevel.Error);
                return 0;
            }

            double plist = 0;
            // Runs use the supplied function with dblConstant and M. Other events divide M by
            // dblConstant, so 6.30 with 0.009 gives 700, and a zero constant gives infinity, which
            // the check below turns into 0.
            if (Round.Event.Type.isRun())
            {
                plist = paraRunCalcFunction(rz.dblConstant, newbest);
            }
            else
            {
                plist = newbest / rz.dblConstant;
            }

            String debugref = string.Format("ParaClass: {0}" + Environment.NewLine + "koeff={1} M={2}", rz.strParaClass, rz.dblConstant, newbest);

            if (double.IsInfinity(plist) || double.IsNaN(plist))
            {
                globalListener.NotifyGlobalLog(this, string.Format("Bad Points-Result: {0}" + Environment.NewLine + debugref, plist), GlobalLogLevel.Error);
                return 0;
            }

            if (plist < 0)
            {
                globalListener.NotifyGlobalLog(this, string.Format("Negative Points-Result: {0}" + Environment.NewLine + debugref, plist), GlobalLogLevel.Error);
                return 0;
            }

            // Floored like the other table scorers, so 700.8 becomes 700.
            plist = Math.Floor(plist);

            return plist;
        }
    }
}
