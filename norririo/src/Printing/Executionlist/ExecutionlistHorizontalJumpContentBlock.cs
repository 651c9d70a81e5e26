/*
 * Prints one execution-list record per athlete of a heat group for a horizontal jump. Each record
 * is an athlete row with position, bib, name, class, execution info, birth date, nation and club,
 * followed by one or two rows of empty boxes for recording attempts. The constructor sorts the
 * heat group's real competing entries by heat position and sub-position, sets LineCount and reads
 * the print options. GetCurrentLine then fills rt_Data for the entry at CurrentLineIndex and
 * returns it. Indexes past the sorted entries produce padding records with a running number and no
 * athlete data.
 */
using System.Linq;
using C1.C1Preview;

using norririo.competition;
using norririo.competition.Helper;
using WPFLocalizeExtension.Extensions;
using System;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.resources.Printing;

namespace norririo.Printing.Executionlist
{
    /// <summary>
    /// Kontentblock zum Drucken der Ausführungsliste horizontal Sprung
    /// </summary>
    public class ExecutionlistHorizontalJumpContentBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// When set, the athlete row gets only an empty position cell and no athlete data, while
        /// the box rows below are still drawn.
        /// </summary>
        private readonly bool blanko;
        /// <summary>
        /// True means two rows of attempt boxes per athlete instead of one. It is forced to false
        /// for multi events and for events without wind, whatever the option says.
        /// </summary>
        private readonly bool explicit_wind;
        /// <summary>
        /// Sorted once in the constructor and indexed by CurrentLineIndex, so later changes to the
        /// heat group's entries do not show up here.
        /// </summary>
        private readonly System.Collections.Generic.List<SingleEntry> orderedEntries;
        private readonly bool printClassColumn;
        /// <summary>
        /// When set, two padding records follow the last athlete.
        /// </summary>
        private readonly bool printEmptyExtra;
        /// <summary>
        /// Needs both the option and the event's execution info for single entries; a null heat
        /// group, round or event gives false.
        /// </summary>
        private readonly bool printExecutionInfo;
        private readonly bool printHeightWeightColumn;

        #region Initialization

        #region Constructor
        public ExecutionlistHorizontalJumpContentBlock(HeatGroup hg, PrintOptions options)
        {
            heatgroup = hg;
            Type = PrintBlockType.Content;

            //Athleten der aktuellen Gruppe sortieren
            orderedEntries = heatgroup.RealCompetingSingleEntries.OrderBy(e => e.HeatPosition).ThenBy(e => e.HeatSubPosition).ToList();

            // Example: 7 athletes with EmptyTechPositions give a LineCount of 9, and indexes 7 and
            // 8 become padding records numbered 8 and 9.
            LineCount = orderedEntries.Count;
            blanko = options.Blanko;
            printClassColumn = options.ClassColumn;
            printHeightWeightColumn = options.HeightWeightInColumn;
            printEmptyExtra = options.EmptyTechPositions;
            printExecutionInfo = options.EntryExecutionInfo && hg?.Round?.Event?.HasExecutionInfoForSingleEntries == true;

            //bei leerer Resultatszeile 2 zusätzliche Zeilen anhängen
            if (printEmptyExtra)
            {
                LineCount += 2;
            }

            //explizite Windmessung nicht bei Siebenkampf 
            //oder Mehrkampf ohne Windmessung
            if (hg.Round.Event.Type == EventType.Multi || !hg.Round.Event.Wind)
            {
                explicit_wind = false;
            }
            else
            {
                explicit_wind = options.ExplicitWind;
            }


            //benutztes Renderstandardtemplate
            rt_Template = new RenderTable();
            rt_Template.Cols[0].Width = new Unit(2, UnitTypeEnum.Char);
            rt_Template.Cols[1].Width = new Unit(2, UnitTypeEnum.Char);
            rt_Template.Cols[2].Width = new Unit(2, UnitTypeEnum.Char);
            rt_Template.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Char);
            rt_Template.Cols[4].Width = new Unit(1, UnitTypeEnum.Char);
            rt_Template.Cols[5].Width = new Unit(2, UnitTypeEnum.Char);
            rt_Template.Cols[6].Width = new Unit(2, UnitTypeEnum.Char);
            rt_Template.Cols[7].Width = new Unit(2, UnitTypeEnum.Char);
            rt_Template.Cols[8].Width = new Unit(2, UnitTypeEnum.Char);
            rt_Template.Cols[9].Width = new Unit(1, UnitTypeEnum.Char);
            //Rahmen
            rt_Template.Rows[0].Style.Borders.All = thinLine;
            rt_Template.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;
        }
        #endregion

        #endregion
        #region Properties
        public HeatGroup heatgroup { get; set; }
        #endregion
        #region Methods
        /// <summary>
        /// Erzeugt den aktuellen Datensatz in Form einer RenderTable
        /// </summary>
        public override RenderObject GetCurrentLine()
        {
            //Feststellen, ob bei diesem Wettbewerb nach Team gezeigt werden soll
            bool useTeam = PrintHelper.UseTeamIfAvailable(heatgroup.Round.Event);

            int line = 0;
            SingleEntry entry = null;

            // At or past the end of the sorted entries, entry stays null, and the rest of the
            // method treats the record as padding.
            if (orderedEntries.Count > CurrentLineIndex)
            {
                entry = orderedEntries[CurrentLineIndex];
            }

            //Horizontaler Abstand zur vorigen Zeile im NumberString
            rt_Data.Cells[line, 0].CellStyle.Spacing = new Offsets("0mm", "2mm", "0mm", "2mm");

            //Blanko immer blanko, ansonsten Startplatz anzeigen wenn vorhanden
            if (blanko)
            {
                rt_Data.Cells[line, 0].RenderObject = new RenderText("  ", boldFont, AlignHorzEnum.Center);
            }
            else
            {
                if (entry != null)
                {
                    // Real entries show their Position text. Padding records show CurrentLineIndex
                    // + 1.
                    rt_Data.Cells[line, 0].RenderObject = new RenderText(entry?.Position, boldFont, AlignHorzEnum.Center);
                }
                else
                {
                    rt_Data.Cells[line, 0].RenderObject = new RenderText((CurrentLineIndex + 1).ToString(), boldFont, AlignHorzEnum.Center);
                }

                if (entry != null)
                {
                    rt_Data.Cells[line, 1].RenderObject = PrintHelper.getCompetitorBib(entry);
                }

                string name = entry?.Competitor.Name;
                // For a padding record entry is null, so the null Warnings value differs from
                // None, this branch runs and the name becomes a single space.
                if (entry?.Competitor.Warnings != CompetitorWarnings.None)
                {
                    name += " " + entry?.Competitor.PrintWarningText;
                }
                rt_Data.Cells[line, 2].RenderObject = new RenderText(name, boldFont);

                // International layout: the name starts in column 2 and spans 4 columns, with
                // birth date in 6, nation in 7, an empty 8 and no club. The class column puts
                // class in 5 and cuts the name to 3 columns. Execution info goes to 5 with the
                // name spanning 3, or, together with class, to 4 with the name spanning 2.
                if (heatgroup.Round.Event.Competition.IsInternationalPrintout)
                {
                    rt_Data.Cells[line, 2].SpanCols = 4;
                    if (printClassColumn)
                    {
                        rt_Data.Cells[line, 2].SpanCols = 3;
                        rt_Data.Cells[line, 5].RenderObject = new RenderText(entry?.Class.ParaOrShort, defaultfont, AlignHorzEnum.Center);
                    }
                    if (printExecutionInfo)
                    {
                        var execInfoCol = 5;
                        // Despite its name, this span is applied to the name cell so that the name
                        // ends just before the execution info column.
                        var execInfoSpan = 3;
                        if (printClassColumn)
                        {
                            execInfoCol = 4;
                            execInfoSpan = 2;
                        }
                        rt_Data.Cells[line, 2].SpanCols = execInfoSpan;

                        rt_Data.Cells[line, execInfoCol].RenderObject = new RenderText(entry?.ExecutionInfoPrintShortText, defaultfont, AlignHorzEnum.Center);

                    }
                    rt_Data.Cells[line, 6].RenderObject = new RenderText(entry != null ? PrintHelper.PrintBirthdate(entry.Competitor) : null, defaultfont, AlignHorzEnum.Center);
                    rt_Data.Cells[line, 7].RenderObject = new RenderText(entry != null ? NationText.ToSelectedNationText(entry.Competitor) : null, defaultfont, AlignHorzEnum.Center);
                    rt_Data.Cells[line, 8].RenderObject = new RenderText("", defaultfont);
                }
                else
                {
                    // National layout: the name starts in column 2 and spans 3 columns, with birth
                    // date in 5, nation in 6, and club or team in 7 spanning into 8. The class
                    // column puts class in 4 and cuts the name to 2 columns. Execution info goes
                    // to 4 with the name spanning 2, or, together with class, to 3 with the name
                    // alone in column 2.
                    rt_Data.Cells[line, 2].SpanCols = 3;
                    if (printClassColumn)
                    {
                        rt_Data.Cells[line, 2].SpanCols = 2;
                        rt_Data.Cells[line, 4].RenderObject = new RenderText(entry?.Class.ParaOrShort, defaultfont, AlignHorzEnum.Center);
                    }
                    if (printExecutionInfo)
                    {
                        var execInfoCol = 4;
                        var execInfoSpan = 2;
                        if (printClassColumn)
                        {
                            execInfoCol = 3;
                            execInfoSpan = 1;
                        }
                        rt_Data.Cells[line, 2].SpanCols = execInfoSpan;

                        rt_Data.Cells[line, execInfoCol].RenderObject = new RenderText(entry?.ExecutionInfoPrintShortText, defaultfont, AlignHorzEnum.Center);
                        
                    }
                    rt_Data.Cells[line, 5].RenderObject = new RenderText(entry != null ? PrintHelper.PrintBirthdate(entry.Competitor): null, defaultfont, AlignHorzEnum.Center);
                    rt_Data.Cells[line, 6].RenderObject = new RenderText(entry != null ? NationText.ToSelectedNationText(entry.Competitor) : null, defaultfont, AlignHorzEnum.Center);

                    //Anzeige Verein oder Team je nach Wettbewerb
                    rt_Data.Cells[line, 7].RenderObject = new RenderText(entry?.GetClubOrTeamNameWithSuffix(useTeam), defaultfont);
                    rt_Data.Cells[line, 7].SpanCols = 2;
                }


                //show class information if needed
                if (heatgroup.Round.Event.Classes.Count > 1 || printHeightWeightColumn)
                {
                    //get event class
                    try
                    {

                        var eventClass = entry?.EventClass;
                        if (eventClass != null)
                        {
                            rt_Data.Cells[line, 9].RenderObject = new RenderText(eventClass.getDetail(), defaultfont, AlignHorzEnum.Center);
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            //next row
            line++;

            // Box rows start at row 1. With explicit wind the loop draws two identical rows,
            // otherwise one.
            for (int i = 0; i < (explicit_wind ? 2 : 1); i++)
            {
                rt_Data.Rows[line].Height = new Unit(normalProtocolLineHeight, UnitTypeEnum.Line);
                rt_Data.Rows[line].Style.TextAlignVert = AlignVertEnum.Center;

                //Startposition
                rt_Data.Cells[line, 0].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                rt_Data.Cells[line, 0].Style.Borders.All = thinLine;

                //bib
                rt_Data.Cells[line, 1].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                rt_Data.Cells[line, 1].Style.Borders.All = thinLine;

                //name
                rt_Data.Cells[line, 2].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                rt_Data.Cells[line, 2].Style.Borders.All = thinLine;

                //Platz für Annahme
                rt_Data.Cells[line, 8].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                rt_Data.Cells[line, 8].Style.Borders.All = thinLine;
                rt_Data.Cells[line, 8].Style.BackColor = System.Windows.Media.Colors.LightGray;

                if (entry != null && entry.Type == EntryType.WE)
                {
                    rt_Data.Cells[line, 9].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation"), AlignHorzEnum.Center);
                }
                else
                {
                    rt_Data.Cells[line, 9].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                }
                rt_Data.Cells[line, 9].Style.Borders.All = thinLine;
                rt_Data.Cells[line, 9].Style.BackColor = System.Windows.Media.Colors.LightGray;

                //Anzahl Fehlversuche hinzufügen
                int triesAdded = heatgroup.Round.Tries;
                // More than 6 tries are drawn as 6.
                if (triesAdded > 6)
                {
                    triesAdded = 6;
                }

                //Versuchsabschnitt
                //wird dynamisch erstellt in Abhängigkeit der Anzahl von Versuchen

                if (triesAdded <= 3)
                {
                    // Up to 3 tries, the attempt area is one box ending at column 7: it starts at
                    // column 3 minus the unused count and spans 5 plus the unused count. Three
                    // tries start it at column 3 with a span of 5. One try starts it at column 1
                    // with a span of 7, reaching over columns 1 to 7. Zero tries start it at
                    // column 0 with a span of 8.
                    int tempNotUsedTries = 3 - triesAdded;

                    rt_Data.Cells[line, 3 - tempNotUsedTries].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                    rt_Data.Cells[line, 3 - tempNotUsedTries].Style.Borders.All = thinLine;
                    rt_Data.Cells[line, 3 - tempNotUsedTries].SpanCols = 5 + tempNotUsedTries;
                }
                else if (triesAdded == 4)
                {
                    // Four tries give three bordered boxes: columns 3 to 4, column 5, and columns
                    // 6 to 7.
                    rt_Data.Cells[line, 3].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                    rt_Data.Cells[line, 3].Style.Borders.All = thinLine;
                    rt_Data.Cells[line, 3].SpanCols = 2;
                    rt_Data.Cells[line, 5].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                    rt_Data.Cells[line, 5].Style.Borders.All = thinLine;
                    rt_Data.Cells[line, 6].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                    rt_Data.Cells[line, 6].Style.Borders.All = thinLine;
                    rt_Data.Cells[line, 6].SpanCols = 2;
                }
                else
                {
                    // Five or six tries give two gray boxes in columns 3 and 4, with column 4
                    // holding the WE note, followed by three white boxes in columns 5 to 7.
                    rt_Data.Cells[line, 3].RenderObject = new RenderText(" ", boldFont, AlignHorzEnum.Center);
                    if (entry != null && entry.Type == EntryType.WE)
                    {
                        rt_Data.Cells[line, 4].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation"), AlignHorzEnum.Center);
                    }
                    else
                    {
                        rt_Data.Cells[line, 4].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                    }

                    //Versuche
                    rt_Data.Cells[line, 5].RenderObject = new RenderText(" ", boldFont, AlignHorzEnum.Center);
                    rt_Data.Cells[line, 6].RenderObject = new RenderText(" ", boldFont, AlignHorzEnum.Center);
                    rt_Data.Cells[line, 7].RenderObject = new RenderText(" ", boldFont, AlignHorzEnum.Center);

                    rt_Data.Cells[line, 3].Style.BackColor = System.Windows.Media.Colors.LightGray;
                    rt_Data.Cells[line, 4].Style.BackColor = System.Windows.Media.Colors.LightGray;

                    rt_Data.Cells[line, 3].Style.Borders.All = thinLine;
                    rt_Data.Cells[line, 4].Style.Borders.All = thinLine;
                    rt_Data.Cells[line, 5].Style.Borders.All = thinLine;
                    rt_Data.Cells[line, 6].Style.Borders.All = thinLine;
                    rt_Data.Cells[line, 7].Style.Borders.All = thinLine;
                }

                // Each pass moves to the next row, so one record uses rows 0 to 1, or rows 0 to 2
                // with explicit wind.
                line++;
            }

            return rt_Data;
        }
        #endregion
    }
}
