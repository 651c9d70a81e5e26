/*
 * Builds the heading printed above a relay heat group's results. It starts with a title line
 * holding the group's print name, followed on the same line by optional distance, start and end
 * times. Below that comes a one-row column-heading table. Its column widths repeat the template of
 * OrisEnduranceRelayRunResultsContentBlock, so the two must change together. When the round has no
 * real competing entries, an empty RenderArea is returned instead.
 */
using C1.C1Preview;
using norririo.competition;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using AlignHorzEnum = C1.C1Preview.AlignHorzEnum;
using SplitBehaviorEnum = C1.C1Preview.SplitBehaviorEnum;
using Unit = C1.C1Preview.Unit;
using UnitTypeEnum = C1.C1Preview.UnitTypeEnum;

namespace norririo.OrisPrints.Results
{
    public class OrisEnduranceRelayRunResultsHeaderBlock : BlockbasedPrintBlock
    {
        public OrisEnduranceRelayRunResultsHeaderBlock( HeatGroup hg )
        {
            this.hg = hg;
            round = hg.Round;
            Continue = false;
            Type = PrintBlockType.Header;
        }

        public HeatGroup hg
        {
            get;
            set;
        }

        public Round round
        {
            get;
            set;
        }


        public override RenderObject getContentBlock()
        {
            RenderArea ra = new RenderArea();


            // With no real competing entries in the round, nothing is printed, but an area object
            // is still returned rather than null.
            if( round.RealCompetingSingleEntries.Count == 0 )
            {
                return ra;
            }

            ra.Style.Spacing.Top = new Unit( 2, UnitTypeEnum.Millimeter );


            // The title comes from the heat group's print name and is the first child; the
            // following texts position themselves relative to it.
            RenderText rt = new RenderText( hg.ExtraNames.Print.Name, boldFont10 );


            ra.Children.Add( rt );


            if( hg.Round.Event.CourseLength > 0 )
            {
                // Format "0" prints the course length as a whole number, e.g. 10000 becomes
                // "Distance: 10000m"; a length of 0 or less omits the text.
                RenderText rtCourseinfo = new RenderText( "Distance: " + hg.Round.Event.CourseLength.ToString( "0" ) + "m", defaultfont9 );

                // "prev.Y" puts this text on the same line as the previous child, and the left
                // spacing moves it right of the title.
                rtCourseinfo.Y = "prev.Y";
                rtCourseinfo.Style.Spacing.Left = new Unit( 2, UnitTypeEnum.CharacterWithSpaces );
                ra.Children.Add( rtCourseinfo );
            }

            if( hg.RealStarttime.HasValue )
            {
                // The escaped colon in "hh\\:mm" yields e.g. "09:05"; the start is shown only when
                // RealStarttime has a value.
                RenderText rtStarttime = new RenderText( "Start: " + hg.RealStarttime.Value.ToString( "hh\\:mm" ), defaultfont9 );

                rtStarttime.Y = "prev.Y";
                rtStarttime.Style.Spacing.Left = new Unit( 6, UnitTypeEnum.CharacterWithSpaces );
                ra.Children.Add( rtStarttime );

                // The end time is nested under the start check, so it never appears without a
                // start, and an EndTime of zero ticks is treated as unset.
                if( hg.EndTime.Ticks > 0 )
                {
                    RenderText rtEndtime = new RenderText( "End: " + hg.EndTime.ToString( "hh\\:mm" ), defaultfont9 );
                    rtEndtime.Y = "prev.Y";
                    rtEndtime.Style.Spacing.Left = new Unit( 8, UnitTypeEnum.CharacterWithSpaces );
                    ra.Children.Add( rtEndtime );
                }
            }

            RenderTable head = new RenderTable();
            head.Name = "rttop";

            // These widths must equal the content block's template widths, or headings and values
            // drift apart.
            head.Cols[0].Width = new Unit( 1.8, UnitTypeEnum.CharacterWithSpaces );
            head.Cols[1].Width = new Unit( 1.5, UnitTypeEnum.CharacterWithSpaces ); // Bib
            head.Cols[2].Width = new Unit( 7, UnitTypeEnum.CharacterWithSpaces ); // Name
            head.Cols[3].Width = new Unit( 2, UnitTypeEnum.CharacterWithSpaces ); // Date of birth
            head.Cols[4].Width = new Unit( 2, UnitTypeEnum.CharacterWithSpaces ); // empty
            head.Cols[5].Width = new Unit( 2, UnitTypeEnum.CharacterWithSpaces ); // empty
            head.Cols[6].Width = new Unit( 2.5, UnitTypeEnum.CharacterWithSpaces );
            head.Cols[7].Width = new Unit( 3, UnitTypeEnum.CharacterWithSpaces );

            // Only the single heading row gets thin borders, and its texts sit at the bottom of
            // their cells. Columns 4 and 5 get no heading text.
            head.Rows[0].Style.Borders.All = BlockbasedPrintBlock.thinLine;
            head.Rows[0].Style.TextAlignVert = AlignVertEnum.Bottom;

            head.Cells[0, 0].RenderObject = new RenderText( "Rank", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center );
            head.Cells[0, 1].RenderObject = new RenderText( "Bib", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center );
            head.Cells[0, 2].RenderObject = new RenderText( "Name", OrisPrintDefaults.HeaderFont);
            head.Cells[0, 3].RenderObject = new RenderText( "Date of Birth", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center );

            head.Cells[0, 6].RenderObject = new RenderText( "Result", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center );
            head.Cells[0, 7].RenderObject = new RenderText( "Time behind", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center );

            // Cell style
            head.CellStyle.Padding.Right = new Unit( "2mm" );

            ra.Children.Add( head );


            // Never splitting keeps the title line and the column headings together on one page.
            ra.SplitVertBehavior = SplitBehaviorEnum.Never;

            return ra;
        }
    }
}
