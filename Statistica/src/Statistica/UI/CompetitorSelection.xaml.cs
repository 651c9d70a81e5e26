/*
 * The three outcomes of a competitor selection: use it, create new, or cancel.
 */
using System.Windows;
using System.Windows.Controls;

namespace Statistica.UI
{
    public enum CompetitorSelectionResult { UseCompetitor, CreateNew, Cancel }
}
