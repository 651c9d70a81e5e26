using System.IO;
using System.Windows;
using System.Windows.Controls;
using norririo.resources;
using norririo.torrazo;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;

namespace norririo.UI.Helper
{
    /// <summary>
    /// Shows the state of the program's licence and lets the user choose another licence file, which is copied to
    /// LicencePath and loaded with NorririoLicense.FromFile, the same loader the App uses at start.
    /// </summary>
    public partial class ucLicensing : UserControl
    {
        private NorririoLicense _license;
        private string _licencePath;

        public ucLicensing()
        {
            InitializeComponent();
        }

        public NorririoModule MainLicenceModule { get; set; }
        public NorririoModule SecondaryLicenceModule { get; set; }

        public NorririoLicense License
        {
            get => _license;
            set
            {
                _license = value;
                ShowLicense();
            }
        }

        public string LicencePath
        {
            get => _licencePath;
            set
            {
                _licencePath = value;
                tb_Path.Text = value;
            }
        }

        private void ShowLicense()
        {
            tb_State.Text = _license == null ? LicenseState.None.ToString()
                : _license.CheckAnyModulesLicensed(MainLicenceModule, SecondaryLicenceModule).ToString();
            tb_Organisation.Text = _license?.Organisation;
            tb_ValidDate.Text = _license == null || _license.ValidDate == default ? "" : _license.ValidDate.ToShortDateString();
            tb_Modules.Text = _license?.ModulesString;
        }

        private void btn_SelectLicenceFile_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog { Filter = "Licence|*.lic|All files|*.*" };
            if (dlg.ShowDialog() != true)
                return;

            // The chosen file becomes the program's licence file, read again at every start.
            Directory.CreateDirectory(Path.GetDirectoryName(LicencePath));
            if (Path.GetFullPath(dlg.FileName) != Path.GetFullPath(LicencePath))
                File.Copy(dlg.FileName, LicencePath, true);
            License = NorririoLicense.FromFile(LicencePath);
        }
    }
}
