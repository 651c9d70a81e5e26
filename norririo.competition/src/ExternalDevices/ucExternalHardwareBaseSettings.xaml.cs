/*
 * Code-behind for a settings user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices {
  /// <summary>
  /// Interaction logic for ucExternalHardwareBaseSettings.xaml
  /// </summary>
  public partial class ucExternalHardwareBaseSettings: UserControl {
    public ucExternalHardwareBaseSettings() {
      InitializeComponent();
    }
  }
}
