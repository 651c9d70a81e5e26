/*
 * Hosts a settings grid that edits whatever object is assigned to Device. The constructor builds
 * the grid once and binds its edited object to this control's Device, so a later change of Device
 * shows the new object in the same grid. OpticFinishlynx is a plain dependency property with
 * default false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using norririo.resources.Controls.Settings;

namespace norririo.resources.Helper.Livetiming
{
    /// <summary>
    /// Shows the communication settings of a live-data device (Device) in a settings grid.
    /// OpticFinishlynx marks a Finishlynx optic device.
    /// </summary>
    public class CommunicationControl : UserControl
    {
        public static readonly DependencyProperty DeviceProperty =
            DependencyProperty.Register("Device", typeof(object), typeof(CommunicationControl), new PropertyMetadata(null));

        public static readonly DependencyProperty OpticFinishlynxProperty =
            DependencyProperty.Register("OpticFinishlynx", typeof(bool), typeof(CommunicationControl), new PropertyMetadata(false));

        public CommunicationControl()
        {
            var settings = new ucSettings();
            // The binding's Source is this control rather than its DataContext, so it follows
            // Device however the property is set.
            settings.SetBinding(ucSettings.PropertyGridObjectProperty, new Binding("Device") { Source = this });
            Content = settings;
        }

        public object Device
        {
            get { return GetValue(DeviceProperty); }
            set { SetValue(DeviceProperty, value); }
        }

        public bool OpticFinishlynx
        {
            get { return (bool)GetValue(OpticFinishlynxProperty); }
            set { SetValue(OpticFinishlynxProperty, value); }
        }
    }
}
