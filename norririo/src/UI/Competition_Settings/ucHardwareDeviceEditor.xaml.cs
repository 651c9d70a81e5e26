/*
 * Edits the report hardware devices of a competition for one device category, chosen by Mode.
 * Setting Competition or Mode runs the same refresh. The refresh reloads the vendors for that
 * category from the application's hardware device catalogue and rebuilds the localized recommended
 * device names. It then selects the first device in cb_Device once the dispatcher reaches Loaded
 * priority. The buttons create a device of the current Mode or delete the selected one after
 * confirmation, and the checkbox sets or clears the selected device's calibration date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;
using BRARETEC;

namespace norririo.UI.Competition_Settings
{
    /// <summary>
    /// One catalogue entry: the vendors offered for a single device category, nested as category,
    /// then vendors, then device types.
    /// </summary>
    public class HardwareDeviceCategory
    {
        public ReportHardwareDeviceType Category { get; set; }
        public List<HardwareDeviceVendor> Vendors { get; set; }
    }

    public class HardwareDeviceVendor
    {
        public string Name { get; set; }
        public List<HardwareDeviceType> Devices { get; set; }
    }
    public class HardwareDeviceType
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Interaktionslogik für ucHardwareDeviceEditor.xaml
    /// </summary>
    public partial class ucHardwareDeviceEditor : ucNorririoBase
    {
        /// <summary>
        /// The refresh clears and refills this list with one localized name per member of the enum
        /// that belongs to Mode.
        /// </summary>
        public List<string> RecommendedNames { get; set; }

        /// <summary>
        /// Created empty in the constructor; the refresh clears and refills this same instance
        /// rather than assigning a new one.
        /// </summary>
        public ObservableList<HardwareDeviceVendor> DeviceVendors
        {
            get => (ObservableList<HardwareDeviceVendor>)GetValue(DeviceVendorsProperty);
            set => SetValue(DeviceVendorsProperty, value);
        }

        public static readonly DependencyProperty DeviceVendorsProperty = DependencyProperty.Register(
            nameof(DeviceVendors), typeof(ObservableList<HardwareDeviceVendor>), typeof(ucHardwareDeviceEditor), new PropertyMetadata(null));

        public Competition Competition
        {
            get => (Competition)GetValue(CompetitionProperty);
            set => SetValue(CompetitionProperty, value);
        }

        /// <summary>
        /// CONTEXT OBJECT
        /// </summary>
        public static readonly DependencyProperty CompetitionProperty =
            DependencyProperty.Register(nameof(Competition), typeof (Competition), typeof (ucHardwareDeviceEditor), new FrameworkPropertyMetadata(OnCompetitionChanged));

        public ReportHardwareDeviceType Mode
        {
            get => (ReportHardwareDeviceType)GetValue(ModeProperty);
            set => SetValue(ModeProperty, value);
        }

        /// <summary>
        /// Mode uses the Competition callback, so changing either one rebuilds the vendors and
        /// names for the current pair.
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register(nameof(Mode), typeof(ReportHardwareDeviceType), typeof(ucHardwareDeviceEditor), new FrameworkPropertyMetadata(OnCompetitionChanged));

        private static void OnCompetitionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ucHardwareDeviceEditor ucsc)
            {
                // With no competition nothing is rebuilt, and the vendors and names from the last
                // refresh stay as they were.
                if (ucsc.Competition == null)
                {
                    return;
                }

                ucsc.RecommendedNames.Clear();
                // The selected device's vendor and type are saved before DeviceVendors is cleared
                // and written back afterwards when they differ, so any change to them while the
                // list is emptied and refilled is undone.
                ReportHardwareDevice device = ucsc.cb_Device.SelectedItem as ReportHardwareDevice;
                string selectedVendor = device?.Vendor;
                string selectedType = device?.Type;
                ucsc.DeviceVendors.Clear();
                if (!ucsc.App.HardwareDeviceList.IsNullOrEmtpy())
                {
                    // Adds the vendors of the first category equal to Mode; when no category
                    // matches, the ?. makes the argument null.
                    ucsc.DeviceVendors.Add(ucsc.App.HardwareDeviceList.FirstOrDefault(h=>h.Category == ucsc.Mode)?.Vendors);
                }

                if (device != null && device.Vendor!=selectedVendor)
                {
                    device.Vendor = selectedVendor;
                }
                if (device != null && device.Type!=selectedType)
                {
                    device.Type = selectedType;
                }

                // Each mode reads its own enum, and the key is the prefix plus the member name, so
                // a Timing member named X is looked up as ui:Recommended_Names_Timing_X. Any other
                // Mode adds no names.
                if (ucsc.Mode == ReportHardwareDeviceType.Timing)
                {
                    foreach (var value in Enum.GetValues(typeof(Recommended_Names_Timing)))
                    {
                        ucsc.RecommendedNames.Add(("ui:Recommended_Names_Timing_" + value).Localize());
                    }

                }
                else if (ucsc.Mode == ReportHardwareDeviceType.Wind)
                {
                    foreach (var value in Enum.GetValues(typeof(Recommended_Names_Wind)))
                    {
                        ucsc.RecommendedNames.Add(("ui:Recommended_Names_Wind_" + value).Localize());
                    }

                }
                else if (ucsc.Mode == ReportHardwareDeviceType.Measurement)
                {
                    foreach (var value in Enum.GetValues(typeof(Recommended_Names_Measurement)))
                    {
                        ucsc.RecommendedNames.Add(("ui:Recommended_Names_Measurement_" + value).Localize());
                    }

                }
                else if (ucsc.Mode == ReportHardwareDeviceType.Checking)
                {
                    foreach (var value in Enum.GetValues(typeof(Recommended_Names_Checking)))
                    {
                        ucsc.RecommendedNames.Add(("ui:Recommended_Names_Checking_" + value).Localize());
                    }

                }
                else if (ucsc.Mode == ReportHardwareDeviceType.StartInformationSystem)
                {
                    foreach (var value in Enum.GetValues(typeof(Recommended_Names_StartInformationSystem)))
                    {
                        ucsc.RecommendedNames.Add(("ui:Recommended_Names_StartInformationSystem_" + value).Localize());
                    }
                }

                // Runs at Loaded priority, after pending work of higher priority. It always moves
                // the selection to the first device, replacing any earlier choice, and does
                // nothing when cb_Device is empty.
                ucsc.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (Action)(() =>
                {
                    if (ucsc.cb_Device.Items.Count > 0)
                    {
                        ucsc.cb_Device.SelectedIndex = 0;
                    }
                }));
            }
        }

        public ucHardwareDeviceEditor()
        {
            this.RecommendedNames = new List<string>();
            this.DeviceVendors = new ObservableList<HardwareDeviceVendor>();
            InitializeComponent();
        }

        private void ucHardwareDeviceEditor_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (Competition == null)
            {
                return;
            }

            if (this.cb_Device.SelectedIndex < 0)
            {
                this.cb_Device.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Builds a device on the competition's Serie with a localized default name, no calibration
        /// date and Category set to Mode. It calls UpdateNavigation on the device and then makes it
        /// the selection.
        /// </summary>
        private void btn_CreateNewDevice_Click(object sender, RoutedEventArgs e)
        {
            ReportHardwareDevice newDevice = new ReportHardwareDevice(Competition.Serie)
            {
                Competition = this.Competition,
                Name = "ui:new_report_device".Localize(),
                Calibration = null,
                Category = this.Mode
            };
            newDevice.UpdateNavigation();
            this.cb_Device.SelectedItem = newDevice;
        }

        private void btn_RemoveDevice_Click(object sender, RoutedEventArgs e)
        {
            // Acts only on a selected device and only after the user confirms; answering No leaves
            // the device untouched.
            if (this.cb_Device.SelectedItem is ReportHardwareDevice device)
            {
                if (MessageBox.Show("ui:really_delete_text".Localize(),
                        "ui:delete".Localize(),
                        MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    return;
                }

                device.DeleteNavigations();

                // If no device is selected after the deletion, the first entry is selected.
                if (this.cb_Device.SelectedIndex < 0)
                {
                    this.cb_Device.SelectedIndex = 0;
                }
            }
        }

        private void Cb_Uncalibrate_OnChecked(object sender, RoutedEventArgs e)
        {
            if(this.cb_Device.SelectedItem is ReportHardwareDevice device)
            {
                // Checked means uncalibrated and clears the date. Unchecked sets today's date with
                // the time cut off, so a click at 14:30 stores midnight of that day.
                if (cb_Uncalibrate.IsChecked.Value)
                {
                    device.Calibration = null;
                }
                else
                {
                    device.Calibration = DateTime.Now.Date;
                }
            }
        }
    }
}
