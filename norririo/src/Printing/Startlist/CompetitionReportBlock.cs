/*
 * Builds one printed report page that summarises a competition, as a header block for the preview
 * library's document model. The constructor stores the competition and an optional count of
 * attached pages. getContentWithHeight then reads the competition afresh on every call and stacks
 * a fixed sequence of render objects in one area. The sequence is the host and venue table,
 * per-class entry counts for athletes and for relays, the club count, staff totals, technical
 * equipment, the two responsible persons, an attached-page note and free-text remarks. Every label
 * is a localized string looked up by resource key, so changing the wording means editing the
 * resources, not this code.
 */
#pragma warning disable 1591

#region Using-Directives

using C1.C1Preview;
using System.Linq;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

#endregion

namespace norririo.Printing.Startlist
{
    /// <summary>
    /// A print block that lays out the whole competition summary in one area instead of flowing row
    /// by row.
    /// </summary>
    public class CompetitionReportBlock : PrintBlock
    {
        #region Instance Variables (1)

        /// <summary>
        /// Number of attached pages written into the closing note; zero or any negative value
        /// prints a blank line to fill in by hand instead of a number.
        /// </summary>
        private readonly int pages;

        #endregion Instance Variables

        #region Constructors (1)

        /// <summary>
        /// Pages defaults to 0, which makes the attached-page note show the blank underscore
        /// placeholder rather than a figure.
        /// </summary>
        public CompetitionReportBlock(Competition competition, int pages = 0)
            : base()
        {
            this.competition = competition;
            // Line height and block type are set on the base block; the area built below does not
            // use LineHeight itself.
            LineHeight = 3.5;
            Type = PrintBlockType.Header;
            this.pages = pages;
        }

        #endregion Constructors

        #region Auto Properties (1)

        /// <summary>
        /// Publicly settable and read only when content is built, so assigning a different
        /// competition after construction changes what the next getContentWithHeight call prints.
        /// </summary>
        public Competition competition { get; set; }

        #endregion Auto Properties

        #region Methods (3)

        /// <summary>
        /// Builds the report top to bottom by appending children to one RenderArea in the order
        /// they should print, so reordering the Children.Add calls reorders the page. Each section
        /// sets BreakAfter to None so no forced page break follows it. The area is returned fresh
        /// on each call, and no state is kept between calls.
        /// </summary>
        public override RenderArea getContentWithHeight(double height)
        {
            RenderArea area = new RenderArea();
            RenderTable rtData = new RenderTable();
            // Three columns: the host's contact block on the left (8 cm), a 2 cm label column, and
            // an 8 cm value column for the competition's own details.
            rtData.Cols[0].Width = new Unit(8, UnitTypeEnum.Centimeter);
            rtData.Cols[1].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rtData.Cols[2].Width = new Unit(8, UnitTypeEnum.Centimeter);
            rtData.Name = "rtData";
            // Row 0 holds the two bold headings; the competition heading in column 1 spans columns
            // 1 and 2 so it sits over both the labels and their values.
            rtData.Cells[0, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:host", null, null), PrintBlock.boldFont, AlignHorzEnum.Left);
            rtData.Cells[0, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:competition_data", null, null), PrintBlock.boldFont, AlignHorzEnum.Left);
            rtData.Cells[0, 1].SpanCols = 2;
            // Rows 1 to 5 pair one line of the contact address in column 0 with one labelled
            // competition field in columns 1 and 2, so the host's address reads down the left
            // while the venue data reads down the right.
            rtData.Cells[1, 0].RenderObject = new RenderText(competition.Contact_Organisation, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtData.Cells[1, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:date", null, null) + " ", PrintBlock.defaultfont, AlignHorzEnum.Left);
            // Custom format with literal dots: day and month are zero-padded to two digits and the
            // year has four, whatever the current culture's date separator is.
            rtData.Cells[1, 2].RenderObject = new RenderText(competition.Start.ToString("dd.MM.yyyy"), PrintBlock.defaultfont, AlignHorzEnum.Left);
            // The contact name is printed first name first; the heads table further down prints
            // last name first.
            rtData.Cells[2, 0].RenderObject = new RenderText(competition.Contact_Firstname + " " + competition.Contact_Lastname, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtData.Cells[2, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:location", null, null) + ": ", PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtData.Cells[2, 2].RenderObject = new RenderText(competition.LocationName, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtData.Cells[3, 0].RenderObject = new RenderText(competition.Contact_Street, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtData.Cells[3, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:town", null, null) + ": ", PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtData.Cells[3, 2].RenderObject = new RenderText(competition.Zip + " " + competition.Town, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtData.Cells[4, 0].RenderObject = new RenderText(competition.Contact_Zip + " " + competition.Contact_Town, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtData.Cells[4, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:street", null, null) + ": ", PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtData.Cells[4, 2].RenderObject = new RenderText(competition.Street, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtData.Cells[5, 0].RenderObject = new RenderText(competition.Contact_Country, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtData.Cells[5, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:area_district", null, null) + ": ", PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtData.Cells[5, 2].RenderObject = new RenderText(competition.Area + " " + competition.District, PrintBlock.defaultfont, AlignHorzEnum.Left);
            // Rows 6 and 7 only fill the right-hand columns, because the contact block ends at its
            // country in row 5.
            rtData.Cells[6, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:location_state", null, null) + ": ", PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtData.Cells[6, 2].RenderObject = new RenderText(competition.State, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtData.Cells[7, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:country", null, null) + ": ", PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtData.Cells[7, 2].RenderObject = new RenderText(competition.Country, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtData.BreakAfter = BreakEnum.None;
            area.Children.Add(rtData);

            // Horizontal rule from the left edge to the page-width expression, with 3 mm of space
            // above and below; the same pattern separates each later section.
            RenderLine line1 = new RenderLine();
            line1.Line.X1 = new Unit(0, UnitTypeEnum.Millimeter);
            line1.Line.X2 = new Unit("page.width");
            line1.BreakAfter = BreakEnum.None;
            line1.Style.Spacing.Top = new Unit(3, UnitTypeEnum.Millimeter);
            line1.Style.Spacing.Bottom = new Unit(3, UnitTypeEnum.Millimeter);
            area.Children.Add(line1);

            RenderText rtxtParticipants = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:athletes", null, null) + ":", PrintBlock.boldFont, AlignHorzEnum.Left);
            area.Children.Add(rtxtParticipants);
            RenderTable rtAthletes = new RenderTable();
            // summembers totals the class counts; i, col and row are declared once here and reused
            // by the relay table below, which resets col and row but not i before reuse.
            int summembers = 0;
            int i = 0, col = 0, row = 0;
            // Ten fixed 1.5 cm columns, which is why the placement loop below wraps at col == 10.
            for (i = 0; i < 10; i++)
            {
                rtAthletes.Cols[i].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            }
            // Walks the classes in their list order, so the counts print in that order.
            for (i = 0; i < competition.Classes.Count; i++)
            {
                // Counts single competitors whose class list contains this class. A competitor
                // entered in two classes is counted in both, and the running total then includes
                // them twice.
                int members = competition.Competitors.Where(c => c.Type == CompetitorType.Single).Count(c => c.getClasses.Contains(competition.Classes[i]));
                // Classes without entries are skipped and leave no gap: the next class with
                // entries takes the same cell. For example, classes A (3 entries), B (0) and C (5)
                // fill col 0 with A and col 1 with C, and the total reads 8.
                if (members > 0)
                {
                    RenderText cel1 = new RenderText(competition.Classes[i].Short, PrintBlock.boldFont, AlignHorzEnum.Center);
                    rtAthletes.Cells[row, col].RenderObject = cel1;
                    summembers += members;
                    // Each class takes two rows: its short name in row, its count in row + 1.
                    // After ten classes col resets to 0 and row grows by two, so the next
                    // band of names starts in the row below the previous counts.
                    rtAthletes.Cells[row + 1, col].RenderObject = new RenderText(members.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Center);
                    col++;
                    if (col == 10)
                    {
                        col = 0;
                        row += 2;
                    }
                }
            }
            // The total lands in the next free slot after the last class. With 12 classes that
            // have entries, ten fill rows 0/1 and two fill cols 0 and 1 of rows 2/3, so the sum
            // goes to row 2, col 2. With exactly ten, col has just wrapped, so the sum starts a
            // new band at row 2, col 0. With none, it sits at row 0, col 0 and shows 0.
            RenderText cell0 = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum", null, null), PrintBlock.boldFont, AlignHorzEnum.Center);
            // Right spacing keeps the sum label from running into the next column.
            cell0.Style.Spacing.Right = new Unit(2, UnitTypeEnum.Millimeter);
            rtAthletes.Cells[row, col].RenderObject = cell0;
            rtAthletes.Cells[row + 1, col].RenderObject = new RenderText(summembers.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Center);
            rtAthletes.Name = "rtAthletes";
            rtAthletes.BreakAfter = BreakEnum.None;
            // Auto width sizes the table to its columns, so it does not stretch to the page width.
            rtAthletes.Width = new Unit("auto");
            area.Children.Add(rtAthletes);

            RenderText rtxtRelays = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:relays", null, null) + ":", PrintBlock.boldFont, AlignHorzEnum.Left);
            area.Children.Add(rtxtRelays);
            // Same two-row layout as the athlete table, filled from relay-type competitors;
            // summembers, col and row must be reset first or the relay total and positions would
            // continue from the athlete table.
            RenderTable rtRelays = new RenderTable();
            summembers = 0;
            col = 0;
            row = 0;
            for (i = 0; i < 10; i++)
            {
                rtRelays.Cols[i].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            }
            for (i = 0; i < competition.Classes.Count; i++)
            {
                // A relay counts once per class it is entered in, matching the single-athlete rule
                // above.
                int members = competition.Competitors.Where(c => c.Type == CompetitorType.Relay).Count(c => c.getClasses.Contains(competition.Classes[i]));
                if (members > 0)
                {
                    RenderText cel1 = new RenderText(competition.Classes[i].Short, PrintBlock.boldFont, AlignHorzEnum.Center);
                    rtRelays.Cells[row, col].RenderObject = cel1;
                    summembers += members;
                    rtRelays.Cells[row + 1, col].RenderObject = new RenderText(members.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Center);
                    col++;
                    if (col == 10)
                    {
                        col = 0;
                        row += 2;
                    }
                }
            }
            // As above, the relay total takes the cell after the last relay class, wrapping to a
            // new band after ten.
            RenderText cell00 = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum", null, null), PrintBlock.boldFont, AlignHorzEnum.Center);
            cell00.Style.Spacing.Right = new Unit(2, UnitTypeEnum.Millimeter);
            rtRelays.Cells[row, col].RenderObject = cell00;
            rtRelays.Cells[row + 1, col].RenderObject = new RenderText(summembers.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Center);
            rtRelays.Name = "rtRelays";
            rtRelays.BreakAfter = BreakEnum.None;
            rtRelays.Width = new Unit("auto");
            area.Children.Add(rtRelays);
            // Prints the number of entries in the competition's club collection after the
            // localized label, in the default style with no explicit font.
            RenderText rtClubs = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:clubs", null, null) + ": " + competition.Clubs.Count);
            rtClubs.BreakAfter = BreakEnum.None;
            area.Children.Add(rtClubs);
            RenderLine line6 = new RenderLine();
            line6.Line.X1 = new Unit(0, UnitTypeEnum.Millimeter);
            line6.Line.X2 = new Unit("page.width");
            line6.Style.Spacing.Top = new Unit(3, UnitTypeEnum.Millimeter);
            line6.Style.Spacing.Bottom = new Unit(3, UnitTypeEnum.Millimeter);
            line6.BreakAfter = BreakEnum.None;
            area.Children.Add(line6);
            RenderText rtStaff = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:staff", null, null) + ":", PrintBlock.boldFont, AlignHorzEnum.Left);
            area.Children.Add(rtStaff);
            // Two-column table of staff counts: a 4 cm label column and a 1 cm number column, with
            // the bold sum row last.
            RenderTable rtPersonnel = new RenderTable();
            rtPersonnel.Cols[0].Width = new Unit(4, UnitTypeEnum.Centimeter);
            rtPersonnel.Cols[1].Width = new Unit(1, UnitTypeEnum.Centimeter);
            rtPersonnel.Cells[0, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:management_persons", null, null) + ": ", PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtPersonnel.Cells[0, 1].RenderObject = new RenderText(competition.Managementpersons.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtPersonnel.Cells[1, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:jurypersons", null, null) + ": ", PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtPersonnel.Cells[1, 1].RenderObject = new RenderText(competition.Jurymembers.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtPersonnel.Cells[2, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:workerpersons", null, null) + ": ", PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtPersonnel.Cells[2, 1].RenderObject = new RenderText(competition.Workers.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtPersonnel.Cells[3, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum", null, null) + ": ", PrintBlock.boldFont, AlignHorzEnum.Left);
            // The total is computed here from the three stored counts rather than kept on the
            // competition, so it always matches the three rows above it. For example, 2
            // management, 5 jury and 12 workers print 19.
            rtPersonnel.Cells[3, 1].RenderObject = new RenderText((competition.Managementpersons + competition.Jurymembers + competition.Workers).ToString(), PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtPersonnel.Name = "rtStaff";
            rtPersonnel.BreakAfter = BreakEnum.None;
            rtPersonnel.Width = new Unit("auto");
            area.Children.Add(rtPersonnel);
            //// Line
            RenderLine line3 = new RenderLine();
            line3.Line.X1 = new Unit(0, UnitTypeEnum.Millimeter);
            line3.Line.X2 = new Unit("page.width");
            line3.Style.Spacing.Top = new Unit(3, UnitTypeEnum.Millimeter);
            line3.Style.Spacing.Bottom = new Unit(3, UnitTypeEnum.Millimeter);
            line3.BreakAfter = BreakEnum.None;
            area.Children.Add(line3);
            // Technical equipment in three 4 cm columns. Single-space cells in rows 2, 5 and 8 act
            // as blank spacer rows between the timing, wind, apparatus-check and scale groups.
            // Rows whose condition fails stay empty rather than shifting later rows up.
            RenderTable rtTechnical = new RenderTable();
            rtTechnical.Cols[0].Width = new Unit(4, UnitTypeEnum.Centimeter);
            rtTechnical.Cols[1].Width = new Unit(4, UnitTypeEnum.Centimeter);
            rtTechnical.Cols[2].Width = new Unit(4, UnitTypeEnum.Centimeter);
            rtTechnical.Cells[0, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:timingdevice", null, null) + ": ", PrintBlock.boldFont, AlignHorzEnum.Left);
            // The resource key is built from the enum value's name, so every timing-device value
            // needs a matching TimingDevice_ entry in the resources. For example, Photofinish
            // looks up the key ending in TimingDevice_Photofinish.
            rtTechnical.Cells[0, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:TimingDevice_" + competition.Timingdevice, null, null), PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtTechnical.Cells[0, 1].SpanCols = 2;
            // The manufacturer row is left out for photo finish, and row 1 then stays empty.
            if (competition.Timingdevice != TimingDevice.Photofinish)
            {
                rtTechnical.Cells[1, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:manufacturer", null, null) + ": ", PrintBlock.boldFont, AlignHorzEnum.Left);
                rtTechnical.Cells[1, 1].RenderObject = new RenderText(competition.Timingdevicemanufacturer, PrintBlock.defaultfont, AlignHorzEnum.Left);
                rtTechnical.Cells[1, 1].SpanCols = 2;
            }
            rtTechnical.Cells[2, 0].RenderObject = new RenderText(" ", PrintBlock.boldFont, AlignHorzEnum.Left);
            rtTechnical.Cells[3, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:wind", null, null) + ": ", PrintBlock.boldFont, AlignHorzEnum.Left);
            // Run and jump wind gauges are reported separately: an empty or null manufacturer
            // string prints the localized none, and any other text prints yes.
            if (string.IsNullOrEmpty(competition.Winddevicemanufacturerrun))
                rtTechnical.Cells[3, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:run", null, null) + ": " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:none", null, null), PrintBlock.defaultfont, AlignHorzEnum.Left);
            else
                rtTechnical.Cells[3, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:run", null, null) + ": " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:yes", null, null), PrintBlock.defaultfont, AlignHorzEnum.Left);
            if (string.IsNullOrEmpty(competition.Winddevicemanufacturerjump))
                rtTechnical.Cells[3, 2].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:jump", null, null) + ": " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:none", null, null), PrintBlock.defaultfont, AlignHorzEnum.Left);
            else
                rtTechnical.Cells[3, 2].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:jump", null, null) + ": " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:yes", null, null), PrintBlock.defaultfont, AlignHorzEnum.Left);
            // The manufacturer row appears if either gauge has a manufacturer. Both columns are
            // then filled, so a side without a manufacturer gets its empty value under the other
            // side's name.
            if (!string.IsNullOrEmpty(competition.Winddevicemanufacturerrun) || !string.IsNullOrEmpty(competition.Winddevicemanufacturerjump))
            {
                rtTechnical.Cells[4, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:manufacturer", null, null) + ": ", PrintBlock.boldFont, AlignHorzEnum.Left);
                rtTechnical.Cells[4, 1].RenderObject = new RenderText(competition.Winddevicemanufacturerrun, PrintBlock.boldFont, AlignHorzEnum.Left);
                rtTechnical.Cells[4, 2].RenderObject = new RenderText(competition.Winddevicemanufacturerjump, PrintBlock.boldFont, AlignHorzEnum.Left);
            }
            rtTechnical.Cells[5, 0].RenderObject = new RenderText(" ", PrintBlock.boldFont, AlignHorzEnum.Left);
            rtTechnical.Cells[6, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:apparatus_check", null, null) + ": ", PrintBlock.boldFont, AlignHorzEnum.Left);
            // Presence of the apparatus check is inferred from its manufacturer text alone, and
            // row 7 is only filled when that text is present.
            if (string.IsNullOrEmpty(competition.Apparatuscheckmanufacturer))
                rtTechnical.Cells[6, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:none", null, null), PrintBlock.defaultfont, AlignHorzEnum.Left);
            else
            {
                rtTechnical.Cells[6, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:yes", null, null), PrintBlock.defaultfont, AlignHorzEnum.Left);
                rtTechnical.Cells[7, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:manufacturer", null, null) + ": ", PrintBlock.boldFont, AlignHorzEnum.Left);
                rtTechnical.Cells[7, 1].RenderObject = new RenderText(competition.Apparatuscheckmanufacturer, PrintBlock.defaultfont, AlignHorzEnum.Left);
            }
            rtTechnical.Cells[8, 0].RenderObject = new RenderText(" ", PrintBlock.boldFont, AlignHorzEnum.Left);
            rtTechnical.Cells[9, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:scale", null, null) + ": ", PrintBlock.boldFont, AlignHorzEnum.Left);
            // Same rule for the scale: the manufacturer in row 10 appears only when the scale's
            // manufacturer text is set.
            if (string.IsNullOrEmpty(competition.Scalemanufacturer))
                rtTechnical.Cells[9, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:none", null, null), PrintBlock.defaultfont, AlignHorzEnum.Left);
            else
            {
                rtTechnical.Cells[9, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:yes", null, null), PrintBlock.defaultfont, AlignHorzEnum.Left);
                rtTechnical.Cells[10, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:manufacturer", null, null) + ": ", PrintBlock.boldFont, AlignHorzEnum.Left);
                rtTechnical.Cells[10, 1].RenderObject = new RenderText(competition.Scalemanufacturer, PrintBlock.defaultfont, AlignHorzEnum.Left);
            }
            rtTechnical.Name = "rtTechnical";
            rtTechnical.BreakAfter = BreakEnum.None;
            rtTechnical.Width = new Unit("auto");
            area.Children.Add(rtTechnical);
            //// Line
            RenderLine line4 = new RenderLine();
            line4.Line.X1 = new Unit(0, UnitTypeEnum.Millimeter);
            line4.Line.X2 = new Unit("page.width");
            line4.Style.Spacing.Top = new Unit(3, UnitTypeEnum.Millimeter);
            line4.Style.Spacing.Bottom = new Unit(3, UnitTypeEnum.Millimeter);
            line4.BreakAfter = BreakEnum.None;
            area.Children.Add(line4);
            // Two side-by-side address blocks, 8 cm for the head of competition and 10 cm for the
            // technical delegate, each with a bold heading in row 0 and name, street, town and
            // country in rows 1 to 4.
            RenderTable rtHeads = new RenderTable();
            rtHeads.Cols[0].Width = new Unit(8, UnitTypeEnum.Centimeter);
            rtHeads.Cols[1].Width = new Unit(10, UnitTypeEnum.Centimeter);
            rtHeads.Cells[0, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:head_of_competition", null, null), PrintBlock.boldFont, AlignHorzEnum.Left);
            // Name order here is last name then first name, unlike the contact name in the first
            // table.
            rtHeads.Cells[1, 0].RenderObject = new RenderText(competition.Organisation_Lastname + " " + competition.Organisation_Firstname, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeads.Cells[2, 0].RenderObject = new RenderText(competition.Organisation_Street, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeads.Cells[3, 0].RenderObject = new RenderText(competition.Organisation_Zip + " " + competition.Organisation_Town, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeads.Cells[4, 0].RenderObject = new RenderText(competition.Organisation_Country, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeads.Cells[0, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:head_of_union", null, null), PrintBlock.boldFont, AlignHorzEnum.Left);
            rtHeads.Cells[1, 1].RenderObject = new RenderText(competition.TecDelegate_Lastname + " " + competition.TecDelegate_Firstname, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeads.Cells[2, 1].RenderObject = new RenderText(competition.TecDelegate_Street, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeads.Cells[3, 1].RenderObject = new RenderText(competition.TecDelegate_Zip + " " + competition.TecDelegate_Town, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeads.Cells[4, 1].RenderObject = new RenderText(competition.TecDelegate_Country, PrintBlock.defaultfont, AlignHorzEnum.Left);
            rtHeads.Name = "rtHeads";
            rtHeads.BreakAfter = BreakEnum.None;
            area.Children.Add(rtHeads);
            //// Line
            RenderLine line5 = new RenderLine();
            line5.Line.X1 = new Unit(0, UnitTypeEnum.Millimeter);
            line5.Line.X2 = new Unit("page.width");
            line5.Style.Spacing.Top = new Unit(3, UnitTypeEnum.Millimeter);
            line5.Style.Spacing.Bottom = new Unit(3, UnitTypeEnum.Millimeter);
            line5.BreakAfter = BreakEnum.None;
            area.Children.Add(line5);
            // An 8 mm empty block gives vertical space before the attached-page note.
            RenderEmpty empty = new RenderEmpty();
            empty.Height = new Unit(8, UnitTypeEnum.Millimeter);
            area.Children.Add(empty);

            // The localized text is a format string whose {0} receives either the page count or a
            // run of underscores. For example, pages = 3 prints 3, and pages = 0 prints the blank
            // line.
            RenderText secondPage = new RenderText(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:attached_page_count", null, null), pages <= 0 ? "_______" : pages.ToString()));
            secondPage.BreakAfter = BreakEnum.None;
            area.Children.Add(secondPage);
            // The empty variable is reused for each spacer; each call creates a new RenderEmpty,
            // so the spacers already added keep their own heights of 8, 15 and 3 mm.
            empty = new RenderEmpty();
            empty.Height = new Unit(15, UnitTypeEnum.Millimeter);
            area.Children.Add(empty);
            RenderText remTxt = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:remarks", null, null) + ":", PrintBlock.boldFont);
            remTxt.BreakAfter = BreakEnum.None;
            area.Children.Add(remTxt);
            // The competition's comments are printed verbatim in the default font under the bold
            // remarks label.
            RenderText remark = new RenderText(competition.Comments, PrintBlock.defaultfont);
            remark.BreakAfter = BreakEnum.None;
            area.Children.Add(remark);
            empty = new RenderEmpty();
            // A final 3 mm spacer separates this block from whatever follows it in the document.
            empty.Height = new Unit(3, UnitTypeEnum.Millimeter);
            area.Children.Add(empty);
            return area;
        }

        public override double Height()
        {
            return 0;
        }

        #endregion Methods
    }
}
#pragma warning restore 1591
