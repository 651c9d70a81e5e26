/*
 * Builds a landscape statistics table for one competition, with one row per statistic and one
 * column per class in the supplied list, plus a competition-wide column. getContentBlock fills the
 * rows in a fixed order: club entries, club starts, competitor entries, competitor starts, relay
 * entries and relay starts. It then adds a blank row with a thin top border. Each class column
 * filters the competition data down to that class. The competition-wide column runs its own query
 * over the whole competition instead of adding up the class cells. The constructor stores the
 * competition and class list that every row reads.
 */
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using MoreLinq;
using norririo.competition;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Printing.Statistics.EventStatistics
{
    public class StatisticsEventsPreambleBlock:BlockbasedPrintBlock
    {
        public Competition competition { get; set; }
        /// <summary>
        /// Order matters: table column col shows classes[col - 1], so column 0 stays free for the
        /// row labels.
        /// </summary>
        private readonly List<Class> classes;

        public StatisticsEventsPreambleBlock(Competition competition, List<Class> cls)
        {
            this.competition = competition;
            Landscape = true;
            Type = PrintBlockType.Content;
            classes = cls;

            lastSingleIndex = 0;
            lastMultiIndex = 0;
        }

        public int lastSingleIndex { get; set; }
        public int lastMultiIndex { get; set; }

        public override RenderObject getContentBlock()
        {
            var result = new RenderTable();
            // With 3 classes, column 0 gets 4%, columns 1 to 3 get 1.3% each, column 5 gets 2% and
            // column 6 gets 0.5%. Column 4 gets no width here and no cell below writes to it.
            result.Cols[0].Width = new Unit(4, UnitTypeEnum.Percent);

            for (int col = 1; col <= classes.Count; col++)
                result.Cols[col].Width = new Unit(1.3, UnitTypeEnum.Percent);

            result.Cols[classes.Count + 2].Width = new Unit(2, UnitTypeEnum.Percent);
            result.Cols[classes.Count + 3].Width = new Unit(0.5, UnitTypeEnum.Percent);

            // Each statistic block ends with row++, so the order of the blocks below sets the
            // printed row order.
            int row = 0;

            //Club entries
            result.Cells[row, 0].RenderObject = new RenderText("norririo.resources:printing:clubentries".GetLocalizedValue<string>()
                ,defaultfont,AlignHorzEnum.Left);
            for (int col = 1; col <= classes.Count; col++)
            {
                Class cls = classes[col - 1];
                // Counts distinct clubs among entries in this class, taken from events that
                // include the class. Only first-round entries are taken, so an athlete who reaches
                // later rounds counts once, and team competitors are skipped. For example, two
                // athletes from one club give 1.
                var clubs = this.competition.Events.Where(e => e.Classes.Contains(cls)).SelectMany(e => e.RealCompetingSingleEntries)
                    .Where(e => e.Round == e.Round.Event.FirstRound &&
                                e.Class == cls && !(e.Competitor.Type == CompetitorType.Team))
                    .Select(e => e.Competitor.Club).DistinctBy(club => club).Count();

                result.Cells[row,col].RenderObject = new RenderText(clubs.ToString()
                    ,defaultfont,AlignHorzEnum.Center);
            }

            // The competition-wide cell is the number of clubs registered in the competition,
            // whether or not they have any entries.
            result.Cells[row, classes.Count + 2].RenderObject = new RenderText(competition.Clubs.Count.ToString()
                , defaultfont, AlignHorzEnum.Center);


            // Spacing is set only on the label cell of each row.
            result.Cells[row, 0].RenderObject.Style.Spacing = normalLineOffset;
            row++;

            //Club starts
            result.Cells[row, 0].RenderObject = new RenderText("norririo.resources:printing:clubstarts".GetLocalizedValue<string>()
                ,defaultfont,AlignHorzEnum.Left);
            for (int col = 1; col <= classes.Count; col++)
            {
                Class cls = classes[col - 1];
                // Unlike the entries row, a start needs a non-null HeatGroup, and team competitors
                // are not excluded here.
                int clubs = this.competition.Events.Where(e => e.Classes.Contains(cls)).SelectMany(e => e.RealCompetingSingleEntries)
                    .Where(e => e.Round == e.Round.Event.FirstRound && e.HeatGroup != null && e.Class == cls)
                    .Select(e => e.Competitor.Club)
                    .DistinctBy(club => club)
                    .Count();
                
                result.Cells[row, col].RenderObject = new RenderText(clubs.ToString()
                    , defaultfont, AlignHorzEnum.Center);
            }

            // Goes through every club's competitors and single entries that have a heat group,
            // then keeps one entry per club. It does not filter by round or by the listed classes.
            int classcount = competition.Clubs.SelectMany(cx => cx.Competitors.SelectMany(c => c.SingleEntries.Where(ee => ee.HeatGroup != null)))
                .DistinctBy(x => x.Competitor.Club)
                .Select(x => x.Competitor.Club).Count();
            
            result.Cells[row, classes.Count + 2].RenderObject = new RenderText(classcount.ToString()
                ,defaultfont,AlignHorzEnum.Center);


            result.Cells[row, 0].RenderObject.Style.Spacing = normalLineOffset;
            row++;

            //Competitor entries
            result.Cells[row, 0].RenderObject = new RenderText("norririo.resources:printing:competitorentries".GetLocalizedValue<string>()
                , defaultfont, AlignHorzEnum.Left);
            for (int col = 1; col <= classes.Count; col++)
            {
                Class cls = classes[col - 1];
                // Each single-type competitor counts once per class if it has a single entry or
                // relay participation in that class, even with several entries. The same
                // competitor can appear in several class columns.
                int competitors = competition.Competitors
                    .Where(e => e.Type == CompetitorType.Single)
                    .Where(e => e.SingleEntries.Any(se => se.Class == cls) || e.getRelayParticipations().Any(r => r.Class == cls))
                    .Count();

                result.Cells[row, col].RenderObject = new RenderText(competitors.ToString()
                    , defaultfont, AlignHorzEnum.Center);
            }
            // The competition-wide count also accepts multi entries, which the class columns do
            // not check.
            result.Cells[row, classes.Count + 2].RenderObject = new RenderText(competition.Competitors.Where(c => c.Type == CompetitorType.Single)
                .Where(c => c.SingleEntries.Any() || c.MultiEntries.Any() || c.getRelayParticipations().Any())
                .Count().ToString()
                , defaultfont, AlignHorzEnum.Center);

            result.Cells[row, 0].RenderObject.Style.Spacing = normalLineOffset;
            row++;
            

            //Competitor starts
            result.Cells[row, 0].RenderObject = new RenderText("norririo.resources:printing:competitorstarts".GetLocalizedValue<string>()
                ,defaultfont,AlignHorzEnum.Left);
            for (int col = 1; col <= classes.Count; col++)
            {
                Class cls = classes[col - 1];
                // A competitor counts only if an entry or relay participation in this class
                // reports HasCompeted.
                int starts = competition.Competitors.Where(e=>e.Type == CompetitorType.Single)
                    .Where(e=>e.SingleEntries.Any(se => se.Class == cls && se.HasCompeted())||e.getRelayParticipations().Any(r=>r.Class == cls && r.HasCompeted()))
                    .Count();

                result.Cells[row, col].RenderObject = new RenderText(starts.ToString()
                    , defaultfont, AlignHorzEnum.Center);
            }
            // Only single entries are checked for HasCompeted here; relay participations and multi
            // entries are not.
            result.Cells[row, classes.Count+ 2].RenderObject = new RenderText(
                competition.Competitors.Where(c=>c.Type == CompetitorType.Single).Where(c => c.SingleEntries.Any(ee => ee.HasCompeted()))
                    .Count().ToString(), defaultfont, AlignHorzEnum.Center);

            result.Cells[row, 0].RenderObject.Style.Spacing = normalLineOffset;
            row++;
            

            //Relay entries
            result.Cells[row, 0].RenderObject = new RenderText("norririo.resources:printing:relayentries".GetLocalizedValue<string>()
                ,defaultfont,AlignHorzEnum.Left);
            for (var col = 1; col <= classes.Count; col++)
            {
                Class cls = classes[col - 1];
                // Relay-type competitors count once per class if any of their single entries
                // belongs to that class.
                int entries = competition.Competitors.Where(e=>e.Type == CompetitorType.Relay)
                    .Where(e=>e.SingleEntries.Any(se => se.Class == cls))
                    .Count();

                result.Cells[row, col].RenderObject = new RenderText(entries.ToString()
                    , defaultfont, AlignHorzEnum.Center);
            }

            // Counts every relay-type competitor with at least one single entry, in any class.
            result.Cells[row, classes.Count + 2].RenderObject = new RenderText(
                competition.Competitors.Where(c => c.Type == CompetitorType.Relay)
                    .Where(c => c.SingleEntries.Any()).Count().ToString(), defaultfont, AlignHorzEnum.Center);


            result.Cells[row, 0].RenderObject.Style.Spacing = normalLineOffset;
            row++;
            

            //Relay starts
            result.Cells[row, 0].RenderObject = new RenderText("norririo.resources:printing:relaystarts".GetLocalizedValue<string>()
                ,defaultfont,AlignHorzEnum.Left);
            for (var col = 1; col <= classes.Count; col++)
            {
                Class cls = classes[col - 1];
                // Same as relay entries, but at least one matching entry must report HasCompeted.
                int starts = competition.Competitors.Where(e=>e.Type == CompetitorType.Relay)
                    .Where(e=>e.SingleEntries.Any(se=>se.Class == cls && se.HasCompeted()))
                    .Count();

                result.Cells[row, col].RenderObject = new RenderText(starts.ToString()
                    , defaultfont, AlignHorzEnum.Center);
            }

            // A relay counts once here if any of its single entries, in any class, has competed.
            result.Cells[row, classes.Count + 2].RenderObject = new RenderText(
                competition.Competitors.Where(e => e.Type == CompetitorType.Relay)
                    .Where(e => e.SingleEntries.Any(se => se.HasCompeted())).Count().ToString(),
                defaultfont, AlignHorzEnum.Center);

            result.Cells[row, 0].RenderObject.Style.Spacing = normalLineOffset;
            row++;

            // blank
            result.Cells[row, 0].RenderObject = new RenderText("  ", defaultfont, AlignHorzEnum.Center);
            // The blank row with a thin top border closes the table after the six statistic rows.
            result.Cells[row, 0].RenderObject.Style.Spacing = normalLineOffset;
            result.Rows[row].Style.Borders.Top = thinLine;
            return result;
        }
    }
}
