/*
 * Builds the body of a printed competition report as a single C1Preview render area, filled from
 * one Competition object and an optional count of attached pages. The constructor only stores
 * these two values. getContentBlock reads them and appends its parts in a fixed order, separated
 * by full-width lines: host and venue header, per-class counts of single competitors and relays,
 * club count, staff totals, hardware devices grouped by category, the two heads, the attachment
 * line and the remarks. Each call builds a new tree from the competition's current data, so
 * changes made between calls show up on the next printout.
 */
using System;
using System.Linq;
using norririo.resources.Printing;
using C1.C1Preview;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using MoreLinq;

namespace norririo.Printing.CompetitionReport
{
    /// <summary>
    /// Content-type print block whose whole output comes from getContentBlock. The block keeps no
    /// render objects between calls; only the competition and the page count are stored.
    /// </summary>
    public class CompetitionReportBlock : BlockbasedPrintBlock
    {
        // Constructor
        public CompetitionReportBlock(Competition competition, int pages = 0)
        {
            // The competition is kept in a public settable property, so callers can swap it after
            // construction; getContentBlock reads it at call time.
            this.competition = competition;
            // Marks the block as content for the print framework of the base class.
            Type = PrintBlockType.Content;
            // A pages value of 0, the default, makes the attachment line print a blank underscore
            // field instead of a number.
            this.pages = pages;
        }

        // public properties
        public Competition competition { get; set; }

        /// <summary>
        /// Read only by the attachment line near the end of getContentBlock; any value of zero or
        /// less counts as not known.
        /// </summary>
        private readonly int pages;

        /// <summary>
        /// Gibt den ContentBlock dieser Sektion zurück.
        /// </summary>
        /// <returns></returns>
        public override RenderObject getContentBlock()
        {
            // Container for every part of the report, which keeps the parts in the order they are
            // added. The local shares the class's name but is only this render area, and it is
            // what the method returns.
            RenderArea CompetitionReportBlock = new RenderArea();

            // Header
            RenderTable rtHeader = new RenderTable();
            // Three columns of 8, 2 and 8 cm, 18 cm in all. Column 0 holds the host contact block;
            // columns 1 and 2 form label/value pairs for the competition data.
            rtHeader.Cols[0].Width = new Unit(8, UnitTypeEnum.Cm);
            rtHeader.Cols[1].Width = new Unit(2, UnitTypeEnum.Cm);
            rtHeader.Cols[2].Width = new Unit(8, UnitTypeEnum.Cm);
            // Row 0 holds the two bold headings. The competition-data heading spans columns 1 and
            // 2 so it sits above both the labels and the values.
            rtHeader.Cells[0, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:host"), PrintBlock.boldFont, AlignHorzEnum.Left);
            rtHeader.Cells[0, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:competition_data"), PrintBlock.boldFont, AlignHorzEnum.Left);
            rtHeader.Cells[0, 1].SpanCols = 2;

            // Rows 1 to 8 of column 0 list the host contact one field per row. Rows are fixed, so
            // an empty field leaves a blank line instead of moving the lines below it up.
            rtHeader.Cells[1, 0].RenderObject = new RenderText(this.competition.Contact_Organisation, PrintBlock.defaultfont, AlignHorzEnum.Left);
            // First and last name are joined with a single space.
            rtHeader.Cells[2, 0].RenderObject = new RenderText(this.competition.Contact_Firstname + " " + this.competition.Contact_Lastname, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeader.Cells[3, 0].RenderObject = new RenderText(this.competition.Contact_Street, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeader.Cells[4, 0].RenderObject = new RenderText(this.competition.Contact_Zip + " " + this.competition.Contact_Town, PrintBlock.defaultfont, AlignHorzEnum.Left);
            // The stored contact country is passed through JCountries.getNameForCountry, so the
            // printout shows whatever name that lookup returns instead of the stored value.
            rtHeader.Cells[5, 0].RenderObject = new RenderText(StaticJsonStore.JCountries.getNameForCountry(this.competition.Contact_Country), PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeader.Cells[6, 0].RenderObject = new RenderText(this.competition.Contact_Tel, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeader.Cells[7, 0].RenderObject = new RenderText(this.competition.Contact_Mail, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeader.Cells[8, 0].RenderObject = new RenderText(this.competition.Contact_Web, PrintBlock.defaultfont, AlignHorzEnum.Left);

            // The competition id row spans both data columns so the label and the id read as one
            // line. The rows below split label and value into columns 1 and 2.
            rtHeader.Cells[1, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:competition_id") + " " + this.competition.ExternalId, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeader.Cells[1, 1].SpanCols = 2;
            rtHeader.Cells[2, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:date") + " ", PrintBlock.defaultfont, AlignHorzEnum.Left);
            // The start date is formatted by TextHelper.ConvertInternationalDate, driven by the
            // competition's IsInternationalPrintout flag, so the date layout follows that flag.
            rtHeader.Cells[2, 2].RenderObject = new RenderText(TextHelper.ConvertInternationalDate(this.competition.Start, this.competition.IsInternationalPrintout, false), PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeader.Cells[3, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:location") + ": ", PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeader.Cells[3, 2].RenderObject = new RenderText(this.competition.LocationName, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeader.Cells[4, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:town") + ": ", PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeader.Cells[4, 2].RenderObject = new RenderText(this.competition.Zip + " " + this.competition.Town, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeader.Cells[5, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:street") + ": ", PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeader.Cells[5, 2].RenderObject = new RenderText(this.competition.Street, PrintBlock.defaultfont, AlignHorzEnum.Left);
            // Row 6 of the data columns is filled only when Country equals the exact string "GER".
            // For any other country those two cells stay empty, while row 6 of column 0 still
            // shows the host telephone. The rows below do not move up.
            if (this.competition.Country == "GER")
            {
                rtHeader.Cells[6, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:area_district") + ": ", PrintBlock.defaultfont, AlignHorzEnum.Left);
                rtHeader.Cells[6, 2].RenderObject = new RenderText(this.competition.Area + " " + this.competition.District, PrintBlock.defaultfont, AlignHorzEnum.Left);
            }
            rtHeader.Cells[7, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:location_state") + ": ", PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeader.Cells[7, 2].RenderObject = new RenderText(this.competition.State, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeader.Cells[8, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:country") + ": ", PrintBlock.defaultfont, AlignHorzEnum.Left);
            // The venue country goes through the same name lookup as the host country above.
            rtHeader.Cells[8, 2].RenderObject = new RenderText(StaticJsonStore.JCountries.getNameForCountry(this.competition.Country), PrintBlock.defaultfont, AlignHorzEnum.Left);

            // BreakEnum.None asks for no page break after the header, so the next part follows
            // straight on.
            rtHeader.BreakAfter = BreakEnum.None;
            CompetitionReportBlock.Children.Add(rtHeader);

            // Horizontale Linie
            RenderLine hrz = new RenderLine();
            // The line runs from 0 mm to the "page.width" expression, so it spans the full page
            // width. The 3 mm spacing above and below sets it apart from the tables around it. The
            // same setup is repeated for every separator line in this method.
            hrz.Line.X1 = new Unit(0, UnitTypeEnum.Mm);
            hrz.Line.X2 = new Unit("page.width");
            hrz.BreakAfter = BreakEnum.None;
            hrz.Style.Spacing.Top = new Unit(3, UnitTypeEnum.Mm);
            hrz.Style.Spacing.Bottom = new Unit(3, UnitTypeEnum.Mm);
            CompetitionReportBlock.Children.Add(hrz);

            // Athleten
            RenderText rtAthletes = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:athletes") + ":", PrintBlock.boldFont, AlignHorzEnum.Left);
            CompetitionReportBlock.Children.Add(rtAthletes);
            // Count grid for single competitors. Each placed class uses one column over two rows:
            // the short class name in bold above the count.
            RenderTable rtNumbers = new RenderTable();
            // count is the running total for the sum cell. col and row mark the next free grid
            // position and are reused by the relay table below.
            int count = 0;
            int col = 0;
            int row = 0;
            for (int i = 0; i < 10; i++)
                rtNumbers.Cols[i].Width = new Unit(1.5, UnitTypeEnum.Cm);

            // Classes are visited in the order of competition.Classes. For each class, the
            // single-type competitors whose getClasses contains it are counted. A competitor
            // listed in two classes is counted once in each, so the sum adds both. Example: one
            // competitor in classes A and B gives A = 1, B = 1, sum 2.
            for (int i = 0; i < this.competition.Classes.Count; i++)
            {
                int j = this.competition.Competitors.Where(c => c.Type == CompetitorType.Single)
                    .Count(c => c.getClasses.Contains(this.competition.Classes[i]));
                // Classes with no single competitors get no cell, and col moves forward only when
                // a class is placed, so the grid has no gaps.
                if (j > 0)
                {
                    RenderText classname = new RenderText(this.competition.Classes[i].Short, PrintBlock.boldFont, AlignHorzEnum.Center);
                    rtNumbers.Cells[row, col].RenderObject = classname;
                    count = count + j;
                    rtNumbers.Cells[row + 1, col].RenderObject = new RenderText(j.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Center);
                    col = col + 1;
                    // After the tenth placed class the grid wraps to the next pair of rows.
                    // Example with 12 placed classes: classes 1 to 10 fill rows 0/1, classes 11
                    // and 12 go to columns 0 and 1 of rows 2/3, and the sum lands in column 2 of
                    // rows 2/3. With exactly 10 classes the wrap has already happened, so the sum
                    // starts a new pair of rows at column 0.
                    if (col == 10)
                    {
                        col = 0;
                        row = row + 2;
                    }
                }
            }
            // The sum is placed at the next free position after the last class. When no class has
            // single competitors, it sits at row 0, column 0 and shows 0. The 2 mm right spacing
            // applies only to this label cell.
            RenderText sumathletes = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum"), PrintBlock.boldFont, AlignHorzEnum.Center);
            sumathletes.Style.Spacing.Right = new Unit(2, UnitTypeEnum.Mm);
            rtNumbers.Cells[row, col].RenderObject = sumathletes;
            rtNumbers.Cells[row + 1, col].RenderObject = new RenderText(count.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Center);
            // With an "auto" width the table is sized by its content and fixed columns instead of
            // a set table width.
            rtNumbers.Name = "rtAthletes";
            rtNumbers.BreakAfter = BreakEnum.None;
            rtNumbers.Width = new C1.C1Preview.Unit("auto");
            CompetitionReportBlock.Children.Add(rtNumbers);

            // Relays
            RenderText rtRelays = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:relays") + ":", PrintBlock.boldFont, AlignHorzEnum.Left);
            CompetitionReportBlock.Children.Add(rtRelays);

            // The relay grid follows the same layout and wrap rules as the athlete grid but keeps
            // its own total.
            RenderTable rtRelayNumbers = new RenderTable();
            int Rcount = 0;
            // col and row must be reset here because the athlete loop left them at the position of
            // its sum cell. Without the reset, the relay entries would start offset into the grid.
            col = 0;
            row = 0;
            for (int i = 0; i < 10; i++)
                rtRelayNumbers.Cols[i].Width = new Unit(1.5, UnitTypeEnum.Cm);
            for (int i = 0; i < this.competition.Classes.Count; i++)
            {
                // Same per-class count as above but only for competitors of type Relay. A relay
                // team listed in several classes is counted in each of them.
                int j = competition.Competitors.Where(c => c.Type == CompetitorType.Relay)
                    .Count(c => c.getClasses.Contains(competition.Classes[i]));

                if (j > 0)
                {
                    RenderText classname = new RenderText(competition.Classes[i].Short, PrintBlock.boldFont, AlignHorzEnum.Center);
                    rtRelayNumbers.Cells[row, col].RenderObject = classname;
                    Rcount = Rcount + j;
                    rtRelayNumbers.Cells[row + 1, col].RenderObject = new RenderText(j.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Center);
                    col = col + 1;
                    if (col == 10)
                    {
                        col = 0;
                        row = row + 2;
                    }
                }
            }
            // Relay sum cell, placed at the next free grid position by the same rule as the
            // athlete sum; with no relays at all it shows 0 at row 0, column 0.
            RenderText sumrelays = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum"), PrintBlock.boldFont, AlignHorzEnum.Center);
            sumrelays.Style.Spacing.Right = new Unit(2, UnitTypeEnum.Mm);
            rtRelayNumbers.Cells[row, col].RenderObject = sumrelays;
            rtRelayNumbers.Cells[row + 1, col].RenderObject = new RenderText(Rcount.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Center);
            rtRelayNumbers.Name = "rtRelays";
            rtRelayNumbers.BreakAfter = BreakEnum.None;
            rtRelayNumbers.Width = new C1.C1Preview.Unit("auto");
            CompetitionReportBlock.Children.Add(rtRelayNumbers);

            // Clubs
            RenderText rtClubs = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:clubs") + ": " + this.competition.Clubs.Count);
            rtClubs.BreakAfter = BreakEnum.None;
            CompetitionReportBlock.Children.Add(rtClubs);

            // Horizontale Linie
            hrz = new RenderLine();
            hrz.Line.X1 = new Unit(0, UnitTypeEnum.Mm);
            hrz.Line.X2 = new Unit("page.width");
            hrz.Style.Spacing.Top = new Unit(3, UnitTypeEnum.Mm);
            hrz.Style.Spacing.Bottom = new Unit(3, UnitTypeEnum.Mm);
            hrz.BreakAfter = BreakEnum.None;
            CompetitionReportBlock.Children.Add(hrz);

            // Staff
            RenderText rtStaff = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:staff") + ":", PrintBlock.boldFont, AlignHorzEnum.Left);
            CompetitionReportBlock.Children.Add(rtStaff);

            // Four rows of label (4 cm) and value (1 cm): management, jury, workers and their sum.
            RenderTable rtPersons = new RenderTable();
            rtPersons.Cols[0].Width = new Unit(4, UnitTypeEnum.Cm);
            rtPersons.Cols[1].Width = new Unit(1, UnitTypeEnum.Cm);
            rtPersons.Cells[0, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:management_persons") + ": ", PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtPersons.Cells[0, 1].RenderObject = new RenderText(this.competition.Managementpersons.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtPersons.Cells[1, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:jurypersons") + ": ", PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtPersons.Cells[1, 1].RenderObject = new RenderText(this.competition.Jurymembers.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtPersons.Cells[2, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:workerpersons") + ": ", PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtPersons.Cells[2, 1].RenderObject = new RenderText(this.competition.Workers.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtPersons.Cells[3, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum") + ": ", PrintBlock.boldFont, AlignHorzEnum.Left);
            // The sum is computed here from the three stored counts and not read from the
            // competition. Example: 2 management, 5 jury and 10 workers print 17.
            rtPersons.Cells[3, 1].RenderObject = new RenderText((this.competition.Managementpersons + this.competition.Jurymembers + this.competition.Workers).ToString(), PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtPersons.Name = "rtStaff";
            rtPersons.BreakAfter = BreakEnum.None;
            rtPersons.Width = new C1.C1Preview.Unit("auto");
            CompetitionReportBlock.Children.Add(rtPersons);

            // Horizontale Linie
            hrz = new RenderLine();
            hrz.Line.X1 = new Unit(0, UnitTypeEnum.Mm);
            hrz.Line.X2 = new C1.C1Preview.Unit("page.width");
            hrz.Style.Spacing.Top = new Unit(3, UnitTypeEnum.Mm);
            hrz.Style.Spacing.Bottom = new Unit(3, UnitTypeEnum.Mm);
            hrz.BreakAfter = BreakEnum.None;
            CompetitionReportBlock.Children.Add(hrz);

            // Gerätschaften
            if (this.competition.HardwareDevices.Count > 0)
            {
                RenderTable rtHardware = new RenderTable();
                // Six 3 cm columns, 18 cm in all. The category tables below use the same widths so
                // their cells line up under these headings.
                rtHardware.Cols[0].Width = new Unit(3, UnitTypeEnum.Cm);
                rtHardware.Cols[1].Width = new Unit(3, UnitTypeEnum.Cm);
                rtHardware.Cols[2].Width = new Unit(3, UnitTypeEnum.Cm);
                rtHardware.Cols[3].Width = new Unit(3, UnitTypeEnum.Cm);
                rtHardware.Cols[4].Width = new Unit(3, UnitTypeEnum.Cm);
                rtHardware.Cols[5].Width = new Unit(3, UnitTypeEnum.Cm);
                rtHardware.Cells[0, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:vendor"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                rtHardware.Cells[0, 2].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:type"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                rtHardware.Cells[0, 3].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:serial"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                rtHardware.Cells[0, 4].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:calibration"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                rtHardware.Cells[0, 5].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:national_approved"), PrintBlock.defaultfont, AlignHorzEnum.Left);

                rtHardware.BreakAfter = BreakEnum.None;
                rtHardware.Width = new C1.C1Preview.Unit("auto");
                CompetitionReportBlock.Children.Add(rtHardware);
            }

            // Timingsystem
            if (competition.HardwareDevices.Any(h => h.Category == ReportHardwareDeviceType.Timing))
            {
                RenderText rtTimingHeadline = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:device_timing"), PrintBlock.boldFont, AlignHorzEnum.Left);
                // 1 mm of top spacing keeps the headline from touching the table above it.
                rtTimingHeadline.Style.Spacing.Top = new Unit(1, UnitTypeEnum.Mm);
                CompetitionReportBlock.Children.Add(rtTimingHeadline);

                RenderTable rtTiming = new RenderTable();
                rtTiming.Cols[0].Width = new Unit(3, UnitTypeEnum.Cm);
                rtTiming.Cols[1].Width = new Unit(3, UnitTypeEnum.Cm);
                rtTiming.Cols[2].Width = new Unit(3, UnitTypeEnum.Cm);
                rtTiming.Cols[3].Width = new Unit(3, UnitTypeEnum.Cm);
                rtTiming.Cols[4].Width = new Unit(3, UnitTypeEnum.Cm);
                rtTiming.Cols[5].Width = new Unit(3, UnitTypeEnum.Cm);


                // MoreLinq's Index pairs each filtered device with its zero-based position as Key.
                // That Key is the table row, so the devices appear in the order they have in
                // HardwareDevices, starting at row 0 with no heading row in this table.
                foreach (var item in competition.HardwareDevices.Where(h => h.Category == ReportHardwareDeviceType.Timing).Index())
                {
                    var device = item.Value;
                    rtTiming.Cells[item.Key, 0].RenderObject = new RenderText(device.Name, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    rtTiming.Cells[item.Key, 1].RenderObject = new RenderText(device.Vendor, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    rtTiming.Cells[item.Key, 2].RenderObject = new RenderText(device.Type, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    rtTiming.Cells[item.Key, 3].RenderObject = new RenderText(device.Serial, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    // The calibration date is nullable. When set, it is printed with the fixed
                    // pattern dd.MM.yyyy, whose dots are literal characters. When missing, the
                    // localized not-applicable text is printed instead.
                    if (device.Calibration.HasValue)
                    {
                        rtTiming.Cells[item.Key, 4].RenderObject = new RenderText(device.Calibration.Value.ToString("dd.MM.yyyy"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                    }
                    else
                    {
                        rtTiming.Cells[item.Key, 4].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:no_notapplicable"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                    }
                    // The approval column gets the localized yes only when Approved equals true.
                    // In every other case the cell is left empty; nothing is written for no.
                    if (device.Approved == true)
                    {
                        rtTiming.Cells[item.Key, 5].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:yes"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                    }
                }

                rtTiming.BreakAfter = BreakEnum.None;
                rtTiming.Width = new C1.C1Preview.Unit("auto");
                CompetitionReportBlock.Children.Add(rtTiming);
            }

            // Info System für den Start
            if (competition.HardwareDevices.Any(h => h.Category == ReportHardwareDeviceType.StartInformationSystem))
            {
                RenderText rtStartHeadline = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:device_startinformationsystem"), PrintBlock.boldFont, AlignHorzEnum.Left);
                rtStartHeadline.Style.Spacing.Top = new Unit(1, UnitTypeEnum.Mm);
                CompetitionReportBlock.Children.Add(rtStartHeadline);

                RenderTable rtStart = new RenderTable();
                rtStart.Cols[0].Width = new Unit(3, UnitTypeEnum.Cm);
                rtStart.Cols[1].Width = new Unit(3, UnitTypeEnum.Cm);
                rtStart.Cols[2].Width = new Unit(3, UnitTypeEnum.Cm);
                rtStart.Cols[3].Width = new Unit(3, UnitTypeEnum.Cm);
                rtStart.Cols[4].Width = new Unit(3, UnitTypeEnum.Cm);
                rtStart.Cols[5].Width = new Unit(3, UnitTypeEnum.Cm);

                // Row numbers again start at 0 within this category, from Index over the filtered
                // devices.
                foreach (var item in competition.HardwareDevices.Where(h => h.Category == ReportHardwareDeviceType.StartInformationSystem).Index())
                {
                    var device = item.Value;
                    rtStart.Cells[item.Key, 0].RenderObject = new RenderText(device.Name, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    rtStart.Cells[item.Key, 1].RenderObject = new RenderText(device.Vendor, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    rtStart.Cells[item.Key, 2].RenderObject = new RenderText(device.Type, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    rtStart.Cells[item.Key, 3].RenderObject = new RenderText(device.Serial, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    if (device.Calibration.HasValue)
                    {
                        rtStart.Cells[item.Key, 4].RenderObject = new RenderText(device.Calibration.Value.ToString("dd.MM.yyyy"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                    }
                    else
                    {
                        rtStart.Cells[item.Key, 4].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:no_notapplicable"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                    }
                    if (device.Approved == true)
                    {
                        rtStart.Cells[item.Key, 5].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:yes"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                    }
                }
                rtStart.BreakAfter = BreakEnum.None;
                rtStart.Width = new C1.C1Preview.Unit("auto");
                CompetitionReportBlock.Children.Add(rtStart);
            }

            // Wind System
            if (competition.HardwareDevices.Any(h => h.Category == ReportHardwareDeviceType.Wind))
            {
                RenderText rtWindHeadline = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:device_wind"), PrintBlock.boldFont, AlignHorzEnum.Left);
                rtWindHeadline.Style.Spacing.Top = new Unit(1, UnitTypeEnum.Mm);
                CompetitionReportBlock.Children.Add(rtWindHeadline);

                RenderTable rtWind = new RenderTable();
                rtWind.Cols[0].Width = new Unit(3, UnitTypeEnum.Cm);
                rtWind.Cols[1].Width = new Unit(3, UnitTypeEnum.Cm);
                rtWind.Cols[2].Width = new Unit(3, UnitTypeEnum.Cm);
                rtWind.Cols[3].Width = new Unit(3, UnitTypeEnum.Cm);
                rtWind.Cols[4].Width = new Unit(3, UnitTypeEnum.Cm);
                rtWind.Cols[5].Width = new Unit(3, UnitTypeEnum.Cm);
                foreach (var item in competition.HardwareDevices.Where(h => h.Category == ReportHardwareDeviceType.Wind).Index())
                {
                    var device = item.Value;
                    rtWind.Cells[item.Key, 0].RenderObject = new RenderText(device.Name, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    rtWind.Cells[item.Key, 1].RenderObject = new RenderText(device.Vendor, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    rtWind.Cells[item.Key, 2].RenderObject = new RenderText(device.Type, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    rtWind.Cells[item.Key, 3].RenderObject = new RenderText(device.Serial, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    if (device.Calibration.HasValue)
                    {
                        rtWind.Cells[item.Key, 4].RenderObject = new RenderText(device.Calibration.Value.ToString("dd.MM.yyyy"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                    }
                    else
                    {
                        rtWind.Cells[item.Key, 4].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:no_notapplicable"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                    }
                    if (device.Approved == true)
                    {
                        rtWind.Cells[item.Key, 5].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:yes"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                    }
                }
                rtWind.BreakAfter = BreakEnum.None;
                rtWind.Width = new C1.C1Preview.Unit("auto");
                CompetitionReportBlock.Children.Add(rtWind);
            }

            // Messsystem
            if (competition.HardwareDevices.Any(h => h.Category == ReportHardwareDeviceType.Measurement))
            {
                RenderText rtMeasurementHeadline = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:device_measurement"), PrintBlock.boldFont, AlignHorzEnum.Left);
                rtMeasurementHeadline.Style.Spacing.Top = new Unit(1, UnitTypeEnum.Mm);
                CompetitionReportBlock.Children.Add(rtMeasurementHeadline);

                RenderTable rtMeasurement = new RenderTable();
                rtMeasurement.Cols[0].Width = new Unit(3, UnitTypeEnum.Cm);
                rtMeasurement.Cols[1].Width = new Unit(3, UnitTypeEnum.Cm);
                rtMeasurement.Cols[2].Width = new Unit(3, UnitTypeEnum.Cm);
                rtMeasurement.Cols[3].Width = new Unit(3, UnitTypeEnum.Cm);
                rtMeasurement.Cols[4].Width = new Unit(3, UnitTypeEnum.Cm);
                rtMeasurement.Cols[5].Width = new Unit(3, UnitTypeEnum.Cm);

                foreach (var item in competition.HardwareDevices.Where(h => h.Category == ReportHardwareDeviceType.Measurement).Index())
                {
                    var device = item.Value;
                    rtMeasurement.Cells[item.Key, 0].RenderObject = new RenderText(device.Name, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    rtMeasurement.Cells[item.Key, 1].RenderObject = new RenderText(device.Vendor, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    rtMeasurement.Cells[item.Key, 2].RenderObject = new RenderText(device.Type, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    rtMeasurement.Cells[item.Key, 3].RenderObject = new RenderText(device.Serial, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    if (device.Calibration.HasValue)
                    {
                        rtMeasurement.Cells[item.Key, 4].RenderObject = new RenderText(device.Calibration.Value.ToString("dd.MM.yyyy"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                    }
                    else
                    {
                        rtMeasurement.Cells[item.Key, 4].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:no_notapplicable"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                    }
                    if (device.Approved == true)
                    {
                        rtMeasurement.Cells[item.Key, 5].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:yes"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                    }
                }
                rtMeasurement.BreakAfter = BreakEnum.None;
                rtMeasurement.Width = new C1.C1Preview.Unit("auto");
                CompetitionReportBlock.Children.Add(rtMeasurement);
            }

            // Checking System
            if (competition.HardwareDevices.Any(h => h.Category == ReportHardwareDeviceType.Checking))
            {
                RenderText rtMeasurementHeadline = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:device_checking"), PrintBlock.boldFont, AlignHorzEnum.Left);
                rtMeasurementHeadline.Style.Spacing.Top = new Unit(1, UnitTypeEnum.Mm);
                CompetitionReportBlock.Children.Add(rtMeasurementHeadline);

                RenderTable rtChecking = new RenderTable();
                rtChecking.Cols[0].Width = new Unit(3, UnitTypeEnum.Cm);
                rtChecking.Cols[1].Width = new Unit(3, UnitTypeEnum.Cm);
                rtChecking.Cols[2].Width = new Unit(3, UnitTypeEnum.Cm);
                rtChecking.Cols[3].Width = new Unit(3, UnitTypeEnum.Cm);
                rtChecking.Cols[4].Width = new Unit(3, UnitTypeEnum.Cm);
                rtChecking.Cols[5].Width = new Unit(3, UnitTypeEnum.Cm);

                foreach (var item in competition.HardwareDevices.Where(h => h.Category == ReportHardwareDeviceType.Checking).Index())
                {
                    var device = item.Value;
                    rtChecking.Cells[item.Key, 0].RenderObject = new RenderText(device.Name, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    rtChecking.Cells[item.Key, 1].RenderObject = new RenderText(device.Vendor, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    rtChecking.Cells[item.Key, 2].RenderObject = new RenderText(device.Type, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    rtChecking.Cells[item.Key, 3].RenderObject = new RenderText(device.Serial, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    if (device.Calibration.HasValue)
                    {
                        rtChecking.Cells[item.Key, 4].RenderObject = new RenderText(device.Calibration.Value.ToString("dd.MM.yyyy"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                    }
                    else
                    {
                        rtChecking.Cells[item.Key, 4].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:no_notapplicable"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                    }
                    if (device.Approved == true)
                    {
                        rtChecking.Cells[item.Key, 5].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:yes"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                    }
                }
                rtChecking.BreakAfter = BreakEnum.None;
                rtChecking.Width = new C1.C1Preview.Unit("auto");
                CompetitionReportBlock.Children.Add(rtChecking);
            }

            // Horizontale Linie
            hrz = new RenderLine();
            hrz.Line.X1 = new Unit(0, UnitTypeEnum.Mm);
            hrz.Line.X2 = new C1.C1Preview.Unit("page.width");
            hrz.Style.Spacing.Top = new Unit(3, UnitTypeEnum.Mm);
            hrz.Style.Spacing.Bottom = new Unit(3, UnitTypeEnum.Mm);
            hrz.BreakAfter = BreakEnum.None;
            CompetitionReportBlock.Children.Add(hrz);

            // Heads
            RenderTable rtHeads = new RenderTable();
            // Two columns of 8 and 10 cm. The left column shows the head of competition from the
            // Organisation_ fields, the right one the head of union from the TecDelegate_ fields;
            // each has a bold title, a full name and a town.
            rtHeads.Cols[0].Width = new Unit(8, UnitTypeEnum.Cm);
            rtHeads.Cols[1].Width = new Unit(10, UnitTypeEnum.Cm);
            rtHeads.Cells[0, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:head_of_competition"), PrintBlock.boldFont, AlignHorzEnum.Left);
            rtHeads.Cells[1, 0].RenderObject = new RenderText(this.competition.Organisation_Firstname + " " + this.competition.Organisation_Lastname, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeads.Cells[2, 0].RenderObject = new RenderText(this.competition.Organisation_Town, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeads.Cells[0, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:head_of_union"), PrintBlock.boldFont, AlignHorzEnum.Left);
            rtHeads.Cells[1, 1].RenderObject = new RenderText(this.competition.TecDelegate_Firstname + " " + this.competition.TecDelegate_Lastname, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeads.Cells[2, 1].RenderObject = new RenderText(this.competition.TecDelegate_Town, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeads.Name = "rtHeads";
            rtHeads.BreakAfter = BreakEnum.None;
            CompetitionReportBlock.Children.Add(rtHeads);

            // Horizontale Linie
            hrz = new RenderLine();
            hrz.Line.X1 = new Unit(0, UnitTypeEnum.Mm);
            hrz.Line.X2 = new C1.C1Preview.Unit("page.width");
            hrz.Style.Spacing.Top = new Unit(3, UnitTypeEnum.Mm);
            hrz.Style.Spacing.Bottom = new Unit(3, UnitTypeEnum.Mm);
            hrz.BreakAfter = BreakEnum.None;
            CompetitionReportBlock.Children.Add(hrz);

            // Leerzeile
            RenderEmpty rtEmpty = new RenderEmpty();
            // 8 mm of empty space between the separator line and the attachment line.
            rtEmpty.Height = new Unit(8, UnitTypeEnum.Mm);
            CompetitionReportBlock.Children.Add(rtEmpty);

            // Anlagen
            RenderText rtAnlagen = new RenderText(string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:attached_page_count"), this.pages > 0 ? this.pages.ToString() : "_______"));
            rtAnlagen.BreakAfter = BreakEnum.None;
            CompetitionReportBlock.Children.Add(rtAnlagen);

            // Leerzeile
            rtEmpty = new RenderEmpty();
            // A larger 15 mm gap sets the remarks apart from the attachment line.
            rtEmpty.Height = new Unit(15, UnitTypeEnum.Mm);
            CompetitionReportBlock.Children.Add(rtEmpty);

            // Anmerkungen
            RenderText rtRemarksHeadline = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:remarks") + ":", PrintBlock.boldFont);
            rtRemarksHeadline.BreakAfter = BreakEnum.None;
            CompetitionReportBlock.Children.Add(rtRemarksHeadline);
            // The competition's Comments are printed exactly as stored, in the default font, under
            // the bold remarks headline.
            RenderText rtRemarks = new RenderText(this.competition.Comments, PrintBlock.defaultfont);
            rtRemarks.BreakAfter = BreakEnum.None;
            CompetitionReportBlock.Children.Add(rtRemarks);

            // Leerzeile
            rtEmpty = new RenderEmpty();
            // A final 3 mm spacer ends the block. The returned area holds every part in the order
            // added and is rebuilt from scratch on each call.
            rtEmpty.Height = new Unit(3, UnitTypeEnum.Mm);
            CompetitionReportBlock.Children.Add(rtEmpty);
            return CompetitionReportBlock;
        }
    }
}
