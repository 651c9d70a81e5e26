/*
 * Maps bracketed placeholder tokens such as "[Rank]" in print templates to text taken from an
 * entry, a team of an alternative evaluation, a competitor and the competition. The static
 * constructor gathers the tokens into two lists, and the conversion methods walk them. One pair of
 * methods swaps stored tokens for localized display names in formulas and back. The editor-control
 * overload of getData handles the tokens whose layout depends on control settings, such as member
 * lists, event lines, indexed athletes and performances. It passes whatever it does not settle
 * itself, lowercased, to the field-name overload, which finds the value in one chain of
 * comparisons. replaceSpecificField fills tokens followed by a one- or two-digit index from the
 * entry's relay members.
 */
using System;
using System.Collections.Generic;
using norririo.resources;
using norririo.competition;
using norririo.resources.Internationalization;
using norririo.UI;
using norririo.resources.Helper;
using System.Linq;
using System.Text.RegularExpressions;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.competition.Helper;
using norririo.jsondata;
using WPFLocalizeExtension.Extensions;
using BRARETEC;
using Event = norririo.competition.Event;

namespace norririo.Printing.Pdos {
    /// <summary>
    /// Holds no instance state. The token fields and both lists are static and shared by every
    /// caller, and the static constructor fills the lists once from the field values as they are at
    /// that moment.
    /// </summary>
    static public class DBFields {
        /// <summary>
        /// Each field's value is the literal token written into templates and formulas, and the
        /// code compares and replaces by these values, not by the field names. getData and
        /// replaceSpecificField match tokens ignoring case, while the formula conversions use
        /// case-sensitive Replace.
        /// </summary>
        public static string CompetitionName = "[CompetitionName]";
        public static string CompetitionArea = "[CompetitionArea]";
        public static string CompetitionLocation = "[CompetitionLocation]";
        public static string CompetitionTown = "[CompetitionTown]";
        public static string CompetitionDate = "[CompetitionDate]";
        public static string FullCompetitionDate = "[FullCompetitionDate]";
        public static string CompetitionEndDate = "[CompetitionEndDate]";
        public static string FullCompetitionEndDate = "[FullCompetitionEndDate]";
        public static string PrintDate = "[PrintDate]";
        public static string CompetitorName = "[CompetitorName]";
        public static string CompetitorNameReverse = "[CompetitorNameReverse]";
        public static string Rank = "[Rank]";
        public static string Bib = "[Bib]";
        public static string EntryValue = "[EntryValue]";
        public static string CompetitorBirthdate = "[CompetitorBirthdate]";
        public static string CompetitorBirthYear = "[CompetitorBirthyear]";
        public static string EventBegin = "[EventBegin]";
        public static string EventBeginDate = "[EventBeginDate]";
        public static string FullEventBeginDate = "[FullEventBeginDate]";
        public static string ClassShort = "[ClassShort]";
        public static string EventShort = "[EventShort]";
        public static string Club = "[Club]";
        public static string Nation = "[Nation]";
        public static string EventName = "[EventName]";
        public static string EventNameRun = "[EventNameRun]";
        public static string EventNameInfo = "[EventNameInfo]";
        public static string EventInfo = "[EventInfo]";
        public static string ClassName = "[ClassName]";
        /// <summary>
        /// Every token starts with its only '[' and ends with its only ']', so one token can't
        /// occur inside another. For example, "[Value]" is not found inside "[ValueWithUnit]" when
        /// formulas are rewritten with Replace.
        /// </summary>
        public static string Value = "[Value]";
        public static string ValueWithUnit = "[ValueWithUnit]";
        public static string SinglePerformance = "[SinglePerformance]";
        public static string SinglePerformanceWithUnit = "[SinglePerformanceWithUnit]";
        public static string SingleEvent = "[SingleEvent]";
        public static string SingleAthlete = "[SingleAthlete]";
        /// <summary>
        /// The token text differs from the field name here, and also for RegistrationtimeInTime,
        /// MultiEvents, TeamInfo1, WorldAthleticsID and ParaClassification. Templates must contain
        /// the value, e.g. "[RegistrationtimeMinutes]".
        /// </summary>
        public static string RegistrationtimeInMinutes = "[RegistrationtimeMinutes]";
        public static string RegistrationtimeInTime = "[RegistrationtimeTime]";
        public static string RoundDate = "[RoundDate]";
        public static string RoundTime = "[RoundTime]";
        public static string FullRoundDate = "[FullRoundDate]";
        public static string EntryType = "[EntryType]";
        public static string EntryTypeLong = "[EntryTypeLong]";
        public static string CallroomTime = "[CallroomTime]";
        public static string Points = "[Points]";
        public static string Squad = "[Squad]";
        public static string TeamName = "[TeamName]";
        public static string TeamEventName = "[TeamEventName]";
        public static string CompetitorForename = "[CompetitorForename]";
        public static string CompetitorSurname = "[CompetitorSurname]";
        public static string TeamMembers = "[TeamMembers]";
        public static string RelayMembers = "[RelayMembers]";
        public static string MultiEvents = "[MultiParts]";
        public static string EntryEnvironment = "[EntryEnvironment]";
        public static string EntryLocation = "[EntryLocation]";
        public static string EntryDate = "[EntryDate]";
        public static string EntryInfo = "[EntryInfo]";
        public static string ExecutionInfo = "[ExecutionInfo]";
        public static string ExecutionInfoShort = "[ExecutionInfoShort]";
        public static string Info1 = "[Info1]";
        public static string TeamInfo1 = "[TeaminfoInfo1]";
        public static string ClubRegion = "[ClubRegion]";
        public static string ClubRegionShort = "[ClubRegionShort]";
        public static string TeamEventNameShort = "[TeamEventNameShort]";
        public static string Seasonbest = "[Seasonbest]";
        public static string Personalbest = "[Personalbest]";
        public static string Gender = "[Gender]";
        public static string HeightWeight = "[HeightWeight]";
        public static string GuideFirstname = "[GuideFirstname]";
        public static string GuideLastname = "[GuideLastname]";
        public static string Guide2Firstname = "[Guide2Firstname]";
        public static string Guide2Lastname = "[Guide2Lastname]";
        public static string GuideData = "[GuideData]";
        public static string Guide2Data = "[Guide2Data]";
        public static string CourseLength = "[CourseLength]";
        public static string CourseLengthValue = "[CourseLengthValue]";
        public static string NettoTime = "[NettoTime]";
        public static string AlternativeEvaluationName = "[AlternativeEvaluationName]";
        public static string AltCategoryName = "[AltCategoryName]";
        public static string Transponder = "[Transponder]";
        public static string Transponder2 = "[Transponder2]";
        public static string Transponder3 = "[Transponder3]";
        public static string Transponder4 = "[Transponder4]";
        public static string WorldAthleticsID = "[WAID]";
        public static string SDMSID = "[SDMSID]";
        public static string ParaClassification = "[ParaClass]";

        /// <summary>
        /// All tokens except the four indexed Single* ones, each added once. Nothing in this class
        /// adds to or removes from it after the static constructor.
        /// </summary>
        public static List<string> baselist = new List<string>();
        /// <summary>
        /// baselist plus SinglePerformance, SinglePerformanceWithUnit, SingleEvent and
        /// SingleAthlete, which templates follow with a member index. Every conversion and
        /// replacement loop in this class walks this list, so a token missing from it is skipped by
        /// all of them.
        /// </summary>
        public static List<string> extendedlist = new List<string>();

        /// <summary>
        /// Runs once, before the class is first used. The order of the Add calls sets the walk
        /// order of both lists, and LocalizationToDBField returns the first token in that order
        /// whose display name matches.
        /// </summary>
        static DBFields() {
            baselist.Add(CompetitionName);
            baselist.Add(CompetitionArea);
            baselist.Add(CompetitionLocation);
            baselist.Add(CompetitionTown);
            baselist.Add(CompetitionDate);
            baselist.Add(FullCompetitionDate);
            baselist.Add(CompetitionEndDate);
            baselist.Add(FullCompetitionEndDate);
            baselist.Add(PrintDate);
            baselist.Add(CompetitorName);
            baselist.Add(CompetitorNameReverse);
            baselist.Add(Rank);
            baselist.Add(Club);
            baselist.Add(Nation);
            baselist.Add(EventName);
            baselist.Add(EventNameInfo);
            baselist.Add(EventInfo);
            baselist.Add(Gender);
            baselist.Add(EventNameRun);
            baselist.Add(ClassName);
            baselist.Add(Value);
            baselist.Add(ValueWithUnit);
            baselist.Add(Bib);
            baselist.Add(EntryValue);
            baselist.Add(CompetitorBirthdate);
            baselist.Add(CompetitorBirthYear);
            baselist.Add(EventBegin);
            baselist.Add(EventBeginDate);
            baselist.Add(FullEventBeginDate);
            baselist.Add(ClassShort);
            baselist.Add(EventShort);
            baselist.Add(AltCategoryName);
            baselist.Add(RegistrationtimeInMinutes);
            baselist.Add(RegistrationtimeInTime);
            baselist.Add(CallroomTime);
            baselist.Add(RoundDate);
            baselist.Add(RoundTime);
            baselist.Add(FullRoundDate);
            baselist.Add(Points);
            baselist.Add(Squad);
            baselist.Add(TeamName);
            baselist.Add(TeamEventName);
            baselist.Add(CompetitorForename);
            baselist.Add(CompetitorSurname);
            baselist.Add(TeamMembers);
            baselist.Add(RelayMembers);
            baselist.Add(EntryType);
            baselist.Add(EntryTypeLong);
            baselist.Add(EntryEnvironment);
            baselist.Add(EntryLocation);
            baselist.Add(EntryDate);
            baselist.Add(EntryInfo);
            baselist.Add(ExecutionInfo);
            baselist.Add(ExecutionInfoShort);
            baselist.Add(MultiEvents);
            baselist.Add(Info1);
            baselist.Add(ClubRegion);
            baselist.Add(TeamEventNameShort);
            baselist.Add(TeamInfo1);
            baselist.Add(ClubRegionShort);
            baselist.Add(AlternativeEvaluationName);
            baselist.Add(Seasonbest);
            baselist.Add(Personalbest);
            baselist.Add(HeightWeight);
            baselist.Add(GuideFirstname);
            baselist.Add(GuideLastname);
            baselist.Add(Guide2Firstname);
            baselist.Add(Guide2Lastname);
            baselist.Add(GuideData);
            baselist.Add(Guide2Data);
            baselist.Add(CourseLength);
            baselist.Add(CourseLengthValue);
            baselist.Add(NettoTime);
            baselist.Add(WorldAthleticsID);
            baselist.Add(SDMSID);
            baselist.Add(ParaClassification);
            baselist.Add(Transponder);
            baselist.Add(Transponder2);
            baselist.Add(Transponder3);
            baselist.Add(Transponder4);

            // AddRange copies the 80 base tokens first, so extendedlist keeps their order, and the
            // four indexed tokens follow at the end.
            extendedlist.AddRange(baselist);
            extendedlist.Add(SinglePerformance);
            extendedlist.Add(SinglePerformanceWithUnit);
            extendedlist.Add(SingleEvent);
            extendedlist.Add(SingleAthlete);
        }



        /// <summary>
        /// Turns a stored placeholder such as "[Rank]" into its display form by looking up
        /// "norririo.resources:printObjects:Rank" and wrapping the result in brackets again. Null or
        /// blank input gives an empty string.
        /// </summary>
        public static string DBFieldToLocalization(string dbf) {
            if (String.IsNullOrWhiteSpace(dbf)) return "";
            // TrimStart and TrimEnd remove every leading '[' and trailing ']', so the resource key
            // gets the bare name, e.g. "[ClassShort]" gives the key suffix "ClassShort".
            string bi = dbf.TrimStart('[').TrimEnd(']');
            return "[" + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printObjects:" + bi) + "]";
        }

        /// <summary>
        /// Reverses DBFieldToLocalization for a single display name. Each token in extendedlist is
        /// localized and compared exactly (case-sensitive) with the input, and the first equal one
        /// is returned. Blank input, or input that matches no token, gives an empty string. Each
        /// call does up to one resource lookup per token.
        /// </summary>
        public static string LocalizationToDBField(string locdbf) {

            if (String.IsNullOrWhiteSpace(locdbf)) return "";
            foreach (string da in extendedlist) {                
                if (locdbf == DBFieldToLocalization(da)) {
                    return da;
                }
            }
            return "";
        }

        /// <summary>
        /// Rewrites a formula typed with display names into stored tokens by replacing, for every
        /// token, all occurrences of its localized form. The replacements run in extendedlist order
        /// on the growing result, so text produced by one step is still searched by later steps.
        /// Blank input gives an empty string.
        /// </summary>
        public static string LocalizationToFormula(string locformula) {

            if (String.IsNullOrWhiteSpace(locformula)) return "";

            string formula = locformula;
            
            foreach (string abw in extendedlist) {     
                formula = formula.Replace(DBFieldToLocalization(abw), abw);
            }
            return formula;
        }

        /// <summary>
        /// Inverse of LocalizationToFormula: each stored token in the formula is swapped for its
        /// bracketed localized name, and separators such as " / " between tokens stay as they are.
        /// Text that is not a listed token is left unchanged.
        /// </summary>
        public static string FormulaToLocalization(string formula) {

            if (String.IsNullOrWhiteSpace(formula)) return "";

            string locformula = formula;

            foreach (string abw in extendedlist) {
                locformula = locformula.Replace(abw, DBFieldToLocalization(abw));
            }
            return locformula;
        }

        /// <summary>
        /// Resolves the token selected in a template field control. The token comes from the
        /// control's combo box and its options from the control's text boxes and check boxes. comp,
        /// when given, is passed on, and cpo may be null, in which case its print options count as
        /// off. Tokens handled here return directly; anything else, including cases a branch here
        /// does not settle, is passed to the field-name overload at the end.
        /// </summary>
        public static string getData(EntrySelectionHelper ent, ucDBtext ft, Competitor comp = null, CertificationPrintOptions cpo = null) {

            // SelectedItem must be a string token. Lowercasing it lets each branch compare against
            // the lowercased field values, so the token's case in the list doesn't matter.
            string selItem = ((string)ft.cmb_Field.SelectedItem).ToLower();

            string wert = "";
            // Number of names per output line for TeamMembers and MultiEvents. Int32.TryParse sets
            // it to 0 when the text is not a number, and with 0 every name ends in a line break,
            // because the counter is at least 0 after each increment.
            int ppzt = 2;

            if (selItem == DBFields.TeamMembers.ToLower()) {
                Int32.TryParse(ft.tb_teammembers.Text, out ppzt);

                // A team entry lists its relay members. Otherwise, for an alternative-evaluation
                // team, the names come from its multi entries or, if there are none, from its
                // single entries. With neither, this branch ends and the token reaches the
                // field-name overload, which has no branch for it and returns an empty string.
                if (ent.Entry != null && ent.Entry.isTeamEntry) {
                    int temp = 0;
                    // Only members that are single competitors are listed, sorted by Name before
                    // the line splitting below.
                    foreach (RelayMember mem in ent.Entry.RelayMembers.Where(rm => rm.Competitor.Type == CompetitorType.Single).OrderBy(rm => rm.Competitor.Name)) {
                        // With PrintOnlyHeatEntries, a member is skipped only when none of its
                        // single entries is in a heat group and none of its relay participations
                        // has a parent whose MultiEntry is this team entry.
                        if (cpo != null && cpo.PrintOnlyHeatEntries) {
                            if (mem.Competitor.SingleEntries.All(se => se.HeatGroup == null)) {
                                if (!mem.Competitor.getRelayParticipations().Any(r => r.Parents.FirstOrDefault(p => p.MultiEntry == ent.Entry) != null)) {
                                    //prüfen ob die Staffel einen Bezug zum Heat dieser Einzelnennung hat; ansonsten überspringen
                                    continue;
                                }
                            }
                        }

                        // Names are joined as "First Last". Worked example with ppzt 2 and three
                        // members A, B, C: after A the counter is 1, so ", " follows; after B it
                        // reaches 2, resets, and a line break follows; after C ", " follows. That
                        // gives "A, B" on one line and "C, " on the next, before trimming.
                        wert = wert + mem.Competitor.Firstname + " " + mem.Competitor.Lastname;
                        temp++;

                        if (temp >= ppzt) {
                            temp = 0;
                            wert = wert + System.Environment.NewLine;
                        } else {
                            wert = wert + ", ";
                        }
                    }

                    // Trim strips only commas and spaces from both ends. The trailing ", " of the
                    // example above goes, but a trailing line break stays, which happens when the
                    // member count is a multiple of ppzt.
                    wert = wert.Trim(new char[] { ',', ' ' });
                    return wert;
                } else if (ent.AeTeam != null) {
                    int temp = 0;

                    // Multi entries are preferred over single entries; only one of the two lists
                    // is used.
                    if (!ent.AeTeam.Entries.IsNullOrEmtpy()) {
                        foreach (MultiEntry rm in ent.AeTeam.Entries.Where(rm => rm.Competitor.Type == CompetitorType.Single).OrderBy(rm => rm.Competitor.Name)) {
                            wert = wert + rm.Competitor.Firstname + " " + rm.Competitor.Lastname;
                            temp++;

                            if (temp >= ppzt) {
                                temp = 0;
                                wert = wert + System.Environment.NewLine;
                            } else {
                                wert = wert + ", ";
                            }
                        }
                    } else if (!ent.AeTeam.SingleEntries.IsNullOrEmtpy()) {
                        // Single entries are ordered by BestValue ascending and then by name,
                        // unlike the name-only order used for multi entries and relay members.
                        foreach (SingleEntry rm in ent.AeTeam.SingleEntries.Where(rm => rm.Competitor.Type == CompetitorType.Single).OrderBy(rm => rm.BestValue).ThenBy(rm => rm.Competitor.Name)) {
                            wert = wert + rm.Competitor.Firstname + " " + rm.Competitor.Lastname;
                            temp++;

                            if (temp >= ppzt) {
                                temp = 0;
                                wert = wert + System.Environment.NewLine;
                            } else {
                                wert = wert + ", ";
                            }
                        }
                    }


                    wert = wert.Trim(new char[] { ',', ' ' });
                    return wert;

                }

            } else if (selItem == DBFields.MultiEvents.ToLower()) {
                // Here ppzt is the number of events per line, read from its own text box, with the
                // same 0 rule as for TeamMembers.
                Int32.TryParse(ft.tb_multievents.Text, out ppzt);

                // An alternative-evaluation team gets an empty list, which yields an empty string.
                // mes stays null when the entry is neither a multi entry nor a child of another
                // event, and the result is then an empty string too.
                List<Event> mes = null;
                if (ent.AeTeam != null) {
                    //bei AE's haben wir hier noch keine Eventliste, erstmal Dummy:
                    mes = new List<Event>();
                } else if (ent.Entry is MultiEntry) {
                    // For a multi entry, the list is the entry's own child events, in their Order.
                    mes = ent.Entry.Round.Event.Children.OrderBy(c => c.Order).Select(c => c.Child).ToList();
                } else if (ent.Entry.Round.Event.Parents.Count > 0) {
                    // For a child event, the list is the children of its first parent, i.e. the
                    // sibling events including this one, in their Order.
                    mes = ent.Entry.Round.Event.Parents.First().Parent.Children.OrderBy(c => c.Order).Select(c => c.Child).ToList();
                }

                int temp = 0;
                if (mes != null) {


                    foreach (Event ev in mes) {
                        // Each event becomes "Name:_____" with a blank to write in. For example,
                        // with ppzt 3 and five events, the first three share a line and the last
                        // two go on the next.
                        wert = wert + ev.Name + ":_____";
                        temp++;

                        if (temp >= ppzt) {
                            temp = 0;
                            wert = wert + System.Environment.NewLine;
                        } else {
                            wert = wert + ", ";
                        }
                    }
                }

                wert = wert.Trim(new char[] { ',', ' ' });
                return wert;

            } else if (selItem == DBFields.SingleAthlete.ToLower()) {

                // The number in the text box is a 1-based position, and decrementing it makes a
                // list index. Both 0 and text that is not a number end up below zero and give an
                // empty string.
                int ppzt2 = 0;
                Int32.TryParse(ft.tb_single_member.Text, out ppzt2);

                Competitor person;
                // For an alternative-evaluation team, multi entries are ranked by BestValue
                // descending and then by name, while single entries use ascending BestValue. The
                // count checks return an empty string before ElementAtOrDefault when the position
                // is past the list.
                if (ent.AeTeam != null) {
                    ppzt2--;
                    if (ppzt2 < 0) return "";
                    
                    Entry element = null;
                    if (ent.AeTeam.Entries != null && ent.AeTeam.Entries.Any()) {
                        if (ent.AeTeam.Entries.Count < (ppzt2 + 1)) return "";
                        element = ent.AeTeam.Entries.OrderByDescending(rm => rm.BestValue).ThenBy(rm => rm.Competitor.Name).ElementAtOrDefault(ppzt2);
                    } else if (ent.AeTeam.SingleEntries != null && ent.AeTeam.SingleEntries.Any()) {
                        if (ent.AeTeam.SingleEntries.Count < (ppzt2 + 1)) return "";
                        element = ent.AeTeam.SingleEntries.OrderBy(rm => rm.BestValue).ThenBy(rm => rm.Competitor.Name).ElementAtOrDefault(ppzt2);
                    }

                    if (element == null) return "";
                    person = element.Competitor;

                } else {

                    ppzt2--;
                    if (ppzt2 < 0) return "";
                    // For an entry, the position picks from its ordered relay members, or from the
                    // members of all rounds when PrintAllRelayMembers is set; e.g. the text "2"
                    // picks list[1].
                    List<RelayMember> list = ent.Entry.GetRelayMembersOrdered();
                    if (cpo != null && cpo.PrintAllRelayMembers) {
                        list = ent.Entry.GetRelayMembersOfAllRounds();
                    }
                    // An index at or past the end of the list gives an empty string.
                    if (ppzt2 >= list.Count) return "";

                    RelayMember element = list[ppzt2];
                    if (element == null) return "";
                    person = element.Competitor;
                }

                // Without a selected format the name prints as "First Last".
                // LastnameCommaFirstname gives "Last, First", and any other format gives "Last
                // First".
                NameFormat format = NameFormat.FirstnameLastname;
                if (ft.cb_Nameformat.SelectedItem != null) {
                    format = (NameFormat)ft.cb_Nameformat.SelectedItem;
                }

                if (format == NameFormat.FirstnameLastname)
                    return person.Firstname + " " + person.Lastname;
                else if (format == NameFormat.LastnameCommaFirstname)
                    return person.Lastname + ", " + person.Firstname;
                else
                    return person.Lastname + " " + person.Firstname;

            } else if (selItem == DBFields.SinglePerformance.ToLower()) {

                // Positions work as for SingleAthlete: 1-based text, and 0 or text that is not a
                // number gives an empty string.
                int ppzt2 = 0;
                Int32.TryParse(ft.tb_single_performance.Text, out ppzt2);

                ppzt2--;
                if (ppzt2 < 0) return "";

                // Only alternative-evaluation teams are resolved here. An entry, or a team with
                // neither list filled, leaves this branch and reaches the field-name overload,
                // which has no branch for this token and returns an empty string.
                if (ent.AeTeam != null) {
                    if (ent.AeTeam.Entries != null && ent.AeTeam.Entries.Any()) {
                        if (ent.AeTeam.Entries.Count < (ppzt2+1)) return "";
                        var element = ent.AeTeam.Entries.OrderByDescending(rm => rm.BestValue).ThenBy(rm => rm.Competitor.Name).ElementAtOrDefault(ppzt2);
                        if (element == null) return "";
                        // Team multi entries print their multi points with format "#,0.#": group
                        // separators and at most one decimal, e.g. 1234.56 prints as 1,234.6 under
                        // an English culture.
                        return element.getMultiPoints().ToString("#,0.#");
                    } else if (ent.AeTeam.SingleEntries != null && ent.AeTeam.SingleEntries.Any()) {
                        if (ent.AeTeam.SingleEntries.Count < (ppzt2 + 1)) return "";
                        var element = ent.AeTeam.SingleEntries.OrderBy(rm => rm.BestValue).ThenBy(rm => rm.Competitor.Name).ElementAtOrDefault(ppzt2);
                        if (element == null) return "";
                        string kk = ""; ;
                        // A single entry with a net finish time prints it as an hours string;
                        // otherwise its best performance prints with asterisks removed.
                        if (element.NettoFinishtime.HasValue) {
                            kk = element.NettoFinishtime.Value.GetTimeHoursString();
                        } else {
                            kk = element.Best.PrintString(true).Replace("*", String.Empty);
                        }
                        return kk;
                    }
                    //für die anderen nehmen wir unten den normalen Standardfall


                }
            } else if (selItem == DBFields.SinglePerformanceWithUnit.ToLower()) {

                // Selects like SinglePerformance but reads its own text box, and the results carry
                // a unit: the localized points word after multi points, and PrintString(true,
                // true) for performances.
                int ppzt2 = 0;
                Int32.TryParse(ft.tb_single_performancevalue.Text, out ppzt2);

                ppzt2--;
                if (ppzt2 < 0) return "";

                if (ent.AeTeam != null) {
                    if (ent.AeTeam.Entries != null && ent.AeTeam.Entries.Any()) {
                        if (ent.AeTeam.Entries.Count < (ppzt2 + 1)) return "";
                        var element = ent.AeTeam.Entries.OrderByDescending(rm => rm.BestValue).ThenBy(rm => rm.Competitor.Name).ElementAtOrDefault(ppzt2);
                        if (element == null) return "";
                        return element.getMultiPoints().ToString("#,0.#") + " " + norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:points");
                    } else if (ent.AeTeam.SingleEntries != null && ent.AeTeam.SingleEntries.Any()) {
                        if (ent.AeTeam.SingleEntries.Count < (ppzt2 + 1)) return "";
                        var element = ent.AeTeam.SingleEntries.OrderBy(rm => rm.BestValue).ThenBy(rm => rm.Competitor.Name).ElementAtOrDefault(ppzt2);
                        if (element == null) return "";
                        string kk = ""; ;
                        if (element.NettoFinishtime.HasValue) {
                            kk = element.NettoFinishtime.Value.GetTimeHoursString();
                        } else {
                            kk = element.Best.PrintString(true, true).Replace("*", String.Empty);
                        }
                        return kk;
                    }
                    //für die anderen nehmen wir unten den normalen Standardfall

                }

            } else if (selItem == DBFields.RelayMembers.ToLower() && ent.Entry != null) {
                // An alternative-evaluation team has no entry and so no relay members; it falls
                // through to the field-name overload, which prints nothing for this field.
                // Unchecked and indeterminate check boxes both count as off.
                bool printbib = ft.cb_printBib.IsChecked.HasValue && ft.cb_printBib.IsChecked.Value;
                bool printorder = ft.cb_printOrder.IsChecked.HasValue && ft.cb_printOrder.IsChecked.Value;
                bool printEmptyMembers = ft.cb_printEmptyMembers.IsChecked.HasValue && ft.cb_printEmptyMembers.IsChecked.Value;

                // With PrintAllRelayMembers, the members of all rounds are listed and numbered 1,
                // 2, 3 in list order. Otherwise the ordered members are used, labelled with their
                // own Order.
                bool printAllMembers = cpo != null && cpo.PrintAllRelayMembers;
                List<RelayMember> relays = ent.Entry.GetRelayMembersOrdered().ToList();
                if (printAllMembers) {
                    relays = ent.Entry.GetRelayMembersOfAllRounds();
                }

                int currentCounter = 0;
                // minRelay is the number of starting places, and an event that sets 0 counts as 4.
                // It decides which members get their Order as a label and how many blank lines are
                // added.
                int minRelay = ent.Entry.Round.Event.MinRelayMembers;
                if (minRelay == 0)
                    minRelay = 4;

                for (int z = 0; z < relays.Count; z++) {
                    RelayMember rm = relays[z];
                    if (printorder) {
                        if (printAllMembers) {
                            wert = wert + (z + 1).ToString() + ": ";
                        } else {
                            // Members past the first minRelay are labelled "E: " instead of an
                            // order number; e.g. with minRelay 4 and six members, the fifth and
                            // sixth print as "E: ".
                            if (currentCounter < minRelay) {
                                wert = wert + rm.Order.ToString() + ": ";
                            } else {
                                wert = wert + "E: ";
                            }
                        }
                    }

                    // Each member takes one line: the optional order label, the optional bib
                    // followed by a space, then the competitor's Name.
                    if (printbib) {
                        wert = wert + rm.Competitor.Bib + " ";
                    }

                    wert = wert + rm.Competitor.Name;
                    wert = wert + System.Environment.NewLine;

                    currentCounter++;
                }

                // Blank lines fill the places up to minRelay after the listed members; e.g. two
                // members and minRelay 4 add lines numbered 3 and 4. The number here is the place,
                // not a member's Order, and no space follows its colon.
                if (printEmptyMembers) {

                    for (int z = currentCounter; z < minRelay; z++) {
                        if (printorder) {
                            wert = wert + (z + 1).ToString() + ":";
                        }

                        wert = wert + "__________________";
                        wert = wert + System.Environment.NewLine;
                    }
                }
                return wert;
            }

            // Tokens not returned above are resolved by the field-name overload. selItem is
            // already lowercased, and that overload lowercases it again.
            return DBFields.getData(ent, selItem, comp, cpo);
        }  

        /// <summary>
        /// Resolves one token to text for an entry selection. comp, when set, replaces the entry's
        /// competitor for the person fields, while the team fields use the entry or the
        /// alternative-evaluation team. Any exception in a branch is swallowed and the value
        /// assigned so far is returned, so a selection lacking the data a token needs yields an
        /// empty string instead of an error. Unknown tokens also give an empty string.
        /// </summary>
        public static string getData(EntrySelectionHelper ent, string field, Competitor comp, CertificationPrintOptions cpo) {
            // Month names in the long date formats use this culture: the printing culture from the
            // application settings when running inside App, otherwise the thread's current
            // culture.
            System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
            if(System.Windows.Application.Current != null && System.Windows.Application.Current is App) {
                //für Druck

                cultureInfo = ((App)System.Windows.Application.Current).Settings.PrintingCultureInfo;
            }

            string wert = "";
            try {
                // Lowercasing makes the comparisons below case-insensitive. The chain is tested in
                // order and the first matching token wins.
                field = field.ToLower();
                if (field == DBFields.CompetitionName.ToLower()) {
                    wert = ent.Competition.Name;
                } else if (field == DBFields.CompetitionArea.ToLower()) {
                    wert = ent.Competition.Area;
                } else if (field == DBFields.CompetitionLocation.ToLower()) {
                    wert = ent.Competition.LocationName;
                } else if (field == DBFields.CompetitionTown.ToLower()) {
                    wert = ent.Competition.Town;
                } else if (field == DBFields.CompetitionDate.ToLower()) {
                    // In "dd.MM.yyyy" the dots are literal, so short dates print two-digit day and
                    // month and a four-digit year with dots in every culture; only the long "MMMM"
                    // forms depend on cultureInfo.
                    wert = ent.Competition.Start.ToString("dd.MM.yyyy");
                } else if (field == DBFields.FullCompetitionDate.ToLower()) {
                    wert = ent.Competition.Start.ToString("dd. MMMM yyyy", cultureInfo);
                } else if (field == DBFields.CompetitionEndDate.ToLower()) {
                    wert = ent.Competition.End.ToString("dd.MM.yyyy");
                } else if (field == DBFields.FullCompetitionEndDate.ToLower()) {
                    wert = ent.Competition.End.ToString("dd. MMMM yyyy", cultureInfo);
                } else if (field == DBFields.PrintDate.ToLower()) {
                    // PrintDate uses the current culture's default date and time format, not
                    // cultureInfo.
                    wert = DateTime.Now.ToString();
                } else if (field == DBFields.CompetitorName.ToLower()) {
                    // Without comp, an entry supplies its competitor's Name, and an
                    // alternative-evaluation team with a club prints the club name and ClubOrder
                    // separated by a space.
                    if (comp == null) {
                        if (ent.Entry != null)
                            wert = ent.Entry.Competitor.Name;
                        else if (ent.AeTeam != null && ent.AeTeam.Club != null)
                            wert = ent.AeTeam.Club.Name + " " + ent.AeTeam.ClubOrder;
                    } else
                        wert = comp.Name;
                } else if (field == DBFields.CompetitorNameReverse.ToLower()) {
                    // Built from Firstname and Lastname, unlike CompetitorName, which uses Name.
                    // There is no team fallback, so with neither comp nor an entry the exception
                    // is swallowed and the result is an empty string.
                    if (comp == null)
                        wert = ent.Entry.Competitor.Firstname + " " + ent.Entry.Competitor.Lastname;
                    else
                        wert = comp.Firstname + " " + comp.Lastname;
                } else if (field == DBFields.CompetitorSurname.ToLower()) {
                    if (comp == null)
                        wert = ent.Entry.Competitor.Lastname;
                    else
                        wert = comp.Lastname;
                } else if (field == DBFields.CompetitorForename.ToLower()) {
                    if (comp == null)
                        wert = ent.Entry.Competitor.Firstname;
                    else
                        wert = comp.Firstname;
                } else if (field == DBFields.Gender.ToLower()) {
                    if (comp == null)
                        wert = ent.Entry.Competitor.LocalizedShortGenderString;
                    else
                        wert = comp.LocalizedShortGenderString;
                } else if (field == DBFields.Info1.ToLower()) {
                    if (comp == null)
                        wert = ent.Entry.Competitor.Info1;
                    else
                        wert = comp.Info1;
                } else if(field == DBFields.ClubRegion.ToLower()) {
                    if(comp == null) {
                        // Region name and code come from the competitor's club; a missing club or
                        // region leaves the value empty.
                        if(ent.Entry.Competitor?.Club?.RegionObj != null) {
                            wert = ent.Entry.Competitor?.Club.RegionObj.Name;
                        }
                    }else {
                        wert = comp.Club?.RegionObj?.Name;
                    }
                } else if (field == DBFields.ClubRegionShort.ToLower()) {
                    if(comp == null) {
                        if(ent.Entry.Competitor?.Club?.RegionObj != null) {
                            wert = ent.Entry.Competitor.Club.RegionObj.Code;
                        }
                    }else {
                        wert = comp.Club?.RegionObj.Code;
                    }
                } else if (field == DBFields.Rank.ToLower()) {
                    // An explicit Rank on the selection takes precedence. Otherwise RankSelection
                    // names which rank to print, and any other value, or null, leaves the result
                    // empty.
                    if (ent.Rank != null)
                        wert = ((int)ent.Rank).ToString();
                    else if (ent.RankSelection == "Roundrank")
                        wert = ent.Entry.Roundrank.ToString();
                    else if (ent.RankSelection == "Classrank")
                        wert = ent.Entry.Classrank.ToString();
                    else if (ent.RankSelection == "Alternativerank")
                        wert = ent.Entry.Alternativerank.ToString();
                    else if (ent.RankSelection == "Teamrank")
                        wert = ent.AeTeam.Rank.ToString();
                } else if (field == DBFields.Club.ToLower()) {
                    // Club prefers the alternative-evaluation team's club over the entry
                    // competitor's club and ignores comp.
                    if (ent.AeTeam != null)
                        wert = ent.AeTeam.Club?.Name;
                    else
                        wert = ent.Entry.Competitor?.Club?.Name;
                } else if (field == DBFields.Nation.ToLower()) {
                    if (comp == null)
                        wert = ent.Entry.Competitor.Nation;
                    else
                        wert = comp.Nation;
                } else if (field == DBFields.Transponder.ToLower()) {
                    if (comp == null)
                        wert = ent.Entry.Competitor.Transpondercode;
                    else
                        wert = comp.Transpondercode;
                } else if (field == DBFields.Transponder2.ToLower()) {
                    if (comp == null)
                        wert = ent.Entry.Competitor.SecondaryTranspondercode;
                    else
                        wert = comp.SecondaryTranspondercode;
                } else if (field == DBFields.Transponder3.ToLower()) {
                    if (comp == null)
                        wert = ent.Entry.Competitor.TertiaryTranspondercode;
                    else
                        wert = comp.TertiaryTranspondercode;
                } else if (field == DBFields.Transponder4.ToLower()) {
                    if (comp == null)
                        wert = ent.Entry.Competitor.QuaternaryTranspondercode;
                    else
                        wert = comp.QuaternaryTranspondercode;
                } else if (field == DBFields.HeightWeight.ToLower()) {
                    if (ent.Entry != null && ent.Entry.EventClass != null) {
                        // The height or weight is truncated to an integer and formatted with the
                        // invariant culture.
                        wert = ((int)ent.Entry.EventClass.GetHeightOrWeight()).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                } else if (field == DBFields.EventName.ToLower()) {

                    // For an alternative-evaluation team, an evaluation with exactly one endurance
                    // event prints that event's name, and any other evaluation prints its own
                    // name. EventNameInfo and EventNameRun use the same rule for teams.
                    if(ent.AeTeam != null) {
                        if(ent.AeTeam.AlternativeEvaluation.Events.Count == 1 && EventTypeHelper.isEndurance(ent.AeTeam.AlternativeEvaluation.Events.FirstOrDefault().Type)) {
                            wert = ent.AeTeam.AlternativeEvaluation.Events.FirstOrDefault().Name;
                        } else {
                            wert = ent.AeTeam.AlternativeEvaluation.Name;
                        }
                    }else {

                        wert = ent.Entry.Round.Event.Name;
                    }

                } else if (field == DBFields.EventNameInfo.ToLower()) {
                    if(ent.AeTeam != null) {
                        if(ent.AeTeam.AlternativeEvaluation.Events.Count == 1 && EventTypeHelper.isEndurance(ent.AeTeam.AlternativeEvaluation.Events.FirstOrDefault().Type)) {
                            wert = ent.AeTeam.AlternativeEvaluation.Events.FirstOrDefault().Name;
                        } else {
                            wert = ent.AeTeam.AlternativeEvaluation.Name;
                        }
                    }else {

                        wert = ent.Entry.Round.Event.NameWithInfo;
                    }
                } else if (field == DBFields.EventInfo.ToLower()) {
                    // For a team, the event info is that of the evaluation's first event, and it
                    // stays empty when the evaluation has no events.
                    if (ent.AeTeam != null) {
                        if(ent.AeTeam.AlternativeEvaluation.Events.Any()) {
                            wert = ent.AeTeam.AlternativeEvaluation.Events.FirstOrDefault()?.EventInfo;
                        }
                    } else {
                        wert = ent.Entry.Round.Event.EventInfo;
                    }
                } else if (field == DBFields.EventNameRun.ToLower()) {

                    if(ent.AeTeam != null) {
                        if(ent.AeTeam.AlternativeEvaluation.Events.Count == 1 && EventTypeHelper.isEndurance(ent.AeTeam.AlternativeEvaluation.Events.FirstOrDefault().Type)) {
                            wert = ent.AeTeam.AlternativeEvaluation.Events.FirstOrDefault().Name;
                        } else {
                            wert = ent.AeTeam.AlternativeEvaluation.Name;
                        }
                    }else {
                        wert = ent.Entry.Round.Event.NameWithInfo;
                        // For run-type events, a hyphen and the localized run word follow the name
                        // with info.
                        if(ent.Entry.Round.Event.Type.isRun()) {
                            wert += "-" + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:run");
                        }
                    }
                } else if (field == DBFields.ClassName.ToLower()) {

                    // A team prints the name of its evaluation's only class, or the evaluation's
                    // print class string when it has several classes or none.
                    if(ent.AeTeam != null) {
                        wert = (ent.AeTeam.AlternativeEvaluation.Classes.Count == 1) ? ent.AeTeam.AlternativeEvaluation.Classes.FirstOrDefault().Name : ent.AeTeam.AlternativeEvaluation.PrintClassString; 
                    } else {

                        // For team entries, the class is looked up among the event's classes of
                        // comp's gender. Exactly one match prints its name; otherwise the event's
                        // class list string is printed. This needs comp; without it the swallowed
                        // exception leaves an empty string.
                        if(ent.Entry.isTeamEntry) {
                            //es können keine Abweichenden Klassen an die Mannschaften vergeben werden, wir nehmen daher die Klasse des Wettkämpfers.

                            var list = ent.Entry.Round.Event.Classes.Where(c => c.Gender == comp.Gender).ToList();
                            wert = (list.Count == 1) ? list.FirstOrDefault().Name : ent.Entry.Round.Event.getClassesString(printShortText: false, printMyYear: true);
                        } else {
                            wert = ent.Entry.Class.Name;
                        }
                    }
                } else if (field == DBFields.AltCategoryName.ToLower()) {
                    // The category text comes from the evaluation for a team and from the entry's
                    // event otherwise.
                    if (ent.AeTeam != null) {
                        wert = ent.AeTeam.AlternativeEvaluation.CategoryString;
                    } else {
                        wert = ent.Entry.EventClass.Event.CategoryString;
                    }
                } else if (field == DBFields.Value.ToLower()) {

                    if (ent.AeTeam != null) {
                        // In a team competition whose calculation is Rank, the points are a time
                        // and print as an hours string. All other team points print with "#,0.#".
                        if (ent.AlternativeEvaluation.Type == EvaluationType.Team_Event_Competition) {
                            if(ent.AlternativeEvaluation.Calculation == EvaluationCalculation.Rank) {
                                wert = ent.AeTeam.Points.GetTimeHoursString();
                            }else {
                                wert = ent.AeTeam.Points.ToString("#,0.#");
                            }
                        } else {
                            wert = ent.AeTeam.Points.ToString("#,0.#");
                        }

                    } else if (ent.Entry is SingleEntry) {

                        var e = ent.Entry as SingleEntry;
                        // A single entry without a best performance prints the localized
                        // not-marked text, and asterisks are stripped from a printed performance.
                        if (e.Best == null) {
                            wert = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_marked");
                        } else {
                            wert = e.Best.PrintString().Replace("*", String.Empty);
                        }
                    } else {
                        // Any other entry is treated as a multi entry and prints MultiPoints with
                        // its default ToString, without the "#,0.#" formatting used for team
                        // points.
                        wert = ((MultiEntry)ent.Entry).MultiPoints.ToString();
                    }
                } else if (field == DBFields.ValueWithUnit.ToLower()) {

                    if (ent.AeTeam != null) {
                        // Hours with the hour unit follow the same rule as Value; everything
                        // else is points with the points unit.
                        if(ent.AlternativeEvaluation.Type == EvaluationType.Team_Event_Competition && ent.AlternativeEvaluation.Calculation == EvaluationCalculation.Rank) {
                            wert = ent.AeTeam.Points.GetTimeHoursString();
                            wert = wert + " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:hour_short");
                        } else {
                            wert = ent.AeTeam.Points.ToString("#,0.#");
                            wert = wert + " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:points");
                        }
                    } else if (ent.Entry is SingleEntry) {

                        var e = ent.Entry as SingleEntry;
                        if (e.Best == null) {
                            wert = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_marked");
                        } else {
                            wert = e.Best.PrintString(true, true).Replace("*", String.Empty);
                        }
                    } else {
                        // Multi points again print with the default ToString, followed by the
                        // localized points word.
                        wert = ((MultiEntry)ent.Entry).MultiPoints.ToString();
                        wert = wert + " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:points");
                    }
                } else if (field == DBFields.Bib.ToLower()) {
                    if (comp == null)
                        wert = ent.Entry.Competitor.Bib;
                    else
                        wert = comp.Bib;
                } else if (field == DBFields.EntryValue.ToLower()) {
                    // Entry value, season best and personal best print the entry's ready-made
                    // detail texts.
                    wert = ent.Entry.EntryValueDetail;
                } else if (field == DBFields.Seasonbest.ToLower()) {
                    wert = ent.Entry.SeasonBestDetail;
                } else if (field == DBFields.Personalbest.ToLower()) {
                    wert = ent.Entry.PersonalBestDetail;
                } else if (field == DBFields.CourseLength.ToLower()) {

                    // For a team, the course length comes from the evaluation's first event or,
                    // failing that, from the event of the round of its first single entry. With
                    // neither, the value stays empty.
                    if(ent.AeTeam != null) {
                        var e = ent.AlternativeEvaluation?.Events.FirstOrDefault();
                        if(e == null) {
                            e = ent.AlternativeEvaluation?.SingleEntries?.FirstOrDefault()?.SingleEntry?.Round?.Event;
                        }
                        if(e != null) {
                            wert = e.CourseLength.ToString();
                        }
                    }else {
                        wert = ent.Entry.Round.Event.CourseLength.ToString();
                    }
                } else if (field == DBFields.CourseLengthValue.ToLower()) {
                    // Unlike CourseLength, this also takes the alternative-evaluation path when
                    // only AlternativeEvaluation is set and there is no team.
                    if (ent.AeTeam != null || ent.AlternativeEvaluation != null) {
                        var e = ent.AlternativeEvaluation?.Events.FirstOrDefault();
                        if(e == null) {
                            e = ent.AlternativeEvaluation?.SingleEntries?.FirstOrDefault()?.SingleEntry?.Round?.Event;
                        }
                        if(e != null) {
                            wert = e.CourseLengthWithValue;
                        }
                    }else {
                        wert = ent.Entry.Round.Event.CourseLengthWithValue;
                    }
                } else if (field == DBFields.NettoTime.ToLower()) {
                    // Net time applies only to single entries that have one; other selections give
                    // an empty string.
                    var e = ent.Entry as SingleEntry;
                    if (e != null) {
                        if (e.NettoFinishtime != null) {
                            wert = e.NettoFinishtime.Value.GetTimeHoursString();
                        }
                    }
                } else if (field == DBFields.GuideFirstname.ToLower()) {
                    var e = ent.Entry as SingleEntry;
                    if (e != null) {
                        // Guides are picked by Order: 1 for the first guide, 2 for the second. A
                        // missing guide gives an empty string.
                        wert = e.ParaGuides.FirstOrDefault(d => d.Order == 1)?.Firstname;
                    }
                } else if (field == DBFields.GuideLastname.ToLower()) {
                    var e = ent.Entry as SingleEntry;
                    if (e != null) {
                        wert = e.ParaGuides.FirstOrDefault(d => d.Order == 1)?.Lastname;
                    }
                } else if (field == DBFields.Guide2Firstname.ToLower()) {
                    var e = ent.Entry as SingleEntry;
                    if (e != null) {
                        wert = e.ParaGuides.FirstOrDefault(d => d.Order == 2)?.Firstname;
                    }
                } else if (field == DBFields.Guide2Lastname.ToLower()) {
                    var e = ent.Entry as SingleEntry;
                    if (e != null) {
                        wert = e.ParaGuides.FirstOrDefault(d => d.Order == 2)?.Lastname;
                    }
                } else if (field == DBFields.GuideData.ToLower()) {
                    var e = ent.Entry as SingleEntry;
                    if (e != null) {
                        // Assembles "bib name; year (nation)" and leaves out each part that is
                        // blank or not positive; e.g. bib 12, year 1990 and no nation give "12 " +
                        // Fullname + "; 1990".
                        var g = e.ParaGuides.FirstOrDefault(d => d.Order == 1);
                        if (g != null) {
                            if (!String.IsNullOrWhiteSpace(g.Bib))
                                wert = wert + g.Bib + " ";

                            wert = wert + g.Fullname;

                            if (g.Yob != null && g.Yob > 0)
                                wert = wert + "; " + g.Yob;

                            if (!String.IsNullOrWhiteSpace(g.Nation))
                                wert = wert + " (" + g.Nation + ")";
                        }
                    }
                } else if (field == DBFields.Guide2Data.ToLower()) {
                    var e = ent.Entry as SingleEntry;
                    if (e != null) {
                        var g = e.ParaGuides.FirstOrDefault(d => d.Order == 2);
                        if (g != null) {
                            if (!String.IsNullOrWhiteSpace(g.Bib))
                                wert = wert + g.Bib + " ";

                            wert = wert + g.Fullname;

                            if (g.Yob != null && g.Yob > 0)
                                wert = wert + "; " + g.Yob;

                            if (!String.IsNullOrWhiteSpace(g.Nation))
                                wert = wert + " (" + g.Nation + ")";
                        }
                    }
                } else if (field == DBFields.CompetitorBirthdate.ToLower()) {
                    if (comp == null)
                        wert = ent.Entry.Competitor.Birthdate;
                    else
                        wert = comp.Birthdate;
                } else if (field == DBFields.WorldAthleticsID.ToLower()) {
                    if (comp == null)
                        wert = ent.Entry.Competitor.WorldAthleticsId;
                    else
                        wert = comp.WorldAthleticsId;
                } else if (field == DBFields.SDMSID.ToLower()) {
                    if (comp == null)
                        wert = ent.Entry.Competitor.SdmsId;
                    else
                        wert = comp.SdmsId;
                } else if (field == DBFields.ParaClassification.ToLower()) {
                    if (comp == null)
                        wert = ent.Entry.Competitor.ParaClassification;
                    else
                        wert = comp.ParaClassification;
                } else if (field == DBFields.CompetitorBirthYear.ToLower()) {
                    if (comp == null)
                        wert = ent.Entry.Competitor.Yob.ToString();
                    else
                        wert = comp.Yob.ToString();
                } else if (field == DBFields.EventBegin.ToLower()) {
                    // MultiTeam events take the entry's start time, and other events the event's
                    // start time. The escaped colon in "HH\:mm" is literal, not the culture's time
                    // separator.
                    if (ent.Entry.Round.Event.Type == EventType.MultiTeam) {
                        wert = ent.Entry.GetEntryStartDateTime().ToString(@"HH\:mm");
                    } else {
                        wert = ent.Entry.GetEventStartDateTime().ToString(@"HH\:mm");
                    }
                } else if (field == DBFields.EventBeginDate.ToLower()) {
                    if (ent.Entry.Round.Event.Type == EventType.MultiTeam) {
                        wert = ent.Entry.GetEntryStartDateTime().ToString(@"dd.MM.yyyy");
                    } else {
                        wert = ent.Entry.GetEventStartDateTime().ToString(@"dd.MM.yyyy");
                    }
                } else if (field == DBFields.FullEventBeginDate.ToLower()) {
                    if (ent.Entry.Round.Event.Type == EventType.MultiTeam) {
                        wert = ent.Entry.GetEntryStartDateTime().ToString(@"dd. MMMM yyyy", cultureInfo);
                    } else {
                        wert = ent.Entry.GetEventStartDateTime().ToString(@"dd. MMMM yyyy", cultureInfo);
                    }
                } else if (field == DBFields.RoundTime.ToLower()) {
                    if (ent.Entry != null) {
                        // Round time is the entry's start time for every event type, and it stays
                        // empty without an entry.
                        wert = ent.Entry.GetEntryStartDateTime().ToString(@"HH\:mm");
                    }
                } else if (field == DBFields.ClassShort.ToLower()) {
                    if (ent.Entry.isTeamEntry) {
                        var list = ent.Entry.Round.Event.Classes.Where(c => c.Gender == comp.Gender).ToList();
                        // Team entries follow the ClassName rule but print the class's Short text,
                        // with a third argument passed to getClassesString.
                        wert = (list.Count == 1) ? list.FirstOrDefault().Short : ent.Entry.Round.Event.getClassesString(false, true, true);
                    } else {
                        wert = ent.Entry.Class.Short;
                    }
                } else if (field == DBFields.EventShort.ToLower()) {
                    wert = ent.Entry.Round.Event.Short;
                } else if (field == DBFields.RegistrationtimeInMinutes.ToLower()) {
                    // The localized RegistrationTimeMinutes text is a format string whose
                    // placeholder is filled with the event's registration time.
                    wert = string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:RegistrationTimeMinutes"), ent.Entry.Round.Event.getRegistrationtime());

                } else if (field == DBFields.RegistrationtimeInTime.ToLower()) {
                    wert = ent.Entry.GetRegistrationDateTime().ToString(@"HH\:mm");


                } else if (field == DBFields.Points.ToLower()) {

                    if(ent.AeTeam != null) {
                        if (ent.AlternativeEvaluation.Type == EvaluationType.Team_Event_Competition) {
                            if(ent.AlternativeEvaluation.Calculation == EvaluationCalculation.Rank) {
                                wert = ent.AeTeam.Points.GetTimeHoursString();
                            }else {
                                wert = ent.AeTeam.Points.ToString("#,0.#");
                            }
                        } else {
                            wert = ent.AeTeam.Points.ToString("#,0.#");
                        }

                    } else {

                        // Entry points come from getMultiPoints for both single and multi entries
                        // and print with "#,0.#". An entry of neither type leaves the value empty.
                        if (ent.Entry is SingleEntry) {
                            wert = ((SingleEntry)ent.Entry).getMultiPoints().ToString("#,0.#");
                        } else if (ent.Entry is MultiEntry) {
                            wert = ((MultiEntry)ent.Entry).getMultiPoints().ToString("#,0.#");
                        }
                    }

                } else if (field == DBFields.Squad.ToLower()) {
                    if (ent.Entry.Squad != null)
                        wert = ent.Entry.Squad.PrintName;
                    else
                        wert = "";
                } else if (field == DBFields.TeamName.ToLower()) {
                    // TeamName prints the alternative-evaluation team's ToString text. For an
                    // entry, the team is the entry's competitor when that is a team, otherwise the
                    // first team the competitor belongs to. TeamEventName, TeamInfo1 and
                    // TeamEventNameShort find the team the same way.
                    if (ent.AeTeam != null) {
                        wert = ent.AeTeam.ToString();
                    } else {
                        Competitor actTeam = null;
                        if (ent.Entry.Competitor.Type == CompetitorType.Team) {
                            actTeam = ent.Entry.Competitor;
                        } else {
                            actTeam = ent.Entry.Competitor.getCompetitorTeams().FirstOrDefault();
                        }
                        if (actTeam != null) {
                            wert = actTeam.Name;
                        }
                    }
                } else if (field == DBFields.TeamEventName.ToLower()) {
                    Competitor actTeam = null;
                    if (ent.Entry.Competitor.Type == CompetitorType.Team) {
                        actTeam = ent.Entry.Competitor;
                    } else {
                        actTeam = ent.Entry.Competitor.getCompetitorTeams().FirstOrDefault();
                    }
                    if (actTeam != null) {
                        // The team event name comes from the team's first multi entry, printed
                        // with info.
                        var m = actTeam.MultiEntries.FirstOrDefault();
                        if (m != null) {
                            wert = m.Round.Event.NameWithInfo;
                        }
                    }
                } else if (field == DBFields.TeamInfo1.ToLower()) {
                    Competitor actTeam = null;
                    if (ent.Entry.Competitor.Type == CompetitorType.Team) {
                        actTeam = ent.Entry.Competitor;
                    } else {
                        actTeam = ent.Entry.Competitor.getCompetitorTeams().FirstOrDefault();
                    }
                    if (actTeam != null) {
                        wert = actTeam.Info1;
                    }
                } else if (field == DBFields.TeamEventNameShort.ToLower()) {
                    Competitor actTeam = null;
                    if (ent.Entry.Competitor.Type == CompetitorType.Team) {
                        actTeam = ent.Entry.Competitor;
                    } else {
                        actTeam = ent.Entry.Competitor.getCompetitorTeams().FirstOrDefault();
                    }
                    if (actTeam != null) {
                        // The short event name comes from the team's first single entry, not from
                        // its multi entries as for TeamEventName.
                        var m = actTeam.SingleEntries.FirstOrDefault();
                        if (m != null) {
                            wert = m.Round.Event.Short;
                        }
                    }
                } else if (field == DBFields.RoundDate.ToLower()) {
                    // For a team, the date is that of the first round of the last child event, by
                    // Order, of the evaluation's first event. A MultiTeam entry uses the last
                    // child of its own event, and other entries use their round's date.
                    if (ent.AeTeam != null) {
                        var t = ent.AeTeam.AlternativeEvaluation.Events.FirstOrDefault();
                        if (t != null) {
                            //nehme das letzte Event z.B. bei Spezialstaffeln
                            wert = t.Children.OrderBy(c => c.Order).LastOrDefault().Child.FirstRound.Date.ToString(@"dd.MM.yyyy");
                        }

                    } else if (ent.Entry.Round.Event.Type == EventType.MultiTeam) {
                        //nehme das letzte Event z.B. bei Spezialstaffeln
                        wert = ent.Entry.Round.Event.Children.OrderBy(c => c.Order).LastOrDefault().Child.FirstRound.Date.ToString(@"dd.MM.yyyy");
                    } else {
                        wert = ent.Entry.Round.Date.ToString(@"dd.MM.yyyy");
                    }
                } else if (field == DBFields.FullRoundDate.ToLower()) {
                    if (ent.AeTeam != null) {
                        var t = ent.AeTeam.AlternativeEvaluation.Events.FirstOrDefault();
                        if (t != null) {
                            //nehme das letzte Event z.B. bei Spezialstaffeln
                            wert = t.Children.OrderBy(c => c.Order).LastOrDefault().Child.FirstRound.Date.ToString(@"dd. MMMM yyyy", cultureInfo);
                        }

                    } else if (ent.Entry.Round.Event.Type == EventType.MultiTeam) {
                        //nehme das letzte Event z.B. bei Spezialstaffeln
                        wert = ent.Entry.Round.Event.Children.OrderBy(c => c.Order).LastOrDefault().Child.FirstRound.Date.ToString(@"dd. MMMM yyyy", cultureInfo);
                    } else {
                        wert = ent.Entry.Round.Date.ToString(@"dd. MMMM yyyy", cultureInfo);
                    }
                } else if (field == DBFields.CallroomTime.ToLower()) {
                    // The callroom time depends on both the round and the entry's squad.
                    wert = ent.Entry.Round.GetCallroomDateTime(ent.Entry.Squad).ToString(@"HH\:mm");
                } else if (field == DBFields.EntryType.ToLower()) {
                    // Entry type and environment become resource keys by appending the enum
                    // value's name, e.g. a type value named X is looked up under "EntryType_X".
                    wert = LocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryType_" + ent.Entry.Type.ToString());
                } else if (field == DBFields.EntryTypeLong.ToLower()) {
                    wert = LocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryTypeLong_" + ent.Entry.Type.ToString());
                } else if (field == DBFields.EntryEnvironment.ToLower()) {
                    wert = LocExtension.GetLocalizedValue<string>("norririo.resources:printing:CompetitionEnvironment_" + ent.Entry.EntryValueEnvironment.ToString());
                } else if (field == DBFields.EntryLocation.ToLower()) {
                    wert = ent.Entry.EntryValueLocation;
                } else if (field == DBFields.EntryDate.ToLower()) {
                    // An entry without an entry-value moment leaves the date empty.
                    if (ent.Entry.EntryValueMoment != null)
                        wert = ent.Entry.EntryValueMoment.Value.ToString("dd.MM.yyyy");
                } else if (field == DBFields.EntryInfo.ToLower()) {
                    wert = ent.Entry.Info;
                } else if (field == DBFields.ExecutionInfo.ToLower()) {
                    var e = ent.Entry as SingleEntry;
                    if (e != null) {
                        wert = e.ExecutionInfoPrintText;
                    }
                } else if (field == DBFields.ExecutionInfoShort.ToLower()) {
                    var e = ent.Entry as SingleEntry;
                    if (e != null) {
                        wert = e.ExecutionInfoPrintShortText;
                    }
                } else if (field == DBFields.AlternativeEvaluationName.ToLower()) {
                    // A source alternative evaluation takes precedence over the selection's own
                    // alternative evaluation.
                    if(ent.SourceAlternativeEvaluation != null) {
                        wert = ent.SourceAlternativeEvaluation?.Name;
                    }else {
                        wert = ent.AlternativeEvaluation?.Name;
                    }
                }
            } catch (Exception) {
            }

            // Branches that read a null property assign null, and it becomes an empty string here.
            if (wert == null)
                wert = "";

            return wert;
        }

        /// <summary>
        /// Fills indexed tokens in a text by passing it through replaceSpecificField once for each
        /// token in extendedlist, each pass working on the previous pass's output. Only the four
        /// indexed Single* tokens get values; for other tokens replaceSpecificField makes no
        /// replacement.
        /// </summary>
        public static string replaceExtendedData(EntrySelectionHelper ent, string original, CertificationPrintOptions cpo) {

            string result = original;

            foreach (string bi in DBFields.extendedlist) {
                result = replaceSpecificField(ent, result, bi, cpo);
            }

            return result;
        }

        /// <summary>
        /// Replaces each occurrence of fieldname followed by a one- or two-digit index with data of
        /// the relay member at that index. The index is used directly as a 0-based list position,
        /// so "[SingleAthlete]0" is the first member and "[SingleAthlete]1" the second. Without an
        /// entry the text comes back unchanged, and any exception ends the loop and returns the
        /// text with the replacements made so far.
        /// </summary>
        public static string replaceSpecificField(EntrySelectionHelper ent, string original, string fieldname, CertificationPrintOptions cpo) {
            string result = original;
            string saved = "";
            try {
                // Square brackets are regex metacharacters, so they are escaped to match the token
                // literally. Apart from the brackets, the tokens contain only letters and digits.
                string replacefield = fieldname.Replace("[", @"\[").Replace("]", @"\]");
                // Up to two digits are taken greedily, e.g. "[SingleAthlete]123" matches
                // "[SingleAthlete]12" and leaves the 3 in the text. IgnoreCase lets the token's
                // case differ.
                Regex rebox = new Regex(@"(" + replacefield + @")\d{1,2}", RegexOptions.IgnoreCase);
                var matches = rebox.Matches(result);

                if (ent.Entry == null) {
                    return result;
                }

                // Members are chosen as in getData: the ordered relay members, or the members of
                // all rounds when PrintAllRelayMembers is set.
                List<RelayMember> list = ent.Entry.GetRelayMembersOrdered();
                if(cpo != null && cpo.PrintAllRelayMembers) {
                    list = ent.Entry.GetRelayMembersOfAllRounds();
                }

                foreach (Match match in matches) {
                    Regex rebox2 = new Regex(@"\d{1,2}"); //nur die Zahl
                    // The first digit run in the match is the index. For the four Single* tokens
                    // the token itself contains no digits, so that run is the suffix.
                    int memberindex = int.Parse(rebox2.Match(match.Value).Value);

                    // Performances print with PrintString(true), or PrintString(true, true) for
                    // the unit form, and keep any asterisks, unlike getData, which strips them. A
                    // member without a best performance gets the localized not-marked text.
                    if (fieldname == SinglePerformance) {
                        if (list[memberindex].SingleEntry.Best == null) {
                            saved = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_marked");
                        } else {
                            saved = list[memberindex].SingleEntry.Best.PrintString(true);
                        }
                    } else if (fieldname == SinglePerformanceWithUnit) {
                        if (list[memberindex].SingleEntry.Best == null) {
                            saved = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_marked");
                        } else {
                            saved = list[memberindex].SingleEntry.Best.PrintString(true, true);
                        }
                    } else if (fieldname == SingleAthlete) {
                        saved = list[memberindex].Competitor.Name;
                    } else if (fieldname == SingleEvent) {
                        saved = "fogo";
                    }

                    // An empty saved value means this token had nothing to fill in, so the text is
                    // left as it is.
                    if (saved != "") {
                        // Replace changes every occurrence of this exact match text, so repeated
                        // tokens with the same index are filled in one step.
                        result = result.Replace(match.Value, saved);
                    }
                }
            } catch (Exception) {

            }

            return result;
        }
    }
}
