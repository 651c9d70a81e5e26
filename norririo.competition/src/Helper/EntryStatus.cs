/*
 * Holds a validation state for an entry together with the tooltip text and brush that display it.
 * SetStatus stores the state and then chooses the tooltip and brush for it. Most tooltips are
 * localized through WPFLocalizeExtension keys, while a few are fixed English text. The brushes are
 * looked up by key in the running application's resources. Tooltip and Color notify through
 * SetProperty, but State does not.
 */
using System.Windows;
using System.Windows.Media;
using WPFLocalizeExtension.Extensions;
using EntityBase = norririo.resources.EntityBase;

namespace norririo.competition.Helper
{
    public class EntryStatus : EntityBase
    {
        private Brush _color;
        private string _tooltip;

        public string Tooltip
        {
            get => _tooltip;
            set => SetProperty(ref _tooltip, value);
        }

        public Brush Color
        {
            get => _color;
            set => SetProperty(ref _color, value);
        }

        /// <summary>
        /// State raises no change notification, so bindings only see a status change through
        /// Tooltip and Color.
        /// </summary>
        public EntryStates State { get; set; }
        /// <summary>
        /// Only OutOfEntryValue, OutOfRoundAverage and OutOfEntryAverage use parameter, appending
        /// it in parentheses. For example, OutOfRoundAverage with "12.5" gives "Out of Round
        /// Average (12.5)". A state with no case leaves Tooltip and Color as an earlier call set
        /// them.
        /// </summary>
        public void SetStatus(EntryStates state, string parameter = "")
        {
            State = state;
            switch (state)
            {
                case EntryStates.Good:
                    Tooltip = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:ok");
                    // FindResource throws when the key is not found in the application's
                    // resources, and the cast requires the resource to be a SolidColorBrush.
                    Color = (SolidColorBrush) Application.Current.FindResource("Warning_NoneOpac");
                    break;
                case EntryStates.DoubleRank:
                    Tooltip = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:not_unique_rank");
                    Color = (SolidColorBrush) Application.Current.FindResource("Warning_RedOpac");
                    break;
                case EntryStates.NoData:
                    Tooltip = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_data");
                    Color = (SolidColorBrush) Application.Current.FindResource("Warning_YellowOpac");
                    break;
                case EntryStates.MissingData:
                    Tooltip = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:missing_data");
                    Color = (SolidColorBrush) Application.Current.FindResource("Warning_YellowOpac");
                    break;
                case EntryStates.OutOfEntryValue:
                    Tooltip = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:out_of_entryvalue");
                    // With the default empty parameter no suffix is added. A null parameter passes
                    // the check, and concatenation then yields a trailing " ()".
                    if (parameter != "") Tooltip = Tooltip + " (" + parameter + ")";
                    Color = (SolidColorBrush) Application.Current.FindResource("Warning_YellowOpac");
                    break;
                case EntryStates.DoubleOverridenRank:
                    Tooltip = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:overridden_rank_not_unique");
                    Color = (SolidColorBrush) Application.Current.FindResource("Warning_YellowOpac");
                    break;
                case EntryStates.OutOfRoundAverage:
                    Tooltip = "Out of Round Average";
                    if (parameter != "") Tooltip = Tooltip + " (" + parameter + ")";
                    Color = (SolidColorBrush) Application.Current.FindResource("Warning_YellowOpac");
                    break;
                case EntryStates.OutOfEntryAverage:
                    Tooltip = "Out of Entry Average";
                    if (parameter != "") Tooltip = Tooltip + " (" + parameter + ")";
                    Color = (SolidColorBrush)Application.Current.FindResource("Warning_YellowOpac");
                    break;
                case EntryStates.OverExtremeValue:
                    Tooltip = "Over Extreme Value";
                    Color = (SolidColorBrush)Application.Current.FindResource("Warning_RedOpac");
                    break;
                case EntryStates.UnderExtremeValue:
                    Tooltip = "Under Extreme Value";
                    Color = (SolidColorBrush)Application.Current.FindResource("Warning_RedOpac");
                    break;
                case EntryStates.NoComment:
                    Tooltip = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:comment_missing");
                    Color = (SolidColorBrush)Application.Current.FindResource("Warning_RedOpac");
                    break;
            }
        }
    }
}
