/*
 * Code-behind for a photo-finish codes user control; it only loads its XAML layout and has no
 * logic.
 */
using System.Windows.Controls;
using norririo.competition.ExternalDevices.Fotofinish;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.ExternalDevices {
  /// <summary>
  /// Interaction logic for ucFotoFinishCodes.xaml
  /// </summary>
  public partial class ucFotoFinishCodes: UserControl {
    public ucFotoFinishCodes() {
      InitializeComponent();
    }
  }
}
