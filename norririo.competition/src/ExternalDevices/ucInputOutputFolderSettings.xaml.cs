using System.Windows;
using System.Windows.Controls;
using BRARETEC.WPF.FileDialogs;
using norririo.competition.ExternalDevices.Fotofinish;
using norririo.resources.Helper;

namespace norririo.competition.ExternalDevices {
  /// <summary>
  /// Interaction logic for ucInputOutputFolderSettings.xaml
  /// </summary>
  public partial class ucInputOutputFolderSettings: UserControl {

    public ucInputOutputFolderSettings() {
      InitializeComponent();
    }

    private void BtnPhotoFinishImagesFolderPath_OnClick_OnClick(object sender, RoutedEventArgs e) {
      //This user control can only be placed in the fotofinish wizard so casting is allowed
      FotofinishDevice device = (DataContext as FotofinishDevice);
      if ( device != null ) {
        FolderBrowserDialog dlg = new FolderBrowserDialog();

        //Set the initial folder of the fileDialog
        if( !string.IsNullOrWhiteSpace(device.PhotoFinishImagesFolderPath) && PathExistsHelper.DirectoryExists(device.PhotoFinishImagesFolderPath)) {
          dlg.SelectedPath = device.PhotoFinishImagesFolderPath;
        } else {
          // Falls back to the drive root when the stored path is empty or no longer exists.
          dlg.SelectedPath = "C:\\";
        }

        //Save the selected folder
        if(dlg.ShowDialog()) {
          device.PhotoFinishImagesFolderPath = dlg.SelectedPath;

          //Reset the path inside the textbox
          txtPhotoFinishImagesFolderPath.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty)?.UpdateTarget();
        }
      }
    }

    private void BtnSetOutputFolder_OnClick(object sender, RoutedEventArgs e) {

      //This user control can only be placed in the fotofinish wizard so casting is allowed
      FotofinishDevice device = (DataContext as FotofinishDevice);
      if ( device != null ) {
        FolderBrowserDialog dlg = new FolderBrowserDialog();

        //Set the initial folder of the fileDialog
        if( !string.IsNullOrWhiteSpace(device.OutputFolder) && PathExistsHelper.DirectoryExists(device.OutputFolder)) {
          dlg.SelectedPath = device.OutputFolder;
        } else {
          // Same fallback as the image folder: drive root when the stored path is empty or
          // missing.
          dlg.SelectedPath = "C:\\";
        }

        //Save the selected folder
        if(dlg.ShowDialog()) {
          // Cancelling the dialog keeps the previous folder.
          device.OutputFolder = dlg.SelectedPath;

          //Reset the path inside the textbox
          txtOutputFolder.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty)?.UpdateTarget();
        }
      }
    }

    private void BtnSetInputFolder_OnClick(object sender, RoutedEventArgs e) {
      FotofinishDevice device = (DataContext as FotofinishDevice);
      if ( device != null ) {
        FolderBrowserDialog dlg = new FolderBrowserDialog();

        //Set the initial folder of the fileDialog
        if ( !string.IsNullOrWhiteSpace(device.InputFolder) && PathExistsHelper.DirectoryExists(device.InputFolder)) {
          dlg.SelectedPath = device.InputFolder;
        } else {
          // Same fallback as the other folders: drive root when the stored path is empty or
          // missing.
          dlg.SelectedPath = "C:\\";
        }

        //Save the selected folder
        if ( dlg.ShowDialog() ) {
          // Cancelling the dialog keeps the previous folder.
          device.InputFolder = dlg.SelectedPath;

          //Reset the path inside the textbox
          txtInputFolder.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty)?.UpdateTarget();
        }
      }
    }
  }
}
