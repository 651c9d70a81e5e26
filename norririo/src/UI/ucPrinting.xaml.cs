/*
 * Hosts the print page. It loads print settings from an XML file, sorts the print types by the
 * from, to and single-from capabilities they implement, and saves the settings on unload. Combo
 * box and radio button choices are pushed onto every print type that accepts them, not only the
 * shown one, so switching the list type keeps the user's choices. LoadPreview shows a splash
 * window on its own STA thread, waits for it, sets the watermark and lets the chosen print type
 * fill the document viewer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GongSolutions.Wpf.DragDrop.Utilities;
using norririo.competition;
using norririo.Printing;
using norririo.Printing.Printtypes;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for ucPrinting.xaml
    /// </summary>
    public partial class ucPrinting : ucNorririoBase
    {

        /// <summary>
        /// Static and therefore shared by all instances. It is assigned on the splash thread and
        /// read on the UI thread once ResetSplashCreated has been signalled.
        /// </summary>
        public static wdSplash _splash;
        /// <summary>
        /// These hold the same objects as Settings.PrintTypes, viewed through their capability
        /// interfaces. A print type that implements several interfaces appears in several lists.
        /// </summary>
        private readonly List<IHasFrom> HasFromTypes;
        private readonly List<IHasSingleFrom> HasSingleFromTypes;
        private readonly List<IHasTo> HasToTypes;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "Nicht mehr obsolet, aber rüüüüüber.")]
        private ManualResetEvent ResetSplashCreated;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "Nicht mehr obsolet, aber rüüüüüber.")]
        private Thread SplashThread;
        public ucPrinting()
        {
            // Yields null if the application does not implement IPrintHost. The load path below
            // then falls back to a bare "PrintSettings.xml".
            PrintHost = Application.Current as IPrintHost;
          
            // Laden der Einstellungen aus Datei PrintSettings.xml
            Settings = XmlSettings.Load<PrintSettings>(System.IO.Path.Combine(PrintHost?.PrintSettingsPath ?? "", "PrintSettings.xml"));
            Settings.Init();

            // Every print type works on the competition that is current at construction time.
            // InitPrintings repeats this when the competition changes.
            Settings.PrintTypes.ForEach(s => s.CurrentCompetition = DatabaseHost.CurrentCompetition);

            HasFromTypes = new List<IHasFrom>();
            HasSingleFromTypes = new List<IHasSingleFrom>();
            HasToTypes = new List<IHasTo>();
            // The three checks are independent rather than else-if, so one type can be registered
            // for from, to and single-from at once.
            foreach (var pt in Settings.PrintTypes)
            {
                if (pt is IHasFrom from)
                {
                    HasFromTypes.Add(from);
                }
                if (pt is IHasTo hasTo)
                {
                    HasToTypes.Add(hasTo);
                }
                if (pt is IHasSingleFrom singleFrom)
                {
                    HasSingleFromTypes.Add(singleFrom);
                }
            }

            InitializeComponent();

            // The list type box offers the print types of the settings; the other controls are bound
            // to the chosen one (ucPrinting.xaml).
            cmb_ListType.ItemsSource = Settings.PrintTypes;

            // cmb_ListType sollte schon isSelected sein, aber sie können's nicht zugeben...
            cmb_ListType.SelectedIndex = 1;
            cmb_ListType.SelectedIndex = 0;

            // The correction and signature boxes are offered these localized texts as choices.
            tb_Correction.Items.Add(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:correction"));
            tb_Signature.Items.Add(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:signature_underline"));
            tb_Signature.Items.Add(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_signature_needed"));

            // The print types are rebound whenever the database host switches competitions.
            DatabaseHost.CurrentCompetitionChanged += DatabaseHostOnCurrentCompetitionChanged;
            IsVisibleChanged += ucPrinting_IsVisibleChanged;
            Loaded += UcPrinting_Loaded;
            Unloaded += ucPrinting_Unloaded;
        }

        private void DatabaseHostOnCurrentCompetitionChanged(competition.Events.CurrentCompetitionChangedEventArgs currentCompetitionChangedEventArgs)
        {
            InitPrintings();
        }

        /// <summary>
        /// Das eigentliche Print Objekt, das die Daten aufbreitet
        /// </summary>
        public Printings Print { get; set; }

        public IPrintHost PrintHost { get; set; }

        /// <summary>
        /// Print Settings laden
        /// </summary>
        public PrintSettings Settings { get; set; }

        private void ShowSplash()
        {
            // Runs on the splash thread. The window is created and shown there, the event releases
            // the UI thread waiting in LoadPreview, and Dispatcher.Run then keeps a message loop
            // going on this thread so the window stays responsive while the UI thread is busy
            // building the preview.
            _splash = new wdSplash();
            _splash.Show();
            ResetSplashCreated.Set();
            Dispatcher.Run();
        }

        private void UcPrinting_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void ucPrinting_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void ucPrinting_Unloaded(object sender, RoutedEventArgs e)
        {
            // Writes the settings back under the same file name they were loaded from, inside the
            // host's settings path.
            Settings.Save(System.IO.Path.Combine(PrintHost.PrintSettingsPath, "PrintSettings.xml"));
        }

        /// <summary>
        /// Initialisiert die einzelnen PrintObjekte erneut
        /// </summary>
        private void InitPrintings()
        {
            // With no current competition, only the preview is cleared.
            if (DatabaseHost.CurrentCompetition != null)
            {
                // Without a synchronization context on the calling thread, the method returns
                // here. It then touches neither the print host nor the controls, and it also skips
                // ClearPreview.
                if (System.Threading.SynchronizationContext.Current == null)
                    return;

                // The printings object comes from the host, and LoadPreview passes it on to the
                // print type.
                Print = PrintHost.Printings;

                Settings.PrintTypes.ForEach(s => s.CurrentCompetition = DatabaseHost.CurrentCompetition);

                // Same index bounce as in the constructor, so the selection handler rereads the
                // newly bound print types.
                cmb_ListType.SelectedIndex = 1;
                cmb_ListType.SelectedIndex = 0;
            }
            ClearPreview();
        }

        private void ClearPreview()
        {
            dv_Preview?.Clear();
        }

        public void LoadPreview()
        {
            // Initialises lazily on the first preview request.
            if (Print == null)
                InitPrintings();

            if (cmb_ListType.SelectedItem == null)
                return;

            if (cmb_ListType.SelectedItem is PrintType pt)
            {
                try
                {
                    // A fresh unsignalled event for every preview, so a signal left over from an
                    // earlier splash cannot release the wait below early.
                    ResetSplashCreated = new ManualResetEvent(false);

                    // Splash Thread starten
                    SplashThread = new Thread(ShowSplash);
                    // WPF windows need an STA thread. As a background thread it does not keep the
                    // process alive on exit.
                    SplashThread.SetApartmentState(ApartmentState.STA);
                    SplashThread.IsBackground = true;
                    SplashThread.Name = "Splash";
                    SplashThread.Start();

                    // Blocks the UI thread until ShowSplash has created _splash. Without this
                    // wait, the SetInfo call could hit a null or stale splash.
                    ResetSplashCreated.WaitOne(); // Wait until Splash is created
                    _splash.SetInfo(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_splash_load_blocks"));

                    // Set watermark
                    if (!string.IsNullOrEmpty(pt.Correction))
                        Printmanager.WatermarkText = pt.Correction;
                    else
                        Printmanager.WatermarkText = "";

                    // Printmanager.WatermarkText was set just above from the type's Correction, or
                    // to empty when there is none, so it is in place before the preview is built.
                    pt.Printpreview(Print, _splash, dv_Preview);
                }
                catch (Exception ex)
                {
                    // Any failure is logged with the full exception and leaves an empty preview.
                    // The message box uses DefaultDesktopOnly.
                    GlobalListener.Instance.NotifyGlobalLog(this, "Printing Error: " + ex, GlobalLogLevel.Error);
                    ClearPreview();
                    MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:print_error"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:error"), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK,
                        MessageBoxOptions.DefaultDesktopOnly);
                }
                finally
                {
                    // Runs on success and on failure, so the splash is always told that loading
                    // has finished once it exists.
                    if (_splash != null)
                        _splash.LoadComplete();
                }
            }
        }

        private void btn_LoadPreview_Click(object sender, RoutedEventArgs e)
        {
            LoadPreview();
        }

        private void Cmb_ListType_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Every change of list type resets the class filter and the alternative evaluation to
            // their first entry.
            cmb_Classfilter.SelectedIndex = 0;
            cmb_AlternativeEvaluation.SelectedIndex = 0;

            if (cmb_ListType.SelectedItem != null && HasFromTypes.Contains(cmb_ListType.SelectedItem))
            {
                IHasFrom ihf = (IHasFrom) cmb_ListType.SelectedItem;
                // If the current From choice also exists in the new type's source, the box shows
                // that type's stored From. Otherwise it falls back to the first entry.
                if (cmb_From.SelectedItem != null && TypeUtilities.ToList(ihf.FromSource).Contains(cmb_From.SelectedItem))
                {
                    cmb_From.SelectedItem = ihf.From;
                }
                else
                {
                    if (cmb_From.Items.Count > 0) cmb_From.SelectedItem = cmb_From.Items[0];
                }
            }

            // The until-event box defaults to its last entry.
            if (cmb_UntilEvent.Items.Count > 0)
                cmb_UntilEvent.SelectedIndex = cmb_UntilEvent.Items.Count - 1;

        }

        private void Cmb_From_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = cmb_From.SelectedItem;
            if (item is null) return;
            // The chosen item goes to every from-capable type whose source contains it, not only
            // the selected type.
            foreach (var pt in HasFromTypes)
            {
                if (pt.FromSource != null && TypeUtilities.ToList(pt.FromSource).Contains(item))
                {
                    pt.From = item;
                }
            }
        }

        /// <summary>
        /// Wird ausgelöst, wenn sich das "Zu" in der Drop-Down-Liste ändert.
        /// </summary>
        private void Cmb_To_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = cmb_To.SelectedItem;
            if (item is null)
                return;
            
            // Look for type specific exceptions of the range.
            if (cmb_ListType.SelectedItem != null && cmb_ListType.SelectedItem is IHasTo iht)
            {
                // Compares by reference. If the selected type's To differs and the item belongs to
                // its source, the range radio switches to from-to, and its Checked handler then
                // applies that range.
                if (iht.To != item && iht.ToSource != null && TypeUtilities.ToList(iht.ToSource).Contains(item))
                {
                    rb_Range_FromTo.IsChecked = true;
                }
            }

            // General user choice for all elements in list.
            foreach (var pt in HasToTypes)
            {
                // As with From, the choice is copied into every to-capable type whose source holds
                // it.
                if (pt.ToSource != null && TypeUtilities.ToList(pt.ToSource).Contains(item))
                {
                    pt.To = item;
                }
            }
        }

        /// <summary>
        /// Alle Liste auf die Range setzen, die die Wettkampfübergreifenden Liste so benötigt
        /// </summary>
        private void OnPrintRangeChanged(PrintRange pr)
        {
            // The range is stored only on the from-capable types.
            foreach (var item in HasFromTypes)
            {
                item.PrintRange = pr;
            }
        }

        private void Rb_Range_FromTo_OnChecked(object sender, RoutedEventArgs e)
        {
            OnPrintRangeChanged(PrintRange.FromTo);
            // If no To is chosen yet when switching to a from-to range, the last entry is
            // preselected.
            if (cmb_To.SelectedItem == null && cmb_To.Items.Count > 0)
                cmb_To.SelectedItem = cmb_To.Items[cmb_To.Items.Count - 1];
        }

        private void Rb_Range_Single_OnChecked(object sender, RoutedEventArgs e)
        {
            OnPrintRangeChanged(PrintRange.Single);
        }

        private void Rb_Range_All_OnChecked(object sender, RoutedEventArgs e)
        {
            OnPrintRangeChanged(PrintRange.All);
        }

        private void Rb_Source_Round_OnChecked(object sender, RoutedEventArgs e)
        {
            SetSourceMode(PrintSourceMode.Round);
        }

        private void Rb_Source_RoundItem_OnChecked(object sender, RoutedEventArgs e)
        {
            SetSourceMode(PrintSourceMode.RoundItem);
        }
        /// <summary>
        /// Setzt den aktuell ausgewählten Round oder das umschließende Wettkampfitem in die ggf. jeweils andere Combobox (Wettkampfitem, wenn vorher Wettkampf, und umgekehrt).
        /// Setzt außerdem alle Druckobjekte auf den entsprechenden Modus.
        /// </summary>
        private void SetSourceMode(PrintSourceMode mode)
        {
            // The rounds behind the current selections are read before the mode is applied, so the
            // remapping below starts from the selections as they were.
            var frndR = (cmb_From.SelectedItem as RoundItem)?.Round;
            var toRnd = (cmb_To.SelectedItem as RoundItem)?.Round;
            var singFrom = (cmb_SingleFrom.SelectedItem as RoundItem)?.Round;
            foreach (var pt in Settings.PrintTypes)
            {
                pt.SourceMode = mode;
            }
            RemapSelection(cmb_From, frndR, (ri) =>
            {
                HasFromTypes.ForEach((pt) => pt.From = ri);
            });
            RemapSelection(cmb_To, toRnd, (ri) =>
            {
                HasToTypes.ForEach((pt) => pt.To = ri);
            });
            RemapSelection(cmb_SingleFrom, singFrom, (ri) =>
            {
                HasSingleFromTypes.ForEach((pt) => pt.SingleFrom = ri);
            });
        }

        /// <summary>
        /// Reselects the entry for the given round. It prefers the plain round item, with no squad
        /// and no timeslot, and otherwise takes the first item of that round. For example, with
        /// items [R1/squad A, R1, R2] and round R1, the plain R1 item is chosen. A null round, or
        /// no match, leaves nothing selected, and apply is not called.
        /// </summary>
        private static void RemapSelection(RoundSearchComboBox combo, Round round, Action<RoundItem> apply)
        {
            if (round is null)
            {
                combo.SelectedItem = null;
                return;
            }
            var list = combo.Items.OfType<RoundItem>().ToList();
            var newItem = list.FirstOrDefault(ri => ri.Round == round && ri.Squad == null && ri.Timeslot == null)
                ?? list.FirstOrDefault(ri => ri.Round == round);
            combo.SelectedItem = newItem;
            if (newItem != null)
                apply.Invoke(newItem);
        }

        private void Cmb_SingleFrom_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = cmb_SingleFrom.SelectedItem;
            if (item is null) return;
            foreach (var pt in HasSingleFromTypes)
            {
                if (pt.SingleFromSource != null && TypeUtilities.ToList(pt.SingleFromSource).Contains(item))
                {
                    pt.SingleFrom = item;
                }
            }
            // Resetting the alternative evaluation also cascades through its handler, which resets
            // the team box to its first entry.
            cmb_AlternativeEvaluation.SelectedIndex = 0;
        }

        private void cmb_AlternativeEvaluation_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmb_Team.SelectedIndex = 0;
        }
    }
}
