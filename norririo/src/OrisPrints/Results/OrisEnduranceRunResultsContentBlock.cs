/*
 * Renders the per-entry lines of an endurance results list. The constructor ranks the entries by
 * group rank, and GetCurrentLine fills rt_Data for the entry at CurrentLineIndex. Row 0 carries
 * rank, bib, name with any warning markers, nation, birth date, the result or status code and the
 * gap to the group winner. Row 1 holds any applied rule. For a relay event, each member gets a row
 * from row 2 on with bib, name and birth date, but no split times. Unlike the relay variant, the
 * template has seven columns and CalculateLegs is not called.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Converter;
using norririo.competition.Helper;
using norririo.Converter;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;
using AlignHorzEnum = C1.C1Preview.AlignHorzEnum;
using Unit = C1.C1Preview.Unit;
using EntryBestsValueConverter = norririo.Converter.EntryBestsValueConverter;
using MoreLinq;

namespace norririo.OrisPrints.Results
{
    public class OrisEnduranceRunResultsContentBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// Ranked once in the constructor; its order is the printed order and its count is
        /// LineCount.
        /// </summary>
        private readonly List<SingleEntry> orderedEntries;

        public OrisEnduranceRunResultsContentBlock( HeatGroup hg )
        {
            heatgroup = hg;
            Type = PrintBlockType.Content;
            orderedEntries = RankingAndOrdering.GetRanking( RankType.GroupRank, hg.Entries, hg.Round?.Event ).ToList();
            // One printed line per ranked entry; an empty group gives zero lines.
            LineCount = orderedEntries.Count;


            // Seven columns: rank, bib, name, nation, birth date, result and time behind.
            rt_Template = new RenderTable();
            rt_Template.Cols[0].Width = new Unit( 1.8, UnitTypeEnum.CharacterWithSpaces );
            rt_Template.Cols[1].Width = new Unit( 1.5, UnitTypeEnum.CharacterWithSpaces );
            rt_Template.Cols[2].Width = new Unit( 7, UnitTypeEnum.CharacterWithSpaces );
            rt_Template.Cols[3].Width = new Unit( 1.5, UnitTypeEnum.CharacterWithSpaces );
            rt_Template.Cols[4].Width = new Unit( 4, UnitTypeEnum.CharacterWithSpaces );
            rt_Template.Cols[5].Width = new Unit( 2.5, UnitTypeEnum.CharacterWithSpaces );
            rt_Template.Cols[6].Width = new Unit( 3.5, UnitTypeEnum.CharacterWithSpaces );
            rt_Template.CellStyle.Padding.Right = new Unit( "2mm" );
            rt_Template.CellStyle.Padding.Bottom = new Unit( "1mm" );
        }

        public HeatGroup heatgroup
        {
            get;
            set;
        }

        public override RenderObject GetCurrentLine()
        {
            new EntryValueConverter();
            new EntryBestsValueConverter();

            SingleEntry se = orderedEntries[ CurrentLineIndex ];
            rt_Data.Cells[0, 0].RenderObject = new RenderText( se.Grouprank?.ToString(), PrintBlock.smallerBoldFont, AlignHorzEnum.Center );
            rt_Data.Cells[0, 1].RenderObject = new RenderText( se.Competitor.Bib, PrintBlock.smallerFont, AlignHorzEnum.Center );
            string nameString = se.Competitor.Name;

            // Any competitor warning appends the competitor's warning text after the name,
            // separated by a space.
            if( se.Competitor.Warnings != CompetitorWarnings.None )
            {
                nameString += " " + se.Competitor.PrintWarningText;
            }

            // A non-null, non-empty list of earlier lane infringements appends a localized warning
            // code as well; both markers can appear together.
            if( se.PreviousLaneInfringements != null && se.PreviousLaneInfringements.Any())
            {
                nameString += " " + NorririoLocExtension.GetLocalizedValue<string>( "norririo.resources:printing:LaneInfringement_WarningCode" );
            }

            // Entries of type WE get a localized "without evaluation" label in parentheses and are
            // printed in boldFont10 instead of smallerBoldFont.
            if (se.Type == EntryType.WE)
            {
                rt_Data.Cells[0, 2].RenderObject = new RenderText(nameString + " (" + LocExtension.GetLocalizedValue<string>( "norririo.resources:printing:without_evaluation", ( IValueConverter )null, null ) + ")", PrintBlock.boldFont10);

            }

            else
            {
                rt_Data.Cells[0, 2].RenderObject = new RenderText(nameString, PrintBlock.smallerBoldFont);

            }
            // Nation is printed as stored here, while the relay content block upper-cases it.
            rt_Data.Cells[0, 3].RenderObject = new RenderText( se.Competitor.Nation, PrintBlock.smallerFont );
            string birthyear = "";

            // A year alone prints as e.g. "1998"; when month and day are also non-zero it is
            // replaced by the full date, e.g. "5 MAR 1998".
            if( se.Competitor.Yob > 0 )
            {
                birthyear += se.Competitor.Yob.ToString();
            }

            if( se.Competitor.Yob > 0 && se.Competitor.Mob != 0 && se.Competitor.Dob != 0 )
            {
                var birthdate = new System.DateTime( se.Competitor.Yob, se.Competitor.Mob, se.Competitor.Dob );
                birthyear = birthdate.ToString( "d MMM yyyy" ).ToUpper();
            }

            rt_Data.Cells[0, 4].RenderObject = new RenderText( birthyear, PrintBlock.smallerFont, AlignHorzEnum.Center);

            string targeting = "";

            // Entries without a fail state print their best result with "ogV" replaced by "NM".
            // Fail states other than Dsq, Dnf and Dns leave the result cell empty.
            if( !se.HasFailState() )
            {
                targeting = se.Best.PrintString().Replace( "ogV", "NM" );
            }
            else
            {
                switch( se.State )
                {
                    case EntryState.Dsq:
                        targeting = "DQ";
                        break;

                    case EntryState.Dnf:
                        targeting = "DNF";
                        break;

                    case EntryState.Dns:
                        targeting = "DNS";
                        break;
                }
            }

            rt_Data.Cells[0, 5].RenderObject = new RenderText( targeting, PrintBlock.smallerBoldFont, AlignHorzEnum.Center );
            // The gap is measured against the first entry of the same heat group with group rank
            // 1; a null rank counts as 0, so it can never be picked as the winner.
            string difftime = se.GetDiffText( se.HeatGroup.Entries.FirstOrDefault( f => f.Grouprank.GetValueOrDefault() == 1 ) );

            if( !string.IsNullOrEmpty( difftime ) )
            {
                rt_Data.Cells[0, 6].RenderObject = new RenderText( difftime, PrintBlock.smallerFont, AlignHorzEnum.Center );
            }

            // Rule code and optional description are joined as "code (description)" and placed in
            // the second row.
            if( !string.IsNullOrEmpty( se.AppliedRuleCode ) )
            {
                string applied = se.AppliedRuleCode;

                if( !string.IsNullOrEmpty( se.AppliedRuleDescription ) )
                {
                    applied += " (" + se.AppliedRuleDescription + ")";
                }

                rt_Data.Cells[1, 7].RenderObject = new RenderText( applied, PrintBlock.smallerFont );

                rt_Data.Cells[1, 7].SpanCols = 3;
            }


            // Member rows are filled only when the event is a relay and the entry has members.
            if( heatgroup.Round.Event.IsRelayEvent && se.RelayMembers.Any() )
            {
                // Members are sorted by Order and indexed from zero, so member index k goes to row
                // k + 2, below the rule row.
                foreach( KeyValuePair<int, RelayMember> rmKvp in se.RelayMembers.OrderBy( r => r.Order ).Index() )
                {
                    rt_Data.Cells[rmKvp.Key + 2, 1].RenderObject = new RenderText( rmKvp.Value.Competitor.Bib, OrisPrintDefaults.TextFont, AlignHorzEnum.Center );
                    rt_Data.Cells[rmKvp.Key + 2, 2].RenderObject = new RenderText( rmKvp.Value.Competitor.Name, OrisPrintDefaults.TextResultFont, AlignHorzEnum.Left );
                    string birthyearM = "";

                    if( rmKvp.Value.Competitor.Yob > 0 )
                    {
                        birthyearM += rmKvp.Value.Competitor.Yob.ToString();
                    }

                    // The same year-or-full-date rule as for the entry itself, applied to each
                    // member; an empty string is printed when the year is 0 or less.
                    if( rmKvp.Value.Competitor.Yob > 0 && rmKvp.Value.Competitor.Mob != 0 && rmKvp.Value.Competitor.Dob != 0 )
                    {
                        var birthdate = new System.DateTime( rmKvp.Value.Competitor.Yob, rmKvp.Value.Competitor.Mob, rmKvp.Value.Competitor.Dob );
                        birthyearM = birthdate.ToString( "d MMM yyyy" ).ToUpper();
                    }

                    rt_Data.Cells[rmKvp.Key + 2, 3].RenderObject = new RenderText( birthyearM, OrisPrintDefaults.TextResultFont );
                    

                }
            }

            return rt_Data;
        }
    }
}
