/*
 * Main window of the application. It hosts a set of user-control panels in a docking pane, opens
 * them from toolbar buttons, and runs print, HTML and CSV export and database-repair actions on
 * the App's current performance list. The constructor only subscribes to the App's
 * InitializationFinished event. When that event fires, loadGui creates each panel once, and the
 * Loaded handler then binds the window to the App and opens the file panel, so it relies on
 * InitializationFinished being raised before Loaded. Both exports walk classes by Order, then
 * events by Order, then the matching EventsClasses entry and its sections. They build all text in
 * memory before asking for a file name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Microsoft.Win32;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.jsondata;
using Statistica.Converter;
using Statistica.Datamodel;
using Statistica.UI;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Controls;
using WPFLocalizeExtension.Extensions;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;
using norririo.resources.Controls;
using MessageBox = System.Windows.MessageBox;
using Application = System.Windows.Application;
using ComboBox = System.Windows.Controls.ComboBox;
using FontFamily = System.Windows.Media.FontFamily;
using Point = System.Windows.Point;

namespace Statistica
{
    public partial class wdMain : Window
    {
        /// <summary>
        /// The running App, cast from Application.Current. It supplies settings, licensing,
        /// printing, the database and the current performance list to every handler below.
        /// </summary>
        private readonly App _app;
        /// <summary>
        /// Splash window handed in by the caller. It may be null, which is why loadGui checks it
        /// before each progress message.
        /// </summary>
        private readonly wdSplash _splash;

        /// <summary>
        /// The panel fields stay null until loadGui runs. After that each click passes the same
        /// instance to addToAnchorablePane, so a panel keeps its state between openings and its tab
        /// can be found again by reference.
        /// </summary>
        private UI.ucListSetup ucListSetup;
        private ucFile_Nepen ucFile_Nepen;
        /// <summary>
        /// Public, unlike the other panel fields, so code outside the window can reach this
        /// instance.
        /// </summary>
        public ucBradaTroUpDown ucBradaTroUpDown;
        private ucPerformanceEntries ucPerformanceEntries;
        private ucCompetitions ucCompetitions;
        private ucCoreData ucCoreData;
        private ucBaseCompClubs ucBaseCompClubs;


        /// <summary>
        /// Keeps the splash reference, builds the XAML, then subscribes to InitializationFinished.
        /// Panel creation is deferred to that event rather than done here.
        /// </summary>
        public wdMain(wdSplash splash)
        {
            _splash = splash;
            InitializeComponent();
            // A direct cast, so it throws InvalidCastException if the current Application is not
            // an App.
            _app = (App)Application.Current;

            _app.InitializationFinished += _app_InitializationFinished;
        }

        /// <summary>
        /// Builds the panels once the App reports that its initialization has finished.
        /// </summary>
        private void _app_InitializationFinished()
        {
            loadGui();
        }


        /// <summary>
        /// Shows a panel as a tab in mainPanel and does nothing while mainPanel is null. If a tab
        /// already holds this exact instance, that tab is selected and no new one is made.
        /// Otherwise the control is wrapped in a new LayoutAnchorable titled with the control's
        /// Title and made the active tab. For example, pressing the competitions button twice adds
        /// one tab and then only reselects it.
        /// </summary>
        public void addToAnchorablePane(ucPerformanceBase objectToAdd)
        {
            if (mainPanel != null)
            {
                // Compares Content with == on object, which is a reference check. A second
                // instance of the same control type would therefore get its own tab.
                var lobjLocalContent = mainPanel.Children.FirstOrDefault(c => c.Content == objectToAdd);
                if (lobjLocalContent != null)
                {
                    mainPanel.SelectedContentIndex = mainPanel.Children.IndexOf(lobjLocalContent);
                    return;
                }

                LayoutAnchorable lobjAnchorable = new LayoutAnchorable();
                // Auto-hide is always off. Floating is allowed only when the EnableAvalon setting
                // is true.
                lobjAnchorable.CanAutoHide = false;
                lobjAnchorable.CanFloat = _app.Settings.EnableAvalon;
                lobjAnchorable.Title = objectToAdd.Title;
                lobjAnchorable.Content = objectToAdd;

                mainPanel.Children.Add(lobjAnchorable);
                // The index is looked up after the Add so that the newly added tab becomes the
                // selected one.
                mainPanel.SelectedContentIndex = mainPanel.Children.IndexOf(lobjAnchorable);
            }
        }

        /// <summary>
        /// Creates each panel in turn and sends a progress line to the splash, when there is one,
        /// before each constructor. If a constructor throws, the panels after it stay null.
        /// </summary>
        private void loadGui()
        {
            if (_splash != null)
                _splash.SetInfo("Loading GUI- FileNepen");
            ucFile_Nepen = new ucFile_Nepen();

            if (_splash != null)
                _splash.SetInfo("Loading GUI- BradaTro");
            ucBradaTroUpDown = new ucBradaTroUpDown();

            if (_splash != null)
                _splash.SetInfo("Loading GUI- PerformanceEntries");
            ucPerformanceEntries = new ucPerformanceEntries();

            if (_splash != null)
                _splash.SetInfo("Loading GUI- ucCoreData");
            ucCoreData = new ucCoreData();

            if (_splash != null)
                _splash.SetInfo("Loading GUI- ucBaseCompClubs");
            ucBaseCompClubs = new ucBaseCompClubs();

            if (_splash != null)
                _splash.SetInfo("Loading GUI- ucCompetitions");
            ucCompetitions = new ucCompetitions();

            if (_splash != null)
                _splash.SetInfo("Loading GUI- ucListSetup");
            ucListSetup = new ucListSetup();
        }

        /// <summary>
        /// Ignores the type argument and returns null in every case.
        /// </summary>
        public ucPerformanceBase ForceDisplaySwitch(Type t)
        {
            return null;
        }

        /// <summary>
        /// The file panel, the same one the Loaded handler opens first.
        /// </summary>
        private void butFileNepen_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucFile_Nepen);
        }

        /// <summary>
        /// The settings button opens the list-setup panel.
        /// </summary>
        private void butSettings_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucListSetup);
        }

        /// <summary>
        /// Asks for confirmation and closes only on Yes. Closing raises the Closing event, which
        /// unloads the application.
        /// </summary>
        private void butExit_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Wollen Sie Statistica wirklich beenden?", "Exit", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                Close();
        }

        /// <summary>
        /// This button opens the core-data panel, not a panel named after classes or events.
        /// </summary>
        private void butClassesEvents_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucCoreData);
        }

        /// <summary>
        /// The core-data button opens the base competitions/clubs panel.
        /// </summary>
        private void butCoredata_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucBaseCompClubs);
        }


        /// <summary>
        /// The handler body is empty, so the button has no effect.
        /// </summary>
        private void butSetupPerformanceList_Click(object sender, RoutedEventArgs e)
        {
        }

        private void butCompetitions_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucCompetitions);
        }

        private void butPerformances_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucPerformanceEntries);
        }

        /// <summary>
        /// Lets the user pick a class in a modal dialog and then prints the current performance
        /// list. A cancel returns before any splash is shown. Progress goes through the static
        /// App._splash that ShowSplashScreen sets up, not through this window's _splash field.
        /// </summary>
        private void butPrint_Click(object sender, RoutedEventArgs e)
        {
            wdPrintDialog wdp = new wdPrintDialog();
            wdp.Classes = _app.CurrentPerformancelist.Classes;
            wdp.ShowDialog();
            if (wdp.WasCanceled)
                return;
            _app.ShowSplashScreen();
            App._splash.SetInfo("Loading Printing");

            // A null selection and the entry whose Short is "ALL" both lead to the call with null
            // as the class. Any other class is passed on as it is.
            if (wdp.SelectedClass != null && wdp.SelectedClass.Short != "ALL")
                _app.Printings.printPerformancelist(_app.CurrentPerformancelist, wdp.SelectedClass);
            else
                _app.Printings.printPerformancelist(_app.CurrentPerformancelist, null);
            App._splash.LoadComplete();
        }

        private void butBradaTro_Click(object sender, RoutedEventArgs e)
        {
            addToAnchorablePane(ucBradaTroUpDown);
        }

        private void butHelpindex_Click(object sender, RoutedEventArgs e)
        {

        }

        private void butWiki_Click(object sender, RoutedEventArgs e)
        {

        }

        private void butLicensing_Click(object sender, RoutedEventArgs e)
        {

        }

        private void butAbout_Click(object sender, RoutedEventArgs e)
        {
            // Shown modally, so this handler returns only after the About window is closed.
            wdAboutStatistica wd = new wdAboutStatistica();
            wd.ShowDialog();
        }

        /// <summary>
        /// Sets the App as DataContext so the window's bindings resolve against it. Opens the file
        /// panel as the first tab. The title is the localized resource value followed by a space
        /// and the running version.
        /// </summary>
        private void WdMain_OnLoaded(object sender, RoutedEventArgs e)
        {
            DataContext = _app;


            // ucFile_Nepen is only non-null here if InitializationFinished has already run
            // loadGui.
            addToAnchorablePane(ucFile_Nepen);
            Title = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:statistica", null, null) + " " + _app.GetRunningVersion();
        }

        /// <summary>
        /// Runs on every close path, including the window's own close button and the exit button.
        /// The handler never sets e.Cancel, so closing cannot be stopped here.
        /// </summary>
        private void WdMain_OnClosing(object sender, CancelEventArgs e)
        {
            _app.UnloadApplication();
        }

        /// <summary>
        /// Writes the whole current performance list as one HTML page. It needs a license and an OK
        /// on the wait prompt. Headings are written lazily: a class, event or section heading
        /// appears only once that level has a section with at least one printable performance.
        /// Empty classes and events therefore leave no trace in the output. If no list is loaded,
        /// nothing is built and no file dialog appears.
        /// </summary>
        private void butExportHtml_Click(object sender, RoutedEventArgs e)
        {
            if (_app.IsLicensed == false)
            {
                MessageBox.Show("Diese Software ist nicht lizenziert, oder die Lizenz enthält nicht das nötige Modul!");
                return;
            }

            // Only Cancel aborts. Closing this box with the window button also returns Cancel.
            if (MessageBox.Show("Dieser Vorgang kann einige Zeit dauern. Bitte um Geduld!","Bitte etwas Geduld",MessageBoxButton.OKCancel)==
                MessageBoxResult.Cancel)
                return;
            StringBuilder sb = new StringBuilder();
            // wasEvent is reset per class and guards the h1 with the class name. wasClass is reset
            // per event and guards the h2 with the event name. wasSection is reset per section and
            // guards its h3.
            bool wasEvent = false;
            bool wasClass = false;
            bool wasSection = false;
            sb.Append("<html><head><title>Statistica Export</title></head>");
            sb.Append("<body>");
            // Both converters are called directly through Convert with an array of values, so the
            // exported text matches what the bindings display.
            var ppv = new PerformanceValueConverter();
            var rmv = new RelayMemberValueConverter();
            if (_app.CurrentPerformancelist != null)
            {
                var perflist = _app.CurrentPerformancelist;
                foreach (var cls in perflist.Classes.OrderBy((c) => (c.Order)))
                {
                    wasEvent = false;

                    foreach (var evt in perflist.Events.OrderBy((ev) => ev.Order))
                    {
                        wasClass=false;
                        // Only the first EventsClasses entry for a class/event pair is exported,
                        // and pairs without an entry are skipped.
                        var evc = perflist.EventsClasses.FirstOrDefault((ec) => ec.Class == cls && ec.Event == evt);
                        if (evc != null)
                        {
                            foreach (var section in evc.PerformanceSections)
                            {
                                wasSection = false;
                                // Rows come from the section's print list, so their order and
                                // selection are those used for printing.
                                var ps = section.GetPrintPerfList();
                                if (ps.Count > 0)
                                {
                                    if (wasEvent == false)
                                    {
                                        wasEvent = true;
                                        sb.Append("<h1>");
                                        sb.Append(cls.Name);
                                        sb.Append("</h1>");
                                    }

                                    if (wasClass == false)
                                    {
                                        wasClass = true;
                                        sb.Append("<h2>");
                                        sb.Append(evt.Name);
                                        sb.Append("</h2>");

                                        string subLine = "";
                                        // For multi events the paragraph lists the child
                                        // disciplines by Order, with weight or height in brackets
                                        // where set. A separator goes before every entry after the
                                        // first: " || " when the day changes and " - " otherwise.
                                        // Example: children ordered 0 and 1 on day 1 and 2 on day
                                        // 2 give "A - B || C". The day counter starts at 1, so a
                                        // first entry on day 2 updates nothing and the next day-2
                                        // entry still gets " || ".
                                        if (evc.Event.Type == EventType.Multi)
                                        {
                                            var day = 1;
                                            foreach (var c in evc.Children.OrderBy(c => c.Order))
                                            {
                                                if (c.Order > 0 && !string.IsNullOrEmpty(subLine))
                                                {
                                                    if (c.Day != day)
                                                    {
                                                        day = c.Day;
                                                        subLine += " || ";
                                                    }
                                                    else
                                                        subLine += " - ";
                                                }

                                                subLine += c.Child.Event.Discipline;
                                                if (c.Child.HasWeightHeight)
                                                    subLine += " (" + c.Child.getWeightHeightFormatted() + ")";
                                            }

                                            // Separators are written before entries, never after.
                                            // The trimming therefore changes only text whose last
                                            // discipline string itself ends in spaces or hyphens.
                                            subLine = subLine.TrimEnd(' ');
                                            subLine = subLine.TrimEnd('-');
                                            subLine = subLine.TrimEnd(' ');
                                            sb.Append("<p>");
                                            sb.Append(subLine);
                                            sb.Append("</p>");

                                        }else if (evc.HasWeightHeight)
                                        {
                                            subLine += evc.getWeightHeightFormatted().ToString();
                                            sb.Append("<p>");
                                            sb.Append(subLine);
                                            sb.Append("</p>");
                                        }
                                    }

                                    if (wasSection == false)
                                    {
                                        wasSection = true;
                                        // Sections of the default type get no heading, so a plain
                                        // event shows its table directly under the event name.
                                        if (section.SectionType != SectionType.Default)
                                        {
                                            sb.Append("<h3>");
                                            sb.Append(section.Name);
                                            sb.Append("</h3>");
                                        }
                                    }

                                    // Each section with printable rows gets its own table, so one
                                    // event can produce several tables.
                                    sb.Append("<table>");
                                    foreach (var p in ps)
                                    {
                                        // Rows without a value or without a club are left out. The
                                        // CSV export checks only the value and leaves the club
                                        // empty when none is set.
                                        if (p.Value.HasValue && p.Club != null)
                                        {
                                            sb.Append("<tr>");
                                            // A one-element array is passed because the converter
                                            // takes its inputs as an array. InvariantCulture keeps
                                            // number formatting the same on every machine.
                                            var pvalue = ppv.Convert(new Performance[] { p }, typeof(string), null, CultureInfo.InvariantCulture);
                                            sb.Append("<td>");
                                            sb.Append(pvalue);
                                            sb.Append("</td>");
                                            // The wind cell is added only when a wind value
                                            // exists, so rows in one table can differ in cell
                                            // count.
                                            if (p.Wind.HasValue)
                                            {
                                                sb.Append("<td>");
                                                sb.Append(TextHelper.FormatWind(p.Wind, true));
                                                sb.Append("</td>");
                                            }

                                            // Athlete events fill first name, last name and year
                                            // of birth. Other events get three empty cells so the
                                            // club and date cells start in the same column.
                                            if (p.EventsClasses.Event.IsAthleteEvent)
                                            {
                                                sb.Append("<td>");
                                                sb.Append(p.Competitor.Firstname);
                                                sb.Append("</td>");
                                                sb.Append("<td>");
                                                sb.Append(p.Competitor.Lastname);
                                                sb.Append("</td>");
                                                sb.Append("<td>");
                                                sb.Append(p.Competitor.Yob);
                                                sb.Append("</td>");
                                            }
                                            else
                                            {
                                                sb.Append("<td>");
                                                sb.Append("</td>");
                                                sb.Append("<td>");
                                                sb.Append("</td>");
                                                sb.Append("<td>");
                                                sb.Append("</td>");
                                            }

                                            sb.Append("<td>");
                                            sb.Append(p.Club.Name);
                                            sb.Append("</td>");
                                            sb.Append("<td>");
                                            sb.Append(p.Day);
                                            sb.Append("</td>");
                                            sb.Append("<td>");
                                            sb.Append(p.Month);
                                            sb.Append("</td>");
                                            sb.Append("<td>");
                                            sb.Append(p.Year);
                                            sb.Append("</td>");
                                            sb.Append("<td>");
                                            sb.Append(p.Location);
                                            sb.Append("</td>");
                                            sb.Append("<td>");

                                            // Relay members are listed as "Name (Yob)" joined by
                                            // ", ". Members without a competitor are skipped and
                                            // the final ", " is trimmed. For example, two members
                                            // give "A B (1990), C D (1992)".
                                            if (p.EventsClasses.Event.IsRelayEvent)
                                            {
                                                sb.Append("<td>");
                                                string rel = "";
                                                foreach (var rm in p.RelayMembers)
                                                {
                                                    if (rm.Competitor != null)
                                                        rel += rm.Competitor.NameSeperated + " (" + rm.Competitor.Yob + "), ";
                                                }
                                                rel = rel.TrimEnd(' ');
                                                rel = rel.TrimEnd(',');
                                                sb.Append(rel);
                                                sb.Append("</td>");
                                            }

                                            // Team endurance events with team-competition
                                            // evaluation list each member as "Name (Yob) - value".
                                            // The value is converted from the member passed twice
                                            // in the array. Entries are joined by "; " and the
                                            // last one is trimmed.
                                            if (p.EventsClasses.Event.Type == EventType.EnduranceTeam && p.EventsClasses.Event.EvalType == EvaluationType.Team_Event_Competition)
                                            {
                                                sb.Append("<td>");
                                                string rel = "";
                                                foreach (var rm in p.RelayMembers)
                                                {
                                                    rel += (rm != null ? rm.Competitor?.NameSeperated : null) + " (" + (rm != null ? rm.Competitor?.Yob : null) + ") - " + rmv.Convert(new RelayMember[] { rm, rm }, typeof(string), null, CultureInfo.InvariantCulture) + "; ";
                                                }
                                                rel = rel.TrimEnd(' ');
                                                rel = rel.TrimEnd(';');
                                                sb.Append(rel);
                                                sb.Append("</td>");
                                            }

                                            // Multi-team events list each member with a competitor
                                            // as "Name (Yob) - points", joined by "; ".
                                            if (p.EventsClasses.Event.Type == EventType.MultiTeam)
                                            {
                                                sb.Append("<td>");
                                                string rel = "";
                                                foreach (var rm in p.RelayMembers)
                                                {
                                                    if (rm.Competitor != null)
                                                        rel += (rm != null ? rm.Competitor?.NameSeperated : null) + " (" + (rm != null ? rm.Competitor?.Yob : null) + ") - " + rm?.Points + "; ";
                                                }
                                                rel = rel.TrimEnd(' ');
                                                rel = rel.TrimEnd(';');
                                                sb.Append(rel);
                                                sb.Append("</td>");
                                            }

                                            // The per-row cell for multi events uses the child
                                            // performances ordered by their subevent's Order. It
                                            // follows the same separator and day rules as the
                                            // heading line. Each child's value is followed by its
                                            // wind when its event class records wind.
                                            if (p.EventsClasses.Event.Type == EventType.Multi)
                                            {
                                                sb.Append("<td>");
                                                string subLine = "";
                                                var day = 1;
                                                foreach (var c in p.Children.OrderBy(c => c.Subevent.Order))
                                                {
                                                    if (c.Subevent.Order > 0 && !string.IsNullOrEmpty(subLine))
                                                    {
                                                        if (c.Subevent.Day != day)
                                                        {
                                                            day = c.Subevent.Day;
                                                            subLine += " || ";
                                                        }
                                                        else
                                                            subLine += " - ";
                                                    }

                                                    var pv = ppv.Convert(new Performance[] { c }, typeof(string), null, CultureInfo.InvariantCulture);
                                                    subLine += pv;
                                                    if (c.EventsClasses.Wind)
                                                        subLine += " " + TextHelper.FormatWind(c.Wind, true);

                                                }
                                                subLine = subLine.TrimEnd(' ');
                                                subLine = subLine.TrimEnd('-');
                                                subLine = subLine.TrimEnd(' ');

                                                sb.Append(subLine);
                                                sb.Append("</td>");
                                            }

                                            sb.Append("</tr>");
                                            // The line break only makes the HTML source readable.
                                            // It has no effect on the rendered page.
                                            sb.Append(Environment.NewLine);
                                        }
                                    }
                                    sb.Append("</table>");

                                }
                            }
                        }
                    }
                }


                sb.Append("</body>");
                sb.Append("</html>");

                // If the dialog is cancelled, the built text is discarded. Otherwise an existing
                // file is overwritten, in UTF-16 (Encoding.Unicode).
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "*.html|*.html";
                if (sfd.ShowDialog() == true)
                {
                    File.WriteAllText(sfd.FileName, sb.ToString(), Encoding.Unicode);
                }


            }
        }

        /// <summary>
        /// Writes the current list as semicolon-separated lines, with no header line. It walks the
        /// same class, event and section order as the HTML export and writes one line for each
        /// performance that has a value. Fixed columns: class short, class name, discipline, event
        /// name, value, wind, first name, last name, year, club, day, month, year, location. Relay
        /// and multi details follow as extra fields, each ending in ";".
        /// </summary>
        private void butExportCsv_Click(object sender, RoutedEventArgs e)
        {
            if (_app.IsLicensed == false)
            {
                MessageBox.Show("Diese Software ist nicht lizenziert, oder die Lizenz enthält nicht das nötige Modul!");
                return;
            }
            if (MessageBox.Show("Dieser Vorgang kann einige Zeit dauern. Bitte um Geduld!", "Bitte etwas Geduld", MessageBoxButton.OKCancel) ==
                MessageBoxResult.Cancel)
                return;
            StringBuilder sb = new StringBuilder();
            var ppv = new PerformanceValueConverter();
            if (_app.CurrentPerformancelist != null)
            {
                var perflist = _app.CurrentPerformancelist;
                foreach (var cls in perflist.Classes.OrderBy((c) => (c.Order)))
                {
                    foreach (var evt in perflist.Events.OrderBy((ev) => ev.Order))
                    {
                        var evc = perflist.EventsClasses.FirstOrDefault((ec) => ec.Class == cls && ec.Event == evt);
                        if (evc != null)
                        {
                            foreach (var section in evc.PerformanceSections)
                            {
                                var ps = section.GetPrintPerfList();
                                foreach (var p in ps)
                                {
                                    if (p.Value.HasValue)
                                    {
                                        sb.Append(cls.Short);
                                        sb.Append(";");
                                        sb.Append(cls.Name);
                                        sb.Append(";");
                                        sb.Append(evt.Discipline);
                                        sb.Append(";");
                                        sb.Append(evt.Name);
                                        sb.Append(";");

                                        var pvalue = ppv.Convert(new Performance[] { p }, typeof(string), null, CultureInfo.InvariantCulture);
                                        sb.Append(pvalue);
                                        sb.Append(";");
                                        // The wind field stays empty when there is no wind, but
                                        // its separator is always written so later columns keep
                                        // their positions.
                                        if (p.Wind.HasValue)
                                        {
                                            sb.Append(TextHelper.FormatWind(p.Wind, true));
                                        }

                                        sb.Append(";");
                                        // Both branches end up as three fields once the separator
                                        // after the else is added. Athletes give
                                        // "Anna;Muster;1990;" and other events give ";;;".
                                        if (p.EventsClasses.Event.IsAthleteEvent)
                                        {
                                            sb.Append(p.Competitor.Firstname);
                                            sb.Append(";");
                                            sb.Append(p.Competitor.Lastname);
                                            sb.Append(";");
                                            sb.Append(p.Competitor.Yob);
                                        }
                                        else
                                        {
                                            sb.Append(";");
                                            sb.Append(";");
                                        }

                                        sb.Append(";");
                                        // The null-conditional writes an empty club field when no
                                        // club is set.
                                        sb.Append(p.Club?.Name);
                                        sb.Append(";");
                                        sb.Append(p.Day);
                                        sb.Append(";");
                                        sb.Append(p.Month);
                                        sb.Append(";");
                                        sb.Append(p.Year);
                                        sb.Append(";");
                                        sb.Append(p.Location);
                                        sb.Append(";");

                                        // Same member list as the HTML relay cell, closed with ";"
                                        // as one extra field.
                                        if (p.EventsClasses.Event.IsRelayEvent)
                                        {
                                            string rel = "";
                                            foreach (var rm in p.RelayMembers)
                                            {
                                                if (rm.Competitor != null)
                                                    rel += rm.Competitor.NameSeperated + " (" + rm.Competitor.Yob + "), ";
                                            }

                                            rel = rel.TrimEnd(' ');
                                            rel = rel.TrimEnd(',');
                                            sb.Append(rel);
                                            sb.Append(";");
                                        }

                                        // Same multi-event sub-line as the HTML row cell,
                                        // including separators by subevent day and wind after each
                                        // child value.
                                        if (p.EventsClasses.Event.Type == EventType.Multi)
                                        {
                                            string subLine = "";
                                            var day = 1;
                                            foreach (var c in p.Children.OrderBy(c => c.Subevent.Order))
                                            {
                                                if (c.Subevent.Order > 0 && !string.IsNullOrEmpty(subLine))
                                                {
                                                    if (c.Subevent.Day != day)
                                                    {
                                                        day = c.Subevent.Day;
                                                        subLine += " || ";
                                                    }
                                                    else
                                                        subLine += " - ";
                                                }

                                                var pv = ppv.Convert(new Performance[] { c }, typeof(string), null, CultureInfo.InvariantCulture);
                                                subLine += pv;
                                                if (c.EventsClasses.Wind)
                                                    subLine += " " + TextHelper.FormatWind(c.Wind, true);

                                            }
                                            subLine = subLine.TrimEnd(' ');
                                            subLine = subLine.TrimEnd('-');
                                            subLine = subLine.TrimEnd(' ');

                                            sb.Append(subLine);
                                            sb.Append(";");
                                        }

                                        sb.Append(Environment.NewLine);
                                    }
                                }
                            }
                        }
                    }
                }
                // Like the HTML export, the file is written only after the dialog is confirmed, in
                // UTF-16, replacing any existing file.
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "*.csv|*.csv";
                if (sfd.ShowDialog() == true)
                {
                    File.WriteAllText(sfd.FileName, sb.ToString(), Encoding.Unicode);
                }
            }
        }

        /// <summary>
        /// Runs up to three optional repair steps on the loaded list, each behind its own Yes/No
        /// question after an overall warning. Every step saves through the database. Each save is
        /// wrapped so that a failure is logged as text and the routine carries on. All messages are
        /// collected in ret and written to a log file at the end.
        /// </summary>
        private void butRepairDb_CLick(object sender, RoutedEventArgs e)
        {
            if (_app.CurrentPerformancelist == null)
            {
                MessageBox.Show("Keine Bestenliste geladen");
                return;
            }

            if (MessageBox.Show("Diese Funktionen sind irreversibel. Es können Leistungen verlorengehen. Bitte legen Sie vor dem weitermachen eine Sicherheitskopie Ihrer Datenbank an! Weiter?", 
                "Datenbank Optimierung", MessageBoxButton.YesNo) == MessageBoxResult.No)
                return;

            var ret = new List<string>();

            // Step one fills in missing clubs. Performances with a non-null Children collection
            // count as parents and take their competitor's current club. Performances with null or
            // empty Children take the parent's club first, or else their competitor's current
            // club. A performance whose Children is empty but not null goes through both loops.
            // Parents run first, so a child can inherit a club that was just assigned to its
            // parent.
            if (MessageBox.Show("Verwaiste Mehrkampf-Kinder neu verbinden?", "Datenbank Optimierung", MessageBoxButton.YesNo) ==
                MessageBoxResult.Yes)
            {
                ret.Add("*** Verwaiste Einträge (Fehlender Verein) werden gesucht ***");
                foreach (var parent in _app.CurrentPerformancelist.Performances.Where(p => p.Children != null))
                {
                    if (parent.Competitor != null)
                    {
                        if (parent.Club == null && parent.Competitor.CurrentClub != null)
                        {
                            parent.Club = parent.Competitor.CurrentClub;
                            ret.Add("Neuer Verein " + parent.Club + " für " + parent);
                        }
                    }
                }

                foreach (var child in _app.CurrentPerformancelist.Performances.Where(p => p.Children == null || p.Children.Count == 0))
                {
                    if (child.Competitor != null)
                    {
                        if (child.Club == null)
                        {
                            // The parent's club wins over the competitor's current club. If a
                            // parent got club X in the first loop, its clubless children get X
                            // even when their competitor is now in another club.
                            if (child.Parent?.Club != null)
                            {
                                child.Club = child.Parent.Club;
                                ret.Add("Neuer Verein " + child.Club + " für " + child);
                            }
                            else
                            {
                                if (child.Club == null && child.Competitor.CurrentClub != null)
                                {
                                    child.Club = child.Competitor.CurrentClub;
                                    ret.Add("Neuer Verein " + child.Club + " für " + child);
                                }
                            }
                        }
                    }
                }
            }

            // Step two removes performances that lack an event class or a section. For athlete
            // events it also removes performances that have no competitor. Each one is taken out
            // of the list and out of the collections that hold it, and its navigation references
            // are cleared.
            if (MessageBox.Show("Tote Einträge entfernen?", "Datenbank Optimierung", MessageBoxButton.YesNo) ==
                MessageBoxResult.Yes)
            {
                ret.Add("*** Tote Einträge (Fehlender Athlet) werden gesucht ***");
                // Performances is indexed while items are removed from it, so after a removal i is
                // stepped back to check the element that shifts into slot i.
                for (int i = 0; i < _app.CurrentPerformancelist.Performances.Count; i++)
                {
                    var p = _app.CurrentPerformancelist.Performances[i];
                    // One of the two references may still be set, hence the null-conditional
                    // removals below.
                    if (p.EventsClasses == null || p.Section == null)
                    {
                        ret.Add("Kein Bewerb/Keine Sektion: "+ p.ToString());
                        _app.CurrentPerformancelist.Performances.Remove(p);
                        p.EventsClasses?.Performances.Remove(p);
                        p.Section?.Performances.Remove(p);
                        p.DeleteNavigations();
                        i--;
                    }else if (p.EventsClasses.Event.IsAthleteEvent && p.Competitor == null)
                    {
                        ret.Add("Kein Athlet: " + p.ToString());
                        _app.CurrentPerformancelist.Performances.Remove(p);
                        p.Section.Performances.Remove(p);
                        p.DeleteNavigations();
                        i--;
                    }
                }
            }

            try
            {
                ret.Add("*** Datenbank speichern *** ");
                // Commits steps one and two, or nothing if both were declined.
                _app.DataBase.SaveChanges(true);
                ret.Add("Datenbank speichern ERFOLGREICH");
            }
            catch (Exception ex)
            {
                ret.Add("Datenbank speichern FEHLER!");
                ret.Add(ex.ToString());
            }

            // Step three removes EventsClasses entries that have no performances from the loaded
            // list and saves. It then deletes every stored EventsClasses row whose Performancelist
            // is null and saves again.
            if (MessageBox.Show("BradaTro Definitionen reparieren? Wenn ja, müssen danach die BradaTro Definitionen nochmal geladen werden!",
                    "Datenbank Optimierung", MessageBoxButton.YesNo) ==
                MessageBoxResult.Yes)
            {
                ret.Add("*** BradaTro Definitionen reparieren gestartet ***");
                // The empty entries are copied into a list before RemoveAll. That way the removal
                // does not enumerate a query over the collection it is changing.
                var ecs = _app.CurrentPerformancelist.EventsClasses.Where((ec) => ec.Performances == null || ec.Performances.Count==0).ToList();
                _app.CurrentPerformancelist.EventsClasses.RemoveAll(ec => ecs.Contains(ec));

                foreach (var evcl in _app.CurrentPerformancelist.EventsClasses)
                {
                    var u = _app.CurrentPerformancelist.EventsClasses.Where((ec) => ec.Event == evcl.Event && ec.Class == evcl.Class).ToList().Count;
                }
                try
                {
                    ret.Add("*** Datenbank speichern *** ");
                    _app.DataBase.SaveChanges(true);
                    ret.Add("Datenbank speichern ERFOLGREICH");
                }
                catch (Exception ex)
                {
                    ret.Add("Datenbank speichern FEHLER!");
                    ret.Add(ex.ToString());
                }

                // This query runs against the database context, not the loaded list, so it is not
                // limited to entries of the current list.
                var deleteList = _app.DataBase.Context.dbsEventsClasses.Where((ec) => ec.Performancelist == null).ToList();
                _app.DataBase.Context.dbsEventsClasses.RemoveRange(deleteList);
                try
                {
                    ret.Add("*** Datenbank speichern *** ");
                    _app.DataBase.SaveChanges(true);
                    ret.Add("Datenbank speichern ERFOLGREICH");
                }
                catch (Exception ex)
                {
                    ret.Add("Datenbank speichern FEHLER!");
                    ret.Add(ex.ToString());
                }
            }


            // This final save always runs, even when every optional step was declined.
            try
            {
                ret.Add("*** Datenbank speichern *** ");
                _app.DataBase.SaveChanges(true);
                ret.Add("Datenbank speichern ERFOLGREICH");
            }
            catch (Exception ex)
            {
                ret.Add("Datenbank speichern FEHLER!");
                ret.Add(ex.ToString());
            }

            // The log is written to a NORRIRIO subfolder of the user's Personal folder and replaces any
            // earlier log. WriteAllLines does not create that folder.
            string logPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "NORRIRIO", "StatisticsDbCleanup.txt");
            System.IO.File.WriteAllLines(logPath,ret);
            // The message shows the full log path. The log is written before this message box
            // appears.
            MessageBox.Show("Alles durchgeführt. Log-Datei hier: " + logPath);
        }

        /// <summary>
        /// Shows only a notice pointing to the upload button in the list settings panel.
        /// </summary>
        private void but_StatPortal_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Bitte nutzen Sie den Upload Button im Listen-Einstellungsmenü!");
        }
    }
}
