/*
 * Edits the list of prize givers for the medal ceremony held in the MedalCeremony dependency
 * property. Setting that property rebuilds the section header from a localized prefix and a
 * ceremony name. The add and remove buttons change the ceremony's PriceGiving.PriceGivers
 * collection directly.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using norririo.resources;
using norririo.competition;
using norririo.resources.Helper;
using norririo.resources.Controls;
using norririo.default_values;

namespace norririo.UI
{
    /// <summary>
    /// Interaktionslogik für ucPriceGivers.xaml
    /// </summary>
    public partial class ucPriceGivers : ucNorririoBase
    {
        #region Properties

        public static readonly DependencyProperty MedalCeremonyProperty = DependencyProperty.Register("MedalCeremony", typeof(MedalCeremony), typeof(ucPriceGivers), new FrameworkPropertyMetadata(OnMedalCeremonyChanged));
        public MedalCeremony MedalCeremony
        {
            get { return (MedalCeremony)GetValue(MedalCeremonyProperty); }

            set { SetValue(MedalCeremonyProperty, value); }
        }

        /// <summary>
        /// Runs on every change of MedalCeremony. A null ceremony returns before the header is
        /// touched, so the previous header stays. An alternative evaluation's full name takes
        /// precedence over the event's, and with neither the header is the prefix alone.
        /// </summary>
        private static void OnMedalCeremonyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucPriceGivers ucPriceQugivers = d as ucPriceGivers;
            if (ucPriceQugivers != null)
            {
                string strHeader = resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:pricegivers_for");

                if (ucPriceQugivers.MedalCeremony == null)
                    return;
                if (ucPriceQugivers.MedalCeremony.AlternativeEvaluation != null)
                    strHeader += " " + ucPriceQugivers.MedalCeremony.AlternativeEvaluation.ExtraNames.Full.Name;
                else if (ucPriceQugivers.MedalCeremony.Event != null)
                    strHeader += " " + ucPriceQugivers.MedalCeremony.Event.ExtraNames.Full.Name;

                ucPriceQugivers.th_giversheader.HeaderContent = strHeader;
            }
        }
        #endregion

        public ucPriceGivers()
        {
            InitializeComponent();
        }

        private void ucNorririoBase_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void ucNorririoBase_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
           
        }

        private void tb_lostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The clicked element's DataContext is the giver that the row stands for, and that object
        /// is removed from the ceremony's list. Clicks from elements with any other DataContext do
        /// nothing.
        /// </summary>
        private void btn_Remove_Click(object sender, RoutedEventArgs e)
        {
            if (sender is FrameworkElement fw)
            {
                if (fw.DataContext is MedalCeremonyPriceGiver medalCeremonyPriceGiver)
                    MedalCeremony.PriceGiving.PriceGivers.Remove(medalCeremonyPriceGiver);
            }
        }
        private void btn_Add_Click(object sender, RoutedEventArgs e)
        {
            // MedalCeremony and its PriceGiving must be set before this appends a blank giver.
            MedalCeremony.PriceGiving.PriceGivers.Add(new MedalCeremonyPriceGiver());
        }
    }
}
