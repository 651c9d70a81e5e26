/*
 * Gives a control derived from ucNorririoBase two bindable inputs, an entry and a header flag.
 * Both are stored as dependency properties, so the control's markup can bind to them and change
 * notifications reach those bindings.
 */
using System.Windows;
using System.Windows.Controls;
using norririo;
using norririo.resources.Controls;

namespace norririo.UI.Entries
{
    /// <summary>
    /// Interaction logic for ucEntryValueDetails.xaml
    /// </summary>
    public partial class ucEntryValueDetails : ucNorririoBase
    {
        public norririo.competition.Entry Entry
        {
            get { return (norririo.competition.Entry)GetValue(EntryProperty); }
            set { SetValue(EntryProperty, value); }
        }
        public bool ShowHeader
        {
            get { return (bool)GetValue(ShowHeaderProperty); }
            set { SetValue(ShowHeaderProperty, value); }
        }
        /// <summary>
        /// With a null default, Entry reads as null until a value is set or bound, so anything
        /// bound to it has no entry to show.
        /// </summary>
        public static readonly DependencyProperty EntryProperty =
            DependencyProperty.Register("Entry", typeof(norririo.competition.Entry), typeof(ucEntryValueDetails),
            new PropertyMetadata(null));
        public static readonly DependencyProperty ShowHeaderProperty =
            DependencyProperty.Register("ShowHeader", typeof(bool), typeof(ucEntryValueDetails),
            new PropertyMetadata(false));

        public ucEntryValueDetails()
        {
            InitializeComponent();
        }
    }
}
