/*
 * Copies a competitor entry's names, bib, gender, nation, flag, club and class into named fields
 * of a DisplayBoardClientLayout.
 */
using System;
using System.Linq.Expressions;
using norririo.resources.DeviceInterfaces;

using norririo.resources.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.competition.Helper;
using DisplayBoard.Client;
using BRARETEC.SportTime;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard
{
    public static class DisplayBoardHelper
    {
        /// <summary>
        /// A null layout returns at once; with a null entry, or a null link in the chain, the
        /// fields read through null-conditional access get null instead of throwing.
        /// </summary>
        public static void SetCompetitorBasics( DisplayBoardClientLayout layout, SingleEntry entry )
        {
            if( layout == null ) return;

            // Uppercasing follows the competition's LastnameUppercase flag and is off when any
            // link is null; ToUpperInvariant makes the result independent of culture.
            bool lastnameUppercase = entry?.Competitor?.Competition?.LastnameUppercase ?? false;

            layout.SetText( "Lastname", lastnameUppercase ? entry?.Competitor?.InfixLastname?.ToUpperInvariant() : entry?.Competitor?.InfixLastname );
            layout.SetText( "Firstname", entry?.Competitor?.Firstname );
            layout.SetText( "Name", DisplayHelper.GetCompetitorName( entry?.Competitor, lastnameUppercase ) );
            layout.SetText( "Infix", entry?.Competitor?.Infix );
            layout.SetText( "DisplayName", entry?.Competitor?.ExtraNames?.DisplayBoard?.Name );
            layout.SetText( "DisplayNameShort", entry?.Competitor?.ExtraNames?.DisplayBoard?.ShortName );
            layout.SetText( "Bib", entry?.Competitor?.Bib );
            layout.SetText( "Gender", DisplayHelper.GetGenderCode( entry?.Competitor ) );
            layout.SetText( "Nation", entry?.Competitor?.ToSelectedNationText() );
            // The flag goes into the Value property of the Flag element, not into its text.
            layout.SetProperty( "Flag", "Value", entry?.Competitor?.ToSelectedNationFlagName() );

            layout.SetText( "Club", entry?.Competitor?.Club?.Name );
            layout.SetText( "Class", entry?.Class?.ParaOrShort );
        }
    }
}
