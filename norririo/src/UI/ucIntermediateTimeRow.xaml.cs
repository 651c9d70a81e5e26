/*
 * A list box row for editing one intermediate time. Pressing Enter in the bib box looks the bib up
 * among the entries of the time's heat group, assigns the match to Time.Entry, then raises
 * OnProceedNextFocus and IntermediateTimeValueChanged in that order. An empty bib clears the entry
 * and raises both events with a null entry. The delete button clears the entry and time value but
 * raises neither event.
 */
using norririo.competition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for ucIntermediateTimeRow.xaml
    /// </summary>
    
    public delegate void IntermediateTimeValueChangedDelegate(ucIntermediateTimeRow sender, IntermediateTimeValue ivt);

    public partial class ucIntermediateTimeRow : ListBoxItem
    {
        public ucIntermediateTimeRow()
        {
            InitializeComponent();
        }

        // Using a DependencyProperty as the backing store for Time.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TimeProperty =
            DependencyProperty.Register("Time", typeof(IntermediateTimeValue), typeof(ucIntermediateTimeRow), new PropertyMetadata(null));

        public IntermediateTimeValue Time
        {
            get { return (IntermediateTimeValue)GetValue(TimeProperty); }
            set { SetValue(TimeProperty, value); }
        }


        /// <summary>
        /// Acts only on Return, and only when a Time is bound; bibs are matched by exact string
        /// equality.
        /// </summary>
        private void Txt_Bib_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            if (Time == null) return;

            // if bib is empty, remove entry
            if (string.IsNullOrEmpty(txt_Bib.Text))
            {
                Time.Entry = null;
                txt_Bib.Text = "";
                // Passes null as the entry so subscribers can tell that no competitor is assigned.
                this.OnProceedNextFocus?.Invoke(null, this);
                this.IntermediateTimeValueChanged?.Invoke(this, this.Time);
                return;
            }

            SingleEntry ent = null;
            // In relay events a bib belongs to a team member, so an entry matches when any of its
            // relay members has that bib; the first matching entry in heat order wins.
            if (Time.HeatGroup.Round.Event.IsRelayEvent)
                ent =  Time.HeatGroup.Entries.FirstOrDefault(x => x.RelayMembers.Any(rm => rm.Competitor.Bib == txt_Bib.Text));
            else
                ent = Time.HeatGroup.Entries.FirstOrDefault(x => x.Competitor.Bib == txt_Bib.Text);

            // When no entry matches, Time is left unchanged, no events fire and a localized
            // message is shown.
            if (ent != null)
            {
                Time.Entry = ent;
                this.OnProceedNextFocus?.Invoke(ent, this);
                this.IntermediateTimeValueChanged?.Invoke(this, this.Time);
            }
            else
                MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:bib_not_found_in_heat", null, null));
        }

        public event ProceedNextFocus OnProceedNextFocus;
        public event IntermediateTimeValueChangedDelegate IntermediateTimeValueChanged;

        /// <summary>
        /// Resets both the entry and the time to zero without raising OnProceedNextFocus or
        /// IntermediateTimeValueChanged.
        /// </summary>
        private void btn_DeleteClick(object sender, RoutedEventArgs e)
        {
            if (Time == null) return;
            Time.Entry = null;
            Time.TimeValue = 0;
        }
    }
}
