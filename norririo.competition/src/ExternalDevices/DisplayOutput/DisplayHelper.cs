/*
 * Builds the display-ready strings that display outputs show: event and class titles, heat and
 * round suffixes, competitor, club and nation names, formatted marks, wind, ranks and fail-state
 * texts. Title methods chain: GetSingleEventNameWithAdditional wraps GetSingleEventName, which may
 * append GetOptionalHeatRoundInfoForEventName. Value methods dispatch by entry type, from
 * GetValue(Entry) to the single or multi overload, and single results end in GetValueFormatted and
 * FormartValue. Localised texts come from DisplayLanguage.Instance. SignalConnectionStateChanged
 * delivers device state events on a synchronising object's thread when one is given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.resources.Language;
using norririo.competition.Helper;
using WPFLocalizeExtension.Extensions;


namespace norririo.competition.ExternalDevices.DisplayOutput
{
    public static class DisplayHelper
    {
        /// <summary>
        /// With no competition, the numeric day.month.year form is used. An international printout
        /// uses day, abbreviated month name and year, upper-cased, with the month name taken from
        /// the current culture.
        /// </summary>
        public static string GetDateFormatted(Competition comp, DateTime date)
        {
            if (comp == null) return date.ToString("d.M.yyyy");
            
            if(comp.IsInternationalPrintout) return date.ToString("d MMM yyyy").ToUpper();
            else return date.ToString("d.M.yyyy");
        }

        /// <summary>
        /// Appends " - " and the additional text only when that text has non-whitespace content.
        /// </summary>
        public static string GetSingleEventNameWithAdditional(HeatGroup hg, Round round, Class classOnly, bool withParentShort, bool withOptionalHeatRoundInfo, bool heatNameWithCount, bool shortenClassIfNeeded, string additional)
        {
            string displayName = GetSingleEventName(hg, round, classOnly, withParentShort, withOptionalHeatRoundInfo, heatNameWithCount, shortenClassIfNeeded);
            
            if (string.IsNullOrWhiteSpace(additional)) return displayName;
            else return displayName + " - " + additional;
        }
        
        

        /// <summary>
        /// Builds only the class part of an event title, with the same precedence as
        /// GetSingleEventName. The category string comes first. Several classes give their
        /// comma-joined Short values. A single class gives its Name, or its Short when shortening
        /// is requested and the Name is longer than ten characters.
        /// </summary>
        public static string GetSingleEventClass(HeatGroup hg, Round round, bool shortenClassIfNeeded = false)
        {
            // The heat group's own round takes precedence over the passed round when it is set.
            if (hg?.Round != null) round = hg.Round;

            string ret = "";

            if (!string.IsNullOrWhiteSpace(round.Event.CategoryString))
            {
                ret += round.Event.CategoryString;
            }
            else if (round.Event.EventsClasses.Count > 1)
            {
                //event is around multiple classes
                foreach (EventsClasses e in round.Event.EventsClasses)
                {
                    // Entries without a class add nothing to the list.
                    if (e.Class == null) continue;
                    ret += e.Class.Short + ", ";
                }
            }
            else if (round.Event.EventsClasses.Count > 0)
            {
                //event is around exact one class
                if (shortenClassIfNeeded && round.Event.EventsClasses.First().Class.Name.Length > 10)
                {
                    ret += round.Event.EventsClasses.First().Class.Short;
                }
                else
                {
                    ret += round.Event.EventsClasses.First().Class.Name;
                }
            }
            return ret.Trim();
        }

        /// <summary>
        /// Composes "NameWithInfo class (parents) - heat/round info" and returns empty when there
        /// is no round or event. For the class part, an explicit classOnly wins if the event
        /// contains it. Otherwise the category string is used, then the class shorts, then the
        /// single class.
        /// </summary>
        public static string GetSingleEventName(HeatGroup hg, Round round, Class classOnly, bool withParentShort, bool withOptionalHeatRoundInfo = false, bool heatNameWithCount = false, bool shortenClassIfNeeded = false)
        {
            if (round?.Event == null) return "";
            
            string ret = round.Event.NameWithInfo + " ";

            // A classOnly that does not belong to this event is ignored, and the event's own class
            // description is used instead.
            if (classOnly != null && round.Event.Classes.Contains(classOnly))
            {
                ret += (shortenClassIfNeeded && classOnly.Name.Length > 10) ? classOnly.Short : classOnly.Name;
            }
            else if (!string.IsNullOrWhiteSpace(round.Event.CategoryString))
            {
                ret += round.Event.CategoryString;
            }
            else if (round.Event.EventsClasses.Count > 1)
            {
                //event is around multiple classes
                foreach (EventsClasses e in round.Event.EventsClasses)
                {
                    if (e.Class == null) continue;
                    ret += e.Class.Short + ", ";
                }
            }
            else if (round.Event.EventsClasses.Count > 0)
            {
                //event is around exact one class
                if (shortenClassIfNeeded && round.Event.EventsClasses.First().Class.Name.Length > 10)
                {
                    ret += round.Event.EventsClasses.First().Class.Short;
                }
                else
                {
                    ret += round.Event.EventsClasses.First().Class.Name;
                }
            }
            // Also removes the space added after NameWithInfo when no class text followed it.
            ret = ret.TrimEnd(' ', ','); //remove last comma and empty spaces at the end

            // For example, parents with shorts "A" and "B" append " (A, B)" once the last
            // separator is trimmed.
            if (withParentShort && !round.Event.HasNoParent)
            {
                ret += " (";
                foreach (Subevent s in round.Event.Parents)
                {
                    ret += s?.Parent?.Short + ", ";
                }
                ret = ret.TrimEnd(' ', ','); //remove last comma and empty spaces at the end
                ret += ")";
            }

            if (withOptionalHeatRoundInfo)
            {

                // The heat or round info is appended after " - " only when it is non-blank.
                var optional = GetOptionalHeatRoundInfoForEventName(hg, round, heatNameWithCount);

                if (!string.IsNullOrWhiteSpace(optional))
                {
                    ret += " - " + optional;
                }

            }

            return ret;
        }

        /// <summary>
        /// Builds the heat and round suffix. The squad name comes first. The heat name follows when
        /// the round has more than one heat group in the same squad; otherwise the round name
        /// follows when the event has several rounds. Example: a squad "Group A" with two heats and
        /// heat "Heat 1" gives "Group A - Heat 1", and the round name is skipped.
        /// </summary>
        public static string GetOptionalHeatRoundInfoForEventName(HeatGroup hg, Round round, bool heatNameWithCount)
        {
            if (round == null) return "";


            string ret = "";
            bool fadeoff = false;

            if (hg != null)
            {
                if (hg.Squad != null) ret += hg.Squad.Name;

                // Counts the heat groups of this round that share hg's squad, hg itself included.
                // A null squad matches every group whose squad is also null.
                int heatGroupWithSameSquadCount = round.HeatGroups.Count(h => hg.Squad == h.Squad);
                if (heatGroupWithSameSquadCount > 1)
                {
                    if (ret != "") ret += " - ";
                    ret += hg.Name;

                    // The count extension is a format string that takes the heat count as its
                    // argument. Fadeoff rounds never get it.
                    if (heatNameWithCount && hg.Round.Type != RoundType.Fadeoff)
                    {
                        // A format string that fails is logged as an error instead of thrown, and
                        // the name is left without the count.
                        try
                        {
                            ret += string.Format(DisplayLanguage.Instance.ListHeatCountExtension, heatGroupWithSameSquadCount);
                        }
                        catch (Exception ex)
                        {
                            GlobalListener.Instance.NotifyGlobalLog(null, "Heat Name Format: " + ex, GlobalLogLevel.Error);
                        }
                    }

                    // Set whenever a heat name was written, which suppresses the round name below.
                    fadeoff = true;
                }
            }
            // The round name is added only for events with several rounds, and only when no heat
            // name was written.
            if (!fadeoff && round.Event.Rounds.Count > 1)
            {
                if (ret != "") ret += " - ";
                ret += round.Name;
            }

            return ret;
        }

        /// <summary>
        /// Orders the name parts as infix, last name, first name, optionally upper-casing the first
        /// two. It joins them with spaces through ToDelimitedString and cuts the result to
        /// maxLength characters.
        /// </summary>
        public static string GetShortenedName(Competitor comp, int maxLength, bool lastnameInUpper = true)
        {
            if (comp == null) return "";

            List<string> names = new List<string>();
            names.Add(lastnameInUpper ? comp?.Infix?.ToUpper() : comp?.Infix);
            names.Add(lastnameInUpper ? comp?.Lastname.ToUpper() : comp?.Lastname);
            names.Add(comp?.Firstname);

            string ret = names.ToDelimitedString(" ", true, true);

            // Math.Min keeps Substring in range when the text is shorter than maxLength. For
            // example, a 14-character name with maxLength 10 keeps its first 10 characters.
            return ret.Substring(0, Math.Min(ret.Length, maxLength));

        }

        /// <summary>
        /// Single competitors get "first infix last". Other competitor types use Name, trimmed and
        /// optionally upper-cased, and a null competitor yields null.
        /// </summary>
        public static string GetName(Competitor comp, bool lastNameToUpper, bool teamNameToUpper)
        {
            if (comp != null && comp.Type == CompetitorType.Single)
            {
                List<string> names = new List<string>();
                names.Add(comp?.Firstname);
                names.Add(lastNameToUpper ? comp?.Infix?.ToUpper() : comp?.Infix);
                names.Add(lastNameToUpper ? comp?.Lastname.ToUpper() : comp?.Lastname);

                return names.ToDelimitedString(" ", true, true)?.Trim();
            }
            else
            {
                if (teamNameToUpper)
                    return comp?.Name?.ToUpper()?.Trim();
                else
                    return comp?.Name?.Trim();
            }
        }

        /// <summary>
        /// For single competitors, a non-blank short name from the extra names wins. The display
        /// board name is used normally; when isTV is set, only the TV graphics name is considered,
        /// even if it is blank. Otherwise this falls back to GetName.
        /// </summary>
        public static string GetShortName(Competitor comp, bool lastNameFallbackToUpper, bool teamNameToUpper, bool isTV)
        {
            if (comp != null && comp.Type == CompetitorType.Single)
            {
                var names = comp.ExtraNames?.DisplayBoard?.ShortName;
                if (isTV) names = comp.ExtraNames?.TVGfx?.ShortName;

                if (!string.IsNullOrWhiteSpace(names))
                {
                    return names.Trim();
                }

            }

            return GetName(comp, lastNameFallbackToUpper, teamNameToUpper);
        }

        /// <summary>
        /// A club is shown only for single competitors with a non-blank club name; everyone else
        /// gets empty.
        /// </summary>
        public static string GetClubName(Competitor comp)
        {
            if (comp?.Club != null && comp.Type == CompetitorType.Single && !string.IsNullOrWhiteSpace(comp.Club.Name))
            {
                return comp.Club.Name.Trim();
            }
            return "";
        }

        /// <summary>
        /// The team label is the club name followed by the club order, for example "&lt;club&gt;
        /// 2". With no club, only the order remains after Trim.
        /// </summary>
        public static string GetName(AeTeam aeTeam, bool teamNameToUpper)
        {
            if (aeTeam == null) return "";

            string onlyClubName = aeTeam.Club?.Name + " " + aeTeam.ClubOrder.ToString();
            if (teamNameToUpper)
                onlyClubName = aeTeam.Club?.Name?.ToUpper() + " " + aeTeam.ClubOrder.ToString();
            return onlyClubName.Trim();
        }

        public static string GetNation(Competitor comp)
        {
            if (comp  == null) return null;

            return NationText.ToSelectedNationText(comp);
        }


        /// <summary>
        /// A team's nation comes from its club, so a team without a club yields null, as a null
        /// team does.
        /// </summary>
        public static string GetNation(AeTeam aeTeam)
        {
            if (aeTeam == null) return null;

            if (aeTeam.Club == null) return null;

            return NationText.ToSelectedNationText(aeTeam.Club);
        }



        public static string GetFlagName(Competitor comp)
        {
            if (comp == null) return null;

            return NationText.ToSelectedNationFlagName(comp);
        }


        public static string GetFlagName(AeTeam aeTeam)
        {
            if (aeTeam == null) return null;

            if (aeTeam.Club == null) return null;

            return NationText.ToSelectedNationFlagName(aeTeam.Club);
        }


        /// <summary>
        /// Joins the relay members in their ordered sequence, using InfixLastname and " | " as the
        /// separator.
        /// </summary>
        public static string GetRelayMemberInfo(Entry entry)
        {
            string ret = "";
            int count = 0;
            foreach (RelayMember rm in entry.GetRelayMembersOrdered())
            {
                if (count > 0) ret += " | ";
                ret += rm.Competitor?.InfixLastname;
                count++;
            }
            return ret.Trim();
        }

        /// <summary>
        /// Replaces commas with dots so marks use a dot as decimal separator. Blank input yields
        /// empty.
        /// </summary>
        public static string FormartValue(string value, bool toUpper)
        {
            if (string.IsNullOrWhiteSpace(value)) return "";
            if (toUpper) return value.Replace(",", ".")?.ToUpper();
            return value.Replace(",", ".");
        }



        public static string GetHeightFormatted(Result result)
        {
            if (result?.Height == null) return "";

            // "N2" follows the current culture and may produce a comma, which FormartValue turns
            // into a dot, so 1.85 shows as "1.85".
            return FormartValue(result?.Height?.Value.ToString("N2"), false);
        }

        public static string GetHighJumpTriesFormatted(Result result)
        {
            if (result?.Highjumptries == null) return "";

            // Upper-cases the tries string but keeps R lower-case, so "xr" becomes "Xr".
            return result?.Highjumptries?.ToUpper()?.Replace("R", "r");
        }

        public static string GetHeightAndTriesFormatted(Result result)
        {
            if (result == null) return "";

            // Without tries, only the height is shown. Otherwise both values fill the localised
            // height_x_tries format.
            if (string.IsNullOrWhiteSpace(result?.Highjumptries)) return GetHeightFormatted(result);

            return string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:display:height_x_tries", null, null), GetHeightFormatted(result), GetHighJumpTriesFormatted(result));
        }

        /// <summary>
        /// A non-start or disqualification text takes precedence over the reaction time. The time
        /// is printed in invariant culture with three or four decimals: 0.15 gives "0.150" and
        /// 0.1234 gives "0.1234".
        /// </summary>
        public static string GetReaction(SingleEntry se)
        {
            string reactionTime = "";
            if (se.ReactionTime.HasValue)
            {

                reactionTime = se.ReactionTime.Value.ToString("0.000#", CultureInfo.InvariantCulture);
            }

            string ret = GetNonStartOrDSQ(se);
            if (!string.IsNullOrWhiteSpace(ret)) return ret;

            return reactionTime;
        }
        public static string GetNonStartOrDSQ(SingleEntry se)
        {
                // Only non-start states and Dsq produce a localised text; every other state
                // returns empty.
                if (se.State.IsNonStartState() || se.State == EntryState.Dsq)
                {
                    return DisplayLanguage.Instance.GetFailState(se.State);
                }


            return "";
        }

        public static string GetSinglePoints(SingleEntry se)
        {
            // Points are empty for a null entry, a failed entry or an entry with no submitted
            // attempt. Otherwise the first item of the multi-points list is returned.
            if (se == null || se.HasFailState() || !se.AnyAttemptedResultSubmitted) return "";

            // A vertical jump with no best result also shows no points.
            if (se.Round.Event.Type == EventType.VerticalJump && se.Best == null) return "";

            string ret = se.getMultiPointsStringList(false).FirstOrDefault();
            if (!string.IsNullOrWhiteSpace(ret)) return ret;

            return "";
        }

        public static string GetSinglePoints(Entry e)
        {
            if (e is SingleEntry) return GetSinglePoints((SingleEntry)e);
            return "";
        }


        /// <summary>
        /// The checks run in order. A fail state shows its text even before any attempt. With no
        /// submitted attempt the value is empty. A vertical jump without a best gives NoMark.
        /// Otherwise the best result is formatted as a best value.
        /// </summary>
        public static string GetValue(SingleEntry se)
        {
            if (se == null) return "";

            if (se.HasFailState())
            {
                return DisplayLanguage.Instance.GetFailState(se.State);
            }

            if (!se.AnyAttemptedResultSubmitted) return "";

            if (se.Round.Event.Type == EventType.VerticalJump && se.Best == null) return DisplayLanguage.Instance.NoMark;

            return GetValueFormatted(se.Best, true);
        }

        /// <summary>
        /// In a multi event, a failing multi state returns its text. Otherwise the points are
        /// printed in invariant culture.
        /// </summary>
        public static string GetValue(MultiEntry me, double pointsOverride = -1)
        {
            if (me == null) return "";

			if (me.Round.Event.Type == EventType.Multi)
			{
				EntryState state = me.GetMultiState();
				if (state.IsFailState())
				{
					return DisplayLanguage.Instance.GetFailState(state);
				}
			}

			double toCompare = me.MultiPoints;
			// The default of -1 means MultiPoints is used. Any override of zero or more replaces
			// it.
			if (pointsOverride > -1) toCompare = pointsOverride;

			return toCompare.ToString(CultureInfo.InvariantCulture).Replace(",", ".");
		}

        public static string GetValue(Entry e)
        {
            if (e is SingleEntry) return GetValue((SingleEntry)e);
            if (e is MultiEntry) return GetValue((MultiEntry)e);
            return "";
        }

        public static string GetValue(AeTeam aeTeam)
        {
            // Team points use the current culture's default formatting.
            if (aeTeam == null) return "";
            else return aeTeam.Points.ToString();
        }

        /// <summary>
        /// For runs, an event formatted as meters or points prints the raw value. Otherwise a time
        /// string is built, with arguments chosen by Resolution: 0, 1, or any other value, where
        /// the event's ValueFormat "h" picks a separate variant. Other events treat -1 as "X" and
        /// -2 as "-", and print two invariant decimals otherwise.
        /// </summary>
        public static string GetValueFormatted(Result result, bool isBest = false)
        {
            if (result == null) return "";

			// Without an entry the event type cannot be found, so NoMark is shown.
			if (result.Entry == null) return DisplayLanguage.Instance.NoMark;

			double val = result.Value;

            if (EventTypeHelper.isRun(result.Entry.Round.Event.Type))
            {
                //Laufdisziplin
                if (result.Entry.Round.Event.ValueFormatIsMeterOrPoints)
                {
                    return val.ToString(CultureInfo.InvariantCulture);
                }

                if (result.Resolution == 0)
                {
                    return FormartValue(result.GetTimeString(false, 0, "h"), false);
                }
                else if (result.Resolution == 1)
                {
                    return FormartValue(result.GetTimeString(false), false);
                }
                else
                {
                    if (result.Entry.Round.Event.ValueFormat == "h")
                        return FormartValue(result.GetTimeString(false, 4, "h"), false);
                    else
                        return FormartValue(result.GetTimeString(false, 2), false);
                }

            }
            else if (result.Entry.Round.Event.Type == EventType.VerticalJump)
            {
                //Hoch-/Hoehenspringen
                if (result.oCount == 0 & isBest) return DisplayLanguage.Instance.NoMark;
				if (val <= 0 & isBest) return DisplayLanguage.Instance.NoMark;
				if (val == 0 && !isBest) return ""; //dont show zero height in seperate list
					
				// The codes -1 and -2 are only reached when isBest is false, because a best value
				// at or below zero already returned NoMark.
				if (val == -1) return "X";
				if (val == -2) return "-";

				// "F" gives two decimals in invariant culture, so 2.1 becomes "2.10".
				return val.ToString("F", CultureInfo.InvariantCulture);
            }
            else
            {
                if (val <= 0 & isBest) return DisplayLanguage.Instance.NoMark;
				if (val == 0 && !isBest) return ""; //dont show zero value in seperate list

				if (val == -1) return "X";
				if (val == -2) return "-";

				return val.ToString("F", CultureInfo.InvariantCulture);
            }
        }

        public static string GetWindFormatted(Result result)
        {
            if (result?.Wind == null) return "";
            // A value of 0 or anything below -1 suppresses the wind, while -1 still shows it.
            if (result.Value == 0 || result.Value < -1) return ""; //only when there is a result

            return GetWindFormatted(result.Wind.Value);
        }
        public static string GetWindFormatted(decimal windValue)
        {
            // The sign is always shown: 1.5 gives "+1.5", -0.3 gives "-0.3" and zero gives "0.0".
            return windValue.ToString("+0.0;-0.0;0.0", CultureInfo.InvariantCulture);
        }

        public static string GetConrentrationTimeFormatted(TimeSpan? ts)
		{
            if (!ts.HasValue) return "";

            // Only the minutes component and seconds are printed, so 75 seconds shows "1:15" and
            // any hours are dropped.
            return ts.Value.ToString("m\\:ss");
        }

        public static string GetTryFormatted(Result result)
        {
            // Order is zero-based, while the display shows tries starting from 1.
            return (result.Order + 1).ToString();
        }


        /// <summary>
        /// Same ordering and casing as GetShortenedName, but without truncation.
        /// </summary>
        public static string GetCompetitorName(Competitor c, bool lastnameToUpper = true)
        {
            if (c == null) return "";

            List<string> names = new List<string>();
            names.Add(lastnameToUpper ? c?.Infix?.ToUpper() : c?.Infix);
            names.Add(lastnameToUpper ? c?.Lastname.ToUpper() : c?.Lastname);
            names.Add(c?.Firstname);
            return names.ToDelimitedString(" ", true, true);
        }

        public static string GetRoundRankOrNoMarkText(Result result, bool withPoint = true)
        {
            // Uses the entry's group rank.
            return GetRankOrNoMarkText(result.Entry, result.Entry?.Grouprank, withPoint);
        }


        public static string GetRankOrNoMarkText(Entry entry, RankType rankType, bool withPoint = true)
        {
            // RankOfInterestHelper picks which rank to show for the given rankType.
            return GetRankOrNoMarkText(entry, RankOfInterestHelper.GetRank(entry, rankType), withPoint);
        }

        /// <summary>
        /// A positive rank gives the rank text. Without one, a WE entry that has not failed shows
        /// the WE text. A null entry or any non-vertical-jump event shows TecNoMark, and a vertical
        /// jump shows its neutral variant.
        /// </summary>
        public static string GetRankOrNoMarkText(Entry entry, int? rank, bool withPoint = true)
        {
            if (rank.HasValue && rank.Value > 0)
            {
                // The entry can be null here because a positive rank never reads it.
                return GetRankText(null, rank.Value, withPoint);
            }
            else
            {
                if (entry?.Type == EntryType.WE && !entry.HasFailState()) return DisplayLanguage.Instance.EntryTypeWE;
                else if (entry == null || entry.Round.Event.Type != EventType.VerticalJump) return DisplayLanguage.Instance.TecNoMark;
                else return DisplayLanguage.Instance.TecNoMarkNeutral;
            }
        }



        public static string GetGroupRankText(SingleEntry entry, bool withPoint = true)
        {
            return GetRankText(entry, entry?.Grouprank ?? 0, withPoint);
        }

        /// <summary>
        /// Rank 3 gives "3." with the point and "3" without it. A rank of zero or below gives the
        /// WE text for a WE entry that has not failed, and "-" otherwise.
        /// </summary>
        public static string GetRankText(Entry entry, int rank, bool withPoint = true)
        {
            if (rank > 0 & withPoint)
            {
                return rank.ToString() + ".";
            }
            else if (rank > 0)
            {
                return rank.ToString();
            }
            else
            {
                //no rank yet
                if (entry != null)
                {
                    EntryState state = entry.State;
                    // In a multi event, a multi entry's state comes from GetMultiState instead of
                    // State.
                    if (entry is MultiEntry && ((MultiEntry)entry).Round.Event.Type == EventType.Multi)
                        state = ((MultiEntry)entry).GetMultiState();

                    if (entry.Type == EntryType.WE && !state.IsFailState()) return DisplayLanguage.Instance.EntryTypeWE;
                }
                return "-";
            }
        }



        public static void SignalConnectionStateChanged(DisplayConnectionStateChangedDelegate connectionStateChanged, System.ComponentModel.ISynchronizeInvoke sync, IDisplayOutputDevice sender, DisplayConnectionState state)
        {
            // Returns early when no one is listening. When sync needs an invoke, BeginInvoke
            // queues the call without waiting; otherwise the handler runs directly on the current
            // thread.
            if (connectionStateChanged == null) return; // no one is listening

            if (sync != null && sync.InvokeRequired)
            {
                sync.BeginInvoke(connectionStateChanged, new object[] { sender, state });
            }
            else
            {
                connectionStateChanged(sender, state);
            }
        }

        /// <summary>
        /// The event name and the class string each pass through the language's short-name
        /// replacements and are joined by a space.
        /// </summary>
        public static string GetShortEventAndClassName(HeatGroup hg)
        {
            if (hg == null) return "";


            string eventName = hg.Round.Event.Name;
            eventName = DisplayLanguage.Instance.ReplaceEventWithShorts(eventName);

            string className = hg.Round.Event.getClassesString(false, true, true);
            className = DisplayLanguage.Instance.ReplaceClassShorts(className);


            return eventName + " " + className;
        }

        public static string GetGenderCode(Competitor c)
        {
            // Male gives "M", Female gives "W", and any other gender or a null competitor gives
            // "X".
            if (c != null && c.Gender == Gender.Male) return "M";
            else if (c != null && c.Gender == Gender.Female) return "W";
            else return "X";
        }

        public static bool GetConcentrationTimeWarning(TimeSpan? ts)
        {
            if (!ts.HasValue) return false;

            // Warns at 15 seconds or less, including zero and negative spans.
            if (ts.Value <= TimeSpan.FromSeconds(15)) return true;

            return false;
        }
    }
}
