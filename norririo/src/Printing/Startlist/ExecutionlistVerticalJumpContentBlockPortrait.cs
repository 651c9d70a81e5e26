/*
 * Renders the per-athlete lines of a vertical-jump execution list in portrait layout as table
 * rows. The constructor sorts the heat group's competing entries by heat position and
 * sub-position, sets the line count and column widths in rt_Template, and decides whether
 * pole-vault stand rows are used. GetCurrentLine then fills rt_Data for the entry at
 * CurrentLineIndex. Each line is an identity row followed by one or two bands of empty attempt
 * boxes, plus a stand row under each band when stand lines are on. Indexes past the entry list
 * produce blank lines that are numbered consecutively.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition.Helper;

namespace norririo.Printing.Startlist {
    //*****************************************************************

    public class ExecutionlistVerticalJumpContentBlockPortrait : resources.Printing.TableLinebasedPrintBlock {
        private readonly resources.Printing.PrintOptions options;
        /// <summary>
        /// Sorted once here so that CurrentLineIndex maps straight to print order; an index at or
        /// beyond its count means an extra blank line with no entry.
        /// </summary>
        private readonly List<competition.SingleEntry> orderedEntries;
        /// <summary>
        /// True only when the stand-line option is set and the event's international short code
        /// equals "PV", ignoring case; it adds an extra row beneath every attempt-box band.
        /// </summary>
        private bool useStandline;

        public ExecutionlistVerticalJumpContentBlockPortrait(competition.HeatGroup hg, resources.Printing.PrintOptions options) {
            this.options = options;
            heatgroup = hg;
            Type = resources.Printing.PrintBlockType.Content;
            orderedEntries = heatgroup.RealCompetingSingleEntries
                .OrderBy(e => e.HeatPosition)
                .ThenBy(e => e.HeatSubPosition)
                .ToList();
            // Starts at one line per competing entry; blank lines may be added below.
            LineCount = orderedEntries.Count;

            useStandline = options.StandLine && string.Equals(hg.Round.Event.InternationalShort, "PV", StringComparison.InvariantCultureIgnoreCase);

            // Adds two lines with no entry behind them, which GetCurrentLine prints with running
            // numbers; for example, 8 entries give lines numbered up to 10.
            if (options.EmptyTechPositions) {
                LineCount += 2;
            }
            
           
            // Ten equal columns hold the identity fields and attempt boxes, followed by four
            // slightly wider (1.1 star) columns used for the boxed cells in the second row.
            rt_Template = new RenderTable();
            for (int col = 0; col < 10; col++) {
                rt_Template.Cols[col].Width = new Unit(1, UnitTypeEnum.Star);
            }
            for (int col = 10; col < 14; col++) {
                rt_Template.Cols[col].Width = new Unit(1.1, UnitTypeEnum.Star);
            }
            rt_Template.Rows[0].Style.Borders.All = resources.Printing.PrintBlock.thinLine;
            rt_Template.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;
        }

        public competition.HeatGroup heatgroup { get; set; }

        public override RenderObject GetCurrentLine() {
            // Decides whether the regional club column shows the team name instead of the club.
            bool useTeam = PrintHelper.UseTeamIfAvailable(heatgroup.Round.Event);

            int row = 0;
            competition.SingleEntry entry = null;
            // Lines added for empty positions lie past the list end and keep entry null, so every
            // access below must tolerate a null entry.
            if (orderedEntries.Count > CurrentLineIndex) {
                entry = orderedEntries[CurrentLineIndex];
            }

            rt_Data.Cells[row, 0].CellStyle.Spacing = new Offsets("0mm", "2mm", "0mm", "2mm");

            // A blank form fills only an empty position cell, so the identity row shows no
            // competitor data.
            if (options.Blanko) {
                rt_Data.Cells[row, 0].RenderObject = new RenderText("  ", resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
            } else {
                if (entry != null) {
                    rt_Data.Cells[row, 0].RenderObject = new RenderText(entry?.Position, resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
                } else {
                    // Extra blank lines are numbered by their one-based line index instead of a
                    // start position.
                    rt_Data.Cells[row, 0].RenderObject = new RenderText((CurrentLineIndex + 1).ToString(), resources.Printing.PrintBlock.boldFont, AlignHorzEnum.Center);
                }
                if (entry != null) {
                    rt_Data.Cells[row, 1].RenderObject = PrintHelper.getCompetitorBib(entry);
                }
                // Name is null on blank lines; a competitor with a non-zero warning count gets the
                // warning text appended after a space.
                string name = entry?.Competitor.Name;
                if (entry != null && entry.Competitor.Warnings != 0) {
                    name += " " + entry?.Competitor.PrintWarningText;
                }
                rt_Data.Cells[row, 2].RenderObject = new RenderText(name, resources.Printing.PrintBlock.boldFont);

                // International layout: the name spans columns 2-6 with the class in 7, or 2-7
                // without it; the birthdate spans 8-9, the nation goes in 10 and 11 stays empty.
                if (heatgroup.Round.Event.Competition.IsInternationalPrintout) {
                    //International
                    if (options.ClassColumn) {
                        rt_Data.Cells[row, 2].SpanCols = 5;
                        rt_Data.Cells[row, 7].RenderObject = new RenderText(entry?.Class.ParaOrShort, resources.Printing.PrintBlock.defaultfont, AlignHorzEnum.Center);
                    } else {
                        rt_Data.Cells[row, 2].SpanCols = 6;
                    }
                    rt_Data.Cells[row, 8].RenderObject = new RenderText(entry != null ? PrintHelper.PrintBirthdate(entry.Competitor) : null, resources.Printing.PrintBlock.defaultfont, AlignHorzEnum.Center);
                    rt_Data.Cells[row, 8].SpanCols = 2;
                    rt_Data.Cells[row, 10].RenderObject = new RenderText(entry != null ? NationText.ToSelectedNationText(entry.Competitor) : null, resources.Printing.PrintBlock.defaultfont, AlignHorzEnum.Center);
                    rt_Data.Cells[row, 11].RenderObject = new RenderText("", resources.Printing.PrintBlock.defaultfont);
                } else {
                    //Regional
                    if (options.ClassColumn) {
                        // Regional layout: the name spans 2-4 with the class in 5, or 2-5 without
                        // it; then birthdate in 6, nation in 7 and club or team across 8-11.
                        rt_Data.Cells[row, 2].SpanCols = 3;
                        rt_Data.Cells[row, 5].RenderObject = new RenderText(entry?.Class.ParaOrShort, resources.Printing.PrintBlock.defaultfont, AlignHorzEnum.Center);
                    } else {
                        rt_Data.Cells[row, 2].SpanCols = 4;
                    }
                    rt_Data.Cells[row, 6].RenderObject = new RenderText(entry != null ? PrintHelper.PrintBirthdate(entry.Competitor) : null, resources.Printing.PrintBlock.defaultfont, AlignHorzEnum.Center);
                    rt_Data.Cells[row, 7].RenderObject = new RenderText(entry != null ? NationText.ToSelectedNationText(entry.Competitor) : null, resources.Printing.PrintBlock.defaultfont, AlignHorzEnum.Center);
                    rt_Data.Cells[row, 8].RenderObject = new RenderText(entry?.GetClubOrTeamNameWithSuffix(useTeam), resources.Printing.PrintBlock.defaultfont);
                    rt_Data.Cells[row, 8].SpanCols = 4;
                }
            }
            // The second row holds the attempt boxes; columns 10-13 get borders, and the last one
            // is shaded grey.
            row++;
            rt_Data.Rows[row].Style.TextAlignVert = AlignVertEnum.Center;
            rt_Data.Cells[row, 10].Style.Borders.All = resources.Printing.PrintBlock.thinLine;
            rt_Data.Cells[row, 11].Style.Borders.All = resources.Printing.PrintBlock.thinLine;
            rt_Data.Cells[row, 12].Style.Borders.All = resources.Printing.PrintBlock.thinLine;
            rt_Data.Cells[row, 13].Style.Borders.All = resources.Printing.PrintBlock.thinLine;
            rt_Data.Cells[row, 13].Style.BackColor = System.Windows.Media.Colors.LightGray;

            // Entries without evaluation (WE) get the localized "without evaluation" text in the grey box
            // instead of a blank.
            if (entry != null  && entry.Type == Dradetra.Athletics.Enums.EntryType.WE) {
                rt_Data.Cells[row, 13].RenderObject = new RenderText(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation"), AlignHorzEnum.Center);
            } else {
                rt_Data.Cells[row, 13].RenderObject = new RenderText(" ", AlignHorzEnum.Center);
            }

            // maxCols is an inclusive bound, so 11 boxes are drawn for up to ten heights and 21
            // for more; boxes wrap after column 10 into a new band.
            int currentCol = 0;
            int maxCols = 10;
            if (heatgroup.Heights.Count > 10) {
                maxCols = 20;
            }
            // Example: 14 heights give 21 passes; band one fills row 1, columns 0-10, then the row
            // advances (by two with stand lines, past the stand row) and band two fills columns
            // 0-9 of the next band row.
            for (int rowCount = 0; rowCount <= maxCols; rowCount++) {
                rt_Data.Rows[row].Height = new Unit(resources.Printing.PrintBlock.normalProtocolLineHeight, UnitTypeEnum.Mm);
                rt_Data.Cells[row, currentCol].RenderObject = new RenderText(" ");
                rt_Data.Cells[row, currentCol].Style.Borders.All = resources.Printing.PrintBlock.thinLine;
                // The stand cell sits directly below its box and is drawn only for columns 0-9, so
                // the 11th box of a band has none.
                if (useStandline && currentCol <= 9) {
                    rt_Data.Rows[row + 1].Height = new Unit(resources.Printing.PrintBlock.normalProtocolLineHeight, UnitTypeEnum.Mm);
                    rt_Data.Cells[row + 1, currentCol].RenderObject = new RenderText(" ");
                    rt_Data.Cells[row + 1, currentCol].Style.Borders.All = resources.Printing.PrintBlock.thinLine;
                }

                currentCol++;
                if (currentCol == 11) {
                    currentCol = 0;
                    row++;
                    if (useStandline) {
                        row++;
                    }
                }
            }
            return rt_Data;
        }
    }
}
