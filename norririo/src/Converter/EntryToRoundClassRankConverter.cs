/*
 * Produces the rank text for a results grid cell, written as the number followed by a dot. An
 * explicit rank on the EntrySelectionHelper overrides the entry's own ranks. Otherwise the column
 * name picks the round, class or alternative rank. Single and multi entries are handled the same
 * way, and the team rank column is read from the team value instead of the entry.
 */
using System;
using System.Windows.Data;
using norririo.competition;
using norririo.resources.Helper;
using System.Globalization;

namespace norririo.Converter
{
    /// <summary>
    /// Converter fuer die Ermittlung der Rangfolgen innerhalb der Runde, Klasse und Rangfolge bei ae-Teams im Ergebnis im WertungsGrid
    /// </summary>
    public class EntryToRoundClassRankConverter : IMultiValueConverter
    {

        /// <summary>
        /// values[0] = Entry
        /// values[1] = columnname
        /// values[2] = Team
        /// values[3] = EntrySelectionHelper
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            EntrySelectionHelper esh = values[3] as EntrySelectionHelper;

            if(values[0] is SingleEntry)
            {
                SingleEntry sEntry = values[0] as SingleEntry;
                // The explicit rank wins in every column, Teamrank included, so a Rank of 3 shows
                // "3." wherever a single entry appears.
                if(esh.Rank.HasValue)  // if SelctionField has explicit rank
                {
                    return esh.Rank.ToString() + @".";
                }
                else
                { 
                    // Column names not matched in this chain, such as Teamrank, leave the branch
                    // and reach the team check below.
                    if((string) values[1] == "Roundrank")
                    {
                        return sEntry.Roundrank.ToString() + @".";
                    }
                    else if ((string)values[1] == "Classrank")
                    {
                        return sEntry.Classrank.ToString() + @".";
                    }
                    else if ((string)values[1] == "Alternativerank")
                    {
                        return sEntry.Alternativerank.ToString() + @".";
                    }
                }
                
            } else if(values[0] is MultiEntry)
            {
                MultiEntry mEntry = values[0] as MultiEntry;
                // Same override as for single entries: an explicit rank replaces the entry's rank
                // in every column.
                if (esh.Rank.HasValue)  // if SelctionField has explicit rank
                {
                    return esh.Rank.ToString() + @".";
                }
                else
                {
                    if ((string)values[1] == "Roundrank")
                    {
                        return mEntry.Roundrank.ToString() + @".";
                    }
                    else if ((string)values[1] == "Classrank")
                    {
                        return mEntry.Classrank.ToString() + @".";
                    }
                    else if ((string)values[1] == "Alternativerank")
                    {
                        return mEntry.Alternativerank.ToString() + @".";
                    }
                }
            }

            // Reached for any value when no earlier branch returned. Only an AeTeam in values[2]
            // yields a rank here.
            if((string)values[1] == "Teamrank")
            {
                if(values[2] is AeTeam)
                    return (values[2] as AeTeam).Rank.ToString() + @".";
            }

            // Empty text covers unknown columns, teams that are not AeTeam, and entries that are
            // neither single nor multi shown in a non-team column.
            return "";
        }

        object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
