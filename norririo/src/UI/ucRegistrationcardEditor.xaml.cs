/*
 * Code-behind for a WPF control that edits registration card print designs and picks which
 * competition entries get a card. The print file and the current design are mirrored into App, so
 * another instance of the control finds the same designs. Setting CurrentDesign copies the
 * design's size into ucGraphEdit and subscribes to the design's changes. generateList narrows the
 * current competition's first-round entries through the filter controls, sorts them and updates
 * the card count label. The preview button hands that list and the chosen options to
 * App.Printings, and CheckDirty offers to save edited designs on unload or dispatcher shutdown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using MoreLinq;
using norririo.competition;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.Sorter;
using System.Windows.Media;
using System.Windows.Threading;
using norririo.Printing.Pdos;
using norririo.UI.Helper;
using WPFLocalizeExtension.Extensions;
using Brushes = System.Windows.Media.Brushes;

// ReSharper disable InconsistentNaming

namespace norririo.UI
{
    /// <summary>
    ///     Interaktionslogik für ucRegistrationcardEditor.xaml
    /// </summary>
    public partial class ucRegistrationcardEditor : ucNorririoBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Competitor filter options for cmb_CompFilter: the six fixed entries added in the
        /// constructor come first, followed by one Class item per class of the current competition,
        /// rebuilt in App_PropertyChanged.
        /// </summary>
        private readonly List<RegCardFilterItem> rcfis;
        private PrintDesign currentDesign;
        private PrintFile printFile;

        public ucRegistrationcardEditor()
        {
            // Reusing App.RegCardPrintFile keeps the loaded designs when the control is created
            // again; the setter writes the value back to App.
            if (App.RegCardPrintFile != null)
                              PrintFile = App.RegCardPrintFile;
                          else
                              PrintFile = new PrintFile();

                          InitializeComponent();
                          // The control binds to itself, so PrintFile and CurrentDesign are
                          // reachable from the XAML bindings.
                          DataContext = this;


            App.PropertyChanged += App_PropertyChanged;
            Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
            rcfis = new List<RegCardFilterItem>();
            rcfis.Add(new RegCardFilterItem { filter = RegCardFilter.All });
            rcfis.Add(new RegCardFilterItem { filter = RegCardFilter.Male });
            rcfis.Add(new RegCardFilterItem { filter = RegCardFilter.Female });
            rcfis.Add(new RegCardFilterItem { filter = RegCardFilter.Single });
            rcfis.Add(new RegCardFilterItem { filter = RegCardFilter.SingleMale });
            rcfis.Add(new RegCardFilterItem { filter = RegCardFilter.SingleFemale });
        }

        /// <summary>
        /// Raises the change notification and then mirrors the value into App.RegCardPrintFile.
        /// </summary>
        public PrintFile PrintFile
        {
            get { return printFile; }
            set
            {
                printFile = value;
                OnPropertyChanged("PrintFile");
                App.RegCardPrintFile = printFile;
            }
        }

        public PrintDesign CurrentDesign
        {
            get { return currentDesign; }
            set
            {
                currentDesign = value;
                OnPropertyChanged("CurrentDesign");

                // ucGraphEdit receives the design even when it is null; only a non-null design
                // updates the paper size and App.
                ucGraphEdit.CurrentDesign = CurrentDesign;
                if (currentDesign != null)
                {
                    currentDesign.PropertyChanged += currentDesign_PropertyChanged;
                    // Paper size and safe area are both set to the design's full Heigth and Width,
                    // and the scale is reset to 5.
                    ucGraphEdit.PaperHeight = currentDesign.Heigth;
                    ucGraphEdit.PaperWidth = currentDesign.Width;
                    ucGraphEdit.SafeHeight = currentDesign.Heigth;
                    ucGraphEdit.SafeWidth = currentDesign.Width;
                    ucGraphEdit.Scale = 5;

                    // Stored in App so that App_PropertyChanged can restore this design after the
                    // competition changes.
                    App.RegCardPrintDesign = currentDesign;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Runs for any property change on the current design. For designs that are not certificate
        /// types it reapplies the size to ucGraphEdit and sets IsDirty, so CheckDirty will later
        /// offer to save. Exceptions from the editor are swallowed.
        /// </summary>
        private void currentDesign_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (currentDesign == null)
                return;


            if (!currentDesign.IsCertificateType)
            {
                try
                {
                    ucGraphEdit.PaperHeight = currentDesign.Heigth;
                    ucGraphEdit.PaperWidth = currentDesign.Width;
                    ucGraphEdit.SafeHeight = currentDesign.Heigth;
                    ucGraphEdit.SafeWidth = currentDesign.Width;
                    currentDesign.IsDirty = true;
                    ucGraphEdit.Scale = 5;
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Shutdown runs the same unsaved-design check as unloading, passing null event args.
        /// </summary>
        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            ucNorririoBase_Unloaded(sender, null);
        }

        /// <summary>
        /// Acts only when CurrentCompetition changes to a non-null competition.
        /// </summary>
        private void App_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (App.CurrentCompetition != null)
                if (e.PropertyName == "CurrentCompetition")
                {
                    // Returns when the calling thread has no synchronization context, so the combo
                    // box is only changed from a thread that has one.
                    if (SynchronizationContext.Current == null)
                        return;

                    // Old Class items are removed first, so switching competitions does not pile
                    // up classes, while the six fixed filters stay at the front.
                    rcfis.RemoveAll(r => r.filter == RegCardFilter.Class);
                    foreach (var c in App.CurrentCompetition.Classes)
                        rcfis.Add(new RegCardFilterItem { filter = RegCardFilter.Class, cls = c });

                    // The list instance stays the same and List<T> raises no change events, so
                    // clearing ItemsSource first makes the combo box read the items again.
                    cmb_CompFilter.ItemsSource = null;
                    cmb_CompFilter.ItemsSource = rcfis;

                    if (App.RegCardPrintDesign != null)
                    {
                        CurrentDesign = App.RegCardPrintDesign;
                    }
                }
        }

        /// <summary>
        /// Builds the filtered entry list in a fixed order: base set, event filter, competitor
        /// filter, bib, club, transponder, per-competitor dedupe, sort, then the card count label.
        /// Each step narrows the previous result, so an empty list stays empty to the end.
        /// </summary>
        private List<norririo.competition.Entry> generateList()
        {
            var list = new List<Entry>();

            // Selection events can fire while the XAML is still loading; returning an empty list
            // avoids touching controls that are not yet created.
            if (!IsInitialized)
            {
                return list;
            }

            if (App?.CurrentCompetition?.Events == null)
            {
                return list;
            }

            // Multis and Teams draw from MultiEntries and every other choice from SingleEntries,
            // always taking only the entries of each event's first round.
            if ((cmb_EventFilter)?.SelectedItem != null && ((RegCardEventFilter)cmb_EventFilter?.SelectedItem == RegCardEventFilter.Multis 
                || (RegCardEventFilter)cmb_EventFilter?.SelectedItem == RegCardEventFilter.Teams)
                )
            {
                list = new List<Entry>(App.CurrentCompetition.Events.SelectMany(en => en.MultiEntries.Where(et => et.Round == en.FirstRound)).ToList());
                
            }
            else
            {
                list = new List<Entry>(App.CurrentCompetition.Events.SelectMany(en => en.SingleEntries.Where(et => et.Round == en.FirstRound)).ToList());
            }

            var filter = (RegCardFilterItem)null;
            var eventfilter = RegCardEventFilter.All;
            if (cmb_EventFilter.SelectedItem != null)
                eventfilter = (RegCardEventFilter)cmb_EventFilter.SelectedItem;

            // Each branch keeps only entries whose event matches the chosen kind; All skips the
            // step. Relays, Runs, Technicals and Throws filter the single-entry set.
            if (eventfilter != RegCardEventFilter.All)
            {
                if (eventfilter == RegCardEventFilter.Relays)
                    list =
                       list.Where(e => e.Round.Event.IsRelayEvent)
                           .ToList();
                if (eventfilter == RegCardEventFilter.Runs)
                    list =
                        list.Where(e => EventTypeHelper.isRun(e.Round.Event.Type))
                            .ToList();

                if (eventfilter == RegCardEventFilter.Technicals)
                    list =
                        list.Where(e => EventTypeHelper.isTechnicalEvent(e.Round.Event.Type))
                            .ToList();

                if (eventfilter == RegCardEventFilter.Multis)
                {
                    list = list.Where(e => e.Round.Event.Type == EventType.Multi).ToList();
                }


                if (eventfilter == RegCardEventFilter.Teams)
                {
                    list = list.Where(e => EventTypeHelper.isTeamEvent(e.Round.Event.Type)).ToList();
                }

                if (eventfilter == RegCardEventFilter.Throws)
                    list =
                        list.Where(e => e.Round.Event.Type == EventType.Throw).ToList();
            }

            

            

            if (cmb_CompFilter.SelectedItem != null)
            {
                filter = (RegCardFilterItem)cmb_CompFilter.SelectedItem;
                if (filter != null)
                {
                    if (filter.filter == RegCardFilter.Male)
                        list =
                            list.Where(e => e.Competitor.Gender == Gender.Male)
                                .ToList();
                    else if (filter.filter == RegCardFilter.Female)
                        list =
                            list.Where(e => e.Competitor.Gender == Gender.Female)
                                .ToList();
                    else if (filter.filter == RegCardFilter.Single)
                        list =
                            list.Where(e => e.Competitor.Type == CompetitorType.Single)
                                .ToList();
                    else if (filter.filter == RegCardFilter.SingleMale)
                        list =
                            list.Where(
                                e => e.Competitor.Type == CompetitorType.Single && e.Competitor.Gender == Gender.Male)
                                .ToList();
                    else if (filter.filter == RegCardFilter.SingleFemale)
                        list =
                            list.Where(
                                e => e.Competitor.Type == CompetitorType.Single && e.Competitor.Gender == Gender.Female)
                                .ToList();
                    else if (filter.filter == RegCardFilter.Class)
                    {
                        // Team entries are matched against the classes of their round, while other
                        // entries must carry the selected class themselves.
                        if (eventfilter == RegCardEventFilter.Teams)
                        {
                            list = list.Where(e => e.Round.Classes.Contains(filter.cls)).ToList();
                        }
                        else
                        {
                            list = list.Where(e => e.Class == filter.cls).ToList();
                        }
                    }
                }
            }

            if (!String.IsNullOrWhiteSpace(txt_Bib.Text))
            {
                // The bib text is split on commas and semicolons without trimming, so "12, 15"
                // yields "12" and " 15", and the second part matches only a bib stored with that
                // leading space.
                var bibList = txt_Bib.Text.Split(',', ';');
                if (eventfilter != RegCardEventFilter.Teams)
                {
                    // Bibs must match exactly; if an exception is thrown, the assignment is
                    // skipped and the list stays unfiltered by bib.
                    try
                    {
                        list = list.Where(e => bibList.Contains(e.Competitor.Bib)).ToList();
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    try
                    {
                        // A team entry is kept when any relay member's bib is in the list.
                        list = list.Where(rm => rm.RelayMembers.Any(rmb => bibList.Contains(rmb.Competitor.Bib))).ToList();
                    }
                    catch (Exception)
                    {                        
                    }
                }
            }


            // Substring match on the club name, case sensitive; entries without a competitor or
            // club are dropped.
            if (!string.IsNullOrWhiteSpace(txt_Club.Text))
                list =
                    list.Where(e => e.Competitor?.Club != null && e.Competitor.Club.Name.Contains(txt_Club.Text))
                        .ToList();

            if (cb_PrintOnlyTransponder.IsChecked.HasValue)
            {
                if (cb_PrintOnlyTransponder.IsChecked.Value)
                {
                    // Keeps entries whose competitor has at least one of the four transponder
                    // codes.
                    list = list.Where(e => ! string.IsNullOrWhiteSpace(e.Competitor?.Transpondercode) || !string.IsNullOrWhiteSpace(e.Competitor?.SecondaryTranspondercode) || !string.IsNullOrWhiteSpace(e.Competitor?.TertiaryTranspondercode) || !string.IsNullOrWhiteSpace(e.Competitor?.QuaternaryTranspondercode)).ToList();
                }
            }

            // In PerCompetitor mode only the first entry of each competitor survives, and this
            // happens before sorting, so event order decides which entry is kept.
            if (cmb_Type.SelectedItem != null && ((RegCardType)cmb_Type.SelectedItem) == RegCardType.PerCompetitor)
                list =
                    list.DistinctBy(r => r.Competitor)
                        .ToList();

            var sort = RegCardSort.Bib;
            if (cmb_Sort.SelectedItem != null)
                sort = (RegCardSort)cmb_Sort.SelectedItem;

            // Choosing Bib sorts with RegCardSort.Competitor; every other choice goes to
            // RegCardSorter unchanged.
            if (RegCardSort.Bib != sort)
            {
                list = new List<Entry>(RegCardSorter.doSort(sort, list));
            }
                            else
                            {
                        list = new List<Entry>(RegCardSorter.doSort(RegCardSort.Competitor, list));
                            }

            var eventfilter1 = RegCardEventFilter.All;
            if (cmb_EventFilter.SelectedItem != null)
                eventfilter1 = (RegCardEventFilter)cmb_EventFilter.SelectedItem;

            // For teams the label counts cards, not entries. Every team uses the MaxStarts of the
            // first entry's event.
            if (eventfilter1 == RegCardEventFilter.Teams)
            {
                if (!string.IsNullOrWhiteSpace(txt_Bib?.Text))
                {
                    // Here the whole bib text is compared, not the split list, so "12;15" finds no
                    // member; a bib "12" matching 2 members with MaxStarts 4 shows 8.
                    var members = (from r in list from rm in r.RelayMembers where rm.Competitor.Bib == txt_Bib.Text select rm);
                    if (members.Any())
                    {
                        lb_CardCount.Content = (list.First().Round.Event.MaxStarts * members.Count());
                    }
                    else
                    {
                        lb_CardCount.Content = "0";
                    }

                }
                else
                {
                    var cardCount = 0;
                    if (list.Count > 0)
                    {
                        // For example, 3 teams of 4 members with MaxStarts 2 give 12 × 2 = 24
                        // cards; an empty list shows 0.
                        cardCount = list.Sum(s => s.RelayMembers.Count());
                        cardCount = cardCount * list.First().Round.Event.MaxStarts;
                    }
                    lb_CardCount.Content = cardCount;
                }
            }
            else
            {
                lb_CardCount.Content = list.Count.ToString();
            }
            

            return list;
        }

        /// <summary>
        /// generateList runs before the checks, so the count label updates even when printing is
        /// refused for lack of design elements or entries.
        /// </summary>
        private void btn_Preview_Click(object sender, RoutedEventArgs e)
        {
            var ets = generateList();

            var ehel = new List<EntrySelectionHelper>();
            foreach (var et in ets)
            {
                // Each entry is wrapped with the current competition, when there is one, for the
                // print code.
                var eh = new EntrySelectionHelper {Entry = et};
                if (App.CurrentCompetition != null)
                    eh.Competition = App.CurrentCompetition;
                ehel.Add(eh);
            }

            if (ucGraphEdit.Pdos == null || ucGraphEdit.Pdos.Count == 0)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:registrationcards_msg_NoDesignElements"));
                return;
            }

            if (ehel == null || ehel.Count == 0)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:registrationcards_msg_NoEntries"));
                return;
            }
                

            // Without a selection the defaults are Mixed, Bib and PerEntry, and an unset checkbox
            // counts as false.
            Gender teammembergender = Gender.Mixed;
            if(cb_team_members_gender.SelectedItem !=null)
                teammembergender = (Gender)cb_team_members_gender.SelectedItem;

            var sort = RegCardSort.Bib;
            if (cmb_Sort.SelectedItem != null)
                sort = (RegCardSort)cmb_Sort.SelectedItem;

            var type = RegCardType.PerEntry;
            if(cmb_Type.SelectedItem !=null)
                type = (RegCardType)cmb_Type.SelectedItem;

            var printBorders = cb_PrintBorders.IsChecked != null && cb_PrintBorders.IsChecked.Value;
            var printTeamRelays = cb_PrintTeamRelays.IsChecked != null && cb_PrintTeamRelays.IsChecked.Value;
            var breakAfterClub = cb_BreakAfterClub.IsChecked != null && cb_BreakAfterClub.IsChecked.Value;
            App.Printings.printRegistrationcard(
                    currentDesign,
                    ehel,
                    teammembergender,
                    printTeamRelays,
                    sort,
                    type,
                    dv_Preview,
                    txt_Bib.Text,
                    breakAfterClub,
                    printBorders);
            
            // Switches to the preview tab once the document has been handed to dv_Preview.
            tabControl.SelectedItem = tab_Preview;
        }

        private void btn_saveFile_Click(object sender, RoutedEventArgs e)
        {
            // SaveToFile reports success as a bool, and the user sees a message either way.
            if (!PrintFile.SaveToFile(PrintFileType.Registrationcard))
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:registrationcards_safeFile_failed"));
                return;
            }
            MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:registrationcards_safeFile_success"));
        }

        private void btn_loadFile_Click(object sender, RoutedEventArgs e)
        {
            if (!PrintFile.LoadFromFile(PrintFileType.Registrationcard))
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:registrationcards_loadFile_failed"));
                return;
            }
            // After loading, the first design becomes current, or null when the file has none.
            CurrentDesign = PrintFile?.PrintDesigns?.FirstOrDefault();
        }

        /// <summary>
        /// Asks for a name of at least 2 characters. The dropdown offers one type, whose choice is
        /// not read, so the new design is always a non-certificate type.
        /// </summary>
        private void btn_newDesign_Click(object sender, RoutedEventArgs e)
        {
            var pd = new PrintDesign();
            var wdi = new wdInputDropdownbox();
            wdi.MinLength = 2;
            wdi.Prompt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:registrationcards_newDesign_prompt_name");
            wdi.DropdownPrompt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:registrationcards_newDesign_prompt_type");
            List<object> dropdownlist = new List<object>();

            dropdownlist.Add(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:registrationcard"));

            wdi.Dropdownlist = dropdownlist;
            wdi.ShowDialog();
            if (wdi.DialogResult != null && wdi.DialogResult.Value)
            {
                pd.Name = wdi.InputText;
                pd.IsCertificateType = false;
                PrintFile?.PrintDesigns?.Add(pd);
                // The new design is selected in cmb_CurrentDesign rather than assigned to
                // CurrentDesign directly.
                cmb_CurrentDesign.SelectedItem = pd;
            }
        }

        private void OnPropertyChanged(string info)
        {
            // Copying the handler to a local means the null check and the call use the same
            // delegate.
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        /// <summary>
        /// After confirmation the current design is removed and the first remaining one, or null,
        /// becomes current.
        /// </summary>
        private void btn_deleteDesign_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:registrationcards_deleteDesign_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:registrationcards_deleteDesign_caption"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                PrintFile?.PrintDesigns?.Remove(CurrentDesign);
                CurrentDesign = PrintFile?.PrintDesigns?.FirstOrDefault();
            }
        }
        /// <summary>
        /// When any design is dirty the user is asked once to save. Its IsDirty flags are cleared
        /// whether the user answers yes or no and whether saving succeeds, so the question is not
        /// repeated.
        /// </summary>
        public void CheckDirty()
        {
            var dirty = false;
            if (printFile?.PrintDesigns != null)
                foreach (var pd in printFile.PrintDesigns)
                {
                    if (pd.IsDirty)
                        dirty = true;
                }

            if (dirty)
            {
                if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:registrationcards_unsavedDesign_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:registrationcards_unsavedDesign_caption"), MessageBoxButton.YesNo) ==
                    MessageBoxResult.Yes)
                {
                    PrintFile.SaveToFile(PrintFileType.Registrationcard);
                }

                if (printFile?.PrintDesigns != null)
                    foreach (var pd in printFile.PrintDesigns)
                    {
                        pd.IsDirty = false;
                    }
            }
        }

        private void ucNorririoBase_Unloaded(object sender, RoutedEventArgs e)
        {
            CheckDirty();
        }

        /// <summary>
        /// Each line reads "Bib: name Yob"; an empty bib and a Yob of 0 are left out. Only an
        /// explicit PerEntry selection appends class short name, round time and event name; with no
        /// type selected the extra details are omitted.
        /// </summary>
        private void generatePreviewList(List<Entry> ets)
        {
            if (!IsInitialized)
            {
                return;
            }

            var liststrings = new List<string>();
            foreach (var ee in ets)
            {
                var entry = "";

                if (ee.Competitor != null)
                {
                    if (!string.IsNullOrWhiteSpace(ee.Competitor.Bib))
                        entry += ee.Competitor.Bib + ": ";

                    entry += ee.Competitor.NameSeperated;

                    if (ee.Competitor.Yob > 0)
                        entry += " " + ee.Competitor.Yob;
                }

                if (cmb_Type.SelectedItem != null && ((RegCardType)cmb_Type.SelectedItem) == RegCardType.PerEntry)
                {
                    if (ee.Class != null)
                        entry += " " + ee.Class.Short;

                    if (ee.Round != null)
                    {
                        entry += " " + ee.Round.Time;
                        if (ee.Round.Event != null)
                            entry += " " + ee.Round.Event.NameWithInfo;
                    }
                }

                liststrings.Add(entry);
            }

            lst_filteredEntries.ItemsSource = liststrings;
        }

        /// <summary>
        /// Any filter selection change rebuilds both the filtered list and the text preview.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var ets = generateList();
            generatePreviewList(ets);
        }

        /// <summary>
        /// Text filters are applied when the box loses focus, not on every keystroke.
        /// </summary>
        private void FilterText_LostFocus(object sender, RoutedEventArgs e)
        {
            var ets = generateList();
            generatePreviewList(ets);
        }

        /// <summary>
        /// Refuses when no design is current, and otherwise suggests the current name with "
        /// (Copy)" appended.
        /// </summary>
        private void Btn_copyDesign_OnClick(object sender, RoutedEventArgs e)
        {
            if (CurrentDesign == null)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:registrationcards_copyDesign_none"));
                return;
            }

            var pd = new PrintDesign();
            var wdi = new wdInputDropdownbox();
            wdi.MinLength = 2;
            wdi.Prompt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:registrationcards_newDesign_prompt_name");
            wdi.InputText = CurrentDesign.Name + " (Copy)";
            wdi.DropdownPrompt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:registrationcards_newDesign_prompt_type");
            List<object> dropdownlist = new List<object>();

            dropdownlist.Add(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:registrationcard"));

            wdi.Dropdownlist = dropdownlist;
            wdi.ShowDialog();
            if (wdi.DialogResult != null && wdi.DialogResult.Value)
            {
                pd.Name = wdi.InputText;
                pd.IsCertificateType = false;
                // The copy is added to the file before its elements are filled. Each element is
                // cloned with ObjectCopier, so editing the copy leaves the source's elements
                // unchanged.
                PrintFile?.PrintDesigns?.Add(pd);
                foreach (var pdo in currentDesign.Pdos)
                    pd.Pdos.Add(ObjectCopier.Clone(pdo));

                // Size and paddings are copied too, so the new design keeps the source layout.
                pd.Width = CurrentDesign.Width;
                pd.Heigth = CurrentDesign.Heigth;
                pd.Leftpadding = CurrentDesign.Leftpadding;
                pd.Toppadding = CurrentDesign.Toppadding;
                cmb_CurrentDesign.SelectedItem = pd;
            }
        }

        /// <summary>
        /// Resets every filter combo box to its first item and clears both text boxes.
        /// </summary>
        private void btnClear_OnClick(object sender, RoutedEventArgs e)
        {
            cmb_Sort.SelectedIndex = 0;
            cmb_CompFilter.SelectedIndex = 0;
            cmb_EventFilter.SelectedIndex = 0;
            txt_Bib.Text = "";
            txt_Club.Text = "";
            // The returned list is discarded, so this call only updates lb_CardCount.
            generateList();
        }
    }
}
