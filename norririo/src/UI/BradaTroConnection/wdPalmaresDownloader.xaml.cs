/*
 * Window for importing and exporting palmares data for the current competition. Online import
 * builds a request from the Culture, Types and StartYear properties and passes it, with
 * InternationalOption, to PalmaresAdapter. CSV import hands a chosen file to PalmaresImporter for
 * the competition's series, and CSV export writes the competition to a chosen path. Each action
 * reads _app.CurrentCompetition when it is clicked. Import and export failures are logged through
 * GlobalListener and reported in a message box.
 */
using System;
using System.ComponentModel;
using System.Windows;
using WPFLocalizeExtension.Extensions;
using MoreLinq;
using norririo.competition;
using norririo.competition.ExternalInterfaces.GARNEMEX.Palmares;
using norririo.competition.ImportExport;
using norririo.resources;
using Forms = System.Windows.Forms;

namespace norririo.UI.BradaTroConnection
{
    /// <summary>
    /// Interaktionslogik für wdPalmaresDownloader.xaml
    /// </summary>
    public partial class wdPalmaresDownloader : Window
    {
        /// <summary>
        /// Null when the application is not an IDatabaseHost; save-and-close then only closes.
        /// </summary>
        private readonly IDatabaseHost DatabaseHost;
        /// <summary>
        /// Assigned with a direct cast in the constructor, which throws if the running application
        /// is not App.
        /// </summary>
        private App _app;

        /// <summary>
        /// Passed unchanged to the online import; defaults to Nothing.
        /// </summary>
        public PalmaresInternationalOption InternationalOption
        {
            get { return (PalmaresInternationalOption)GetValue(InternationalOptionProperty); }
            set { SetValue(InternationalOptionProperty, value); }
        }


        /// <summary>
        /// Identified the InternationalOption dependency property
        /// </summary>
        public static readonly DependencyProperty InternationalOptionProperty = DependencyProperty.Register("InternationalOption", typeof(PalmaresInternationalOption), typeof(wdPalmaresDownloader), new PropertyMetadata(PalmaresInternationalOption.Nothing));

        /// <summary>
        /// Converted to an ISO string for the online request.
        /// </summary>
        public UiLanguage Culture
        {
            get { return (UiLanguage)GetValue(CultureProperty); }
            set { SetValue(CultureProperty, value); }
        }

        /// <summary>
        /// Identified the Culture dependency property
        /// </summary>
        public static readonly DependencyProperty CultureProperty = DependencyProperty.Register("Culture", typeof(UiLanguage), typeof(wdPalmaresDownloader), new PropertyMetadata(UiLanguage.English));

        /// <summary>
        /// Registered with a null default; the constructor fills it before InitializeComponent
        /// runs.
        /// </summary>
        public ObservableList<PalmaresEventType> Types
        {
            get { return (ObservableList<PalmaresEventType>) GetValue(TypesProperty); }
            set { SetValue(TypesProperty, value); }
        }

        /// <summary>
        /// Identified the Types dependency property
        /// </summary>
        public static readonly DependencyProperty TypesProperty = DependencyProperty.Register("Types", typeof(ObservableList<PalmaresEventType>), typeof(wdPalmaresDownloader), new PropertyMetadata(null));

        /// <summary>
        /// Registered default is 0, but the constructor overwrites it with the current year minus
        /// one.
        /// </summary>
        public int StartYear
        {
            get { return (int) GetValue(StartYearProperty); }
            set { SetValue(StartYearProperty, value); }
        }

        /// <summary>
        /// Identified the StartYear dependency property
        /// </summary>
        public static readonly DependencyProperty StartYearProperty = DependencyProperty.Register("StartYear", typeof(int), typeof(wdPalmaresDownloader), new PropertyMetadata(0));

        public wdPalmaresDownloader()
        {
            Types = new ObservableList<PalmaresEventType>
            {
                PalmaresEventType.SwissChampionship, PalmaresEventType.SwissChampionshipIndoor,
                PalmaresEventType.RegionalChampionship, PalmaresEventType.UbsKidsCup,
                PalmaresEventType.MilleGruyere, PalmaresEventType.VisanaSprint
            };

            StartYear = DateTime.Now.Year - 1;

            _app = (App)Application.Current;
            // English, Russian and any culture not listed all become Russian; only German and
            // Italian keep their own value.
            switch (_app.Settings.Culture)
            {
                case UiLanguage.English:
                case UiLanguage.Russian:
                    Culture = UiLanguage.Russian;
                    break;
                case UiLanguage.German:
                    Culture = UiLanguage.German;
                    break;
                case UiLanguage.Italian:
                    Culture = UiLanguage.Italian;
                    break;
                default:
                    Culture = UiLanguage.Russian;
                    break;
            }

            DatabaseHost = Application.Current as IDatabaseHost;

            // Runs after the properties are set, so the loaded XAML sees the constructor's values,
            // not the registered defaults.
            InitializeComponent();

            Types.Count = 1;
        }

        private void btn_SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            // Null-conditional calls skip saving when there is no host or no open database.
            DatabaseHost?.DataBase?.SaveChanges(true, false);
            Close();
        }

        private void btn_Submit_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog; on a window opened with
            // Show, WPF throws InvalidOperationException.
            DialogResult = true;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// The wait message blocks until dismissed, and the import starts only after that.
        /// Exceptions from the awaited import land in the catch below rather than escaping the
        /// async void handler.
        /// </summary>
        private async void btn_LoadPalmaresOnline(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:please_wait_take_time"));

            try
            {
            var adapter = new PalmaresAdapter();
            var request = new PalmaresRequest
            {
                Culture = LanguageHelper.ToIsoString(Culture),
                EventTypes = Types.ToHashSet(),
                FromYear = StartYear
            };
            await adapter.Import(request, _app.CurrentCompetition, InternationalOption);

            MessageBox.Show("Palmares importiert");
            }
            catch (Exception exception)
            {
                MessageBox.Show("Fehler beim Import! Details im Log");
                GlobalListener.Instance.NotifyGlobalLog(this, exception.ToString(), GlobalLogLevel.Error);
            }
        }

        private void btn_LoadPalmaresFile(object sender, RoutedEventArgs e)
        {
            try
            {
                var openFileBoxxy = new Forms.OpenFileDialog();
                openFileBoxxy.Filter = "*.csv|*.csv";
                // Cancelling the dialog returns quietly, without a success or error message.
                if (openFileBoxxy.ShowDialog() != Forms.DialogResult.OK)
                {
                    return;
                }

                // Imports into the series of the current competition, not into the competition
                // itself.
                PalmaresImporter.ImportPalmares(openFileBoxxy.FileName, _app.CurrentCompetition.Serie);

                MessageBox.Show("Palmares importiert");
            }
            catch (Exception exception)
            {
                MessageBox.Show("Fehler beim Import! Details im Log");
                GlobalListener.Instance.NotifyGlobalLog(this, exception.ToString(), GlobalLogLevel.Error);
            }
        }

        private async void btn_ExportPalmaresFile(object sender, RoutedEventArgs e)
        {
            var saveFileBoxxy = new Forms.SaveFileDialog();
            saveFileBoxxy.Filter = "Palmares|*.csv";
            saveFileBoxxy.Title = "Palmares";
            saveFileBoxxy.CheckFileExists = false;
            // With both checks off, an existing file can be picked without confirmation.
            saveFileBoxxy.OverwritePrompt = false;

            var result = saveFileBoxxy.ShowDialog();
            // Cancelling the first dialog leaves FileName empty, and the method returns. An OK
            // with an empty name shows the dialog again until a name is given or the user cancels.
            while (string.IsNullOrEmpty(saveFileBoxxy.FileName))
            {
                if (result != Forms.DialogResult.OK)
                {
                    return;
                }
                
                result = saveFileBoxxy.ShowDialog();
            }

            try
            {
                // Runs only after a non-empty file name has been chosen.
                await PalmaresImporter.ExportToFile(_app.CurrentCompetition, saveFileBoxxy.FileName);
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:export_success"));
            }
            catch (Exception exception)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, exception.ToString(), GlobalLogLevel.Error);
                MessageBox.Show("Export error");
            }
        }
    }
}
