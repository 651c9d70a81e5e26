/*
 * Holds the values a competitor row control displays: the competitor and two on/off flags. Each
 * CLR property only forwards to the WPF dependency property store, so code, styles and bindings
 * all read and write the same value, and a change notifies any bindings that use it.
 */
using System.Windows;
using System.Windows.Controls;
using norririo;
using norririo.competition;

namespace norririo.UI.Entries
{
    /// <summary>
    /// Interaction logic for ucEntryRowLabels.xaml
    /// </summary>
    public partial class ucEntryRowLabels : UserControl
    {
        public Competitor Competitor
        {
            get { return (Competitor)GetValue(CompetitorProperty); }
            set { SetValue(CompetitorProperty, value); }
        }
        public bool ShowOptions
        {
            // Unboxing straight to bool cannot fail, because the property is registered as bool
            // with a false default, so GetValue never returns null here.
            get { return (bool)GetValue(ShowOptionsProperty); }
            set { SetValue(ShowOptionsProperty, value); }
        }
        public bool IsOnlyNewEntry
        {
            get { return (bool)GetValue(IsOnlyNewEntryProperty); }
            set { SetValue(IsOnlyNewEntryProperty, value); }
        }
        /// <summary>
        /// The registered name matches the wrapper's name so that markup bindings and code reach
        /// the same property.
        /// </summary>
        public static readonly DependencyProperty CompetitorProperty =
            DependencyProperty.Register("Competitor", typeof(Competitor), typeof(ucEntryRowLabels),
            new PropertyMetadata(null));
        public static readonly DependencyProperty ShowOptionsProperty =
            DependencyProperty.Register("ShowOptions", typeof(bool), typeof(ucEntryRowLabels),
            new PropertyMetadata(false));
        public static readonly DependencyProperty IsOnlyNewEntryProperty =
            DependencyProperty.Register("IsOnlyNewEntry", typeof(bool), typeof(ucEntryRowLabels),
            new PropertyMetadata(false));
        public ucEntryRowLabels()
        {
            InitializeComponent();
        }
    }
}
