/*
 * Extension helpers that write athlete, event, record and layout data into a graphics title. They
 * write through named text and image fields such as "text_name" and through named scene actions.
 * Competitor and entry overloads turn domain objects into strings, mostly through DisplayHelper,
 * then forward to the string overloads, which turn blank input into empty text before writing.
 * Several helpers pair a text write with an on/off scene action, so the title's visibility follows
 * whether a value exists.
 */
using System;
using System.Linq;

using MoreLinq;

using norririo.competition;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Language;

using BRARETEC.WelleNo;

namespace norririo.liveboard.LorvelioGS2
{
    public static class LorvelioHelper
    {
        /// <summary>
        /// Public and mutable, so changing it redirects every flag path built afterwards. It must
        /// end with a separator because paths are built by plain concatenation.
        /// </summary>
        public static string FlagsDirectory = "flags/";
        public static string FlagFileExtension = ".png";

        /// <summary>
        /// Joins directory, code and extension by concatenation; for example "GER" gives
        /// "flags/GER.png". A null code gives "flags/.png", because C# treats a null operand of +
        /// on strings as empty.
        /// </summary>
        public static string GetFlagImageFile(string nationCode)
        {
            return FlagsDirectory + nationCode + FlagFileExtension;
        }

        public static void SetName(this Title title, Competitor comp, bool lastNameToUpper, bool teamNameToUpper)
        {
            SetName(title, DisplayHelper.GetName(comp, lastNameToUpper, teamNameToUpper));
        }

        /// <summary>
        /// Null or whitespace-only names become an empty string, so the field is cleared rather
        /// than left showing blanks.
        /// </summary>
        public static void SetName(this Title title, string fullName)
        {
            if (string.IsNullOrWhiteSpace(fullName)) fullName = "";
            title.SetText("text_name", fullName);
        }

        public static void SetClub(this Title title, Competitor comp)
        {
            SetClub(title, DisplayHelper.GetClubName(comp));
        }

        public static void SetClub(this Title title, string clubName)
        {
            if (string.IsNullOrWhiteSpace(clubName)) clubName = "";
            title.SetText("text_club", clubName);
        }

        public static void SetNation(this Title title, Competitor comp)
        {
            SetNation(title, DisplayHelper.GetNation(comp), DisplayHelper.GetFlagName(comp));
        }

        /// <summary>
        /// When no flag is given, the nation text doubles as the flag code. With a null or empty
        /// nation and no flag, the image path becomes "flags/.png".
        /// </summary>
        public static void SetNation(this Title title, string nation, string flag = null)
        {
            if (nation == null) nation = "";
            title.SetText("text_nation", nation);
            if (flag == null) flag = nation;
            title.SetFileName("image_nation", GetFlagImageFile(flag));
        }

        /// <summary>
        /// Puts a single value into "text_posrank", preferring rank over position over bib. Bib
        /// reuses the "set_pos" action, so bib and position share one look. "set_on_posrank" always
        /// runs first and is undone by "set_off_posrank" when all three are blank. Example: bib
        /// "12", pos null, rank "" gives the text "12" after the actions set_on_posrank and
        /// set_pos.
        /// </summary>
        public static void SetBibPosRank(this Title title, string bib, string pos, string rank = null)
        {
            title.CallSceneAction("set_on_posrank");
            string text = "";
            if (!string.IsNullOrWhiteSpace(rank))
            {
                text = rank;
                title.CallSceneAction("set_rank");
            }
            else if (!string.IsNullOrWhiteSpace(pos))
            {
                text = pos;
                title.CallSceneAction("set_pos");
            }
            else if (!string.IsNullOrWhiteSpace(bib))
            {
                text = bib;
                title.CallSceneAction("set_pos");
            }

            if (string.IsNullOrWhiteSpace(text))
            {
                title.CallSceneAction("set_off_posrank");
                title.SetText("text_posrank", "\\u0001");
                return;
            }

            title.SetText("text_posrank", text);
        }

        /// <summary>
        /// A SingleEntry supplies its heat group; any other entry passes none, so the name comes
        /// from the round alone. behaviour must be non-null whenever entry is.
        /// </summary>
        public static string GetNameEventSingleLine(Entry entry, TvBehaviour behaviour)
        {
            if (entry == null) return "";
            if (entry is SingleEntry)
                return DisplayHelper.GetSingleEventName((entry as SingleEntry).HeatGroup, entry.Round,
                    null, false, true, behaviour.ShowListHeatNameWithCount);
            return DisplayHelper.GetSingleEventName(null, entry.Round,
                null, false, true, behaviour.ShowListHeatNameWithCount);
        }
        
        /// <summary>
        /// Uses the detailed event name unless classOnly is given, in which case NameWithInfo plus
        /// the class name is used. An alternative-evaluation team wins over a plain alternative
        /// evaluation. Example: "Long Jump" with evaluation "U20" becomes "Long Jump - U20". round
        /// and round.Event must be non-null.
        /// </summary>
        public static string GetNameEventSingleLine(Round round, LiveEntrySelectionHelper entry, Class classOnly)
        {
            var evtName = round.Event.DetailNameWithInfo;
            if (classOnly != null)
                evtName = round.Event.NameWithInfo + ' ' + classOnly.Name;

            if (entry != null && entry.AeTeam != null)
                evtName =  $"{evtName} - {entry.AeTeam.AlternativeEvaluation.Name}";
            else if (entry != null && entry.AlternativeEvaluation != null)
                evtName = $"{evtName} - {entry.AlternativeEvaluation.Name}";

            return evtName;
        }

        public static void SetNameEventHeader(this Title title, Round round, LiveEntrySelectionHelper entry, Class classOnly)
        {
            if (round != null)
                SetNameEventHeader(title, GetNameEventSingleLine(round, entry, classOnly));
            else
                SetNameEventHeader(title, "");
        }
        
        public static void SetNameEventHeader(this Title title, Entry entry, TvBehaviour behaviour)
        {
            if (entry != null)
                SetNameEventHeader(title, GetNameEventSingleLine(entry, behaviour));
            else
                SetNameEventHeader(title, "");
        }

        /// <summary>
        /// A blank name only runs "set_off_header"; the old "text_header" content stays in place
        /// because nothing overwrites it.
        /// </summary>
        public static void SetNameEventHeader(this Title title, string name)
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                title.SetText("text_header", name);
                title.CallSceneAction("set_on_header");
            }
            else
            {
                title.CallSceneAction("set_off_header");
            }
        }

        /// <summary>
        /// Sets the sprint layout first as a baseline, then overrides it; the thresholds are
        /// strict. Examples: 400 stays sprint, 800 gives middle, 10000 gives long, and a 3000
        /// steeplechase gets middle then long. An Endurance event gets long at any length.
        /// </summary>
        public static void SetValueWidth(this Title title, Event evt)
        {
            title.CallSceneAction("set_sprintdistance");
            if (evt.CourseLength > 5000)
                title.CallSceneAction("set_longdistance");
            else if (evt.CourseLength > 400)
                title.CallSceneAction("set_middledistance");

            if ((evt.IsSteeplechase && evt.CourseLength >= 3000) || evt.Type == EventType.Endurance)
                title.CallSceneAction("set_longdistance");
        }

        public static void SetHeatListHeader(Title title, TvBehaviour behaviour, HeatGroup hg)
        {
            if (title == null || hg == null || behaviour == null) return;

            string heatName = "";
            if (hg.Squad != null)
                heatName += hg.Squad.Name + " - ";

            // Counts heat groups of the same round that share this squad. Null squads match each
            // other, so a round without squads counts all of its heat groups.
            int countSquadHG = hg.Round.HeatGroups.Count(h => hg.Squad == h.Squad);

            if (countSquadHG > 1)
            {
                heatName += hg.Name;
                // The count suffix is added only outside finals, with the count passed as the
                // first format argument. If formatting throws, the error is logged as a warning
                // and the heat name stays without the suffix.
                if (behaviour.ShowListHeatNameWithCount && hg.Round.Type != RoundType.Final)
                    try
                    {
                        heatName += string.Format(DisplayLanguage.Instance.ListHeatCountExtension, countSquadHG);
                    }
                    catch (Exception ex)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(title, "Heat Name Format: " + ex, GlobalLogLevel.Warning);
                    }
            }
            else
            {
                heatName += hg.Round.Name;
            }
            var evtName = hg.Round.Event.NameWithInfo + ' ' + hg.Round.Event.ClassesOrCategoryText;
            if (!string.IsNullOrWhiteSpace(hg.Round.Event.EventInfo) && heatName.Contains(hg.Round.Event.EventInfo))
                evtName = hg.Round.Event.Name + ' ' + hg.Round.Event.ClassesOrCategoryText;
            title.SetText("text_header1",
                evtName);
            title.SetText("text_header2", heatName);
        }

        /// <summary>
        /// Takes at most two records after DistinctBy on Code, which keeps the first record per
        /// code. With a heat group the lookup uses the heat's start time; without one it calls the
        /// round overload that takes true.
        /// </summary>
        public static void SetListRecords(Title title, Round round, HeatGroup hg, bool isStartList)
        {
            var list = new System.Collections.Generic.List<Record>();
            if (hg != null)
            {
                if (isStartList)
                    list = round.GetRecordsList(hg.StartDateTime, RecordTrackCaller.Gfx).DistinctBy(r => r.Code)
                        .Take(2).ToList();
                else
                    list = round.GetRecordsList(hg.StartDateTime, RecordTrackCaller.Gfx).DistinctBy(r => r.Code).Take(2).ToList();
            }
            else
            {
                list = round.GetRecordsList(true, RecordTrackCaller.Gfx).DistinctBy(r => r.Code).Take(2).ToList();
            }

            // With no records the block is hidden and no record fields are written.
            if (list.Count == 0)
            {
                title.CallSceneAction("set_off_records");
                return;
            }

            string l1 = list.First().ResolverTracker.PrintCode;
            string l1val = DisplayHelper.FormartValue(list.First().OutputValue(round.Event.ValueFormat), false);

            if (list.Count == 1)
            {
                title.CallSceneAction("set_on_records1");
                title.SetText("text_record1", l1);
                title.SetText("text_record1_value", l1val);
            }
            else if (list.Count == 2)
            {
                string l2 = list[1].ResolverTracker.PrintCode;
                string l2val = DisplayHelper.FormartValue(list[1].OutputValue(round.Event.ValueFormat), false);
                
                // With two records the slots are reversed: the first list entry goes to slot 2 and
                // the second to slot 1.
                title.CallSceneAction("set_on_records2");
                title.SetText("text_record2", l1);
                title.SetText("text_record2_value", l1val);
                title.SetText("text_record1", l2);
                title.SetText("text_record1_value", l2val);
            }
        }
    }
}
