/*
 * Shows and edits one competition entry in a window. Assigning Entry puts a localized label plus
 * the entry's text in the header and, for single entries, prepares guide data before display.
 * Ticking the fee checkbox by hand copies the computed fee into the paid amount. The save button
 * only closes the window and writes nothing to a database itself.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using WPFLocalizeExtension.Extensions;
using norririo.competition;
using norririo.resources;

namespace norririo.UI.Entries
{
    /// <summary>
    /// Interaction logic for wdEntryDetails.xaml
    /// </summary>
    public partial class wdEntryDetails : Window
    {
        /// <summary>
        /// Registered with a change callback, so every new value refreshes the header, including
        /// values set through binding.
        /// </summary>
        public static readonly DependencyProperty EntryProperty =
           DependencyProperty.Register("Entry", typeof(Entry), typeof(wdEntryDetails),
           new FrameworkPropertyMetadata(OnEntryChanged));

        private static void OnEntryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            wdEntryDetails wdi = d as wdEntryDetails;
            // Reads the new value through the property rather than the event args; a null entry
            // leaves the previous header text in place.
            if (wdi != null && wdi.Entry != null)
            {
                wdi.th_header.HeaderContent = LocExtension.GetLocalizedValue<String>("norririo.resources:ui:details") + ": " + wdi.Entry.ToString();
                if (wdi.Entry as SingleEntry is SingleEntry se)
                    se.EnsureGuides(false); // So we know if we should display approx throwing arm+direction or not
            }
        }

        public Entry Entry
        {
            get { return (Entry)this.GetValue(EntryProperty); }
            set { this.SetValue(EntryProperty, value); }
        }

        public wdEntryDetails()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty IsOnlyNewEntryProperty =
          DependencyProperty.Register("IsOnlyNewEntry", typeof(bool), typeof(wdEntryDetails),
          new PropertyMetadata(false));

        public bool IsOnlyNewEntry
        {
            get { return (bool)this.GetValue(IsOnlyNewEntryProperty); }
            set { this.SetValue(IsOnlyNewEntryProperty, value); }
        }

        private void tbFeePayed_OnCheckedChanged(object sender, RoutedEventArgs e)
        {
            // Only reacts while the checkbox holds focus, so changes not made at the control, such
            // as a binding refresh, leave the paid amount alone.
            if (tbFeePayed.IsFocused || tbFeePayed.IsKeyboardFocusWithin)
            {
                // Unticking keeps the stored amount unchanged; only ticking fills it from getFee.
                if (this.Entry.FeePayed)
                {
                    this.Entry.AmountFeePayed = this.Entry.getFee();
                }
            }
        }

        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
