/*
 * Builds the printed column-caption header for a listing of single entries in a round. The
 * constructor captures the print options and the container's round and squad. getContentBlock
 * returns an empty area when the round has no real competing single entries. Otherwise it stacks
 * the round header (registration and call-room times) above a one-row caption table. The caption
 * cells depend on competition settings, the value selection and the event type, and every column
 * after the optional class column moves right by one when that column is on.
 */
using norririo.competition;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using System;
using PrintHelper = norririo.Printing.PrintHelper;

//Header for single listings, often used in withdrawn and Appeallist 
namespace norririo.Printing.Appeallist
{
    /// <summary>
    /// A header print block. Only getContentBlock produces output, and it relies on the round and
    /// container set in the constructor.
    /// </summary>
    public class AppeallistSingleHeaderBlock : BlockbasedPrintBlock
    {
        /// <summary>
        /// Read once from the options in the constructor. When true, it inserts a class column at
        /// index 4.
        /// </summary>
        private readonly bool classColumn;
        /// <summary>
        /// Chooses which value captions (season or personal best, entry value, info, championship
        /// order) fill columns 7 and 8.
        /// </summary>
        private readonly ValueSelection vs;
        private readonly PrintOptions options;

        /// <summary>
        /// The container must already hold its round, because getContentBlock reads
        /// round.RealCompetingSingleEntries and round.Event without checking them first. Continue
        /// is set to false and later passed to the round header.
        /// </summary>
        public AppeallistSingleHeaderBlock(Printings.PrintContainer printContainer, PrintOptions options)
        {
            this.options = options;
            vs = options.ValueSelection;
            lpc = printContainer;
            classColumn = options.ClassColumn;
            squad = lpc.Squad;
            round = lpc.Round;
            Type = PrintBlockType.Content;
            Continue = false;
        }

        public Round round { get; set; }
        public Printings.PrintContainer lpc { get; set; }
        public SquadStart squad { get; set; }

        /// <summary>
        /// Builds the caption table cell by cell, using the same column layout that the listing
        /// rows below it are expected to follow.
        /// </summary>
        public override C1.C1Preview.RenderObject getContentBlock()
        {
            C1.C1Preview.RenderArea area = new C1.C1Preview.RenderArea();
            // An empty area is returned rather than null, so the caller can still add it without a
            // check.
            if (round.RealCompetingSingleEntries.Count == 0) //Do not print anything in body if there are no participants  
            {
                return area;
            }
            //Kopfbereich
            area.Children.Add(HeaderFooterHelper.getRoundHeaderCallRegistration(lpc.Round, lpc.Class, lpc.Squad, options.PrintRegistrationTimeHeader, options.PrintCallroomTimeHeader, options.ResolveCategories, Continue));
            // ****************************SPALTEN*******************
            C1.C1Preview.RenderTable table1 = new C1.C1Preview.RenderTable(1, 8);
            table1.Name = "rttop";
            // Column 0 gets only a width and never a caption.
            table1.Cols[0].Width = new C1.C1Preview.Unit(1, C1.C1Preview.UnitTypeEnum.Cm);
            table1.Cols[1].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.Cm);
            table1.Cols[2].Width = new C1.C1Preview.Unit(5, C1.C1Preview.UnitTypeEnum.Cm);
            // International printouts widen the date-of-birth column from 1.5 cm to 3 cm.
            table1.Cols[3].Width = round.Event.Competition.IsInternationalPrintout ? new C1.C1Preview.Unit(3, C1.C1Preview.UnitTypeEnum.Cm) : new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.Cm);
            // An offset added to every index after column 4. For example, with the class column
            // on, the nation caption moves from column 5 to column 6 and the value captions from 7
            // to 8.
            int additionalClassColumn = 0;
            if (classColumn)
            {
                additionalClassColumn = 1;
                table1.Cols[4].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.Cm);
            }
            table1.Cols[5 + additionalClassColumn].Width = new C1.C1Preview.Unit(1.5d, C1.C1Preview.UnitTypeEnum.Cm);
            table1.Cols[6 + additionalClassColumn].Width = round.Event.Competition.IsInternationalPrintout ? new C1.C1Preview.Unit(1, C1.C1Preview.UnitTypeEnum.Cm) : new C1.C1Preview.Unit(5, C1.C1Preview.UnitTypeEnum.Cm);
            table1.Cols[7 + additionalClassColumn].Width = new C1.C1Preview.Unit(2d, C1.C1Preview.UnitTypeEnum.Cm);
            table1.Cols[8 + additionalClassColumn].Width = new C1.C1Preview.Unit(3d, C1.C1Preview.UnitTypeEnum.Cm);
            table1.Cols[9 + additionalClassColumn].Width = new C1.C1Preview.Unit(3d, C1.C1Preview.UnitTypeEnum.Cm);

            SetBorderLinings(table1.Rows[0]);
            // The bib caption appears only when bibs are official. Otherwise the cell gets a
            // single space, so it still holds a text object.
            if (round.Event.Competition.BibsOfficial)
                table1.Cells[0, 1].RenderObject = new C1.C1Preview.RenderText(PrintHelper.GetBibHeaderText(round.Event), boldFont, C1.C1Preview.AlignHorzEnum.Center);
            else
                table1.Cells[0, 1].RenderObject = new C1.C1Preview.RenderText(" ", boldFont, C1.C1Preview.AlignHorzEnum.Center);
            table1.Cells[0, 2].RenderObject = new C1.C1Preview.RenderText("norririo.resources:printing:name".GetLocalizedValue<string>(), boldFont);
            table1.Cells[0, 3].RenderObject = new C1.C1Preview.RenderText(PrintHelper.GetDateOfBirthOrYearHeaderText(round.Event), boldFont, C1.C1Preview.AlignHorzEnum.Center);
            if (classColumn)
                table1.Cells[0, 4].RenderObject = new C1.C1Preview.RenderText("norririo.resources:printing:pclass".GetLocalizedValue<string>(), boldFont, C1.C1Preview.AlignHorzEnum.Center);
            // Null-conditional access here yields a null caption text if the chain is broken.
            table1.Cells[0, 5 + additionalClassColumn].RenderObject = new C1.C1Preview.RenderText(round?.Event?.Competition?.ToSelectedNationTextHeader(), boldFont, C1.C1Preview.AlignHorzEnum.Center);
            if (!round.Event.Competition.IsInternationalPrintout)
                table1.Cells[0, 6 + additionalClassColumn].RenderObject = new C1.C1Preview.RenderText(PrintHelper.GetClubOrTeamHeaderText(round?.Event), boldFont);
            else
                table1.Cells[0, 6 + additionalClassColumn].RenderObject = new C1.C1Preview.RenderText("", boldFont);

            // With None, both value columns stay without captions. SBandPB fills two columns, and
            // the championship order fills one.
            if (vs != ValueSelection.None)
            {
                if (vs == ValueSelection.SBandPB)
                {
                    table1.Cells[0, 7 + additionalClassColumn].RenderObject = new C1.C1Preview.RenderText("norririo.resources:printing:sb".GetLocalizedValue<string>(), boldFont, C1.C1Preview.AlignHorzEnum.Center);
                    table1.Cells[0, 8 + additionalClassColumn].RenderObject = new C1.C1Preview.RenderText("norririo.resources:printing:pb".GetLocalizedValue<string>(), boldFont, C1.C1Preview.AlignHorzEnum.Center);
                }
                else if (vs == ValueSelection.SwissAthleticsChampionshipOrder)
                {
                    table1.Cells[0, 7 + additionalClassColumn].RenderObject = new C1.C1Preview.RenderText("norririo.resources:printing:SwissAthleticsChampionshipOrderShort".GetLocalizedValue<string>(), boldFont, C1.C1Preview.AlignHorzEnum.Center);
                }
                else
                {
                    table1.Cells[0, 7 + additionalClassColumn].RenderObject = new C1.C1Preview.RenderText("norririo.resources:printing:ev".GetLocalizedValue<string>(), boldFont, C1.C1Preview.AlignHorzEnum.Center);
                    // EntryValueWithoutInfo keeps the entry-value caption but leaves the info
                    // column empty.
                    if (vs != ValueSelection.EntryValueWithoutInfo)
                    {
                        table1.Cells[0, 8 + additionalClassColumn].RenderObject = new C1.C1Preview.RenderText("norririo.resources:printing:info".GetLocalizedValue<string>(), boldFont, C1.C1Preview.AlignHorzEnum.Center);
                    }
                }

            }
            if (round != null)
            {
                // Only hammer throw (rotation direction) and triple jump (board distance) get a
                // caption in the last column. All other events leave it blank.
                if (round.Event.IsHammerThrow)
                {
                    table1.Cells[0, 9 + additionalClassColumn].RenderObject = new C1.C1Preview.RenderText("norririo.resources:printing:rotationdirection".GetLocalizedValue<string>(), boldFont, C1.C1Preview.AlignHorzEnum.Center);
                }
                else if (round.Event.IsTripleJump)
                {
                    table1.Cells[0, 9 + additionalClassColumn].RenderObject = new C1.C1Preview.RenderText("norririo.resources:printing:boarddistance".GetLocalizedValue<string>(), boldFont, C1.C1Preview.AlignHorzEnum.Center);
                }
            }
            area.Children.Add(table1);
            // Lets the area break across pages instead of being moved whole to the next page.
            area.SplitVertBehavior = C1.C1Preview.SplitBehaviorEnum.SplitIfNeeded;
            return area;
        }
    }
}
