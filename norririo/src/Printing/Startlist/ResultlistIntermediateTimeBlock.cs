using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using norririo.competition;
using norririo.resources;
using norririo.resources.Printing;
using norririo.competition.Helper;

namespace norririo.Printing.Startlist
{
    /// <summary>
    /// PrintBlock erstellt die Tabelle mit den Zwischenzeiten einer Ergebnisliste.
    /// </summary>
    public class ResultlistIntermediateTimeBlock : PrintBlock
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public ResultlistIntermediateTimeBlock(HeatGroup hg, Printings.PrintContainer printContainer)
        {
            this.printContainer = printContainer;
            heatgroup = hg;
            LineHeight = 4;
            Type = PrintBlockType.Content;
            // Values without an intermediate time, or with a time of zero or less, are never
            // printed. The rest follow IntermediateTime.Order. The list is fixed here, and
            // lastindex indexes into it.
            intermediateTimesValues = heatgroup.IntermediateTimeValues.Where(inter => inter.IntermediateTime != null && inter.TimeValue > 0).OrderBy( it => it.IntermediateTime.Order).ToList();
            lastindex = 0;
        }
		/// <summary>
		/// Abschnitt aus der Organisation Timing
		/// </summary>
		public HeatGroup heatgroup { get; set; }

        /// <summary>
        /// This is the index of the next value to print. It persists between calls so the table can
        /// continue on the following page.
        /// </summary>
        public int lastindex { get; set; }
        #region Properties

        public Printings.PrintContainer printContainer { get; set; }
        private readonly List<IntermediateTimeValue> intermediateTimesValues;
        #endregion

        /// <summary>
        /// Erzeugern der Tabelle mit den Zwischenzeiten, die als Publisher angedruckt wird
        /// </summary>
        /// <param name="height">Höhe des Ausgabebereich</param>
        /// <returns>Tabelle mit den Zwischenzeiten</returns>
        public override RenderArea getContentWithHeight(double height)
		{
            double actheight = 0;
            // Erzeugen eines neue Bereichs als (Ausgabe-)Ergebnis.
            RenderArea ra = new RenderArea();
            // When nothing is left, an empty area without a table or the 3 mm spacer is returned.
            if( intermediateTimesValues == null || intermediateTimesValues.Count == 0 || lastindex >= intermediateTimesValues.Count ){
                return ra;
            }
			RenderTable rtData = new RenderTable();
			rtData.Cols[0].Width = new Unit(1.5);
			rtData.Cols[1].Width = new Unit(1.5);
			rtData.Cols[2].Width = new Unit(1);
			rtData.Cols[3].Width = new Unit(4);
			rtData.Cols[4].Width = new Unit(3);
			rtData.Cols[5].Width = new Unit(9);
			rtData.Name = "rtData";
			rtData.BreakAfter = BreakEnum.None;

            int rowIndex = 0;
            for ( int index = lastindex; index < intermediateTimesValues.Count; index++){
                IntermediateTimeValue it = intermediateTimesValues[index];
                // Name 
                rtData.Cells[rowIndex, 0].Area.Children.Add(new RenderText(it.IntermediateTime.Name, boldFont));
                // Two decimals are printed, in the value format of the event this heat group
                // belongs to.
                string timetext = TextHelper.GetTimeString(it.TimeValue, decimals: 2, format: heatgroup.Round.Event.ValueFormat);
                rtData.Cells[rowIndex, 1].Area.Children.Add(new RenderText(timetext, defaultfont,C1.C1Preview.AlignHorzEnum.Center));
                // Without an entry, the bib, name and nation cells stay empty, but the row still
                // takes up one line.
                if (it.Entry != null)
                {                
                    rtData.Cells[rowIndex, 2].Area.Children.Add(new RenderText(it.Entry.Competitor.Bib, defaultfont,C1.C1Preview.AlignHorzEnum.Center));
                    rtData.Cells[rowIndex, 3].Area.Children.Add(new RenderText(it.Entry.Competitor.Name, defaultfont));
                    rtData.Cells[rowIndex, 4].Area.Children.Add(new RenderText(NationText.ToSelectedNationText(it.Entry.Competitor), defaultfont,C1.C1Preview.AlignHorzEnum.Center));
                }
				rowIndex++;
                actheight += LineHeight;
                // Zähler erhöhen
                lastindex++;
                // The row is added before the comparison, so the table can exceed the given height
                // by one line.
                if ( actheight >= height){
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
            if ( lastindex >= intermediateTimesValues.Count)
            {
                return 0;
            }
            // This is the remaining rows plus one extra line. For example, with LineHeight 4, 10
            // values and lastindex 6, the result is 4 * 4 + 4 = 20.
            var result = LineHeight * ( intermediateTimesValues.Count - lastindex) + LineHeight;
            return result;
		}

    }

}
