/*
 * Lays out the fee table for a club's team competitors, one page chunk at a time. The constructor
 * picks the club's competitors of type Team once and sorts them. getContentWithHeight then renders
 * rows starting at lastindex and advances it, so each call continues where the previous chunk
 * stopped. Height reports what is still left to print, including the heading rows, and returns 0
 * once every team has been rendered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.Startlist
{
    /// <summary>
    /// PrintBlock erstellt die Gebührenliste der Teams eines Vereins.
    /// </summary>
    public class FeelistContentTeamBlock : PrintBlock
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public FeelistContentTeamBlock( Club club, CompetitorSorting cs)
        {
            Club = club;
            CompetitorSorting = cs;
            lastindex = 0;
            if (cs == CompetitorSorting.Bib) {
                // Bib sorting orders by NumericBib, and any other CompetitorSorting value orders
                // alphabetically by name. The list is taken once here, so teams added to the club
                // later do not appear.
                orderedCompetitors = Club.Competitors.Where(c => c.Type == CompetitorType.Team).OrderBy(c => c.NumericBib).ToList();
            } else {
                orderedCompetitors = Club.Competitors.Where(c => c.Type == CompetitorType.Team).OrderBy(c => c.Name).ToList();
            }
			LineHeight = normalLineHeight;
            Type = PrintBlockType.Content;
        }

        #region Properties

        public Club Club { get; set; }

        /// <summary>
        /// Index of the next team to render. getContentWithHeight advances it, and Height measures
        /// the remaining rows from it.
        /// </summary>
        public int lastindex { get; set; }

        public CompetitorSorting CompetitorSorting { get; set; }

        private readonly List<Competitor> orderedCompetitors;
        #endregion

		/// <summary>
        /// Erzeugern der Tabelle mit den Teams, die als Publisher angedruckt wird
        /// </summary>
        /// <param name="height">Höhe des Ausgabebereich</param>
        /// <returns>Tabelle mit den Gebühren der Teams</returns>
        public override RenderArea getContentWithHeight(double height)
		{
            double actheight = 0;
            // Erzeugen eines neue Bereichs als (Ausgabe-)Ergebnis.
            RenderArea ra = new RenderArea();
			RenderTable rtData = new RenderTable { Width = new Unit(15) };
            rtData.Cols[0].Width = new Unit(1.8);
            rtData.Cols[1].Width = new Unit(10);
            rtData.Cols[2].Width = new Unit(5);
            rtData.Cols[3].Width = new Unit(3);
            rtData.Name = "rtData";
            rtData.BreakAfter = BreakEnum.None;
            
            
            
            int rowIndex = 0;
            Competitor lastcompetitor = null;
            Competitor competitor = null;
            // Resumes at lastindex, so each call prints only teams that earlier calls have not yet
            // emitted.
            for (int index = lastindex; index < orderedCompetitors.Count; index++) {
                competitor = orderedCompetitors[index];
                
                // lastcompetitor is null at the start of every call, so each chunk begins with the
                // localized heading and a blank spacer row, counted as two line heights.
                if (lastcompetitor == null || lastcompetitor.Type != competitor.Type)
                {
                    if (lastcompetitor != null) {
                        rtData.Cells[rowIndex, 0].RenderObject = new RenderText(" ", spaceFont, AlignHorzEnum.Left);
                        rowIndex++;
                    }
                    string entryType = "";
                    entryType = "printing:teams".Localize();
                    rtData.Cells[rowIndex, 0].RenderObject = new RenderText(entryType, bigBoldFont, AlignHorzEnum.Left);
                    rtData.Cells[rowIndex, 0].SpanCols = 3;
                    rowIndex++;
                    rtData.Cells[rowIndex, 0].RenderObject = new RenderText(" ", spaceFont, AlignHorzEnum.Left);
                    rowIndex++; 
                    actheight += 2 * LineHeight;
                }
				#region add Stammdata
				rtData.Cells[rowIndex, 0].RenderObject = PrintHelper.getCompetitorBib( competitor);
				rtData.Cells[rowIndex, 1].RenderObject = new RenderText(competitor.Name,defaultfont, AlignHorzEnum.Left);
                // Shows the fee-relevant start count with the increased-fee starts in parentheses,
                // e.g. "Starts: 4 (1 increased)" with the localized words.
                var fee = "printing:starts".Localize() + ": " + competitor.FeeStartsCount() + " (" + competitor.IncreasedFeeStartsCount() + " " + "printing:increased".Localize() + ")";
                rtData.Cells[rowIndex, 2].RenderObject = new RenderText(fee, defaultfont, AlignHorzEnum.Left);
                // The fee is printed with two decimals in the current culture, followed by a euro
                // sign and right-aligned in the last column.
                rtData.Cells[rowIndex, 3].RenderObject = new RenderText(competitor.getFee().ToString("F2") + " €", defaultfont, AlignHorzEnum.Right);

                rtData.Cells[rowIndex, 0].RenderObject.Style.Spacing = normalLineOffset;
                
				rowIndex++;
                #endregion
                actheight += LineHeight;
                
                // Zähler erhöhen
                lastindex++;
                lastcompetitor = competitor;
                
                // The limit is checked only after a row is added, so the row that reaches or
                // passes height is still included. With LineHeight 5 and height 12, the heading
                // makes 10 and the first team 15, so one team is printed and the next call starts
                // at the second.
                if (actheight >= height)
				{
					// Abbruch, wenn die maximale Höhe erreicht ist
					break;
				}

            }
			// Contenttabelle dem Ausgabe-Ergebnis hinzufügen.
			ra.Children.Add(rtData);
			// und einen Abstand von 3mm nach unten
			var emptyrr = new RenderEmpty
			{
				Height = new Unit(3, UnitTypeEnum.Millimeter)
			};
			ra.Children.Add(emptyrr);

			return ra;
		}


		/// <summary>
		/// zurück kommt die Höhe, die das "Ergebnis" haben wird.
		/// Sie ist immer ein Vielfaches von <code>base.LineHeight</code>
		/// </summary>
		/// <returns>Höhe</returns>
		public override double Height()
		{
            if( lastindex >= orderedCompetitors.Count)
            {
                return 0;
            }
            // Counts every remaining team plus two lines for the heading; 5 teams with lastindex 2
            // give 3 + 2 = 5 line heights.
            var result = LineHeight * ( orderedCompetitors.Count - lastindex) + 2* LineHeight;
            
            return result;
		}

    }

}
