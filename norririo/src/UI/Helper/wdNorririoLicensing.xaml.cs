/*
 * Hosts a license control preset with the Base and Teamtafel modules and the application's current
 * license and path, and on closing writes the control's license back to the App. The closing
 * handler then sets IsLicensed and LicenseName from whether those modules are licensed, so the
 * result is applied however the window is closed.
 */
using System.Windows;

namespace norririo.UI.Helper
{
    /// <summary>
    /// Interaktionslogik für wdNorririoLicensing.xaml
    /// </summary>
    public partial class wdNorririoLicensing
    {
        public wdNorririoLicensing()
        {
            InitializeComponent();

            ucLic.MainLicenceModule = torrazo.NorririoModule.Base;
            ucLic.SecondaryLicenceModule = torrazo.NorririoModule.Teamtafel;
            ucLic.License = ((App)Application.Current).License;
            ucLic.LicencePath = ((App)Application.Current).LicensePath;
        }


        private void btn_SaveAndClose(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void WdAboutNorririo_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var app = (App)Application.Current;

            // When no license was loaded before, the null-conditional makes the left side null,
            // which also counts as a change.
            if (app.License?.Filecode != ucLic.License.Filecode)
            {
                //Reset the last signed information to force a license reload if a new file has been selected!
                app.Settings.LastSignedLegal = 0;
            }

            app.License = ucLic.License;

            if (ucLic.License.IsModuleLicensed(ucLic.MainLicenceModule, ucLic.SecondaryLicenceModule))
            {
                app.IsLicensed = true;
                app.LicenseName = ucLic.License.Organisation;
            }
            else
            {
                app.IsLicensed = false;
                app.LicenseName = "";
            }

        }
    }
}
