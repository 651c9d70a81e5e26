/*
 * Code-behind for the hardware setup window; it only loads its XAML layout.
 */
using System.Windows;
using norririo.resources;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices {
  /// <summary>
  /// Interaction logic for wdHardwareDeviceSetup.xaml
  /// </summary>
  public partial class wdHardwareDeviceSetup: Window {
    public wdHardwareDeviceSetup() {
      InitializeComponent();
    }
  }
}
