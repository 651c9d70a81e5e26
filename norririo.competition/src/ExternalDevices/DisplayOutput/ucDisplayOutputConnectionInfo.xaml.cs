/*
 * Code-behind for a control that shows a display device's connection state. Setting
 * DisplayOutputDevice moves the ConnectionStateChanged subscription from the old device to the new
 * one and copies the current state. Each change updates State and collapses StateDot for
 * NotAvailable. Loaded and Unloaded re-attach and detach the handler, so the device is only
 * listened to while the control is loaded.
 */
namespace norririo.competition.ExternalDevices.DisplayOutput
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ucDisplayOutputConnectionInfo.xaml
    /// </summary>
    public partial class ucDisplayOutputConnectionInfo : UserControl
    {
        /// <summary>
        /// The default is null. The change callback runs for every new value, null included.
        /// </summary>
        public static readonly DependencyProperty DisplayOutputDeviceProperty = DependencyProperty.Register("DisplayOutputDevice", typeof(IDisplayOutputDevice), typeof(ucDisplayOutputConnectionInfo), new FrameworkPropertyMetadata(null, DisplayOutputDevicePropertyChanged));

        public IDisplayOutputDevice DisplayOutputDevice
        {
            get
            {
                return (IDisplayOutputDevice)GetValue(DisplayOutputDeviceProperty);
            }
            set
            {
                SetValue(DisplayOutputDeviceProperty, value);
            }
        }

        public static void DisplayOutputDevicePropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ucDisplayOutputConnectionInfo ctrl = sender as ucDisplayOutputConnectionInfo;
            if (ctrl == null) return;

            // A value that is not an IDisplayOutputDevice arrives as null and only unsubscribes
            // the old device.
            ctrl.DisplayOutputDeviceChanged(e.OldValue as IDisplayOutputDevice, e.NewValue as IDisplayOutputDevice);
        }

        public void DisplayOutputDeviceChanged(IDisplayOutputDevice oldDevice, IDisplayOutputDevice newDevice)
        {
            if (oldDevice != null)
            {
                oldDevice.ConnectionStateChanged -= DisplayOutputDevice_ConnectionStateChanged;
            }
            // Clearing the device leaves State and the dot's visibility as they were last set.
            if (newDevice != null)
            {
                newDevice.ConnectionStateChanged += DisplayOutputDevice_ConnectionStateChanged;
                SetState(newDevice.ConnectionState);
            }
        }

        private void DisplayOutputDevice_ConnectionStateChanged(IDisplayOutputDevice sender, DisplayConnectionState state)
        {
            // SetState sets StateDot directly, which WPF allows only on the control's own thread.
            SetState(state);
        }

        private void SetState(DisplayConnectionState state)
        {
            State = state;
            if (state == DisplayConnectionState.NotAvailable) StateDot.Visibility = System.Windows.Visibility.Collapsed;
            else StateDot.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Defaults to Connecting until a device supplies its state.
        /// </summary>
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(DisplayConnectionState), typeof(ucDisplayOutputConnectionInfo), new PropertyMetadata(DisplayConnectionState.Connecting));

        public DisplayConnectionState State
        {
            get
            {
                return (DisplayConnectionState)GetValue(StateProperty);
            }
            set
            {
                SetValue(StateProperty, value);
            }
        }

        public ucDisplayOutputConnectionInfo()
        {
            // The load and unload handlers are registered once per instance and stay for the
            // control's lifetime.
            this.InitializeComponent();
            this.Unloaded += UcDisplayOutputConnectionInfo_Unloaded;
            this.Loaded += UcDisplayOutputConnectionInfo_Loaded;
        }

        private void UcDisplayOutputConnectionInfo_Loaded(object sender, RoutedEventArgs e)
        {
            if (DisplayOutputDevice != null)
            {
                // Removing the handler first keeps it from being attached twice when Loaded
                // follows a device change that already subscribed, or when Loaded fires again.
                DisplayOutputDevice.ConnectionStateChanged -= DisplayOutputDevice_ConnectionStateChanged;
                DisplayOutputDevice.ConnectionStateChanged += DisplayOutputDevice_ConnectionStateChanged;
                // Picks up any state change missed while the control was unloaded.
                SetState(DisplayOutputDevice.ConnectionState);
            }
        }

        /// <summary>
        /// Drops the handler so the device no longer keeps this control alive; the device is
        /// resubscribed when loaded again.
        /// </summary>
        private void UcDisplayOutputConnectionInfo_Unloaded(object sender, RoutedEventArgs e)
        {
            if (DisplayOutputDevice != null)
            {
                DisplayOutputDevice.ConnectionStateChanged -= DisplayOutputDevice_ConnectionStateChanged;
            }
        }
    }
}
