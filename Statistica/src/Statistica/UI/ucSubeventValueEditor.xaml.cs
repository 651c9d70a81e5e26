/*
 * A WPF user control with a bool PointsOnly dependency property and three context-menu handlers
 * that change the entry state of the Performance bound as DataContext. Each handler sets that
 * Performance to Dnf, Dsq or Finished and always sets its Parent to Finished. When the DataContext
 * is not a Performance, the handlers change nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using UserControl = System.Windows.Controls.UserControl;
using norririo;
using norririo.competition;
using norririo.Properties;
using Statistica.Datamodel;
using Key = System.Windows.Input.Key;

namespace Statistica.UI
{
    /// <summary>
    /// Interaction logic for ucSubeventValueEditor.xaml
    /// </summary>
    public partial class ucSubeventValueEditor : UserControl
    {
        /// <summary>
        /// Registered as a dependency property so markup can bind or style it; its default is
        /// false.
        /// </summary>
        public static readonly DependencyProperty PointsOnlyProperty =
    DependencyProperty.Register("PointsOnly", typeof(bool), typeof(ucSubeventValueEditor),
    new PropertyMetadata(false));
        public ucSubeventValueEditor()
        {
            this.InitializeComponent();
        }

        public bool PointsOnly
        {
            get { return (bool)GetValue(PointsOnlyProperty); }
            set { SetValue(PointsOnlyProperty, value); }
        }

        /// <summary>
        /// Sets the bound Performance to Dnf; the Parent becomes Finished whichever state the
        /// Performance gets.
        /// </summary>
        private void mnu_StateDnf_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.DataContext is Performance)
            {
                Performance me = this.DataContext as Performance;
                me.EntryState = Dradetra.Athletics.Enums.EntryState.Dnf;
                me.Parent.EntryState = Dradetra.Athletics.Enums.EntryState.Finished;

            }
        }

        /// <summary>
        /// Same steps as the Dnf handler, but the Performance gets Dsq.
        /// </summary>
        private void mnu_StateDsq_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.DataContext is Performance)
            {
                Performance me = this.DataContext as Performance;
                me.EntryState = Dradetra.Athletics.Enums.EntryState.Dsq;
                me.Parent.EntryState = Dradetra.Athletics.Enums.EntryState.Finished;

            }
        }

        /// <summary>
        /// Sets both to Finished, which replaces a Dnf or Dsq chosen earlier from the other menu
        /// items.
        /// </summary>
        private void mnu_StateOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.DataContext is Performance)
            {
                Performance me = this.DataContext as Performance;
                me.EntryState = Dradetra.Athletics.Enums.EntryState.Finished;
                me.Parent.EntryState = Dradetra.Athletics.Enums.EntryState.Finished;
            }
        }

        }

}
