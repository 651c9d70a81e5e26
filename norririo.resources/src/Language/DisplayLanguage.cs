/*
 * Holds the display strings used for list titles, labels, entry states and abbreviations, plus two
 * lists of substring replacements used to shorten event and class names. The constructor fills in
 * defaults, some hard-coded German text and some looked up through LocExtension resource keys, and
 * registers itself as the shared instance, so the last object built (for example by a
 * deserializer) is what Instance returns. Init appends the default replacement pairs before
 * handing over to the base class, and the two Replace methods then apply those pairs in list
 * order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using WPFLocalizeExtension.Extensions;

namespace norririo.resources.Language
{
    [Serializable]
    public class DisplayLanguage : XmlSettings
    {
        /// <summary>
        /// Backing field for the shared instance; the constructor writes it as well as the Instance
        /// getter.
        /// </summary>
        private static DisplayLanguage _Instance;
        [XmlIgnore]
        public static DisplayLanguage Instance
        {
            // Builds a default instance on first read when none has been constructed or assigned
            // yet.
            get { return _Instance ?? (_Instance = new DisplayLanguage()); }
            set { _Instance = value; }
        }

        /// <summary>
        /// Localized values are fetched once here and stored as plain strings, so they reflect the
        /// culture active at construction time and do not follow later culture changes.
        /// </summary>
        public DisplayLanguage()
        {
            // Doubled braces inside the interpolated string produce a literal {0}, giving the
            // composite format 'TOP {0} ATHLETES'; string.Format with 10 renders 'TOP 10
            // ATHLETES'.
            ListTitleTopAthletes = $"TOP {{0}} ATHLETES";
            ListTitleSchedule = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:schedule");
            ListTitleMedalStanding = $"Medaillenstand";
            ListTitleStartList = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist");
            TecListTitleStartList = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist");
            TimingListTitleStartList = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist");
            ListTitleReactionTimes = $"Reaktionszeiten";
            ListTitleResults = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:results");
            ListTitleStanding = $"Zwischenstand";
            // Yields 'Zwischenstand nach {0} von {1} Disziplinen'; formatting with 3 and 10 gives
            // 'Zwischenstand nach 3 von 10 Disziplinen'.
            ListTitleMultiStanding = $"Zwischenstand nach {{0}} von {{1}} Disziplinen";
            ListTitleMultiPoints = "Punkte";
            TecListTitleStanding = $"Zwischenstand";
            TecListTitleResults = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:results");
            TimingListTitleResults = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:results");
            ListTitleWindLabel = $"Wind:";
            ListTitleRecords = $"Rekorde";
            TitleAwardCeremony = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:award_ceremony");
            TitleTecMultiView = "Aktuelle Bewerbe";

            // Format suffix ' / {0}'; with 4 it renders ' / 4'.
            ListHeatCountExtension = $" / {{0}}";
            ListTitleTopNStanding = $"TOP {{0}} STANDING";

            EntryTypeWE = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryType_WE");
            NumEntriesLabelMale = "Teilnehmer:";
            NumEntriesLabelFemale = "Teilnehmerinnen:";

            TecHeightLabel = $"Höhe";
            TecHeightLabelShort = $"H:";
            TecTryLabel = $"Versuch";
            TecTryLabelShort = $"V:";
            TecRankLabel = $"Rang";
            TecBestLabel = $"Bestleistung";
            TecBestLabelShort = $"BL:";
            TecWindLabel = $"Wind";
            TecWindLabelShort = $"W:";
            TecConcentrationTimeLabel = $"K";
            TecNoMark = $"ogV";
            TecNoMarkNeutral = $"-";
            TecPointsLabel = $"Punkte";
            TecPointsLabelShort = $"P:";
            TecRecordLabel = $"Rekorde:";
            TecRecordLabelShort = $"R:";

            TicWindLabel = $"Wind";
            TicWindLabelShort = $"W:";
            TicPointsLabel = $"Punkte";
            TicPointsLabelShort = $"P:";

            WinnerMale = "Sieger";
            WinnerFemale = "Siegerin";
            WinnerTeamMale = "Sieger";
            WinnerTeamFemale = "Siegerinnen";
            WinnerTeamMixed = "Sieger";

            EntryPBLabel = "PB";
            EntrySBLabel = "SB";

            NoMark = "ogV";

            StateCAN = "abg.";
            StateDNS = "n.a.";
            StateDNF = "aufg.";
            StateDSQ = "disq.";

            // Not interpolated, so the single braces stay as the {0} placeholder; string.Format
            // with 3 gives 'Noch 3 Runden'.
            LapsToGoInfo = "Noch {0} Runden";
            LapsToGoLastLapInfo = "Letzte Runde";

            PhotofinishJudgement = "PF";

            TimeToBeatQualificationLabel = "q";
            TimeToBeatWinLabel = "TO WIN";

            // Both lists start empty here; Init adds the default pairs, so anything reading them
            // before Init sees no replacements.
            EventShortReplacements = new List<ReplacementItem>();
            ClassShortReplacements = new List<ReplacementItem>();

            // Registers this object as the shared instance, replacing any earlier one.
            _Instance = this;
        }

        /// <summary>
        /// Each call appends the four default pairs to whatever the lists already hold, including
        /// entries present before the call, and only then runs base.Init.
        /// </summary>
        public override void Init()
        {
            // Both event entries map to the same abbreviation 'H.'.
            EventShortReplacements.Add(new ReplacementItem()
            {
                Original = "Hürden",
                Replacement = "H."
            });

            EventShortReplacements.Add(new ReplacementItem()
            {
                Original = "Hindernis",
                Replacement = "H."
            });

            // Class pairs are applied in this order, so 'WOM' is replaced before 'MAN' is searched
            // for.
            ClassShortReplacements.Add(new ReplacementItem()
            {
                Original = "WOM",
                Replacement = "W"
            });

            ClassShortReplacements.Add(new ReplacementItem()
            {
                Original = "MAN",
                Replacement = "M"
            });

            base.Init();
        }

        public string ListTitleSchedule { get; set; }

        public string ListTitleMedalStanding { get; set; }

        public string ListTitleStartList { get; set; }

        public string ListTitleTopAthletes { get; set; }

        public string TecListTitleStartList { get; set; }

        public string TimingListTitleStartList { get; set; }

        public string ListTitleReactionTimes { get; set; }

        public string ListTitleResults { get; set; }

        public string ListTitleStanding { get; set; }
        public string ListTitleMultiStanding { get; set; }
        public string ListTitleMultiPoints { get; set; }

        public string TecListTitleResults { get; set; }

        public string TecListTitleStanding { get; set; }

        public string TimingListTitleResults { get; set; }

        public string ListTitleWindLabel { get; set; }

        public string ListTitleTopNStanding { get; set; }

        public string ListTitleRecords { get; set; }

        public string ListHeatCountExtension { get; set; }

        public string TitleAwardCeremony { get; set; }
        
        public string TitleTecMultiView { get; set; }


        public string EntryTypeWE { get; set; }

        public string NumEntriesLabelMale { get; set; }

        public string NumEntriesLabelFemale { get; set; }

        public string TecHeightLabel { get; set; }

        public string TecHeightLabelShort { get; set; }

        public string TecTryLabel { get; set; }

        public string TecTryLabelShort { get; set; }

        public string TecRankLabel { get; set; }

        public string TecBestLabel { get; set; }

        public string TecBestLabelShort { get; set; }

        public string TecWindLabel { get; set; }

        public string TecWindLabelShort { get; set; }

        public string TecConcentrationTimeLabel { get; set; }

        public string TecNoMark { get; set; }

        public string TecNoMarkNeutral { get; set; }

        public string TecPointsLabel { get; set; }

        public string TecPointsLabelShort { get; set; }

        public string TecRecordLabel { get; set; }

        public string TecRecordLabelShort { get; set; }

        public string TicWindLabel { get; set; }

        public string TicWindLabelShort { get; set; }

        public string TicPointsLabel { get; set; }

        public string TicPointsLabelShort { get; set; }


        /// <summary>
        /// Winner labels are split by gender and, for teams, by mixed composition; the constructor
        /// gives male and mixed teams the same text.
        /// </summary>
        public string WinnerMale { get; set; }
        public string WinnerFemale { get; set; }

        public string WinnerTeamMale { get; set; }
        public string WinnerTeamFemale{ get; set; }
        public string WinnerTeamMixed { get; set; }

        public string EntryPBLabel { get; set; }
        public string EntrySBLabel { get; set; }

        public string NoMark { get; set; }

        /// <summary>
        /// Returned by GetFailState for the matching EntryState values.
        /// </summary>
        public string StateDNS { get; set; }
        public string StateDNF { get; set; }
        public string StateDSQ { get; set; }
        public string StateCAN { get; set; }

        /// <summary>
        /// LapsToGoInfo carries a {0} placeholder; LapsToGoLastLapInfo is plain text.
        /// </summary>
        public string LapsToGoInfo { get; set; }
        public string LapsToGoLastLapInfo { get; set; }

        public string PhotofinishJudgement { get; set; }

        public string TimeToBeatWinLabel { get; set; }
        public string TimeToBeatQualificationLabel { get; set; }


        /// <summary>
        /// Applied by ReplaceEventWithShorts and ReplaceClassShorts respectively, in list order.
        /// </summary>
        public List<ReplacementItem> EventShortReplacements { get; set; }
        public List<ReplacementItem> ClassShortReplacements { get; set; }

        /// <summary>
        /// Takes a string, replaces any substrings from EventShortReplacements!
        /// </summary>
        /// <param name="text">input text</param>
        /// <returns>text with replaced substrings</returns>
        public string ReplaceEventWithShorts(string text)
        {
            // Each pair runs on the output of the previous one, so order matters. string.Replace
            // is ordinal and case-sensitive and swaps every occurrence, for example '110m Hürden'
            // becomes '110m H.'. A null text throws only when the list has entries, and an empty
            // Original throws ArgumentException.
            foreach (var replacementItem in EventShortReplacements)
            {
                text = text.Replace(replacementItem.Original, replacementItem.Replacement);
            }

            return text;
        }

        /// <summary>
        /// Takes a string, replaces any substrings from ClassShortReplacements!
        /// </summary>
        /// <param name="text">input text</param>
        /// <returns>text with replaced substrings</returns>
        public string ReplaceClassShorts(string text)
        {
            // Same chained replacement as for events; with the default pairs 'MAN U20' becomes 'M
            // U20'.
            foreach (var replacementItem in ClassShortReplacements)
            {
                text = text.Replace(replacementItem.Original, replacementItem.Replacement);
            }

            return text;
        }

        /// <summary>
        /// Returns the correct representation of the given <paramref name="state"/> in the 
        /// current language.
        /// </summary>
        public string GetFailState(Dradetra.Athletics.Enums.EntryState state)
        {
            // Only the four failure states have labels; every other EntryState yields an empty
            // string rather than null.
            switch (state)
            {
                case Dradetra.Athletics.Enums.EntryState.Dnf:
                    return StateDNF;
                case Dradetra.Athletics.Enums.EntryState.Can:
                    return StateCAN;
                case Dradetra.Athletics.Enums.EntryState.Dns:
                    return StateDNS;
                case Dradetra.Athletics.Enums.EntryState.Dsq:
                    return StateDSQ;
                default:
                    return "";
            }
        }

        /// <summary>
        /// One substring pair: every occurrence of Original is swapped for Replacement.
        /// </summary>
        public class ReplacementItem
        {
            public string Original { get; set; }
            public string Replacement { get; set; }
        }
    }
}
