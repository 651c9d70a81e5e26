/*
 * Window that lists the real competing entries of one heat group in heat order and sends a chosen
 * entry's single presentation to the attached display devices. The constructor takes the heat
 * group and two device lists, derives the round and start list from the group, then loads the
 * XAML. A button whose data context is an entry raises the click handler. The handler forwards
 * that entry to the technical and timing display devices and selects it in the list view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using norririo.competition;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.resources;

namespace norririo.UI.Execution
{
    /// <summary>
    /// Interaktionslogik für wdDisplaySinglePresentation.xaml
    /// </summary>
    public partial class wdDisplaySinglePresentation : Window
    {
        public static readonly DependencyProperty RoundProperty = DependencyProperty.Register(nameof(Round), typeof(Round), typeof(wdDisplaySinglePresentation));
        public Round Round
        {
            get { return (Round)GetValue(RoundProperty); }
            set { SetValue(RoundProperty, value); }
        }

        public static readonly DependencyProperty HeatGroupProperty = DependencyProperty.Register(nameof(HeatGroup), typeof(HeatGroup), typeof(wdDisplaySinglePresentation));
        public HeatGroup HeatGroup
        {
            get { return (HeatGroup)GetValue(HeatGroupProperty); }
            set { SetValue(HeatGroupProperty, value); }
        }

        public static readonly DependencyProperty StartListProperty = DependencyProperty.Register(nameof(StartList), typeof(ObservableList<SingleEntry>), typeof(wdDisplaySinglePresentation));
        public ObservableList<SingleEntry> StartList
        {
            get { return (ObservableList<SingleEntry>)GetValue(StartListProperty); }
            set { SetValue(StartListProperty, value); }
        }

        /// <summary>
        /// Plain properties, not dependency properties. Either list may be null, and the click
        /// handler checks for that before looping.
        /// </summary>
        public List<ITecDisplayOutputDevice> TecDisplayOutputDevices
        {
            get;
            set;
        }
        public List<ITimingDisplayOutputDevice> TimingDisplayOutputDevices
        {
            get;
            set;
        }

        public wdDisplaySinglePresentation(HeatGroup hg, List<ITecDisplayOutputDevice> tecdod, List<ITimingDisplayOutputDevice> timingdod)
        {
            // The dependency properties are set before InitializeComponent, so they already hold
            // values when the XAML loads. A null hg fails at the next line, where hg.Round is
            // read.
            this.HeatGroup = hg;
            this.Round = hg.Round;
            this.TecDisplayOutputDevices = tecdod;
            this.TimingDisplayOutputDevices = timingdod;
            // Ordered by heat position, with sub-position as tie-breaker. For example, entries at
            // (2,1), (1,2) and (1,1) are listed as (1,1), (1,2), (2,1).
            this.StartList = new ObservableList<SingleEntry>(hg.RealCompetingSingleEntries.OrderBy(se => se.HeatPosition).ThenBy(se => se.HeatSubPosition));

            InitializeComponent();

        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


        private void btnShowPresentation_OnClick(object sender, RoutedEventArgs e)
        {
            // Senders that are not framework elements, or whose data context is not a single
            // entry, are ignored.
            FrameworkElement fe = sender as FrameworkElement;
            if (fe != null)
            {
                SingleEntry se = fe.DataContext as SingleEntry;
                if (se != null)
                {

                    // Technical displays are served first, then timing displays. Every device in
                    // both lists gets the same entry.
                    if (TecDisplayOutputDevices != null)
                        foreach (ITecDisplayOutputDevice tecdoda in TecDisplayOutputDevices)
                        {
                            tecdoda.ShowSinglePresentation(se);
                        }
                    if (TimingDisplayOutputDevices != null)
                        foreach (ITimingDisplayOutputDevice timingdoda in TimingDisplayOutputDevices)
                        {
                            timingdoda.ShowSinglePresentation(se);
                        }
                    // Selecting the entry in the list view marks which competitor was shown last.
                    lvStartList.SelectedItem = se;
                }
            }
        }
    }
}
