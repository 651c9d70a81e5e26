#region Using Directives

using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

#endregion

namespace norririo.Printing
{
    /// <summary>
    /// Header of the heat group timetable: a date line followed by column titles matching
    /// TimetableHgContentBlock.
    /// </summary>
    public class TimetableHgHeaderBlock : PrintBlock
    {
        /// <summary>
        /// A List containing the HeatGroups that should be printed
        /// </summary>
        public List<HeatGroup> Heatgroups;

        public bool printCrt;

        /// <summary>
        /// Initializes the TimetableHgHeaderBlock
        /// </summary>
        /// <param name="Heatgroups">List of HeatGroups to be printed</param>
        /// <param name="printCrt">if true CallRooms will be printed, otherwise they will be hidden</param>
        public TimetableHgHeaderBlock(List<HeatGroup> Heatgroups, bool printCrt)
        {
            this.printCrt = printCrt;
            this.Heatgroups = Heatgroups;
            this.Type = PrintBlockType.Header;
        }

        public override RenderArea getContentWithHeight(double height)
        {
            // Create a RenderArea
            RenderArea area = new RenderArea();

            // Create a RenderTable
            RenderTable table = new RenderTable(1, 6);

            // Headerline to name the Day of Rounds
            DateTime date = Heatgroups.FirstOrDefault().Round.Date;
            string dt = date.ToString("dddd, dd.MM.yyyy");
            area.Children.Add(HeaderFooterHelper.getSingleLineHeader(dt, ""));

            // Give the Table a name
            table.Name = "rttop";

            // Set the width for each Column
            table.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            // Widths must stay equal to those in TimetableHgContentBlock.
            table.Cols[1].Width = new Unit(4, UnitTypeEnum.Centimeter);
            table.Cols[2].Width = new Unit(4, UnitTypeEnum.Centimeter);
            table.Cols[3].Width = new Unit(3, UnitTypeEnum.Centimeter);
            table.Cols[4].Width = new Unit(3, UnitTypeEnum.Centimeter);
            table.Cols[5].Width = new Unit(2, UnitTypeEnum.Centimeter);

            // Set Style for the row
            PrintBlock.SetBorderLinings(table.Rows[0]);

            // Fill in the Headers
            table.Cells[0, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:time", null, null), boldFont);
            table.Cells[0, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pevent", null, null), boldFont);
            table.Cells[0, 2].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass_multiple", null, null), boldFont);
            table.Cells[0, 3].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:hg_round", null, null), boldFont);
            table.Cells[0, 4].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:state", null, null), boldFont);
            table.Cells[0, 5].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:entries", null, null), boldFont, AlignHorzEnum.Center);

            // The call room column is only added here when printCrt is set, mirroring the content
            // block.
            if (printCrt)
            {
                table.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
                table.Cells[0, 6].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:callroom", null, null), boldFont);
            }

            // Attatch the RenderTable to the RenderArea
            area.Children.Add(table);

            // Fill in a dummy Line after the table, Acts as a space between Table and Area
            area.Children.Add(new RenderText(" ", lineWithSpaceFont));

            return area;
        }

        public override double Height()
        {
            // Fixed height covering the date line, title row and spacer text.
            return 14;
        }
    }
}
