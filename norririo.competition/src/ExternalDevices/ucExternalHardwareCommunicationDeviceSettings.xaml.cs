/*
 * Code-behind for a communication-device settings user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices {
  /// <summary>
  /// Interaction logic for ucExternalHardwareCommunicationDeviceSettings.xaml
  /// </summary>
  public partial class ucExternalHardwareCommunicationDeviceSettings: UserControl {
    public ucExternalHardwareCommunicationDeviceSettings() {
      InitializeComponent();
    }
  }
}
