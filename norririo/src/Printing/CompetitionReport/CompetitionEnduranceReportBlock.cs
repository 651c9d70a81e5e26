/*
 * Builds a one-block printable summary of an endurance competition with the C1 preview object
 * model, stacking every section into one RenderArea in the order it is added. The sections are
 * host and venue data, counts of distinct finishers by gender and age band, club and staff counts,
 * a measuring-device list, the two responsible heads, an attached-page line and the free-text
 * remarks. The constructor only stores the competition and an optional page count. All competition
 * data is read when getContentBlock runs, so edits made to the competition after construction
 * still show up in the output.
 */
using C1.C1Preview;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.interop;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing.CompetitionReport
{
    public class CompetitionEnduranceReportBlock : BlockbasedPrintBlock
    {
        /// <summary>
        /// Page count printed in the attached-pages line; any value of zero or below prints a blank
        /// underline for filling in by hand.
        /// </summary>
        private readonly int pages;

        /// <summary>
        /// Marks the block as content and keeps a reference to the competition; nothing is read
        /// from it until getContentBlock is called.
        /// </summary>
        public CompetitionEnduranceReportBlock(norririo.competition.Competition competition, int pages = 0)
            : base()
        {
            this.competition = competition;
            Type = norririo.resources.Printing.PrintBlockType.Content;
            this.pages = pages;
        }

        /// <summary>
        /// Public and settable, so the competition can be swapped between renders; it is
        /// dereferenced without a null check, so it must be set before getContentBlock runs.
        /// </summary>
        public norririo.competition.Competition competition { get; set; }

        /// <summary>
        /// Creates fresh render objects on every call and returns a new area each time, so the same
        /// block can be rendered repeatedly without sharing state between outputs.
        /// </summary>
        public override RenderObject getContentBlock()
        {
            RenderArea renderArea = new RenderArea();

            // Header table with three columns of 8, 2 and 8 document units. Column 0 holds the
            // host contact's address lines, while columns 1 and 2 pair each venue label with its
            // value, row by row.
            RenderTable rt = new RenderTable();
            rt.Cols[0].Width = new Unit(8, UnitTypeEnum.Document);
            rt.Cols[1].Width = new Unit(2, UnitTypeEnum.Document);
            rt.Cols[2].Width = new Unit(8, UnitTypeEnum.Document);
            rt.Cells[0, 0].RenderObject = new RenderText("norririo.resources:printing:host".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Left);
            rt.Cells[0, 1].RenderObject = new RenderText("norririo.resources:printing:competition_data".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Left);
            // Lets the competition-data heading cover both the label column and the value column,
            // so it sits above the venue block.
            rt.Cells[0, 1].SpanCols = 2;
            rt.Cells[1, 0].RenderObject = new RenderText(competition.Contact_Organisation, defaultfont, AlignHorzEnum.Left);
            rt.Cells[1, 1].RenderObject = new RenderText("norririo.resources:printing:date".GetLocalizedValue<string>() + " ", defaultfont, AlignHorzEnum.Left);
            // The start date is formatted according to the competition's IsInternationalPrintout
            // flag rather than a fixed pattern.
            rt.Cells[1, 2].RenderObject = new RenderText(competition.Start.ConvertInternationalDate(competition.IsInternationalPrintout), defaultfont, AlignHorzEnum.Left);
            rt.Cells[2, 0].RenderObject = new RenderText(competition.Contact_Firstname + " " + competition.Contact_Lastname, defaultfont, AlignHorzEnum.Left);
            rt.Cells[2, 1].RenderObject = new RenderText("norririo.resources:printing:location".GetLocalizedValue<string>() + ": ", defaultfont, AlignHorzEnum.Left);
            rt.Cells[2, 2].RenderObject = new RenderText(competition.LocationName, defaultfont, AlignHorzEnum.Left);
            rt.Cells[3, 0].RenderObject = new RenderText(competition.Contact_Street, defaultfont, AlignHorzEnum.Left);
            rt.Cells[3, 1].RenderObject = new RenderText("norririo.resources:printing:town".GetLocalizedValue<string>() + ": ", defaultfont, AlignHorzEnum.Left);
            // Two fields are joined with a single space, so if both are empty the cell holds just
            // that space rather than nothing.
            rt.Cells[3, 2].RenderObject = new RenderText(competition.Zip + " " + competition.Town, defaultfont, AlignHorzEnum.Left);
            rt.Cells[4, 0].RenderObject = new RenderText(competition.Contact_Zip + " " + competition.Contact_Town, defaultfont, AlignHorzEnum.Left);
            rt.Cells[4, 1].RenderObject = new RenderText("norririo.resources:printing:street".GetLocalizedValue<string>() + ": ", defaultfont, AlignHorzEnum.Left);
            rt.Cells[4, 2].RenderObject = new RenderText(competition.Street, defaultfont, AlignHorzEnum.Left);
            rt.Cells[5, 0].RenderObject = new RenderText(competition.Contact_Country, defaultfont, AlignHorzEnum.Left);
            rt.Cells[5, 1].RenderObject = new RenderText("norririo.resources:printing:area_district".GetLocalizedValue<string>() + ": ", defaultfont, AlignHorzEnum.Left);
            rt.Cells[5, 2].RenderObject = new RenderText(competition.Area + " " + competition.District, defaultfont, AlignHorzEnum.Left);
            // Rows 6 and 7 leave column 0 empty, because the contact block has only six lines
            // (rows 0 to 5) while the venue block needs eight.
            rt.Cells[6, 1].RenderObject = new RenderText("norririo.resources:printing:location_state".GetLocalizedValue<string>() + ": ", defaultfont, AlignHorzEnum.Left);
            rt.Cells[6, 2].RenderObject = new RenderText(competition.State, defaultfont, AlignHorzEnum.Left);
            rt.Cells[7, 1].RenderObject = new RenderText("norririo.resources:printing:country".GetLocalizedValue<string>() + ": ", defaultfont, AlignHorzEnum.Left);
            rt.Cells[7, 2].RenderObject = new RenderText(competition.Country, defaultfont, AlignHorzEnum.Left);
            // BreakEnum.None avoids a page break after the table, so the separator line follows
            // directly below it.
            rt.BreakAfter = BreakEnum.None;
            renderArea.Children.Add(rt);

            RenderLine hr = new RenderLine();
            hr.Line.X1 = new Unit(0, UnitTypeEnum.Inch);
            // The "page.width" expression makes the separator run from the left edge to the full
            // page width, whatever the paper size.
            hr.Line.X2 = new Unit("page.width");
            hr.BreakAfter = BreakEnum.None;
            hr.Style.Spacing.Top = new Unit(3, UnitTypeEnum.Inch);
            hr.Style.Spacing.Bottom = new Unit(3, UnitTypeEnum.Inch);
            renderArea.Children.Add(hr);

            renderArea.Children.Add(new RenderText("norririo.resources:printing:finishers".GetLocalizedValue<string>() + ":", boldFont, AlignHorzEnum.Left));

            #region Heads
            // Seven equal columns of 2.5 units. Column 5 is never filled, which leaves a visual
            // gap before the sum column 6.
            RenderTable rtAthletes = new RenderTable();
            int col;
            for (col = 0; col < 7; col++)
            {
                rtAthletes.Cols[col].Width = new Unit(2.5, UnitTypeEnum.Document);
            }

            int rw = 0;
            // Collects finishers of endurance events only. Entries count when they have a heat
            // group, a best result above 0.1 and the Finished state. DistinctBy keeps one entry
            // per competitor, using default equality, so an athlete who finished several rounds or
            // events counts once. The query is lazy: it is re-evaluated for the men's list, the
            // women's list and the total at the end.
            IEnumerable<Competitor> allAthletesNoDup = competition.Events.Where(e => EventTypeHelper.isEndurance(e.Type))
                .SelectMany(e => e.Rounds)
                .SelectMany(r => r.RealCompetingSingleEntries)
                .Where(se => se.HeatGroup != null && se.Best.ResolutionValue > 0.1 && se.State == EntryState.Finished)
                .DistinctBy(f => f.Competitor)
                .Select(f => f.Competitor);

            #region Männer
            // Age bands by ClassAge, for example 25 goes to column 0, 17 to column 1, 14 to column
            // 2, 9 to column 3 and 45 to column 4. For integer ages the five ranges cover every
            // value without overlap, so columns 0 to 4 add up to the men's sum in column 6.
            List<Competitor> allMens = allAthletesNoDup
                .Where(f => f.Gender == Gender.Male)
                .ToList();

            rtAthletes.Cells[rw, 0].RenderObject = new RenderText("norririo.resources:printing:men".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
            // The first column, headed with the plain gender label, counts only the 20 to 29 band;
            // younger and older athletes fall into the neighbouring columns.
            rtAthletes.Cells[rw + 1, 0].RenderObject = new RenderText(allMens.Count(c => c.ClassAge >= 20 && c.ClassAge <= 29).ToString(), defaultfont, AlignHorzEnum.Center);
            // The youth band headings are fixed strings, not looked up through GetLocalizedValue
            // like the other labels.
            rtAthletes.Cells[rw, 1].RenderObject = new RenderText("U20/U18", boldFont, AlignHorzEnum.Center);
            rtAthletes.Cells[rw + 1, 1].RenderObject = new RenderText(allMens.Count(c => c.ClassAge >= 16 && c.ClassAge <= 19).ToString(), defaultfont, AlignHorzEnum.Center);
            rtAthletes.Cells[rw, 2].RenderObject = new RenderText("U16/U14", boldFont, AlignHorzEnum.Center);
            rtAthletes.Cells[rw + 1, 2].RenderObject = new RenderText(allMens.Count(c => c.ClassAge >= 12 && c.ClassAge <= 15).ToString(), defaultfont, AlignHorzEnum.Center);
            rtAthletes.Cells[rw, 3].RenderObject = new RenderText("U12 und jünger", boldFont, AlignHorzEnum.Center);
            rtAthletes.Cells[rw + 1, 3].RenderObject = new RenderText(allMens.Count(c => c.ClassAge <= 11).ToString(), defaultfont, AlignHorzEnum.Center);

            rtAthletes.Cells[rw, 4].RenderObject = new RenderText("norririo.resources:printing:men_seniors".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
            rtAthletes.Cells[rw + 1, 4].RenderObject = new RenderText(allMens.Count(c => c.ClassAge >= 30).ToString(), defaultfont, AlignHorzEnum.Center);
            rtAthletes.Cells[rw, 6].RenderObject = new RenderText("norririo.resources:printing:men_sum".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
            rtAthletes.Cells[rw + 1, 6].RenderObject = new RenderText(allMens.Count().ToString(), defaultfont, AlignHorzEnum.Center);
            // Each gender block uses a heading row and a count row, so men fill rows 0 and 1,
            // women rows 2 and 3, and the overall total rows 4 and 5.
            rw += 2;
            #endregion Männer

            #region Frauen
            // Same banding as for men; the women's columns line up under the men's because both
            // write to the same column indices.
            List<Competitor> allWomen = allAthletesNoDup
                .Where(f => f.Gender == Gender.Female)
                .ToList();

            rtAthletes.Cells[rw, 0].RenderObject = new RenderText("norririo.resources:printing:women".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
            rtAthletes.Cells[rw + 1, 0].RenderObject = new RenderText(allWomen.Count(c => c.ClassAge >= 20 && c.ClassAge <= 29).ToString(), defaultfont, AlignHorzEnum.Center);
            rtAthletes.Cells[rw, 1].RenderObject = new RenderText("U20/U18", boldFont, AlignHorzEnum.Center);
            rtAthletes.Cells[rw + 1, 1].RenderObject = new RenderText(allWomen.Count(c => c.ClassAge >= 16 && c.ClassAge <= 19).ToString(), defaultfont, AlignHorzEnum.Center);

            rtAthletes.Cells[rw, 2].RenderObject = new RenderText("U16/U14", boldFont, AlignHorzEnum.Center);
            rtAthletes.Cells[rw + 1, 2].RenderObject = new RenderText(allWomen.Count(c => c.ClassAge >= 12 && c.ClassAge <= 15).ToString(), defaultfont, AlignHorzEnum.Center);

            rtAthletes.Cells[rw, 3].RenderObject = new RenderText("U12 und jünger", boldFont, AlignHorzEnum.Center);
            rtAthletes.Cells[rw + 1, 3].RenderObject = new RenderText(allWomen.Count(c => c.ClassAge <= 11).ToString(), defaultfont, AlignHorzEnum.Center);

            rtAthletes.Cells[rw, 4].RenderObject = new RenderText("norririo.resources:printing:women_seniors".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
            rtAthletes.Cells[rw + 1, 4].RenderObject = new RenderText(allWomen.Count(c => c.ClassAge >= 30).ToString(), defaultfont, AlignHorzEnum.Center);

            rtAthletes.Cells[rw, 6].RenderObject = new RenderText("norririo.resources:printing:women_sum".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
            rtAthletes.Cells[rw + 1, 6].RenderObject = new RenderText(allWomen.Count().ToString(), defaultfont, AlignHorzEnum.Center);
            rw += 2;
            #endregion Frauen

            #region Summe gesamt
            RenderText rt1 = new RenderText("norririo.resources:printing:sum".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Center);
            rtAthletes.Cells[rw, 6].RenderObject = rt1;
            // Counts every distinct finisher, including any whose Gender is neither Male nor
            // Female. The total can therefore be larger than the men's and women's sums together,
            // for example 40 men, 35 women and 2 others give 77.
            rtAthletes.Cells[rw + 1, 6].RenderObject = new RenderText(allAthletesNoDup.Count().ToString(), defaultfont, AlignHorzEnum.Center);
            #endregion Summe gesamt

            rtAthletes.Name = "rtAthletes";
            rtAthletes.BreakAfter = BreakEnum.None;
            // Auto width sizes the table to its columns instead of stretching it across the page.
            rtAthletes.Width = new Unit("auto");
            renderArea.Children.Add(rtAthletes);

            // Counts every club attached to the competition, not only clubs of the finishers
            // counted above. No font is passed, so the text uses the default style.
            RenderText clubText = new RenderText("norririo.resources:printing:clubs".GetLocalizedValue<string>() + ": " + competition.Clubs.Count.ToString());
            clubText.BreakAfter = BreakEnum.None;
            renderArea.Children.Add(clubText);

            hr = new RenderLine();
            hr.Line.X1 = new Unit(0, UnitTypeEnum.Inch);
            hr.Line.X2 = new Unit("page.width");
            hr.Style.Spacing.Top = new Unit(3, UnitTypeEnum.Inch);
            hr.Style.Spacing.Bottom = new Unit(3, UnitTypeEnum.Inch);
            hr.BreakAfter = BreakEnum.None;

            renderArea.Children.Add(hr);
            #endregion Heads

            renderArea.Children.Add(new RenderText("norririo.resources:printing:staff".GetLocalizedValue<string>() + ":", boldFont, AlignHorzEnum.Left));

            #region Strecken
            // Two-column staff table with labels in column 0 and counts in column 1; the last row
            // is a computed total.
            RenderTable rtStaff = new RenderTable();
            rtStaff.Cols[0].Width = new Unit(4, UnitTypeEnum.Document);
            rtStaff.Cols[1].Width = new Unit(1, UnitTypeEnum.Document);
            rtStaff.Cells[0, 0].RenderObject = new RenderText("norririo.resources:printing:management_persons".GetLocalizedValue<string>() + ": ", defaultfont, AlignHorzEnum.Left);
            rtStaff.Cells[0, 1].RenderObject = new RenderText(competition.Managementpersons.ToString(), defaultfont, AlignHorzEnum.Left);
            rtStaff.Cells[1, 0].RenderObject = new RenderText("norririo.resources:printing:jurypersons".GetLocalizedValue<string>() + ": ", defaultfont, AlignHorzEnum.Left);
            rtStaff.Cells[1, 1].RenderObject = new RenderText(competition.Jurymembers.ToString(), defaultfont, AlignHorzEnum.Left);
            rtStaff.Cells[2, 0].RenderObject = new RenderText("norririo.resources:printing:workerpersons".GetLocalizedValue<string>() + ": ", defaultfont, AlignHorzEnum.Left);
            rtStaff.Cells[2, 1].RenderObject = new RenderText(competition.Workers.ToString(), defaultfont, AlignHorzEnum.Left);
            rtStaff.Cells[3, 0].RenderObject = new RenderText("norririo.resources:printing:sum".GetLocalizedValue<string>() + ": ", boldFont, AlignHorzEnum.Left);
            // The total is the plain sum of the three stored counts, for example 3 management, 5
            // jury and 12 workers print 20.
            rtStaff.Cells[3, 1].RenderObject = new RenderText((competition.Managementpersons + competition.Jurymembers + competition.Workers).ToString(), defaultfont, AlignHorzEnum.Left);
            rtStaff.Name = "rtStaff";
            rtStaff.BreakAfter = BreakEnum.None;
            rtStaff.Width = new Unit("auto");
            renderArea.Children.Add(rtStaff);

            hr = new RenderLine();
            hr.Line.X1 = new Unit(0, UnitTypeEnum.Inch);
            hr.Line.X2 = new Unit("page.width");
            hr.Style.Spacing.Top = new Unit(3, UnitTypeEnum.Inch);
            hr.Style.Spacing.Bottom = new Unit(3, UnitTypeEnum.Inch);
            hr.BreakAfter = BreakEnum.None;
            renderArea.Children.Add(hr);
            #endregion Strecken

            #region Hardwaredevices
            // The heading row is printed whenever any device exists, whatever its category. Column
            // 0 is left blank because it is the device-name column. The rows themselves go into a
            // separate table below, which lines up only because both tables use six 3-unit
            // columns.
            if (competition.HardwareDevices.Count > 0)
            {
                RenderTable rtHardware = new RenderTable();
                rtHardware.Cols[0].Width = new Unit(3, UnitTypeEnum.Document);
                rtHardware.Cols[1].Width = new Unit(3, UnitTypeEnum.Document);
                rtHardware.Cols[2].Width = new Unit(3, UnitTypeEnum.Document);
                rtHardware.Cols[3].Width = new Unit(3, UnitTypeEnum.Document);
                rtHardware.Cols[4].Width = new Unit(3, UnitTypeEnum.Document);
                rtHardware.Cols[5].Width = new Unit(3, UnitTypeEnum.Document);
                rtHardware.Cells[0, 1].RenderObject = new RenderText("norririo.resources:printing:vendor".GetLocalizedValue<string>(), defaultfont, AlignHorzEnum.Left);
                rtHardware.Cells[0, 2].RenderObject = new RenderText("norririo.resources:printing:type".GetLocalizedValue<string>(), defaultfont, AlignHorzEnum.Left);
                rtHardware.Cells[0, 3].RenderObject = new RenderText("norririo.resources:printing:serial".GetLocalizedValue<string>(), defaultfont, AlignHorzEnum.Left);
                rtHardware.Cells[0, 4].RenderObject = new RenderText("norririo.resources:printing:calibration".GetLocalizedValue<string>(), defaultfont, AlignHorzEnum.Left);
                rtHardware.Cells[0, 5].RenderObject = new RenderText("norririo.resources:printing:national_approved".GetLocalizedValue<string>(), defaultfont, AlignHorzEnum.Left);
                rtHardware.BreakAfter = BreakEnum.None;
                rtHardware.Width = new Unit("auto");

                renderArea.Children.Add(rtHardware);
            }

            // Only devices in the Timing category are listed. Devices of other categories trigger
            // the heading row above but get no rows of their own here.
            if (competition.HardwareDevices.Any(h => h.Category == ReportHardwareDeviceType.Timing))
            {
                // A one-inch top spacing separates the timing subheading from the column headings
                // above it.
                renderArea.Children.Add(new RenderText("norririo.resources:printing:device_timing".GetLocalizedValue<string>(),
                    boldFont, AlignHorzEnum.Left)
                {
                    Style = {Spacing = {Top = new Unit(1, UnitTypeEnum.Inch)}}
                });
                RenderTable rtHardware = new RenderTable();
                rtHardware.Cols[0].Width = new Unit(3, UnitTypeEnum.Document);
                rtHardware.Cols[1].Width = new Unit(3, UnitTypeEnum.Document);
                rtHardware.Cols[2].Width = new Unit(3, UnitTypeEnum.Document);
                rtHardware.Cols[3].Width = new Unit(3, UnitTypeEnum.Document);

                rtHardware.Cols[4].Width = new Unit(3, UnitTypeEnum.Document);
                rtHardware.Cols[5].Width = new Unit(3, UnitTypeEnum.Document);

                // MoreLinq's Index pairs each device with its zero-based position as Key, and that
                // position is used directly as the row number in this new table. The first timing
                // device therefore lands in row 0.
                foreach (var device in competition.HardwareDevices.Where(h => h.Category == ReportHardwareDeviceType.Timing).ToList().Index())
                {
                    var hardwareDevice = device.Value;
                    rtHardware.Cells[device.Key, 0].RenderObject =
                        new RenderText(hardwareDevice.Name, defaultfont, AlignHorzEnum.Left);
                    rtHardware.Cells[device.Key, 1].RenderObject =
                        new RenderText(hardwareDevice.Vendor, defaultfont, AlignHorzEnum.Left);
                    rtHardware.Cells[device.Key, 2].RenderObject =
                        new RenderText(hardwareDevice.Type, defaultfont, AlignHorzEnum.Left);
                    rtHardware.Cells[device.Key, 3].RenderObject =
                        new RenderText(hardwareDevice.Serial, defaultfont, AlignHorzEnum.Left);
                    // The calibration date is always printed as dd.MM.yyyy, regardless of
                    // IsInternationalPrintout. A missing date prints the localized not-applicable
                    // text instead.
                    if (hardwareDevice.Calibration.HasValue)
                        rtHardware.Cells[device.Key, 4].RenderObject =
                            new RenderText(hardwareDevice.Calibration.Value.ToString("dd.MM.yyyy"), defaultfont, AlignHorzEnum.Left);
                    else
                        rtHardware.Cells[device.Key, 4].RenderObject =
                            new RenderText("norririo.resources:printing:no_notapplicable".GetLocalizedValue<string>(), defaultfont, AlignHorzEnum.Left);
                    // Only approved devices get a localized yes; for unapproved devices the cell
                    // stays empty rather than showing no.
                    if (hardwareDevice.Approved)
                        rtHardware.Cells[device.Key, 5].RenderObject =
                            new RenderText("norririo.resources:printing:yes".GetLocalizedValue<string>(), defaultfont, AlignHorzEnum.Left);
                }

                rtHardware.BreakAfter = BreakEnum.None;
                rtHardware.Width = new Unit("auto");

                renderArea.Children.Add(rtHardware);
            }
            #endregion Hardwaredevices

            #region Kopfdaten
            hr = new RenderLine();
            hr.Line.X1 = new Unit(0, UnitTypeEnum.Inch);
            hr.Line.X2 = new Unit("page.width");
            hr.Style.Spacing.Top = new Unit(3, UnitTypeEnum.Inch);
            hr.Style.Spacing.Bottom = new Unit(3, UnitTypeEnum.Inch);
            hr.BreakAfter = BreakEnum.None;
            renderArea.Children.Add(hr);


            // The left column holds the head of the competition and the right column the technical
            // delegate. Each shows last name before first name, then street, postcode with town,
            // and country on separate rows.
            RenderTable rtHeads = new RenderTable();
            rtHeads.Cols[0].Width = new Unit(8, UnitTypeEnum.Document);
            rtHeads.Cols[1].Width = new Unit(10, UnitTypeEnum.Document);
            rtHeads.Cells[0, 0].RenderObject = new RenderText("norririo.resources:printing:head_of_competition".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Left);
            rtHeads.Cells[1, 0].RenderObject = new RenderText(competition.Organisation_Lastname + " " + competition.Organisation_Firstname, defaultfont, AlignHorzEnum.Left);
            rtHeads.Cells[2, 0].RenderObject = new RenderText(competition.Organisation_Street, defaultfont, AlignHorzEnum.Left);
            rtHeads.Cells[3, 0].RenderObject = new RenderText(competition.Organisation_Zip + " " + competition.Organisation_Town, defaultfont, AlignHorzEnum.Left);
            rtHeads.Cells[4, 0].RenderObject = new RenderText(competition.Organisation_Country, defaultfont, AlignHorzEnum.Left);
            rtHeads.Cells[0, 1].RenderObject = new RenderText("norririo.resources:printing:head_of_union".GetLocalizedValue<string>(), boldFont, AlignHorzEnum.Left);
            rtHeads.Cells[1, 1].RenderObject = new RenderText(competition.TecDelegate_Lastname + " " + competition.TecDelegate_Firstname, defaultfont, AlignHorzEnum.Left);
            rtHeads.Cells[2, 1].RenderObject = new RenderText(competition.TecDelegate_Street, defaultfont, AlignHorzEnum.Left);
            rtHeads.Cells[3, 1].RenderObject = new RenderText(competition.TecDelegate_Zip + " " + competition.TecDelegate_Town, defaultfont, AlignHorzEnum.Left);
            rtHeads.Cells[4, 1].RenderObject = new RenderText(competition.TecDelegate_Country, defaultfont, AlignHorzEnum.Left);
            rtHeads.Name = "rtHeads";
            rtHeads.BreakAfter = BreakEnum.None;

            renderArea.Children.Add(rtHeads);

            hr = new RenderLine();
            hr.Line.X1 = new Unit(0, UnitTypeEnum.Inch);
            hr.Line.X2 = new Unit("page.width");
            hr.Style.Spacing.Top = new Unit(3, UnitTypeEnum.Inch);
            hr.Style.Spacing.Bottom = new Unit(3, UnitTypeEnum.Inch);
            hr.BreakAfter = BreakEnum.None;
            renderArea.Children.Add(hr);
            #endregion Kopfdaten

            #region Documentation
            // An empty 8-inch block reserves vertical space between the heads section and the
            // attached-page line.
            RenderEmpty re = new RenderEmpty();
            re.Height = new Unit(8, UnitTypeEnum.Inch);
            renderArea.Children.Add(re);

            // The localized text is used as a format string, and the page count is inserted for
            // its placeholder. For example, pages = 3 inserts "3", while pages = 0 inserts an
            // underline to be filled in by hand.
            renderArea.Children.Add(new RenderText(string.Format("norririo.resources:printing:attached_page_count".GetLocalizedValue<string>(), (pages > 0) ? pages.ToString() : "_______")) { BreakAfter = BreakEnum.None });
            re = new RenderEmpty();
            // A 15-inch empty block separates the attached-page line from the remarks section.
            re.Height = new Unit(15, UnitTypeEnum.Inch);
            renderArea.Children.Add(re);
            #endregion Documentation

            #region Remarks
            RenderText remarksHeadline = new RenderText("norririo.resources:printing:remarks".GetLocalizedValue<string>() + ":", boldFont)
            {
                BreakAfter = BreakEnum.None
            };
            renderArea.Children.Add(remarksHeadline);
            // The competition's comments are printed as stored, with no heading row of their own
            // beyond the remarks label above.
            RenderText _comments = new RenderText(competition.Comments, defaultfont) { BreakAfter = BreakEnum.None };
            renderArea.Children.Add(_comments);
            #endregion Remarks

            // A final 3-inch spacer sits below the remarks, after which the assembled area is
            // handed back to the caller for placement.
            re = new RenderEmpty();
            re.Height = new Unit(3, UnitTypeEnum.Inch);
            renderArea.Children.Add(re);

            return renderArea;
        }
    }
}
