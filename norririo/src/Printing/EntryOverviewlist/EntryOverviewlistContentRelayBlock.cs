/*
 * Prints the relay section of an entry overview list, one competitor per printed line. Each line
 * may fill several table rows. GetCurrentLine reads the competitor at CurrentLineIndex. It
 * collects that competitor's first-round single and relay entries, its own relay entries and the
 * relays of the teams it belongs to. It writes them into rt_Data, and the first line also gets a
 * section title. The constructor sets LineCount to the number of competitors, so the line index
 * stays within orderedCompetitors.
 */
using C1.C1Preview;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using System.Collections.Generic;
using System.Linq;
using norririo.resources.Internationalization;
using norririo.competition.Helper;
using norririo.competition;

namespace norririo.Printing.EntryOverviewlist
{
    public class EntryOverviewlistContentRelayBlock : TableLinebasedPrintBlock
    {
        private readonly List<Competitor> orderedCompetitors;
        /// <summary>
        /// Appended after the localized relays caption in the title row that only the first line
        /// prints.
        /// </summary>
        private readonly string _cls = "";

        public EntryOverviewlistContentRelayBlock(List<Competitor> competitors, string keyclass = "")
            : base()
        {
            this.orderedCompetitors = competitors;
            this._cls = keyclass;
            this.Type = PrintBlockType.Content;

            // One line per competitor, so a competitor with three entries still counts once here
            // even though it uses three or more table rows.
            LineCount = orderedCompetitors.Count;
            // Column roles as filled in GetCurrentLine: 0 bib, 1 name, 2 year of birth and gender,
            // 3 entry count, 4 event, 5 entry value.
            rt_Template = new RenderTable();
            rt_Template.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Percent);
            rt_Template.Cols[1].Width = new Unit(6, UnitTypeEnum.Percent);
            rt_Template.Cols[2].Width = new Unit(3, UnitTypeEnum.Percent);
            rt_Template.Cols[3].Width = new Unit(3, UnitTypeEnum.Percent);
            rt_Template.Cols[4].Width = new Unit(6, UnitTypeEnum.Percent);
            rt_Template.Cols[5].Width = new Unit(2, UnitTypeEnum.Percent);
        }

        public override RenderObject GetCurrentLine()
        {
            int tableLine = 0;

            Competitor current = orderedCompetitors[CurrentLineIndex];

            List<Entry> singleEventEntries = new List<Entry>();
            // Einfache SingleEntries
            singleEventEntries.AddRange(current.SingleEntries.Where(e => e.Parents.Where(p => p.MultiEntry != null).Count() == 0));

            // Staffeln
            singleEventEntries.AddRange(current.SingleEntries.Where(e => e.Parents.Where(p => p.MultiEntry != null && p.MultiEntry.Round.Event.Type != EventType.Multi).Any()));

            // Runs after both filters, so it also drops relay-linked entries of later rounds, but
            // before MultiEntries is added, so the competitor's own relay entries are kept
            // whatever their round.
            singleEventEntries.RemoveAll(r => r.Round.PreviousRound != null); // Hier kann es noch keinen Startpass geben

            // MultiEntry values go into a List<Entry> here, so they pass through the same event
            // ordering and formatting as single entries.
            singleEventEntries.AddRange(current.MultiEntries);

            // Co-Teilnehmer einer Staffel
            List<MultiEntry> relaysWithCompetitorsAsParticipant = current.getCompetitorTeams()
                .SelectMany(g => g.MultiEntries).ToList();

            // Only the very first competitor gets the title row and a spacer row, so its data
            // starts at table row 2 instead of 0.
            if (CurrentLineIndex == 0)
            {
                rt_Data.Cells[tableLine, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:relays") + " " + _cls, bigBoldFont, AlignHorzEnum.Left);
                rt_Data.Cells[tableLine, 0].SpanCols = 3;
                tableLine++;

                rt_Data.Cells[tableLine, 0].RenderObject = new RenderText(" ", spaceFont, AlignHorzEnum.Left);
                tableLine++;
            }

            // Without official bibs the cell still gets a blank text, so later code that styles
            // column 0 finds a RenderObject there.
            if (current.Competition.BibsOfficial)
                rt_Data.Cells[tableLine, 0].RenderObject = PrintHelper.getCompetitorBib(current);
            else
                rt_Data.Cells[tableLine, 0].RenderObject = new RenderText(" ", boldFont, AlignHorzEnum.Center);

            rt_Data.Cells[tableLine, 1].RenderObject = new RenderText(current.Name, defaultfont, AlignHorzEnum.Left);

            // A year of 0 or less is treated as unknown. Yob 1990 with gender "M" prints "(1990,
            // M)", and Yob 0 prints "(M)".
            if (current.Yob > 0)
                rt_Data.Cells[tableLine, 2].RenderObject = new RenderText("(" + current.Yob.ToString() + ", " + current.GenderShort + ")", defaultfont, AlignHorzEnum.Left);
            else
                rt_Data.Cells[tableLine, 2].RenderObject = new RenderText("(" + current.GenderShort + ")", defaultfont, AlignHorzEnum.Left);

            string entryCount = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:entries") + ": " + current.EntriesCount(true).ToString();
            rt_Data.Cells[tableLine, 3].RenderObject = new RenderText(entryCount, defaultfont, AlignHorzEnum.Left);

            // The first entry shares the competitor's name row because tableLine has not moved
            // yet, and each later entry starts on a new row.
            foreach (Entry e in singleEventEntries.OrderBy(e => e.Round.Event.Order))
            {
                string eventInfo = e.Round.Event.Name;
                if (e.Class != null)
                    eventInfo += " " + e.Class.Short;
                if (e.Squad != null)
                    eventInfo += " (" + e.Squad.PrintName + ")";
                rt_Data.Cells[tableLine, 4].RenderObject = new RenderText(eventInfo, defaultfont, AlignHorzEnum.Left);

                rt_Data.Cells[tableLine, 5].RenderObject = new RenderText(e.EntryValueDetail, defaultfont, AlignHorzEnum.Right);
                                                                
                // For a team, one more row is added under the event row, and the relay area fills
                // columns 1 to 4 there.
                if (current.Type == CompetitorType.Team)
                {
                    tableLine++;

                    rt_Data.Cells[tableLine, 1].RenderObject = PrintHelper.getRelayArea(e, true, false);
                    rt_Data.Cells[tableLine, 1].SpanCols = 4;
                }
                // Spacing goes on the cell last written in the current row: the relay area for a
                // team, the event text otherwise.
                if (current.Type == CompetitorType.Team)
                    rt_Data.Cells[tableLine, 1].RenderObject.Style.Spacing = normalLineOffset;
                else
                    rt_Data.Cells[tableLine, 4].RenderObject.Style.Spacing = normalLineOffset;

                tableLine++;
            }

            // These rows continue after the entry rows and name the team and its event's short
            // name, spanning columns 4 and 5.
            foreach (MultiEntry me in relaysWithCompetitorsAsParticipant)
            {
                rt_Data.Cells[tableLine, 4].RenderObject = new RenderText(me.Competitor.Name + " (" + me.Round.Event.Short + ")", defaultfont, AlignHorzEnum.Left);
                rt_Data.Cells[tableLine, 4].SpanCols = 2;

                rt_Data.Cells[tableLine, 4].RenderObject.Style.Spacing = normalLineOffset;
                tableLine++;

            }

            // With no entries at all tableLine still points at the name row, so the border and
            // spacing go there. Otherwise tableLine is one past the last written row. Example: the
            // first competitor, not a team, with two entries writes rows 2 and 3, ends with
            // tableLine 4 and gets its border on row 3.
            if (singleEventEntries.Count == 0 && relaysWithCompetitorsAsParticipant.Count == 0)
            {
                rt_Data.Rows[tableLine].Style.Borders.Bottom = thinLine;
                rt_Data.Cells[tableLine, 0].RenderObject.Style.Spacing = normalLineOffset;
            }
            else
                if (current.Type != CompetitorType.Team)
                {
                    rt_Data.Rows[tableLine - 1].Style.Borders.Bottom = thinLine;
                rt_Data.Cells[tableLine - 1, 4].RenderObject.Style.Spacing = normalLineOffset;
                }

            return rt_Data;
        }
    }
}
