/*
 * Computes point-table scores for a mark by finding a formula in the JSON point store and
 * evaluating it with NCalc. It reads high-jump attempt strings (built from 'O', 'X', '-' and 'r')
 * across the ordered results to count misses, detect jump-offs and detect retirements. It formats
 * the best mark and the wind for printing, and moves the entry between rounds and heat groups. It
 * also rebuilds MultiPoint links to multi-event, team and standalone point-table parents.
 * getMultiPoints then writes the computed points into those links, and getMultiPointsStringList
 * reads them back as display strings.
 */
using PointtableUnit = Dradetra.Athletics.Enums.PointTableUnit;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using NCalc;
using norririo.competition.Helper;

using norririo.torrazo;
using norririo.resources;
using norririo.jsondata;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition
{
    public partial class SingleEntry : Entry
    {
        /// <summary>
        /// Returns whole points for either the given value or, when value is about zero,
        /// Best.ResolutionValue. The table comes from baseRound.Event, but the event codes used for
        /// matching come from this entry's own Round.Event. Every failure path returns 0; the paths
        /// that cannot find a formula or get an unusable result also log a critical message.
        /// </summary>
        private int getPointtablePoints(Round baseRound, double value=0)
        {
            if (Best == null)
            {
                return 0;
            }
            double bestValue = value;
            // Values within 0.0001 of zero count as "not supplied", so a caller passing 0 gets the
            // best mark scored.
            if (Math.Abs(value) < .0001)
            {
                bestValue = Best.ResolutionValue;
            }
            // A horizontal jump whose best result has an oCount of zero scores nothing, whatever
            // its value.
            if (Round.Event.Type == EventType.HorizontalJump && Best.oCount == 0)
            {
                return 0;
            }
     
            if (Math.Abs(bestValue) < .0001)
            {
                return 0;
            }
            // Catches negative marks; near-zero ones were already rejected above.
            if (bestValue<=0)
            {
                return 0;
            }
            Pointtable PT = baseRound.Event.PointsTable;          
            Gender gender = Competitor.Gender;
            EventsClasses evcl = EventClass;

            Points pt = null;
            // A row matches when all of these hold: its table id, compared as a string, equals the
            // table's id; its national or international event code matches case-insensitively; its
            // sex matches; and minValue <= bestValue <= maxValue, both ends inclusive. The range
            // test uses the mark before any centimetre conversion.
            var pts = StaticJsonStore.JPoints.Values.Where(jp => (jp.idPointTable.ToString() == PT.id) &&
                  (
                      string.Equals(jp.strIdEvent, Round.Event.Short, StringComparison.OrdinalIgnoreCase) ||
                      string.Equals(jp.strIdEventInternational, Round.Event.InternationalShort, StringComparison.OrdinalIgnoreCase)
                  ) &&
                  jp.intSex == gender &&
                  (jp.minValue <= bestValue) && (bestValue <= jp.maxValue)).ToList();
            if (pts.Any())
            {
                // Prefers the row for the class's weight or height. If none matches, it falls back
                // to the row with 0, so a class without its own implement row still gets scored.
                pt = pts.FirstOrDefault(p => p.intWeightHeight == evcl.GetHeightOrWeight());

                // if there is no correct weight, force standard
                if (pt == null)
                {
                    pt = pts.FirstOrDefault(p => p.intWeightHeight == 0);
                }

            }

          

            if (pt == null)
            {
                globalListener.NotifyGlobalLog(this, $"Unable to find Pointsformula: ID={PT.id} | Evt={Round.Event.Short} | Sex={gender} | Value={bestValue}", GlobalLogLevel.Critical);
                return 0;
            }
            var expr = new Expression(pt.strFormula);

            // Tables in centimetres receive the mark times 100, e.g. 2.15 becomes 215 before it is
            // passed as M.
            if (pt.intUnit == PointtableUnit.Cm)
            {
                bestValue = bestValue * 100.0;
            }
            // The formula text can use a, b and c from the table row and M for the mark.
            expr.Parameters.Add("a", pt.A);
            expr.Parameters.Add("b", pt.B);
            expr.Parameters.Add("c", pt.C);
            expr.Parameters.Add("M", bestValue);

            if (expr.HasErrors())
            {
                globalListener.NotifyGlobalLog(this, "Formula Evaluation Error: " + expr.Error, GlobalLogLevel.Critical);
                return 0;

            }
            double result = (double)expr.Evaluate();
            string msg = "Formula: " + pt.strFormula + Environment.NewLine + "a=" + pt.A + " | b=" + pt.B + " | c=" + pt.C + " | M=" + bestValue;

            if (Double.IsInfinity(result) || Double.IsNaN(result))
            {
                globalListener.NotifyGlobalLog(this, "Bad Points-Result: " + result + Environment.NewLine + msg, GlobalLogLevel.Critical);
                return 0;
            }
            // Partial points are dropped, not rounded: 812.9 gives 812. Negative results are
            // checked only after this step.
            result = Math.Floor(result);
           
            if (result < 0)
            {
                globalListener.NotifyGlobalLog(this, "Negative Points-Result: " + result + Environment.NewLine + msg, GlobalLogLevel.Critical);
                return 0;
            }

           
            

            return (int)result;
        }
     
 



        /// <summary>
        /// Counts the attempts since the last clearance in the results before `till`, or in all
        /// results when `till` is null. The tries are joined, '-' is removed, and everything up to
        /// and including the last 'O' is cut off. For example, "O", "XO", "XX" join to "OXOXX"; the
        /// tail after the last 'O' is "XX", so the count is 2. A `till` that is not in the list
        /// gives index -1, so the loop adds nothing and the count is 0.
        /// </summary>
        public int remainingXcount(Result till)
        {
            int p = OrderedResults.Count;
            if (till != null)
            {
                p = OrderedResults.IndexOf(till);
            }
            string t = "";

            for (int i = 0; i < p; i++)
            {
                t += OrderedResults[i].Highjumptries;
            }
            t = t.Replace("-", "");

            if (t.Contains('O'))
            {
                t = t.Substring(t.LastIndexOf('O'));

                t = t.Replace("O", "");
            }




            return t.Length;
        }
        /// <summary>
        /// Works like remainingXcount but includes `till`'s own tries. With null, p is Count-1 and
        /// the loop runs to Count, so the result equals remainingXcount(null).
        /// </summary>
        public int remainingXcountCurrent(Result till)
        {
            int p = OrderedResults.Count-1;
            if (till != null)
            {
                p = OrderedResults.IndexOf(till);
            }
            string t = "";

            for (int i = 0; i < p+1; i++)
            {
                t += OrderedResults[i].Highjumptries;
            }
            t = t.Replace("-", "");

            if (t.Contains('O'))
            {
                t = t.Substring(t.LastIndexOf('O'));

                t = t.Replace("O", "");
            }




            return t.Length;
        }
    
        /// <summary>
        /// Marks every untried height before `res` as passed ("-") and leaves heights that already
        /// have tries alone. A null `res` gives p = 0, so nothing changes.
        /// </summary>
        public void PadMinus(Result res)
        {
            int p = 0;
            if (res != null)
            {
                p = OrderedResults.IndexOf(res);
            }

            for (int i = 0; i < p; i++)
            {
                if (OrderedResults[i].Highjumptries == "")
                {
                    OrderedResults[i].Highjumptries = "-";

                }
            }
            
        }



        

        /// <summary>
        /// True only when the total misses since the last clearance exceed Round.Tries and `res`
        /// lies after the last height containing an 'O'. The backward walk skips empty heights,
        /// stops at the first one with an 'O', and reports a match only for a non-empty `res`.
        /// </summary>
        public bool XafterO(Result res)
        {
            if (remainingXcount(null) <= Round.Tries)
            {
                return false;
            }
            for (int i = OrderedResults.Count  - 1; i>= 0; i--)
            {
                if (OrderedResults[i].Highjumptries != "")
                {
                    if (OrderedResults[i].Highjumptries.Contains("O"))
                    {
                        break;
                    }
                    if (OrderedResults[i] == res)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True when at least one jump-off height, taken from Results rather than OrderedResults,
        /// has any try recorded, cleared or not.
        /// </summary>
        public bool HasJumpOffResult()
        {
            List<Result> joResults = Results.Where(r => r.Height != null && r.Height.IsJumpOff).ToList();
            string stack = "";
            foreach (Result r in joResults)
            {
                stack += r.Highjumptries;
            }
            if (stack.Length > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Orders jump-off heights from highest to lowest and returns the Value of the first one
        /// containing an 'O', or 0.0 when nothing was cleared in the jump-off.
        /// </summary>
        public double HighestJumpOffO()
        {
            Result res = OrderedResults.Where(r => r.Height != null && r.Height.IsJumpOff).OrderByDescending(r => r.Height.Value).ToList().Where(r => r.Highjumptries.Contains('O')).FirstOrDefault();
            if (res != null)
            {
                return res.Value;
            }
            return 0.0;
        }


        /// <summary>
        /// Collects the entities sent for this entry in a fixed order: competitor, the entry
        /// itself, relay members' competitors, then relay members, parent links, results when
        /// `withResults` is set, and finally records.
        /// </summary>
        public override List<EntityBase> GetDataForNetwork(bool withResults)
        {
            var list = new List<EntityBase>();
            if (Competitor != null)
            {
                list.Add(Competitor);
            }
            list.Add(this);
            if (RelayMembers != null)
            {
                list.AddRange(RelayMembers.Where(rm => rm.Competitor != null).Select(rm => rm.Competitor));
                list.AddRange(RelayMembers);
            }
            if (Parents != null)
            {
                list.AddRange(Parents);
            }
            if (withResults)
            {
                list.AddRange(Results);

            }
            if (Records != null)
            {
                list.AddRange(Records);
            }

            return list;
        }

        /// <summary>
        /// Builds "heat/position-subposition competitor round", leaving out any part whose object
        /// is null.
        /// </summary>
        public override string ToString()
        {
            string result = "";
            if (HeatGroup != null)
            {
                result = result + this.HeatGroup.HeatNr.ToString() + "/" + HeatPosition.ToString() + "-" + HeatSubPosition.ToString() + " ";
            }
            if (Competitor != null)
            {
                result = result + Competitor.ToString() + " ";
            }
            if (Round != null)
            {
                result = result + Round.ToString();
            }
            return result;
        }

        public override string BestResultString
        {
            get
            {
                return GetPrintValue();
            }
        }

        public string BestWindString
        {
            get
            {
                return getPrintWind();
            }
        }

        /// <summary>
        /// A fail state wins and is printed through the localized key "EntryState_" plus the state
        /// name. An entry with no submitted attempt prints empty. A horizontal jump with no best
        /// prints the localized "not marked" text; other event types without a best return null.
        /// </summary>
        public string GetPrintValue()
        {
            if (HasFailState())
            {
                return resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + State.ToString());
            }
            if (AnyAttemptedResultSubmitted == false  )
            {
                return "";
            }

            if (Round.Event.Type == EventType.HorizontalJump)
            {
                if (Best == null)
                {
                    return resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_marked");
                }
            }

            return Best?.PrintString(true, false);
        }

        /// <summary>
        /// Run events take the heat's wind, and only when the event records wind. Other events take
        /// the best result's wind, and a best value of -2 prints "-". Output has one decimal in the
        /// current culture, and only positive values get a sign: 1.2 gives "+1.2", 0 gives "0.0",
        /// and -0.4 gives "-0.4".
        /// </summary>
        public string getPrintWind()
        {
            string result = "";
            decimal? wind = null;

            if (HeatGroup == null)
            {
                return "";
            }
            if (EventTypeHelper.isRun(Round.Event.Type))
            {
                if (HeatGroup.Round.Event.Wind == true)
                {                    
                    wind = HeatGroup.Wind;
                }
            }
            else
            {
                if (Best == null )
                {
                    return "";
                }
                if (Best.Value == -2d)
                {
                    return "-";
                }
                wind = Best.Wind;
            }

            if (!wind .HasValue)
            {
                return "";
            }

            result = wind.Value.ToString("F1", CultureInfo.CurrentCulture);
            if (wind.Value>0)
            {
                result = result.Insert(0, "+");
            }

            return result;
        }
        

        /// <summary>
        /// Uses the same wind source as getPrintWind but returns the raw value. It returns null
        /// wherever the printed form would be "" or "-".
        /// </summary>
        public decimal? getWind()
        {
            if (HeatGroup == null)
            {
                return null;
            }
            if (EventTypeHelper.isRun(Round.Event.Type))
            {
                if (HeatGroup.Round.Event.Wind == true)
                {
                    return HeatGroup.Wind;                  
                }
            }
            else
            {
                if (Best == null || Best.Value == -2d)
                {
                    return null;
                }
                return Best.Wind;
            }
            return null;
        }

        /// <summary>
        /// Removal uses the old Round before it is reassigned, so the entry leaves both its current
        /// round and that round's event. It then joins the target event's first round. A null event
        /// leaves everything unchanged.
        /// </summary>
        public void Move(Event ev)
        {
         
          

            if (ev == null)
            {
                return;
            }
            Round.SingleEntries.Remove(this);
            this.Round.Event.SingleEntries.Remove(this);
            ev.FirstRound.SingleEntries.AddIfNotExists(this);
            Round = ev.FirstRound;
        }

        /// <summary>
        /// Assigning the same group is a no-op. Otherwise the entry leaves the old group's list
        /// first. A non-null new group forces its Timeslot and Squad onto the entry, with a
        /// critical log for each forced change, before the entry is added to that group's list.
        /// </summary>
        public void SetHeatGroup(HeatGroup hg)
        {
            if (this.HeatGroup == hg)
            {
                return;
            }
            if (this.HeatGroup != null)
            {
                this.HeatGroup.Entries.Remove(this);
            }
            this.HeatGroup = hg;
        
        
      
            if (hg != null)
            {
                if (hg.Timeslot != Timeslot)
                {
                    Timeslot = hg.Timeslot;
                    GlobalListener.Instance.NotifyGlobalLog(this, "Force moved " + this + " to Timeslot " + Timeslot, GlobalLogLevel.Critical);
                }
                if (hg.Squad != Squad)
                {
                    Squad = hg.Squad;
                    GlobalListener.Instance.NotifyGlobalLog(this, "Force moved " + this + " to Squad " + Squad, GlobalLogLevel.Critical);
                }
            }
            if (this.HeatGroup != null)
            {
                this.HeatGroup.Entries.AddIfNotExists(this);
            }

           


        }

        /// <summary>
        /// Looks only at the highest regular (non-jump-off) height. A jump-off is offered when that
        /// height reads exactly "XXX" and the entry holds group rank 1; any other try string, such
        /// as "XX-", gives false.
        /// </summary>
        public bool JumpOffAvailable()
        {
            Result r = OrderedResults.Where(res => res.Height != null && !res.Height.IsJumpOff).OrderByDescending(res => res.Height.Value).FirstOrDefault();
            if (r == null)
            {
                return false;
            }
            if (r.Highjumptries == "XXX")
            {
                if (Grouprank.HasValue)
                {
                    if (Grouprank.Value == 1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns -1 when no jump-off try exists and 0 when none was cleared. Otherwise it returns
        /// the 1-based position of the last 'O' across the joined jump-off tries, e.g. "X" then
        /// "XO" give "XXO", so the result is 3.
        /// </summary>
        public int JumpOffO()
        {
            if (HasJumpOffResult() == false)
            {
                return -1;
            }
            List<Result> joResults = OrderedResults.Where(r => r.Height != null && r.Height.IsJumpOff).ToList();
            string stack = "";
            foreach (Result r in joResults)
            {
                stack += r.Highjumptries;
            }
            if (stack.Contains("O"))
            {

                return stack.LastIndexOf('O') + 1;
            }
            return 0;
            
        }

        /// <summary>
        /// `until` must be non-null and in OrderedResults. Unlike PadMinus, this overwrites every
        /// earlier height with "-" even if it already had tries, then recalculates the heat group
        /// status.
        /// </summary>
        public void SetStartHeight(Result until)
        {
            this.Startheight = until.Height;
            int p = OrderedResults.IndexOf(until);
            for (int i = 0; i < p; i++)
            {
                OrderedResults[i].Highjumptries ="-";
            }
            RecalculateHeatGroupStatus();
        }
        /// <summary>
        /// Scans only the heights before `till`, or all heights when `till` is null, and reports
        /// whether any try contains 'r'.
        /// </summary>
        public bool HasGivenUpAfter(Result till)
        {
            int p = OrderedResults.Count;
            if (till != null)
            {
                p = OrderedResults.IndexOf(till);
            }
           
            string t = "";

            for (int i = 0; i < p; i++)
            {
                t += OrderedResults[i].Highjumptries;
            }
            

            if (t.Contains('r'))
            {
                return true;
            }





            return false;
        }
        /// <summary>
        /// Looks at InputResults rather than OrderedResults, across all heights.
        /// </summary>
        public bool HasGivenUp()
        {
            
            return InputResults.Any(r => r.Highjumptries.Contains('r'));
           
        }

        /// <summary>
        /// Returns the points stored on the link to `parent`. A null parent matches the standalone
        /// link whose MultiEntry is null, and a missing link gives 0.
        /// </summary>
        public override double MultiPointsValue(MultiEntry parent = null)
        {
            var mp = this.Parents.FirstOrDefault(c => c.MultiEntry == parent);
            if (mp != null)
            {
                return mp.Points;
            }
            return 0;
        }

        /// <summary>
        /// Returns 0.0 regardless of its arguments.
        /// </summary>
        public double getCumulatedMultiPoints(MultiEntry parent, int lastindex = 100)
        {
            return 0.0;
        }

        /// <summary>
        /// Computes points for one parent through the ref overload, applies the entry's correction
        /// and override, and writes the result into the matching parent link so that later reads of
        /// Points see it.
        /// </summary>
        public override double getMultiPoints(MultiEntry parent = null, int lastindex = 100)
        {
            if (Class == null)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Calc Points, Entry has no Class! " + this.ToString(), GlobalLogLevel.Critical);
                return 0;
            }
            List<SingleEntry> relays = new List<SingleEntry>();
            List<SingleEntry> markTieBreaker = new List<SingleEntry>();
            if (parent == null)
            {
                // A point table id of "0" with no parent means no scoring: the standalone link's
                // navigations are deleted and 0 is returned.
                if (!string.IsNullOrEmpty(Round.Event.PointtableId) && Round.Event.PointtableId == "0")
                {
                    var ptEvent = Parents.FirstOrDefault(p => p.MultiEntry == parent);
                    if (ptEvent != null)
                    {
                        ptEvent.DeleteNavigations();
                    }
                    return 0;
                }

            }


            double points = getMultiPoints(parent, ref relays, ref markTieBreaker, lastindex);
            if (PointsCorrectionValue != null)
            {
                points = points + (double)PointsCorrectionValue;
            }

            // An override replaces the corrected value as well: a computed 700 with correction 20
            // gives 720, but an override of 650 returns 650.
            if (PointsOverrideValue != null)
            {
                points = (double)PointsOverrideValue;
            }
            MultiPoint p1 = Parents.FirstOrDefault(p => p.MultiEntry == parent);
            if (p1 != null)
            {

               
                p1.Points = points;
            }

            return points;
            
        }

        /// <summary>
        /// Sets the type to WE only when at least one parent belongs to a Multi event and all such
        /// parents are WE. The type is never reset here.
        /// </summary>
        public void SetTypeByParents()
        {
            var parents = Parents.Where(mp => mp.MultiEntry != null && mp.MultiEntry.Round.Event.Type == EventType.Multi).ToList();
            if (parents.Count > 0)
            {
                if (parents.All(mp => mp.MultiEntry.Type == EntryType.WE))
                {
                    Type = EntryType.WE;
                }
            }
        }



        /// <summary>
        /// Finds the team entries this entry should count toward. A team competitor's multi entry
        /// qualifies when it is not a KiLa team event, lists this competitor among its relay
        /// members, and has this entry's event as a child event. Helper entries and KiLa
        /// single-team entries also add the competitor's own KiLa team entries that are already
        /// parents or whose event classes include this class. Duplicates are removed at the end.
        /// </summary>
        public List<MultiEntry> getTeamRelations()
        {
	        try
	        {
		        List<MultiEntry> result=new List<MultiEntry>();


		        // check communication between team members and single
		        if (Competitor?.Competition?.Competitors== null)
		        {
			        return result;
		        }
		        result.AddRange(
			        // all team entries
			        Competitor.Competition.Competitors.Where(c => c.Type == CompetitorType.Team).SelectMany(
				        // find entry with same Round.Event (means calculation in team) and same Competitor (means member)
				        c => c.MultiEntries.Where(
					          e => !e.Round.Event.Type.isKilaTeamEvent() && e.RelayMembers.Any(rm=>rm.Competitor ==Competitor )
					               && e.Round?.Event?.Children != null && e.Round.Event.Children.Any(su => su.Child == Round.Event)
			
				        )));

         

                if (IsTeamCalcHelper || Round.Event.IsKiLaSingleTeamEvent)
                {

                    // helper entries store team points, even do not have correct team entry as parent
                    result.AddRange(Competitor.MultiEntries.Where(me =>
                        me.Round.Event.Type.isKilaTeamEvent() &&
                        (
                            Parents.Any(p => p.MultiEntry == me)
                            ||
                            me.Round.Event.Classes.Any(tec => tec == Class)
                        )
                    ));
                }



                return result.Distinct().ToList();
	        }
	        catch (Exception)
	        {
		        // Any failure while walking the relations yields the team entries this entry is
		        // already linked to, so RebuildTeamConnections keeps the existing team links rather
		        // than deleting them.
		        return base.getTeamRelations();
	        }

	       
        }
        
        /// <summary>
        /// Deletes team-event links that no longer match a current team relation, except self-owned
        /// KiLa team links on helper or KiLa single-team entries. It then creates a link for each
        /// relation that lacks one. Only the newly created links are returned.
        /// </summary>
        public List<EntityBase> RebuildTeamConnections()
        {
            List<EntityBase> result = new List<EntityBase>();
            var teamEntries = getTeamRelations();
	        
            foreach (var t in Parents.Where(t => t.MultiEntry != null && t.MultiEntry.Round.Event.Type.isTeamEvent()).ToList())
            {
                if (IsTeamCalcHelper || Round.Event.IsKiLaSingleTeamEvent)
                {
                    if (t.MultiEntry?.Competitor == Competitor && t.MultiEntry.Round.Event.Type.isKilaTeamEvent())
                    {
                        continue;

                    }



                }

                if (!teamEntries.Contains(t.MultiEntry))
                {
                    t.DeleteNavigations();
                    continue;
                }
	        }
	        foreach (var te in teamEntries)
            {
                if (Parents.FirstOrDefault(p => p.MultiEntry == te) != null)
                {
                    continue;
                }

                MultiPoint result1 = new MultiPoint(Serie) { SingleEntry = this, MultiEntry = te };
                result1.UpdateNavigation();
                result.Add(result1);
            }

            return result;
        }

        /// <summary>
        /// Links this entry to each of its competitor's multi entries whose event includes this
        /// event as a child. Multis that already hold a child from this event are skipped, as are
        /// multis this entry is already linked to.
        /// </summary>
        public List<EntityBase> RebuildMultiConnections()
        {
            List<EntityBase> result = new List<EntityBase>();
            if (Competitor == null)
            {
                return result;
            }


            //Navigate all multi I'm a part from
            //here are the other members of the multi
            foreach (var me in Competitor.MultiEntries.Where(me => me.Round.Event.Type.isMultiEvent() && me.Round.Event.Children.Any(ce => ce.Child == Round.Event)
                && me.Children.All(mp => mp.SingleEntry.Round.Event != Round.Event)))
            {

                if (Parents.All(p => p.MultiEntry != me))
                {
                    MultiPoint result1 = new MultiPoint(Serie) { SingleEntry = this, MultiEntry = me };
                    result1.UpdateNavigation();
                    result.Add(result1);
                }
            }


            return result;
        }

        


        /// <summary>
        /// Besides the multi and team links, this adds one standalone link with no MultiEntry
        /// whenever the event names a point table. When PointsTable is null, the lifted comparison
        /// with None is true, so the link is still created.
        /// </summary>
        public List<EntityBase> RebuildParentConnections()
        {
            List<EntityBase> result = new List<EntityBase>();
            result.AddRange(RebuildMultiConnections());
            result.AddRange(RebuildTeamConnections());

         
            if (!string.IsNullOrEmpty(Round?.Event?.PointtableId))
            {

                // Tables of type None get no standalone link with a null MultiEntry.
                if (Round?.Event?.PointsTable?.intType != (int)PointTableType.None)
                {
                    MultiPoint ptEvent = Parents.FirstOrDefault(p => p.SingleEntry == this && p.MultiEntry == null);
                    if (ptEvent == null)
                    {
                        ptEvent = new MultiPoint(Serie);
                        ptEvent.SingleEntry = this;
                        ptEvent.UpdateNavigation();
                        result.Add(ptEvent);
                    }
                }
            }

           
            return result;

        }

        /// <summary>
        /// Rebuilds the links first, then prints points. WE entries and entries without parents
        /// give an empty list. With a single parent, para tables print floored points only when
        /// they are positive; other tables print the parent's points.
        /// </summary>
        public List<string> getMultiPointsStringList(bool withInfo=true)
        {
            List<string> result = new List<string>();

            RebuildParentConnections();


            if (Type == EntryType.WE)
            {
                //not relevant
                return result;
            }



            if (Parents.Count == 0)
            {
                ///nothing relevant. keep empty
                return result;
            }


            if (Parents.Count == 1 )
            {
                if (ParaPointtableId.IsParaPointtableId(Round.Event.PointtableId))
                {
                    //Includes logic for disabled callculation of multipoints
                    double points = getMultiPoints(null);
                    if (points > 0)
                    {
                        double points1 = Math.Floor(points);
                        result.Add(points1.ToString(CultureInfo.InvariantCulture));
                    }
                }
                else
                {
                    result.Add(getMultiPoints(Parents.FirstOrDefault()?.MultiEntry).ToString(CultureInfo.InvariantCulture));
                }

            }
            else if (Parents.Count > 1)//Multiple  multis
            {
               

                // Each getMultiPoints call stores its result in the matching link, so the Points
                // values listed below are the ones just computed.
                var eps = Parents.Select(parentEt => getMultiPoints(parentEt.MultiEntry)).ToList();
                // Equal points collapse to one string: 812 and 812 give "812". Differing points
                // are listed per parent and sorted by event short name, as "points (short)" when
                // withInfo is true and as bare points otherwise.
                if (eps.Distinct().Count() == 1)//all Points same
                {
                    result.Add(eps.FirstOrDefault().ToString(CultureInfo.InvariantCulture));

                }
                else if (withInfo )
                {
                    result.AddRange(
                        Parents.Where(p => p.MultiEntry?.Round?.Event != null)
                        .OrderBy(p => p.MultiEntry.Round.Event.Short).Select(
                        parentEt =>
                            parentEt.Points.ToString(CultureInfo.InvariantCulture) + " (" + parentEt.MultiEntry.Round.Event.Short + ")"));
                }
                else
                {
                    result.AddRange(
                        Parents.Where(p => p.MultiEntry?.Round?.Event != null)
                        .OrderBy(p => p.MultiEntry.Round.Event.Short).Select(
                        parentEt =>
                            parentEt.Points.ToString(CultureInfo.InvariantCulture)));
                }



             

            }
            
            
            return result;
            
        }
    }
}
