/*
 * Loads a CSV or spreadsheet into a preview grid, lets the user map each column to an import field
 * through a header context menu, and turns each row into competitors, clubs, classes, events and
 * entries of the current competition. Loading fills ImportContent with one list of cell values per
 * row and builds one grid column per cell of the widest row. importDefinition holds the field
 * chosen for each column by position, and every row reader in this class shares it. The two start
 * buttons walk the rows in order: each calls CreateOrFindCompetitor and CreateOrFindClub, and the
 * entry import also calls CreateOrFindEvcl and then the relay, team, multi or single entry path.
 * CreateOrFindCompetitor and CreateOrFindClub first build an object from the row's cells, then
 * return a matching object already in the competition or attach the new one. Mappings can be saved
 * to and loaded from JSON files and are applied by column position.
 */
namespace norririo.UI.Files
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using MoreLinq;

    using norririo.competition;
    using norririo.competition.Helper;
    using norririo.torrazo;
    using norririo.jsondata;
    using norririo.resources;
    using norririo.resources.Helper;
    using System.IO;

    using System.Windows.Data;
    using System.Text;
    using Newtonsoft.Json;
    using System.ComponentModel;
    using System.Reflection;
    using WPFLocalizeExtension.Extensions;

    using ImportContent = System.Collections.Generic.List<System.Object>;
    using Dradetra.Athletics.Enums;
    using BRARETEC;
    using Class = norririo.competition.Class;
    using Event = norririo.competition.Event;


    /// <summary>
    /// Interaktionslogik für ucFileImporter.xaml
    /// </summary>
    public partial class ucFileImporter : ucNorririoBase
    {
        /// <summary>
        /// Holds the loaded rows, one List&lt;object&gt; of cell values per file row. Cell i of a
        /// row is shown in grid column i and read through importDefinition[i]. Only the constructor
        /// assigns it; loading a file clears and refills the same list.
        /// </summary>
        public static readonly DependencyProperty ImportContentProperty =
            DependencyProperty.Register("ImportContent", typeof(ObservableList<ImportContent>), typeof(ucFileImporter), new PropertyMetadata(null));

        /// <summary>
        /// When true, every import loop starts at row 1 instead of row 0, so a header row is
        /// skipped. CheckCommonBeforeStartImport also subtracts that row when it counts the data
        /// rows.
        /// </summary>
        public static readonly DependencyProperty IgnoreFirstRowProperty =
            DependencyProperty.Register("IgnoreFirstRow", typeof(bool), typeof(ucFileImporter), new PropertyMetadata(false));

        /// <summary>
        /// When false, createOrFindRelay may reuse an existing relay competitor of the club whose
        /// number or name and class gender match and which has no entry in the event class yet.
        /// When true it always creates a new relay competitor. The constructor sets it to true,
        /// although the registered default is false.
        /// </summary>
        public static readonly DependencyProperty GenerateOneRelayCompetitorPerEntryProperty =
            DependencyProperty.Register("GenerateOneRelayCompetitorPerEntry", typeof(bool), typeof(ucFileImporter), new PropertyMetadata(false));

        /// <summary>
        /// When true, an imported club replaces a competitor's existing club, and a non-blank
        /// region from the row overwrites a matched competitor's region. The club name is then not
        /// used to match competitors by name, and a row without a club name yields no club.
        /// </summary>
        public static readonly DependencyProperty OverrideActiveProperty =
            DependencyProperty.Register("OverrideActive", typeof(bool), typeof(ucFileImporter), new PropertyMetadata(false));
        /// <summary>
        /// Taken from the control's resources and shared by every column header. Its assign items
        /// carry the chosen ImportField in their Tag.
        /// </summary>
        private readonly ContextMenu _headerMenu;

        /// <summary>
        /// Field assigned to each grid column, by position. generateGridColumns extends it to at
        /// least the widest row's cell count and never shortens it. That is why the row readers can
        /// index it with any cell index of a loaded row. Entries past the current column count can
        /// be left over from an earlier, wider file.
        /// </summary>
        private List<ImportField> importDefinition;

        /// <summary>
        /// Returns only the first N mappings, where N is the current column count, so leftovers
        /// from an earlier, wider file are ignored by the duplicate check and by the check that
        /// anything is mapped. Returns an empty list while importDefinition is null.
        /// </summary>
        private List<ImportField> ImportDefinitionsInUse 
        { get {
                if(importDefinition != null)
                {
                return importDefinition.Take(this.dg_ImportPreview.Columns.Count).ToList();
                }
            return new List<ImportField>(); } }

        public ucFileImporter()
        {
            // Set before InitializeComponent runs, so the row list is never null once the markup
            // is loaded.
            ImportContent = new ObservableList<ImportContent>();

            this.importDefinition = new List<ImportField>();
            this.InitializeComponent();
            // Runs after InitializeComponent, which loads the control's resources from its markup.
            // FindResource throws when the key can't be found.
            this._headerMenu = (ContextMenu)this.FindResource("headerContextMenu");
            // Overrides the registered default of false, so each imported relay row gets its own
            // new relay competitor unless the user turns this off.
            this.GenerateOneRelayCompetitorPerEntry = true;
        }

        public ObservableList<ImportContent> ImportContent
        {
            get { return (ObservableList<ImportContent>)this.GetValue(ImportContentProperty); }
            set { this.SetValue(ImportContentProperty, value); }
        }
        public bool OverrideActive
        {
            get { return (bool)this.GetValue(OverrideActiveProperty); }
            set { this.SetValue(OverrideActiveProperty, value); }
        }

        public bool IgnoreFirstRow
        {
            get { return (bool)this.GetValue(IgnoreFirstRowProperty); }
            set { this.SetValue(IgnoreFirstRowProperty, value); }
        }

        public bool GenerateOneRelayCompetitorPerEntry
        {
            get { return (bool)this.GetValue(GenerateOneRelayCompetitorPerEntryProperty); }
            set { this.SetValue(GenerateOneRelayCompetitorPerEntryProperty, value); }
        }

        /// <summary>
        /// Rebuilds the grid with one text column per cell index. A mapping already chosen for a
        /// position is kept, so it carries over to a newly loaded file, and positions not mapped
        /// yet are appended as None. Example: with 3 stored mappings and amount 5, positions 3 and
        /// 4 are appended as None and the list grows to 5.
        /// </summary>
        private void generateGridColumns(int amount)
        {
            this.dg_ImportPreview.Columns.Clear();
            for (int i = 0; i < amount; i++)
            {
                ImportField def = ImportField.None;
                if(this.importDefinition.Count>i)
                {
                    def = this.importDefinition[i];
                }
                else
                {
                    this.importDefinition.Add(def);
                }
                // The binding path "[i]" reads element i of the row list. A row with fewer cells
                // than the widest row has no element there, and the binding shows an empty cell.
                var col = new DataGridTextColumn { Binding = new Binding("[" + i + "]") };
                this.dg_ImportPreview.Columns.Add(col);

                // The header shows the localized name of the field, looked up with the key prefix
                // plus the enum name. contextHeaderMenuAssign_Click and ApplyDefinitionsMapping
                // build the same key when a mapping changes.
                var th = new TextBlock() { Text = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:ImportField_" + def.ToString()) };
                th.ContextMenu = this._headerMenu;
                col.Header = th;
                // The Tag links the header back to its column. contextHeaderMenuAssign_Click uses
                // it to find the column index whose mapping it updates.
                th.Tag = col;
            }
        }

        /// <summary>
        /// Reads a semicolon-separated text file into ImportContent, one row per line with every
        /// field trimmed, and then builds grid columns for the widest row. Rows are added without
        /// notification, and one refresh is sent at the end instead of one per row.
        /// </summary>
        private void importCsv(string filename)
        {
            // Tracks the widest row seen. Rows of 3, 5 and 4 fields give 5 grid columns.
            int maxListCount = 0;
            try
            {

            // StreamReader honours a byte order mark at the start of the file and otherwise
            // decodes the text with Encoding.Default.
            using (var sr = new StreamReader(System.IO.File.Open(filename, FileMode.Open, FileAccess.Read), System.Text.Encoding.Default))
            {
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine();
                    // ReadLine returns null only at the end of the stream, which the loop
                    // condition already checks. The guard keeps a null line away from ParseFields.
                    if (line == null)
                    {
                        continue;
                    }

                    // Each line becomes one row. Trimming each field drops padding around the
                    // separators.
                    List<Object> lst = new List<object>();
                    foreach (var item in line.ParseFields(';', '"'))
                    {
                         lst.Add(item.Trim());
                    }
                    this.ImportContent.AddWithoutNotification(lst);
                    int tmp = lst.Count;
                    if (tmp > maxListCount)
                    {
                        maxListCount = tmp;
                    }
                }
            }

            }
            catch (Exception ex)
            {
                // Shows the full exception for any read error. Rows read before the error stay in
                // ImportContent and are still shown by the code below.
                MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_csv_exception"), ex.ToString()));
            }

            // An empty file, or one that failed before its first row, leaves the grid columns as
            // they were.
            if(this.ImportContent.FirstOrDefault() != null)
            {
                this.generateGridColumns(maxListCount);
                // Sent once after all rows are in, so the grid picks up the rows that were added
                // without notification.
                this.ImportContent.SendGuiRefresh(true);
            }
        }

        /// <summary>
        /// Reads the first sheet of a spreadsheet into the import grid, one cell value per column as
        /// the reader gives it (a number cell stays a double, text is trimmed, an empty cell is "").
        /// </summary>
        private void importExcel(string filename)
        {
            // Widest row, used for the column count just as in importCsv.
            int maxListCount = 0;
            try
            {
                // ExcelReaderFactory picks the binary or OpenXML reader from the file's content,
                // so the extension isn't checked here. The file is open only until the using
                // blocks end.
                using (var fs = System.IO.File.Open(filename, FileMode.Open, FileAccess.Read))
                using (var reader = ExcelDataReader.ExcelReaderFactory.CreateReader(fs))
                {
                    // Read advances within the first sheet only. NextResult is never called, so
                    // later sheets are not imported.
                    while (reader.Read())
                    {
                        List<Object> lst = new List<object>();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            var value = reader.GetValue(i);
                            // Numbers stay double, so setEntryImporterFields can take them as raw
                            // values, such as seconds for runs, instead of parsing text.
                            lst.Add(value is string text ? text.Trim() : value ?? "");
                        }
                        this.ImportContent.AddWithoutNotification(lst);
                        if (lst.Count > maxListCount)
                        {
                            maxListCount = lst.Count;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reuses the CSV error message. Rows read before the failure are kept and shown,
                // as in importCsv.
                MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_csv_exception"), ex.ToString()));
            }

            if (this.ImportContent.FirstOrDefault() != null)
            {
                this.generateGridColumns(maxListCount);
                this.ImportContent.SendGuiRefresh(true);
            }
        }

        /// <summary>
        /// Refused in network mode. A new file replaces the rows, but the column mapping is kept
        /// and is applied by position to the new file's columns.
        /// </summary>
        private void btn_importExcel_Click(object sender, RoutedEventArgs e)
        {
            if (App.IsNetworkMode)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_import_in_networkmode"));
                return;
            }

            var fd = new System.Windows.Forms.OpenFileDialog();
            if (fd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            // Clearing first makes the new file's rows replace the old ones instead of adding to
            // them.
            this.ImportContent.Clear();
            var ext = Path.GetExtension(fd.FileName);
            // The extension check ignores case, so ".CSV" also counts. Every other file, including
            // one without an extension, goes to the spreadsheet reader, whose failure shows the
            // import error message.
            if (ext != null && ext.ToLower() == ".csv")
            {
                this.importCsv(fd.FileName);
            }
            else
            {
                this.importExcel(fd.FileName);
            }
            
        }

        /// <summary>
        /// Handles an assign item of the header menu. The item's Tag is the chosen ImportField, and
        /// its DataContext is expected to be the header TextBlock built in generateGridColumns. A
        /// field other than None may sit on at most one column in use, so choosing a field already
        /// mapped anywhere, even on this column, only shows a message. None can go on any number of
        /// columns.
        /// </summary>
        private void contextHeaderMenuAssign_Click(object sender, RoutedEventArgs e)
        {
            var info = sender as MenuItem;
            if (info == null || !(info.Tag is ImportField))
            {
                return;
            }

            ImportField Imp = (ImportField)info.Tag;
            if (Imp != ImportField.None && this.ImportDefinitionsInUse.Contains(Imp))
            {
                MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_definition_already_assigned_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:ImportField_" + Imp.ToString())), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:column_assignment"));
                return;
            }


            // The TextBlock's Tag is the column set in generateGridColumns. Columns were added in
            // cell order, so the column's position is also its mapping index.
            var th = (TextBlock)info.DataContext;
            var col = th.Tag as DataGridColumn;
            int index = this.dg_ImportPreview.Columns.IndexOf(col);

            th.Text = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:ImportField_" + Imp.ToString());
            this.importDefinition[index] = Imp;
        }
        /// <summary>
        /// Shared precondition of both start buttons: at least one data row after skipping the
        /// header, and at least one non-None field on a current column. Example: one loaded row
        /// with IgnoreFirstRow set gives 1 - 1 = 0 rows, so the no-content message appears.
        /// </summary>
        private bool CheckCommonBeforeStartImport()
        {
            if (this.ImportContent == null || this.ImportContent.Count - (this.IgnoreFirstRow == true ? 1 : 0) <= 0)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_no_content"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_file_title"));
                return false;
            }

            if (this.importDefinition == null || this.ImportDefinitionsInUse.Count(idef => idef != ImportField.None) == 0)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_no_definitions"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_file_title"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Imports base data only: one competitor and one club per row, without events or entries.
        /// A row whose competitor can't be read is skipped. The club is set only when the
        /// competitor has none or OverrideActive is on.
        /// </summary>
        private void btn_StartImport_Stammdaten(object sender, RoutedEventArgs e)
        {
            if (!this.CheckCommonBeforeStartImport())
            {
                return;
            }

            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_file_basedata_question"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_file_title"), MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }

            for (int i = (this.IgnoreFirstRow == true ? 1 : 0); i < this.ImportContent.Count; i++)
            {
                ImportContent impC = this.ImportContent[i];
                Competitor dbComp = this.CreateOrFindCompetitor(impC);
                if (dbComp == null)
                {
                    continue;
                }
                Club dbClub = this.CreateOrFindClub(impC, dbComp.Nation);
                // With OverrideActive off, a competitor that already has a club keeps it, even
                // when the row names another club.
                if (dbComp.Club == null || OverrideActive == true)
                {
                    if (dbClub != null)
                    {
                        dbComp.Club = dbClub;
                        // A club still without a nation takes the competitor's nation. That nation
                        // may be the licence country that CreateOrFindCompetitor starts from.
                        if (String.IsNullOrWhiteSpace(dbClub.Nation))
                        {
                            dbClub.Nation = dbComp.Nation;
                        }
                    }
                }
                dbComp.UpdateNavigation();
            }

            // Short IDs are generated once after all rows rather than per row, and only when a
            // competition with a series exists.
            App.CurrentCompetition?.Serie?.GenerateAllShortIDs(App.ClientShortNumber);
            MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:file_import_finished"));
        }

        /// <summary>
        /// Imports entries. For each row it finds or creates the competitor, club and event class.
        /// It then adds the competitor to a relay or team entry, or finds or creates the
        /// competitor's single or multi entry. A current competition, the common checks and a
        /// confirmation are required first. Afterwards short IDs are regenerated and squad counts
        /// refreshed; with the Basic module licensed, entry values are also recomputed and saved.
        /// </summary>
        private void btn_StartImport_Entries(object sender, RoutedEventArgs e)
        {
            List<EntityBase> touchedEntities = new List<EntityBase>();
            if(this.App.CurrentCompetition == null)
            {
                return;
            }

            if (!this.CheckCommonBeforeStartImport())
            {
                return;
            }

            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_file_entries_question"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_file_title"), MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }

            for (int i = (this.IgnoreFirstRow == true ? 1 : 0); i < this.ImportContent.Count; i++)
            {
                ImportContent impC = this.ImportContent[i];
                var comp = this.CreateOrFindCompetitor(impC);
                // The competitor's nation is passed on so a club without a nation can take it.
                // comp may be null here, and the club is still looked up, because relay and team
                // rows need it.
                var club = this.CreateOrFindClub(impC, comp?.Nation);
                
                if (comp != null)
                {
                    if (comp.Club == null || OverrideActive == true)
                    {
                        if (club != null)
                        {
                            comp.Club = club;
                        }
                    }
                    comp.UpdateNavigation();
                }

                // The competitor's gender is the gender given to a class that must be created
                // without a template. Rows without a competitor use Mixed.
                EventsClasses evcl = this.CreateOrFindEvcl(impC, comp?.Gender ?? Dradetra.Athletics.Enums.Gender.Mixed);

                if (evcl == null)
                {
                    continue;
                }

                // A relay row adds its competitor as a member of the relay entry found or created
                // for the club, unless it is already a member. A row without a competitor still
                // finds or creates the relay entry. Relay rows never get a single entry of their
                // own for the member.
                if (evcl.Event.IsRelayEvent)
                {
                    var relayEntry = this.createOrFindRelay(impC, club, evcl, comp);
                    if (comp != null && relayEntry != null && !relayEntry.RelayMembers.FirstOrDefault(rm => rm.Competitor == comp).IsNotNull())
                    {
                        relayEntry.AddRelayMember(comp, ref touchedEntities);
                    }
                    continue;
                }

                // Team events follow the same pattern, with a multi entry acting as the team
                // entry.
                if (evcl.Event.IsTeamEvent)
                {
                    var teamentry = this.createOrFindTeam(impC, club, evcl, comp);
                    if (comp != null && teamentry != null && !teamentry.RelayMembers.FirstOrDefault(rm => rm.Competitor == comp).IsNotNull())
                    {
                        teamentry.AddRelayMember(comp, ref touchedEntities);
                    }
                    continue;  
                }
                
                // The single and multi entry paths need a competitor. Rows without one stop here,
                // after their club and event class were found or created.
                if (comp != null)
                {
                    if (evcl.Event.Type == Dradetra.Athletics.Enums.EventType.Multi)
                    {

                        // An existing entry is matched by event and competitor, not by class, and
                        // only gets the row's fields copied in. A second row for the same athlete
                        // and event therefore updates the first entry instead of adding another.
                        var multientry = App.CurrentCompetition.Serie.MultiEntries.FirstOrDefault(se => se.Round.Event == evcl.Event && se.Competitor == comp);
                        if (multientry != null)
                        {
                            this.setEntryImporterFields(impC, multientry, evcl);
                            continue;
                        }
                        this.CreateMultiEntry(impC, evcl, comp);
                    }
                    else
                    {

                        // Same rule for single entries: match by event and competitor, copy the
                        // fields, and create an entry only when none exists.
                        var abswclEntry = App.CurrentCompetition.Serie.SingleEntries.FirstOrDefault(se => se.Round.Event == evcl.Event && se.Competitor == comp);
                        if (abswclEntry != null)
                        {
                            this.setEntryImporterFields(impC, abswclEntry, evcl);
                            continue;
                        }
                        this.CreateSingleEntry(impC, evcl, comp);
                    }
                }
            }

            // Runs after all rows: short IDs are regenerated and every squad start recounts its
            // entries.
            App.CurrentCompetition.Serie?.GenerateAllShortIDs(App.ClientShortNumber);
            foreach (var sq in App.CurrentCompetition.SquadStarts)
            {
                sq.SetCountInfo();
            }

            // Entry values are recomputed only when the Basic module is licensed, and the user
            // chooses whether round factors are set as well. A failure in this step is logged and
            // reported, and the finished message still follows.
            if (this.App.License.IsModuleLicensed(NorririoModule.Basic))
            {
                bool SetRoundFactors = MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:update_all_entry_evs_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:update_all_entry_evs_caption"), MessageBoxButton.YesNo) == MessageBoxResult.Yes;
                try
                {
                    App.CurrentCompetition?.UpdateAllEntryValues(SetRoundFactors);
                    App.DataBase.SaveChangesIfOlder(1, true);
                    MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:update_all_entry_values_finished"));
                }
                catch (Exception eex)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, eex.ToString(), GlobalLogLevel.Error);
                    MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:something_went_wrong_check_log"));
                }
            }

            MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:file_import_finished"));
        }

        /// <summary>
        /// Copies the row's entry-level fields into ent and returns it. Columns for competitor,
        /// club, event and relay fields are skipped here, because other methods read them. One try
        /// covers the whole row, so an exception from a parse such as int.Parse or TimeSpan.Parse
        /// stops the remaining cells, keeps those already set, and is not reported. At the end, a
        /// missing season best takes the entry value.
        /// </summary>
        private Entry setEntryImporterFields(ImportContent impC, Entry ent, EventsClasses evcl)
        {
            try
            {
                // Timeslot picked by an earlier TimeSlotName or TimeSlotTime cell of this row. A
                // later cell of the other kind then changes that same slot instead of searching
                // again.
                Timeslot dbTimeslot = null;

                for (int i = 0; i < impC.Count; i++)
                {
                    if (this.importDefinition[i] == ImportField.None)
                    {
                        continue;
                    }
                    var obj = impC[i];
                    if (obj == null)
                    {
                        continue;
                    }

                    // Guide, guide side and timeslot fields need a single entry. For a multi entry
                    // this stays null, and those cells are skipped.
                    SingleEntry abswclEntry = null;
                    if (ent is SingleEntry)
                    {
                        abswclEntry = (SingleEntry) ent;
                    }
                    switch (this.importDefinition[i])
                    {
                        case ImportField.Clubname:
                        case ImportField.ClubCode:
                        case ImportField.ClubRegion:
                        case ImportField.ClubDistrict:
                        case ImportField.ClubArea:
                        case ImportField.ClubNation:
                        case ImportField.RelayNumber:
                        case ImportField.RelayName:
                        case ImportField.ClubTown:
                        case ImportField.Firstname:
                        case ImportField.Lastname:
                        case ImportField.FirstnameLastname:
                        case ImportField.LastnameFirstname:
                        case ImportField.LastnameFirstnameSeparated:
                        case ImportField.Gender:
                        case ImportField.ParaClassification:
                        case ImportField.Nation:
                        case ImportField.Street:
                        case ImportField.Zip:
                        case ImportField.Town:
                        case ImportField.CompetitorRegion:
                        case ImportField.CompetitorCode:
                        case ImportField.CompetitorTransponder:
                        case ImportField.WorldAthleticsId:
                        case ImportField.SdmsId:
                        case ImportField.SpeakerComment:
                        case ImportField.Yob:
                        case ImportField.Dob:
                        case ImportField.Mob:
                        case ImportField.Birthdate:
                        case ImportField.Email:
                        case ImportField.Bib:
                        case ImportField.TeamName:
                        case ImportField.KidId:
                        case ImportField.GerGuid:
                        case ImportField.EventCode:
                        case ImportField.ClassCode:
                        case ImportField.CourseLength:
                        case ImportField.EventInfo:
                        case ImportField.EventExtraCode:
                        case ImportField.CompetitorSecondaryTransponder:
                        case ImportField.CompetitorTertiaryTransponder:
                        case ImportField.CompetitorQuaternaryTransponder:
                        {
                            break;
                        }

                        case ImportField.WorldRank:
                        {
                            ent.WorldRank = obj.ToString();
                            break;
                        }

                        // Marks the entry as WE when the text is "true", "1" or the localized WE
                        // label, compared without case. Any other value leaves the type as it was,
                        // so this column never sets an entry back to NO.
                        case ImportField.EntryNotCompetitive:
                        {
                            var strValue = obj.ToString();
                            if (String.IsNullOrWhiteSpace(strValue))
                            {
                                break;
                            }

                            var txLower = strValue.ToLower();
                            if (txLower != "true" && txLower != "1" && txLower != LocExtension.GetLocalizedValue<string>("norririo.resources:ui:EntryType_WE").ToLower())
                            {
                                break;
                            }

                            ent.Type = EntryType.WE;
                            break;
                        }

                        // Converts the value. A spreadsheet number is taken as is, except for run
                        // events, where it counts as seconds and becomes milliseconds: 12.34
                        // becomes 12340. Text for runs not formatted as meters or points is parsed
                        // as a time string, text for other single events as a technical mark, and
                        // anything else as points.
                        case ImportField.EntryValue:
                        {
                            if (obj is double)
                            {
                                // The number path checks only isRun, while the text path below
                                // also checks ValueFormatIsMeterOrPoints.
                                if (EventTypeHelper.isRun(evcl.Event.Type))
                                {
                                    ent.EntryValue = (double) obj * 1000;
                                    break;
                                }

                                ent.EntryValue = (double) obj;
                                break;
                            }

                            var strValue = obj.ToString();
                            if (String.IsNullOrEmpty(strValue))
                            {
                                break;
                            }

                            if (EventTypeHelper.isRun(evcl.Event.Type) && !evcl.Event.ValueFormatIsMeterOrPoints)
                            {
                                // hasError starts at 2 and is passed by ref to the parser.
                                // EntryValueIsManual is set only when the parser leaves it at 1.
                                int hasError = 2;
                                ent.EntryValue = TextHelper.TimestringToMilliseconds(strValue, ref hasError, evcl.Event.ValueFormat);
                                ent.EntryValueIsManual = hasError == 1;
                                break;
                            }

                            if (EventTypeHelper.isSingleEvent(evcl.Event.Type))
                            {
                                ent.EntryValue = TextHelper.TechStringToValue(strValue, evcl.Event.ValueFormat);
                                break;
                            }

                            ent.EntryValue = TextHelper.PointsToValue(strValue);
                            break;

                        }
                            

                            // DateTime.TryParse uses the current culture. A value that doesn't
                            // parse leaves the date as it was.
                            case ImportField.EntryValueDate:
                            {
                                var strValue = obj.ToString();
                                if (String.IsNullOrWhiteSpace(strValue))
                                {
                                    break;
                                }

                                DateTime helper;
                                if (DateTime.TryParse(strValue, out helper))
                                {
                                    ent.EntryValueMoment = helper;
                                }
                                break;
                            }

                            case ImportField.EntryValueLocation:
                            {
                                ent.EntryValueLocation = obj.ToString();
                                break;
                            }

                        // The guide fields use EnsureGuides(true) for the second guide, Order 2,
                        // and EnsureGuides(false) for the first guide, Order 1. If afterwards
                        // there is no guide list, or no guide with that order, the cell is
                        // skipped. continue goes straight to the next cell, which here has the
                        // same effect as break.
                        case ImportField.Guide2Firstname:
                            {
                                if (!(abswclEntry is null) && !String.IsNullOrWhiteSpace(obj.ToString()))
                                {
                                    abswclEntry.EnsureGuides(true);
                                    if (abswclEntry.ParaGuides is null || !abswclEntry.ParaGuides.Any())
                                    {
                                        continue;
                                    }
                                        
                                    var guide = abswclEntry.ParaGuides.FirstOrDefault(f => f.Order == 2);
                                    if (guide is null)
                                        continue;
                                    guide.Firstname = obj.ToString();

                                }
                                break;
                            }
                        case ImportField.Guide2Lastname:
                            {
                                if (!(abswclEntry is null) && !String.IsNullOrWhiteSpace(obj.ToString()))
                                {
                                    abswclEntry.EnsureGuides(true);
                                    if (abswclEntry.ParaGuides is null || !abswclEntry.ParaGuides.Any())
                                    {
                                        continue;
                                    }

                                    var guide = abswclEntry.ParaGuides.FirstOrDefault(f => f.Order == 2);
                                    if (guide is null)
                                        continue;
                                    guide.Lastname = obj.ToString();
                                }
                                break;
                            }
                        case ImportField.Guide2Nation:
                            {
                                if (!(abswclEntry is null) && !String.IsNullOrWhiteSpace(obj.ToString()))
                                {
                                    abswclEntry.EnsureGuides(true);
                                    if (abswclEntry.ParaGuides is null || !abswclEntry.ParaGuides.Any())
                                    {
                                        continue;
                                    }

                                    var guide = abswclEntry.ParaGuides.FirstOrDefault(f => f.Order == 2);
                                    if (guide is null)
                                        continue;
                                    guide.Nation = obj.ToString();
                                }
                                break;
                            }
                        case ImportField.Guide2Bib:
                            {
                                if (!(abswclEntry is null) && !String.IsNullOrWhiteSpace(obj.ToString()))
                                {
                                    abswclEntry.EnsureGuides(true);
                                    if (abswclEntry.ParaGuides is null || !abswclEntry.ParaGuides.Any())
                                    {
                                        continue;
                                    }

                                    var guide = abswclEntry.ParaGuides.FirstOrDefault(f => f.Order == 2);
                                    if (guide is null)
                                        continue;
                                    guide.Bib = obj.ToString();
                                }
                                break;
                            }
                        case ImportField.Guide2Yob:
                            {
                                if (!(abswclEntry is null) && !String.IsNullOrWhiteSpace(obj.ToString()))
                                {
                                    abswclEntry.EnsureGuides(true);
                                    if (abswclEntry.ParaGuides is null || !abswclEntry.ParaGuides.Any())
                                    {
                                        continue;
                                    }

                                    var guide = abswclEntry.ParaGuides.FirstOrDefault(f => f.Order == 2);
                                    if (guide is null)
                                        continue;
                                    // int.Parse throws on text that isn't a whole number. The
                                    // outer catch then ends the field copying for the rest of this
                                    // row.
                                    guide.Yob = int.Parse(obj.ToString());
                                }
                                break;
                            }
                        case ImportField.GuideFirstname:
                            {
                                if (!(abswclEntry is null) && !String.IsNullOrWhiteSpace(obj.ToString()))
                                {
                                    abswclEntry.EnsureGuides(false);
                                    if (abswclEntry.ParaGuides is null || !abswclEntry.ParaGuides.Any())
                                    {
                                        continue;
                                    }

                                    var guide = abswclEntry.ParaGuides.FirstOrDefault(f => f.Order == 1);
                                    if (guide is null)
                                        continue;
                                    guide.Firstname = obj.ToString();
                                }
                                break;
                            }
                        case ImportField.GuideLastname:
                            {
                                if (!(abswclEntry is null) && !String.IsNullOrWhiteSpace(obj.ToString()))
                                {
                                    abswclEntry.EnsureGuides(false);
                                    if (abswclEntry.ParaGuides is null || !abswclEntry.ParaGuides.Any())
                                    {
                                        continue;
                                    }

                                    var guide = abswclEntry.ParaGuides.FirstOrDefault(f => f.Order == 1);
                                    if (guide is null)
                                        continue;
                                    guide.Lastname = obj.ToString();
                                }
                                break;
                            }
                        case ImportField.GuideNation:
                            {
                                if (!(abswclEntry is null) && !String.IsNullOrWhiteSpace(obj.ToString()))
                                {
                                    abswclEntry.EnsureGuides(false);
                                    if (abswclEntry.ParaGuides is null || !abswclEntry.ParaGuides.Any())
                                    {
                                        continue;
                                    }

                                    var guide = abswclEntry.ParaGuides.FirstOrDefault(f => f.Order == 1);
                                    if (guide is null)
                                        continue;
                                    guide.Nation = obj.ToString();
                                }
                                break;
                            }
                        case ImportField.GuideBib:
                            {
                                if (!(abswclEntry is null) && !String.IsNullOrWhiteSpace(obj.ToString()))
                                {
                                    abswclEntry.EnsureGuides(false);
                                    if (abswclEntry.ParaGuides is null || !abswclEntry.ParaGuides.Any())
                                    {
                                        continue;
                                    }

                                    var guide = abswclEntry.ParaGuides.FirstOrDefault(f => f.Order == 1);
                                    if (guide is null)
                                        continue;
                                    guide.Bib = obj.ToString();
                                }
                                break;
                            }
                        case ImportField.GuideYob:
                            {
                                if (!(abswclEntry is null) && !String.IsNullOrWhiteSpace(obj.ToString()))
                                {
                                    abswclEntry.EnsureGuides(false);
                                    if (abswclEntry.ParaGuides is null || !abswclEntry.ParaGuides.Any())
                                    {
                                        continue;
                                    }

                                    var guide = abswclEntry.ParaGuides.FirstOrDefault(f => f.Order == 1);
                                    if (guide is null)
                                        continue;
                                    // As for the second guide, a year that isn't a whole number
                                    // ends the field copying for the rest of the row.
                                    guide.Yob = int.Parse(obj.ToString());
                                }
                                break;
                            }
                        // Left is chosen by "li", "links", "left", "le", "false" or "0", in any
                        // case. Any other non-blank value puts the guide on the right.
                        case ImportField.GuideSide:
                            {
                                var strValue = obj.ToString();
                                
                                if (String.IsNullOrWhiteSpace(strValue) || abswclEntry is null)
                                {
                                    break;
                                }
                                strValue = strValue.ToLower();

                                if (strValue == "li" || strValue == "links" || strValue == "left" || strValue == "le" || strValue == "false" || strValue == "0")
                                {
                                    abswclEntry.GuidePositionRight = false;
                                    break;
                                }

                                abswclEntry.GuidePositionRight = true;
                                break;                                 }


                        // First tries Enum.TryParse, which matches member names with case and also
                        // accepts numeric strings. Then "i" or the localized Indoor name selects
                        // Indoor, and "o" or the localized Outdoor name selects Outdoor, both
                        // compared without case. Any other text leaves the environment unchanged.
                        case ImportField.EntryValueEnvironment:
                        {

                            var    strValue = obj.ToString();
                            if (String.IsNullOrWhiteSpace(strValue))
                            {
                                break;
                            }

                            Dradetra.Athletics.Enums.CompetitionEnvironment helper = Dradetra.Athletics.Enums.CompetitionEnvironment.Outdoor;
                            if (Enum.TryParse<Dradetra.Athletics.Enums.CompetitionEnvironment>(strValue, out helper))
                            {
                                ent.EntryValueEnvironment = helper;
                                break;
                            }

                            var strLow = strValue.ToLower();
                            if (strLow == "i" || strLow ==
                                LocExtension.GetLocalizedValue<string>(
                                    "norririo.resources:ui:CompetitionEnvironment_" + Dradetra.Athletics.Enums.CompetitionEnvironment.Indoor)
                                .ToLower())
                            {
                                ent.EntryValueEnvironment = Dradetra.Athletics.Enums.CompetitionEnvironment.Indoor;
                                break;
                            }

                            if (strLow != "o" && strLow !=
                                LocExtension.GetLocalizedValue<string>(
                                    "norririo.resources:ui:CompetitionEnvironment_" + Dradetra.Athletics.Enums.CompetitionEnvironment.Outdoor)
                                .ToLower())
                            {
                                break;
                            }

                            ent.EntryValueEnvironment = Dradetra.Athletics.Enums.CompetitionEnvironment.Outdoor;
                            break;

                        }
                            
                        // Uses the same conversions as the entry value: a spreadsheet number for a
                        // run becomes milliseconds, text is parsed by event type. No manual flag
                        // is set.
                        case ImportField.SeasonBest:
                        {
                            if (obj is double)
                            {
                                if (EventTypeHelper.isRun(evcl.Event.Type))
                                {
                                    ent.Seasonbest = (double) obj * 1000;
                                    break;
                                }

                                ent.Seasonbest = (double) obj;
                                break;
                            }

                            var strValue = obj.ToString();
                            if (String.IsNullOrEmpty(strValue))
                            {
                                break;
                            }

                            if (EventTypeHelper.isRun(evcl.Event.Type) && !evcl.Event.ValueFormatIsMeterOrPoints)
                            {
                                int hasError = 2;
                                ent.Seasonbest = TextHelper.TimestringToMilliseconds(strValue, ref hasError, evcl.Event.ValueFormat);
                                break;
                            }

                            if (EventTypeHelper.isSingleEvent(evcl.Event.Type))
                            {
                                ent.Seasonbest = TextHelper.TechStringToValue(strValue, evcl.Event.ValueFormat);
                                break;
                            }

                            ent.Seasonbest = TextHelper.PointsToValue(strValue);
                            break;

                        }
                            // Same conversions as for the season best.
                            case ImportField.PersonalBest:
                        {
                            if (obj is double)
                            {
                                if (EventTypeHelper.isRun(evcl.Event.Type))
                                {
                                    ent.Personalbest = (double) obj * 1000;
                                    break;
                                }

                                ent.Personalbest = (double) obj;
                                break;
                            }

                            var strValue = obj.ToString();
                            if (String.IsNullOrEmpty(strValue))
                            {
                                break;
                            }

                            if (EventTypeHelper.isRun(evcl.Event.Type) && !evcl.Event.ValueFormatIsMeterOrPoints)
                            {
                                int hasError = 2;
                                ent.Personalbest = TextHelper.TimestringToMilliseconds(strValue, ref hasError, evcl.Event.ValueFormat);
                                break;
                            }

                            if (EventTypeHelper.isSingleEvent(evcl.Event.Type))
                            {
                                ent.Personalbest = TextHelper.TechStringToValue(strValue, evcl.Event.ValueFormat);
                                break;
                            }

                            ent.Personalbest = TextHelper.PointsToValue(strValue);
                            break;

                        }
                            
                        case ImportField.EntryInfo:
                        {
                            ent.Info = obj.ToString();
                            break;
                        }

                        // TryParse leaves 0 for text that isn't a number, so unparsable and
                        // non-positive squad numbers are both ignored.
                        case ImportField.SquadNumber:
                        {
                            var helper = 0;
                            int.TryParse(obj.ToString(), out helper);
                            if (helper <= 0)
                            {
                                break;
                            }

                            ent.SetSquad(helper);
                            break;
                        }

                        // Finds the round's timeslot by exact name, or reuses the slot an earlier
                        // timeslot cell of this row picked. A missing slot is added to the round
                        // at the round's time, and the entry is placed in the slot.
                        case ImportField.TimeSlotName:
                        {
                            if (abswclEntry is null)
                                break;

                            string tsName = obj.ToString();
                            var dbTimeslot2 = dbTimeslot ?? abswclEntry.Round.Timeslots.FirstOrDefault(t => t.Name == tsName);

                            if (dbTimeslot2 is null)
                            {
                                // This timeslot should be new for this round -> so insert it at the end
                                dbTimeslot2 = abswclEntry.Round.AddTimeslot(abswclEntry.Round.Time, tsName);
                            }
                            // The name is set on the slot itself. When a time cell picked the slot
                            // first, that shared slot takes this row's name for every entry in it.
                            dbTimeslot2.Name = tsName;
                            abswclEntry.Timeslot = dbTimeslot2;
                            dbTimeslot = dbTimeslot2;
                            break;
                        }

                        case ImportField.TimeSlotTime:
                        {
                            if (!(abswclEntry is null))
                            {
                                // TimeSpan.Parse throws on an empty or malformed time, which ends
                                // the field copying for the rest of the row.
                                var tsTime = TimeSpan.Parse(obj.ToString());
                                var dbTimeslot2 = dbTimeslot ?? abswclEntry.Round.Timeslots.FirstOrDefault(t => t.Time == tsTime);
                                if (dbTimeslot2 is null)
                                {
                                    // This timeslot should be new for this round -> so insert it at the end
                                    dbTimeslot2 = abswclEntry.Round.AddTimeslot(tsTime, tsTime.ToString());
                                }
                                // As with the name, the time is set on the slot itself, so it
                                // changes for every entry in that slot.
                                dbTimeslot2.Time = tsTime;
                                abswclEntry.Timeslot = dbTimeslot2;
                                dbTimeslot = dbTimeslot2;
                            }
                            break;
                        }
                    }
                }

            }
            catch (Exception)
            {

            }

            // A season best of 0 or less takes the entry value. Example: an entry value of 12340
            // with no season best gives a season best of 12340.
            if (ent.Seasonbest <= 0)
            {
                ent.Seasonbest = ent.EntryValue;
            }
            return ent;
        }

        /// <summary>
        /// Creates a multi entry in the event's first round, with the event class's class, type NO
        /// and the environment of the competitor's competition, then copies the row's fields into
        /// it. Child links and entries are rebuilt after that, and each child single entry gets its
        /// default squad. A failure in the squad step is logged, and the entry is still returned.
        /// </summary>
        private MultiEntry CreateMultiEntry(ImportContent impC, EventsClasses evcl, Competitor comp)
        {
            MultiEntry ent = new MultiEntry(App.CurrentCompetition.Serie);
            ent.Competitor = comp;
            ent.Round = evcl.Event.FirstRound;
            ent.Class = evcl.Class;
            ent.Type = EntryType.NO;
            ent.EntryValueEnvironment = comp.Competition.Environment;

            this.setEntryImporterFields(impC, ent, evcl);

            ent.UpdateNavigation();
            
            ent.RebuildChildLinksAndEntries();

            try
            {
                //set squad
                foreach (var child in ent.Children.Select(child => child.SingleEntry).ToList())
                {
                    child.SetDefaultSquad();
                }
            } catch(Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
            ent.UpdateNavigation();
            return ent;
        }

        /// <summary>
        /// Single entry with the same start values as a multi entry. Its default squad is set after
        /// the row's fields are copied in.
        /// </summary>
        private SingleEntry CreateSingleEntry(ImportContent impC, EventsClasses evcl, Competitor comp)
        {
            SingleEntry ent = new SingleEntry(App.CurrentCompetition.Serie);
            ent.Competitor = comp;
            ent.Round = evcl.Event.FirstRound;
            ent.Class = evcl.Class;
            ent.Type = EntryType.NO;
            ent.EntryValueEnvironment = comp.Competition.Environment;

            this.setEntryImporterFields(impC, ent, evcl);

            ent.SetDefaultSquad();
            ent.UpdateNavigation();
            return ent;
        }


        /// <summary>
        /// Finds or creates the event class for a row. Class code, event code and course length are
        /// compared in lower case; event info and extra code are only trimmed and compared with
        /// case. An existing event class is looked for first. Otherwise the class is resolved or
        /// created, the event is built from the template store, and the two are paired. Returns
        /// null when the class or event can't be resolved, and by then a new class may already be
        /// attached.
        /// </summary>
        private EventsClasses CreateOrFindEvcl(ImportContent impC, Dradetra.Athletics.Enums.Gender proposedGender = Dradetra.Athletics.Enums.Gender.Mixed)
        {
            var eventcode = "";           
            var classcode = "";
            var courselength = "";
            var eventinfo = "";
            var eventextracode = "";

            Event dbEvent = null;
            Class dbClass = null;
            EventsClasses dbEvcl = null;

            try
            {

                // Reads only the event and class columns. An exception ends the reading silently
                // and keeps the values found so far.
                for (int i = 0; i < impC.Count; i++)
                {
                    if (this.importDefinition[i] == ImportField.None)
                    {
                        continue;
                    }
                    var obj = impC[i];
                    if (obj == null)
                    {
                        continue;
                    }
                    switch (this.importDefinition[i])
                    {
                        case ImportField.ClassCode:
                        {
                            classcode = obj.ToString();
                            if (String.IsNullOrEmpty(classcode))
                            {
                                break;
                            }

                            classcode = classcode.Trim().ToLower();
                            break;
                        }

                        case ImportField.EventCode:
                        {
                            eventcode = obj.ToString();
                            if (String.IsNullOrEmpty(eventcode))
                            {
                                break;
                            }

                            eventcode = eventcode.Trim().ToLower();
                            break;
                        }

                        case ImportField.CourseLength:
                        {
                            courselength = obj.ToString();
                            if (String.IsNullOrEmpty(courselength))
                            {
                                break;
                            }

                            courselength = courselength.Trim().ToLower();
                            break;
                        }
                        case ImportField.EventInfo:
                        {
                            eventinfo = obj.ToString();
                            if (String.IsNullOrEmpty(eventinfo))
                            {
                                break;
                            }

                            eventinfo = eventinfo.Trim();
                            break;
                        }
                        case ImportField.EventExtraCode:
                        {
                            eventextracode = obj.ToString();
                            if (String.IsNullOrEmpty(eventextracode))
                            {
                                break;
                            }

                            eventextracode = eventextracode.Trim();
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // double.TryParse uses the current culture and sets the result to 0 on failure, so the
            // start value of -1 never remains. A course length of "" or "abc" gives 0, which the
            // filters below ignore.
            var dbcourselength = -1.0;
            try
            {
                double.TryParse(courselength, out dbcourselength);
            } 
            catch(Exception)
            {
                // do nothing
            }


            //First search: classcode contained in competition and course contained in competition and Labeltext_Eventcode als EventInfo contained in competition
            var wholeFind = this.App.CurrentCompetition.EventsClasses.Where(ec => ec.Class.Short.ToLower() == classcode && (ec.Event.Short.ToLower() == eventcode || ec.Event.Discipline.ToLower() == eventcode || ec.Event.InternationalShort.ToLower() == eventcode));
            // The first search needs an existing event class whose class short name equals the
            // class code and whose event short name, discipline or international short name equals
            // the event code, all in lower case. A blank class code matches only classes with an
            // empty short name. The course length filter applies only to a positive parsed value
            // and needs an exact match, so 400 matches 400.0 but not 400.5.
            if (!String.IsNullOrEmpty(courselength) && dbcourselength > 0)
            {
                wholeFind = wholeFind.Where(ec => Math.Abs(ec.Event.CourseLength - dbcourselength) < double.Epsilon);
            }

            // A blank extra code or event info means no filter. A set value must equal the event's
            // value exactly, including case.
            if (!String.IsNullOrEmpty(eventextracode))
            {
                wholeFind = wholeFind.Where(ec => ec.Event.EventCodeInfo == eventextracode);
            } 
            if (!String.IsNullOrEmpty(eventinfo))
            {
                wholeFind = wholeFind.Where(ec => ec.Event.EventInfo == eventinfo);
            }
            
            // When several event classes match, the first one in the competition's order wins.
            dbEvcl = wholeFind.FirstOrDefault();
            if (dbEvcl != null)
            {
                return dbEvcl;
            }
            //end first search

            //second search: classcode contained in the competition's classes
            if (!String.IsNullOrEmpty(classcode))
            {
                // Matches the class by short name without case. A missing class is created from
                // the global class template with that short name, or else with the upper-cased
                // code as short name and name and the proposed gender: "u16" without a template
                // gives a class "U16". This happens even when the event below can't be resolved.
                dbClass = this.App.CurrentCompetition.Classes.FirstOrDefault(cl => cl.Short.ToLower() == classcode);
                if (dbClass == null)
                {
                    dbClass = new Class(App.CurrentCompetition.Serie);
                    dbClass.Competition = App.CurrentCompetition;

                    var jsonCl = StaticJsonStore.JGlobalClasses.Values.FirstOrDefault(ee => ee.Shortname.ToLower() == classcode);
                    if (jsonCl != null)
                    {
                        jsonCl.Copy(dbClass);
                    }
                    else
                    {
                        dbClass.Short = classcode.ToUpper();
                        dbClass.Name = classcode.ToUpper();
                        dbClass.Gender = proposedGender;
                    }

                    dbClass.UpdateNavigation();
                }
            }
            //end second search

            //search event: eventcode contained in event_EventCode or in event_ShortNameInternational
            if (dbClass != null && !String.IsNullOrEmpty(eventcode) && dbEvent == null)
            {
                // Reaching this point creates a new Event whenever a template matches by short or
                // international short name, because dbEvent is still null here. Events already in
                // the competition are reused only through the first search.
                var jsonEvent = StaticJsonStore.JEvents.Values.FirstOrDefault(ee => ee.Shortname.ToLower() == eventcode || ee.ShortnameInternational.ToLower() == eventcode);

                if (jsonEvent != null)
                {
                    dbEvent = new Event(App.CurrentCompetition.Serie);
                    dbEvent.Competition = App.CurrentCompetition;
                    jsonEvent.Copy(dbEvent);
                    dbEvent.SetDefaultLanes();
                    dbEvent.SetCallroomTime();
                    dbEvent.SetIntermediateDefininitions();
                    dbEvent.BreakToAwardCeremony = App.CurrentCompetition.BreakToAwardCeremony;

                    // A template without rounds gets a default round, and the competition then
                    // regenerates its single rounds.
                    if (dbEvent.Rounds.Count == 0)
                    {
                        dbEvent.CreateDefaultRound();
                        App.CurrentCompetition.GenerateSingleRounds();
                    }

                    // An endurance event takes the file's course length only when the template's
                    // length is below 1. A course length that failed to parse gives 0.
                    if (EventTypeHelper.isEndurance(dbEvent.Type) && dbEvent.CourseLength < 1)
                    {
                        dbEvent.CourseLength = dbcourselength;
                    }
                    dbEvent.EventInfo = eventinfo;
                    dbEvent.EventCodeInfo = eventextracode;

                    dbEvent.UpdateNavigation();

                    // Adds competition types by event type: single non-endurance events add
                    // stadium, team events without KiLa add stadium and team, KiLa team events add
                    // kids athletics only with that module licensed, and multi events add stadium
                    // and multi-event. AddIfNotExists keeps each type in the list only once.
                    if (dbEvent.Type.isSingleEvent() && !EventTypeHelper.isEndurance(dbEvent.Type))
                    {
                        dbEvent.Competition.Types.AddIfNotExists(Dradetra.Athletics.Enums.CompetitionType.Stadium_Competition);
                    }

                    if (dbEvent.Type.isTeamEventWithoutKiLa())
                    {
                        dbEvent.Competition.Types.AddIfNotExists(Dradetra.Athletics.Enums.CompetitionType.Stadium_Competition);
                        dbEvent.Competition.Types.AddIfNotExists(Dradetra.Athletics.Enums.CompetitionType.Team_Competition);
                    }

                    if (dbEvent.Type.isKilaTeamEvent() && LicenseHost.License.IsModuleLicensed(NorririoModule.KiLa))
                    {
                        dbEvent.Competition.Types.AddIfNotExists(Dradetra.Athletics.Enums.CompetitionType.Kids_Athletic_Competition);
                    }

                    if (dbEvent.Type == Dradetra.Athletics.Enums.EventType.Multi)
                    {
                        dbEvent.Competition.Types.AddIfNotExists(Dradetra.Athletics.Enums.CompetitionType.Stadium_Competition);
                        dbEvent.Competition.Types.AddIfNotExists(Dradetra.Athletics.Enums.CompetitionType.Multievent_Competition);
                    }
                }
            }

            //end search event

            if (dbClass == null || dbEvent == null)
            {
                return null;
            }

            //search eventclass
            dbEvcl = this.App.CurrentCompetition.EventsClasses
                .FirstOrDefault(ec => ec.Event == dbEvent && ec.Class == dbClass);
            // An existing pairing of this event and class is returned before a new one is created.
            if (dbEvcl != null)
            {
                return dbEvcl;
            }

            // New event class. Template settings apply when a template's class and event codes
            // equal the short names; default weight and height and the official flag come from the
            // store in every case.
            dbEvcl = new EventsClasses(App.CurrentCompetition.Serie);
            dbEvcl.Competition = App.CurrentCompetition;

            dbEvcl.Event = dbEvent;
            dbEvcl.Class = dbClass;

            var jEvcl = StaticJsonStore.JEventsClasses.Values.FirstOrDefault(v => v.ClassCode == dbClass.Short && v.EventCode == dbEvent.Short);
            if (jEvcl != null)
            {
                jEvcl.SetNORRIRIOEventClassSettings(dbEvcl);
            }

            StaticJsonStore.JEventsClasses.ApplyDefaultWeightHeight(dbEvcl);
            StaticJsonStore.JEventsClasses.SetOfficial(dbEvcl);

            dbEvcl.UpdateNavigation();

            if (dbEvent.Type == Dradetra.Athletics.Enums.EventType.Multi)
            {
                // For multi events, master factors and points table come from the evaluation-class
                // template that matches the class and multi short names. The multi event's
                // children are built whether or not a template was found.
                var current_jec = StaticJsonStore.JEvaluationClasses.Values.FirstOrDefault(jec => jec.Class == dbEvcl.Class.Short && jec.Multi == dbEvent.Short);

                if (current_jec != null)
                {
                    dbEvent.UseMasterFactors = current_jec.MastersFactors;
                    dbEvent.PointsTable = StaticJsonStore.JPointtables.Values.FirstOrDefault(jp => jp.id == current_jec.Pointstable);
                }

                dbEvent.BuildMultiEventChildren(false, false);
            }

            return dbEvcl;
        }

        /// <summary>
        /// Builds a Club from the row's club columns and returns an existing club or the new one
        /// attached to the competition. Code and region together are tried first, when both are
        /// set, and then the exact, case-sensitive name. Without a name it returns null under
        /// OverrideActive; otherwise the club is named after the nation and an existing club of
        /// that name is reused. An exception while reading the row returns null.
        /// </summary>
        private Club CreateOrFindClub(ImportContent impC, string competitorNation)
        {
            Club dbClub;
            try
            {
                dbClub = new Club();
                for (int i = 0; i < impC.Count; i++)
                {
                    if (this.importDefinition[i] == ImportField.None)
                    {
                        continue;
                    }
                    var obj = impC[i];
                    if (obj == null)
                    {
                        continue;
                    }
                    switch (this.importDefinition[i])
                    {
                        case ImportField.Clubname:
                        {
                            dbClub.Name = obj.ToString();
                            break;
                        }
                        case ImportField.ClubCode:
                        {
                            dbClub.Code = obj.ToString();
                            break;
                        }
                        case ImportField.ClubRegion:
                        {
                            dbClub.Region = obj.ToString();
                            break;
                        }
                        case ImportField.ClubDistrict:
                        {
                            dbClub.District = obj.ToString();
                            break;
                        }
                        case ImportField.ClubArea:
                        {
                            dbClub.Area = obj.ToString();
                            break;
                        }
                        case ImportField.ClubNation:
                        {
                            dbClub.Nation = obj.ToString();
                            break;
                        }
                        case ImportField.ClubTown:
                        {
                            dbClub.Town = obj.ToString();
                            break;
                        }

                        case ImportField.RelayNumber:
                        case ImportField.RelayName:
                        {
                            break;
                        }

                    }
                }
            } catch(Exception)
            {
                dbClub = null;
            }

            if (dbClub != null)
            {
                if (!String.IsNullOrWhiteSpace(dbClub.Code) && !String.IsNullOrWhiteSpace(dbClub.Region))
                {
                    // A club matches only when both code and region are equal. A set code with a
                    // blank region falls through to the name match.
                    var existingClub = this.App.CurrentCompetition.Clubs.FirstOrDefault(c => c.Code == dbClub.Code && c.Region == dbClub.Region);
                    if (existingClub.IsNotNull())
                    {
                        return existingClub;
                    }
                }

                var existingClubByName = this.App.CurrentCompetition.Clubs.FirstOrDefault(c => c.Name == dbClub.Name);
                if (existingClubByName.IsNotNull())
                {
                    return existingClubByName;
                }

                // The competitor's nation fills in only after both lookups fail, so it affects
                // only a new club or the nation-named fallback.
                if (String.IsNullOrWhiteSpace(dbClub.Nation) && !String.IsNullOrWhiteSpace(competitorNation))
                {
                    dbClub.Nation = competitorNation;
                }

                if (String.IsNullOrWhiteSpace(dbClub.Name))
                {
                    if (this.OverrideActive)
                    {
                        // can't create club without name -> abort
                        return null;
                    }
                    // Example: with no club name and a nation code found in the country store, the
                    // club is named after that country and an existing club of that name is
                    // returned. With neither name nor nation, a new club without a name is
                    // created.
                    if (!String.IsNullOrWhiteSpace(dbClub.Nation))
                    {
                        // set club to national name (the country's name)
                        dbClub.Name = dbClub.Nation;

                        var nation = StaticJsonStore.JCountries.Values.FirstOrDefault(n => n.strCode == dbClub.Nation);
                        if (nation != null)
                        {
                            dbClub.Name = nation.strName;
                        }

                        var existingClubByNation = this.App.CurrentCompetition.Clubs.FirstOrDefault(c => c.Name == dbClub.Name);
                        if (existingClubByNation.IsNotNull())
                        {
                            return existingClubByNation;
                        }                        
                    }
                }

                dbClub.Serie = App.CurrentCompetition.Serie;
                dbClub.Competition = App.CurrentCompetition;
                ClubHelper.SetClubRegionalDataSoft(dbClub);

                dbClub.UpdateNavigation();
            }

    
            return dbClub;
        }

        /// <summary>
        /// Builds a Competitor from the row's columns. It returns a matching competitor of the
        /// competition, with some fields merged in, or attaches the new one. Match order:
        /// competitor code with club region, then code with club name, then kid id when there is no
        /// code, and finally a search by first name, last name, year of birth, club name and bib.
        /// An exception while reading the row returns null, which the callers treat as no
        /// competitor.
        /// </summary>
        private Competitor CreateOrFindCompetitor(ImportContent impC)
        {            
            Competitor dbComp;
            // Marks that no club name column was read. The name search at the end skips the club
            // filter while clubname still holds this value.
            string badDefaultLastName = "SOME_UNLIKLEY_NAME";
            string clubname = badDefaultLastName;
            var clubRegion = "";
            try
            {
                dbComp = new Competitor();
                // The nation starts as the licence country, and a Nation column replaces it.
                if (LicenseHost?.License?.Country != null)
                {
                    dbComp.Nation = LicenseHost.License.Country;
                }

                for (int i = 0; i < impC.Count; i++)
                {
                    if (this.importDefinition[i] == ImportField.None)
                    {
                        continue;
                    }
                    var obj = impC[i];
                    if (obj == null)
                    {
                        continue;
                    }
                    switch (this.importDefinition[i])
                    {
                        case ImportField.CompetitorCode:
                            dbComp.Code = obj.ToString().Trim();
                            break;
                        case ImportField.CompetitorTransponder:
                            dbComp.Transpondercode = obj.ToString().Trim();
                            break;
                        case ImportField.CompetitorSecondaryTransponder:
                            dbComp.SecondaryTranspondercode = obj.ToString().Trim();
                            break;
                        case ImportField.CompetitorTertiaryTransponder:
                            dbComp.TertiaryTranspondercode = obj.ToString().Trim();
                            break;
                        case ImportField.CompetitorQuaternaryTransponder:
                            dbComp.QuaternaryTranspondercode = obj.ToString().Trim();
                            break;
                        case ImportField.Firstname:
                            dbComp.Firstname = obj.ToString().Trim();
                            break;
                        case ImportField.Lastname:
                            dbComp.Lastname = obj.ToString().Trim();
                            break;
                        // "Anna Maria Smith" gives first name "Anna" and last name "Maria Smith".
                        // A single word leaves both names unset.
                        case ImportField.FirstnameLastname:
                        {
                            var cpName = obj.ToString().Split(' ').ToList();
                            if (cpName.Count < 2)
                            {
                                break;
                            }

                            dbComp.Firstname = cpName[0].Trim();
                            cpName.RemoveAt(0);
                            dbComp.Lastname = cpName.ToDelimitedString(" ").Trim();

                            break;
                        }
                        // Reverse order: "Smith Anna Maria" gives last name "Smith" and first name
                        // "Anna Maria".
                        case ImportField.LastnameFirstname:
                        {
                            var cpName = obj.ToString().Split(' ').ToList();
                            if (cpName.Count < 2)
                            {
                                break;
                            }

                            dbComp.Lastname = cpName[0].Trim();
                            cpName.RemoveAt(0);
                            dbComp.Firstname = cpName.ToDelimitedString(" ").Trim();

                            break;
                        }  
                        // Comma-separated: "Smith, Anna" gives last name "Smith" and first name
                        // "Anna". Text without a comma leaves both names unset.
                        case ImportField.LastnameFirstnameSeparated:
                        {
                            var cpName = obj.ToString().Split(',').ToList();
                            if (cpName.Count < 2)
                            {
                                break;
                            }

                            dbComp.Lastname = cpName[0].Trim();
                            cpName.RemoveAt(0);
                            dbComp.Firstname = cpName.ToDelimitedString(" ").Trim();

                            break;
                        }

                        // Mixed is tested first because "mixed" also starts with "m". Anything not
                        // starting with x, mix or m, including an empty cell, becomes Female.
                        case ImportField.Gender:
                        {
                            if (obj.ToString().ToLower().StartsWith("x") || obj.ToString().ToLower().StartsWith("mix"))
                            {
                                dbComp.Gender = Dradetra.Athletics.Enums.Gender.Mixed;
                                break;
                            }

                            if (obj.ToString().ToLower().StartsWith("m"))
                            {
                                dbComp.Gender = Dradetra.Athletics.Enums.Gender.Male;
                                break;
                            }

                            dbComp.Gender = Dradetra.Athletics.Enums.Gender.Female;
                            break;
                        }
                        case ImportField.Bib:
                            dbComp.Bib = obj.ToString();
                            break;
                        case ImportField.ParaClassification:
                            dbComp.ParaClassification = obj.ToString();
                            break;
                        case ImportField.Nation:
                            dbComp.Nation = obj.ToString();
                            break;
                        case ImportField.Yob:
                            // An empty cell leaves the year unset. int.Parse throws on text, and
                            // the whole row then yields no competitor.
                            if (!String.IsNullOrWhiteSpace(obj.ToString()))
                            {
                                dbComp.Yob = int.Parse(obj.ToString());
                            }
                            break;
                        // Unlike Yob, an empty month or day cell also reaches int.Parse and
                        // throws, so the row yields no competitor.
                        case ImportField.Mob:
                            dbComp.Mob = int.Parse(obj.ToString());
                            break;
                        case ImportField.Dob:
                            dbComp.Dob = int.Parse(obj.ToString());
                            break;
                        case ImportField.Birthdate:
                            // A value that makes the Birthdate setter throw is ignored, and the
                            // row goes on.
                            try
                            {
                                dbComp.Birthdate = obj.ToString();
                            } catch(Exception)
                            {
                                // do nothing
                            }
                            break;
                        // Club name and region are used only for the matching below, not stored on
                        // the competitor.
                        case ImportField.Clubname:
                        {
                            clubname = obj.ToString();
                            break;
                        }
                        case ImportField.ClubRegion:
                        {
                            clubRegion = obj.ToString();
                            break;
                        }
                        case ImportField.KidId:
                        {
                            dbComp.UKC_KidId = obj.ToString();
                            break;
                        }
                        case ImportField.WorldAthleticsId:
                        {
                            dbComp.WorldAthleticsId = obj.ToString();
                            break;
                        }
                        case ImportField.SdmsId:
                        {
                            dbComp.SdmsId = obj.ToString();
                            break;                        
                        }
                        case ImportField.SpeakerComment:
                        {
                            dbComp.SpeakerComment = obj.ToString();
                            break;
                        }
                        case ImportField.Street:
                        {
                            dbComp.Street = obj.ToString();
                            break;
                        }
                        case ImportField.Email:
                        {
                            dbComp.Email = obj.ToString();
                            break;
                        }
                        case ImportField.Town:
                        {
                            dbComp.Town = obj.ToString();
                            break;
                        }
                        case ImportField.Zip:
                        {
                            dbComp.Zip = obj.ToString();
                            break;
                        }
                        case ImportField.CompetitorRegion:
                        {
                            dbComp.Region = obj.ToString();
                            break;
                        }
                        case ImportField.GerGuid:
                        {
                            var strGuid = obj.ToString();
                            Guid newGuid;
                            // Only valid GUID text sets GuidCode. Other text is ignored.
                            if (Guid.TryParse(strGuid, out newGuid))
                            {
                                dbComp.GuidCode = newGuid;
                            }

                            break;
                        }

                    }
                }
            }
            catch (Exception)
            {
                dbComp = null;
            }

            if (dbComp != null)
            {
                if (!String.IsNullOrWhiteSpace(dbComp.Code))
                {
                    if (!String.IsNullOrWhiteSpace(clubRegion))
                    {
                        // Matches the same code and club region, with bibs equal unless either is
                        // blank. The match gets the row's para classification appended if not
                        // already contained, the row's bib if set, and the GUID only when it had
                        // none.
                        var existingComp = this.App.CurrentCompetition.Competitors.FirstOrDefault(c => { 
                            if(c.Code == dbComp.Code)
                            {
                                if(c.Club?.Region == clubRegion)
                                {
                                    return (String.IsNullOrWhiteSpace(dbComp.Bib) || String.IsNullOrWhiteSpace(c.Bib) || dbComp.Bib == c.Bib);
                                }
                            }
                            return false;
                        });
                        if (existingComp.IsNotNull())
                        {
                            if (!existingComp.ParaClassification.Contains(dbComp.ParaClassification))
                            {
                                // Example of the merge: "T11" plus "F11" gives "T11,F11", and an
                                // empty value plus "T12" gives ",T12", trimmed to "T12". Contains
                                // is a substring test, so "T1" is not added to "T11", and an empty
                                // new value is never added.
                                existingComp.ParaClassification = $"{existingComp.ParaClassification},{dbComp.ParaClassification}".TrimStart(',');
                            }
                            if (!String.IsNullOrWhiteSpace(dbComp.Bib))
                            {
                                existingComp.Bib = dbComp.Bib;
                            }
                            if (dbComp.GuidCode.HasValue)
                            {
                                if (!existingComp.GuidCode.HasValue)
                                {
                                    existingComp.GuidCode = dbComp.GuidCode;
                                }
                            }
                            return existingComp;
                        }
                    }
                    // Second code match, by club name. Without a club column, clubname still holds
                    // the marker value, so this search only matches a competitor whose club has
                    // that exact name. Here a non-blank region from the row is also copied when
                    // OverrideActive is on or the match has none.
                    if (!String.IsNullOrWhiteSpace(clubname))
                    {
                        var existingComp = this.App.CurrentCompetition.Competitors.FirstOrDefault(c => {
                            if (c.Code == dbComp.Code)
                            {
                                if (c.Club?.Name == clubname)
                                {
                                    return (String.IsNullOrWhiteSpace(dbComp.Bib) || String.IsNullOrWhiteSpace(c.Bib) || dbComp.Bib == c.Bib);
                                }
                            }
                            return false;
                        });
                        if (existingComp.IsNotNull())
                        {
                            if (!existingComp.ParaClassification.Contains(dbComp.ParaClassification))
                            {
                                existingComp.ParaClassification = $"{existingComp.ParaClassification},{dbComp.ParaClassification}".TrimStart(',');
                            }
                            if (!String.IsNullOrWhiteSpace(dbComp.Bib))
                            {
                                existingComp.Bib = dbComp.Bib;
                            }
                            if (dbComp.GuidCode.HasValue)
                            {
                                if (!existingComp.GuidCode.HasValue)
                                {
                                    existingComp.GuidCode = dbComp.GuidCode;
                                }
                            }
                            if (!String.IsNullOrWhiteSpace(dbComp.Region))
                            {
                                if (this.OverrideActive || String.IsNullOrWhiteSpace(existingComp.Region))
                                {
                                    existingComp.Region = dbComp.Region;
                                }
                            }
                            return existingComp;
                        }
                    }
                }
                else if (!String.IsNullOrWhiteSpace(dbComp.UKC_KidId))
                {
                    // The kid id is compared without case and used only when the row has no
                    // competitor code.
                    var existingComp = this.App.CurrentCompetition.Competitors.FirstOrDefault(c => c.UKC_KidId.ToLower() == dbComp.UKC_KidId.ToLower());
                    if (existingComp.IsNotNull())
                    {
                        return existingComp;
                    }
                }

                // Fallback search. Each filter applies only when its value is set, and the club
                // name filter also needs a club column and OverrideActive off. A row with none of
                // these values matches the first competitor whose Type is at least 0. Names
                // compare without case; club name and bib must match exactly.
                var whereFind = this.App.CurrentCompetition.Competitors.Where(x => x.Type >= 0);
                if (!String.IsNullOrWhiteSpace(dbComp.Firstname))
                {
                    whereFind = whereFind.Where(c => String.Equals(c.Firstname, dbComp.Firstname, StringComparison.InvariantCultureIgnoreCase));
                }
                if (!String.IsNullOrWhiteSpace(dbComp.Lastname))
                {
                    whereFind = whereFind.Where(c => String.Equals(c.Lastname, dbComp.Lastname, StringComparison.InvariantCultureIgnoreCase));
                }
                if (dbComp.Yob > 0)
                {
                    whereFind = whereFind.Where(c => c.Yob == dbComp.Yob);
                }


                if (!String.IsNullOrWhiteSpace(clubname) && clubname != badDefaultLastName && !this.OverrideActive)
                {
                    whereFind = whereFind.Where(c => c.Club?.Name == clubname);
                }

                if (!String.IsNullOrWhiteSpace(dbComp.Bib))
                {
                    whereFind = whereFind.Where(c => dbComp.Bib == c.Bib);
                }

                var comp = whereFind.FirstOrDefault();
                if (comp != null)
                {
                    if (!comp.ParaClassification.Contains(dbComp.ParaClassification))
                    {
                        comp.ParaClassification = $"{comp.ParaClassification},{dbComp.ParaClassification}".TrimStart(',');
                    }
                    if (!String.IsNullOrWhiteSpace(dbComp.Bib))
                    {
                        comp.Bib = dbComp.Bib;
                    }
                    if (dbComp.GuidCode.HasValue)
                    {
                        if (!comp.GuidCode.HasValue)
                        {
                            comp.GuidCode = dbComp.GuidCode;
                        }
                    }
                    // Only a match from this name search also takes over the row's non-blank
                    // transponder codes; the code and kid id matches above don't.
                    if(!String.IsNullOrWhiteSpace(dbComp.Transpondercode))
                    {
                        comp.Transpondercode = dbComp.Transpondercode;
                    }
                    if (!String.IsNullOrWhiteSpace(dbComp.SecondaryTranspondercode))
                    {
                        comp.SecondaryTranspondercode = dbComp.SecondaryTranspondercode;
                    }
                    if (!String.IsNullOrWhiteSpace(dbComp.TertiaryTranspondercode))
                    {
                        comp.TertiaryTranspondercode = dbComp.TertiaryTranspondercode;
                    }
                    if (!String.IsNullOrWhiteSpace(dbComp.QuaternaryTranspondercode))
                    {
                        comp.QuaternaryTranspondercode = dbComp.QuaternaryTranspondercode;
                    }
                    if (!String.IsNullOrWhiteSpace(dbComp.Region))
                    {
                        if(this.OverrideActive || String.IsNullOrWhiteSpace(comp.Region))
                        {
                            comp.Region = dbComp.Region;
                        }                        
                    }

                    return comp;
                }

                dbComp.Serie = App.CurrentCompetition.Serie;
                dbComp.Competition = App.CurrentCompetition;
                CompetitorHelper.SetCompetitorCodeSoft(dbComp);

                dbComp.UpdateNavigation();

            }
            return dbComp;
        }
       
        /// <summary>
        /// Finds or creates the relay entry for the row's event class. The club comes from the row,
        /// or else from the competitor, and without either the result is null. A relay name is
        /// looked up first; several entries with that name are narrowed by number and club name, or
        /// to the club's lowest number. Without a name, number and club are used, or the club's
        /// lowest-numbered relay. So rows of one club without name or number all land in the same
        /// relay.
        /// </summary>
        private Entry createOrFindRelay(ImportContent impC, Club club, EventsClasses evcl, Competitor comp)
        {
            // get relay number

            Entry ret = null;

            int relayNumber = 0;
            string relayName = "";
            var clubToUse = club;
            if (club == null)
            {
                clubToUse = comp?.Club;
            }
            if (clubToUse == null)
            {
                return null;
            }
            try
            {
                for (int i = 0; i < impC.Count; i++)
                {
                    if(this.importDefinition[i] == ImportField.None)
                    {
                        continue;
                    }
                    var obj = impC[i];
                    if (obj == null)
                    {
                        continue;
                    }
                    string value = obj.ToString();
                    if(String.IsNullOrWhiteSpace(value))
                    {
                        continue;
                    }
                    switch (this.importDefinition[i])
                    {
                        case ImportField.RelayNumber:
                            // TryParse leaves 0 for text that isn't a number, which counts as no
                            // number.
                            int.TryParse(value, out relayNumber);
                            
                            break;
                        case ImportField.RelayName:
                            relayName = value;
                            break;
                    }
                }
            } catch(Exception)
            {
                // do nothing
            }

            // The lookups below search only this event class's entries.
            var evclEntries = evcl.getEntries();

            // get relay by eventclass, name, relaynumber, club (in this order of priority)
            if(relayName.IsNotNullOrWhitespace())
            {
                var fitToNameEntries = evclEntries.Where(e => e.Competitor?.Name == relayName).ToList();
                if (fitToNameEntries.Count == 1)
                {
                    ret = fitToNameEntries.First();
                }
                else if(fitToNameEntries.Count > 1)
                {
                    // more than one relay with correct name in given eventsclass. very unlikely but possible
                    if (relayNumber > 0)
                    {
                        ret = fitToNameEntries.FirstOrDefault(e => e.Competitor?.RelayNumber == relayNumber && e.Competitor?.Club?.Name == clubToUse?.Name);

                    }
                    else
                    {
                        ret = fitToNameEntries.OrderBy(e => e.Competitor?.RelayNumber).FirstOrDefault(e => e.Competitor?.Club?.Name == clubToUse?.Name);
                    }
                }
            }
            else
            {
                if (relayNumber > 0)
                {
                    ret = evclEntries.FirstOrDefault(e => e.Competitor?.RelayNumber == relayNumber && e.Competitor?.Club?.Name == clubToUse?.Name);

                }
                else
                {
                    ret = evclEntries.OrderBy(e => e.Competitor?.RelayNumber).FirstOrDefault(e => e.Competitor?.Club?.Name == clubToUse?.Name);
                }
            }
            

            if (ret == null)
            {
                Competitor relayComp = null;
                // Picks the smallest positive number not used by this club's entries. Example:
                // numbers 1, 2 and 4 give Range(1, max(4 + 1, 3 + 1)), that is 1 to 5, minus {1,
                // 2, 4}, so 3. Numbers 1, 2 and 3 give 1 to 4, so 4. The range holds more numbers
                // than there are entries, so First always finds one.
                if (relayNumber < 1)
                {
                    var evclEntriesSorted = evclEntries.Where(e => e.Club == clubToUse && e.Competitor.IsNotNull()).OrderBy(e => e.Competitor.RelayNumber).ToList();
                    if (evclEntriesSorted.Count > 0)
                    {
                        relayNumber = Enumerable.Range(1, Math.Max(evclEntriesSorted.Last().Competitor.RelayNumber + 1, evclEntriesSorted.Count + 1)).Except(evclEntriesSorted.Select(r => r.Competitor.RelayNumber)).First();
                    }
                    else
                    {
                        relayNumber = 1;
                    }
                }

                // With reuse allowed, a club relay competitor is taken when its number, or its
                // name if the row gives one, and its class gender match, and none of its single
                // entries is in this event class. Otherwise a new relay competitor is made.
                if (!GenerateOneRelayCompetitorPerEntry)
                {
                    if (String.IsNullOrWhiteSpace(relayName))
                    {
                        relayComp = clubToUse?.Relays.FirstOrDefault(r => r.RelayNumber == relayNumber && r.Gender == evcl.Class.Gender && !r.SingleEntries.Any(e => evclEntries.Contains(e)));
                    }
                    else
                    {
                        relayComp = clubToUse?.Relays.OrderBy(r => r.RelayNumber).FirstOrDefault(r => r.Name == relayName && r.Gender == evcl.Class.Gender && !r.SingleEntries.Any(e => evclEntries.Contains(e)));
                    }
                }

                if (relayComp == null)
                {
                    relayComp = new Competitor(this.App.CurrentCompetition.Serie);
                    relayComp.Type = Dradetra.Athletics.Enums.CompetitorType.Relay;
                    relayComp.Competition = App.CurrentCompetition;
                    relayComp.RelayNumber = relayNumber;
                    if (String.IsNullOrWhiteSpace(relayName))
                    {
                        // Name and club of a new relay come from the club used for the lookup,
                        // which is the row's club or else the competitor's club.
                        relayComp.Lastname = clubToUse?.Name + " " + relayNumber;
                    }
                    else
                    {
                        relayComp.Lastname = relayName;
                    }
                    relayComp.Club = clubToUse;
                    relayComp.Gender = evcl.Class.Gender;
                    relayComp.Nation = clubToUse?.Nation;

                    relayComp.UpdateNavigation();
                }

                //createSingleEntry for relay
                ret = CreateSingleEntry(impC, evcl, relayComp);
            }

            return ret;
        }

        /// <summary>
        /// Team variant of the relay lookup, using multi entries and team numbers. It also reads a
        /// squad number. An unmatched row always gets a new team competitor named "&lt;club&gt;
        /// &lt;class short&gt; &lt;number&gt;", with the event's gender. A new team entry is
        /// initialized with the settings' relay count, a found one is rebuilt and initialized with
        /// 0, and a positive squad number is applied in both cases.
        /// </summary>
        private Entry createOrFindTeam(ImportContent impC, Club club, EventsClasses evcl, Competitor comp)
        {
            MultiEntry ret = null;
            int teamNumber = 0;
            string teamName = "";
            int squadNumber = 0;
            var clubToUse = club;
            if (club == null)
            {
                clubToUse = comp?.Club;
            }
            if(clubToUse==null)
            {
                return null;
            }

            try
            {
                for (int i = 0; i < impC.Count; i++)
                {
                    if(this.importDefinition[i] == ImportField.None)
                    {
                        continue;
                    }
                    var obj = impC[i];
                    if (obj == null)
                    {
                        continue;
                    }
                    string value = obj.ToString();
                    if(String.IsNullOrWhiteSpace(value))
                    {
                        continue;
                    }
                    switch (this.importDefinition[i])
                    {
                        case ImportField.TeamNumber:
                            // As for relays, text that isn't a number leaves 0, which counts as no
                            // team number.
                            int.TryParse(value, out teamNumber);
                            break;
                        case ImportField.TeamName:
                            teamName = value;
                            break;
                        case ImportField.SquadNumber:
                            int.TryParse(value, out squadNumber);
                            break;
                    }
                }
            } catch(Exception)
            {
                // do nothing
            }
            
            // Event.MultiEntries holds the entries of every class of the event, so an entry of
            // another class with the same name, or the same number and club, can be matched.
            var evclEntries = evcl.Event.MultiEntries;
            // get team by eventclass, name, teamnumber, club (in this order of priority)
            if (teamName.IsNotNullOrWhitespace())
            {
                var fitToNameEntries = evclEntries.Where(e => e.Competitor?.Name == teamName).ToList();
                if (fitToNameEntries.Count == 1)
                {
                    ret = fitToNameEntries.First();
                }
                else if (fitToNameEntries.Count > 1)
                {
                    // more than one team with correct name in given eventsclass. very unlikely but possible
                    if (teamNumber > 0)
                    {
                        ret = fitToNameEntries.FirstOrDefault(e => e.Competitor?.TeamNumber == teamNumber && e.Competitor?.Club?.Name == clubToUse?.Name);

                    }
                    else
                    {
                        ret = fitToNameEntries.OrderBy(e => e.Competitor?.TeamNumber).FirstOrDefault(e => e.Competitor?.Club?.Name == clubToUse?.Name);
                    }
                }
            }
            else
            {
                if (teamNumber > 0)
                {
                    ret = evclEntries.FirstOrDefault(e => e.Competitor?.TeamNumber == teamNumber && e.Competitor?.Club?.Name == clubToUse?.Name);

                }
                else
                {
                    ret = evclEntries.OrderBy(e => e.Competitor?.TeamNumber).FirstOrDefault(e => e.Competitor?.Club?.Name == clubToUse?.Name);
                }
            }
            if (ret == null)
            {
                Competitor teamComp = null;
                // Uses the same free-number rule as relays. Team numbers 2 and 3 give the range 1
                // to 4 minus {2, 3}, so 1.
                if (teamNumber < 1)
                {
                    var evclEntriesSorted = evclEntries.Where(e => e.Club == clubToUse && e.Competitor.IsNotNull()).OrderBy(e => e.Competitor.TeamNumber).ToList();
                    if(evclEntriesSorted.Count > 0)
                    {
                        teamNumber = Enumerable.Range(1, Math.Max(evclEntriesSorted.Last().Competitor.TeamNumber + 1, evclEntriesSorted.Count+1)).Except(evclEntriesSorted.Select(r => r.Competitor.TeamNumber)).First();
                    }
                    else
                    {
                        teamNumber = 1;
                    }
                }

                // teamComp is always null here, so every unmatched row creates a new team
                // competitor.
                if (teamComp == null)
                {
                    teamComp = new Competitor(this.App.CurrentCompetition.Serie);
                    teamComp.Type = Dradetra.Athletics.Enums.CompetitorType.Team;
                    teamComp.Competition = App.CurrentCompetition;
                    teamComp.TeamNumber = teamNumber;
                    if (String.IsNullOrWhiteSpace(teamName))
                    {
                        teamComp.Lastname = clubToUse?.Name + " " + evcl.Class.Short + " " + teamNumber;
                    }
                    else
                    {
                        teamComp.Lastname = teamName;
                    }
                    teamComp.Club = clubToUse;
                    teamComp.Gender = evcl.Event.Gender;
                    teamComp.Nation = clubToUse?.Nation;

                    teamComp.UpdateNavigation();
                }

                //createMultiEntry for team
                ret = CreateMultiEntry(impC, evcl, teamComp);
                int relayNumberMax = 0;
                // Without an App, 0 is passed to InitializeTeamEntry, the same value a found team
                // entry gets.
                if (this.App != null)
                {
                    relayNumberMax = this.App.Settings.GenerateRelaysInTeamEvents;
                }
                ret.InitializeTeamEntry(relayNumberMax);

            }
            else
            {
                ret.RebuildChildLinksAndEntries();
                ret.InitializeTeamEntry(0);
            }
            // Applied to new and found team entries alike. A squad number of 0 or text that isn't
            // a number leaves the squad unchanged.
            if(0 < squadNumber)
            {
                ret.SetSquad(squadNumber);
            }
            return ret;
        }


        /// <summary>
        /// Saves the whole mapping list as JSON, including positions past the current grid.
        /// Json.NET writes enum values as numbers by default, so saved files depend on
        /// ImportField's numeric values.
        /// </summary>
        private void btn_SaveMapping_Click(object sender, RoutedEventArgs e)
        {
            string jsonData = JsonConvert.SerializeObject(this.importDefinition);
            var fd = new System.Windows.Forms.SaveFileDialog();
            fd.Filter = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:fd_importMapping_filterLabel") + "|*.tim";
            fd.Title = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:save_importmapping_title");
            var showover = fd.ShowDialog();
            if (showover != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            File.WriteAllText(fd.FileName, jsonData);
        }

        /// <summary>
        /// Loads a mapping file. A read or parse error shows the message and leaves the mapping
        /// unchanged. A file holding only null deserializes to null, which ApplyDefinitionsMapping
        /// treats as an empty mapping.
        /// </summary>
        private void btn_LoadMapping_Click(object sender, RoutedEventArgs e)
        {
            var fd = new System.Windows.Forms.OpenFileDialog();
            fd.Filter = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:fd_importMapping_filterLabel") + "|*.tim";
            fd.Title = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:load_importmapping_title");
            var showover = fd.ShowDialog();
            if (showover != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            List<ImportField> impDefs;
            try
            {
                string jsonData = File.ReadAllText(fd.FileName);
                impDefs = JsonConvert.DeserializeObject<List<ImportField>>(jsonData);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:load_importmapping_title"));
                return;
            }
            this.ApplyDefinitionsMapping(impDefs);



        }

        /// <summary>
        /// Applies a mapping by position to the current columns and updates their headers. Missing
        /// positions become None, and extra entries are ignored. The list is applied as given, even
        /// when it maps one field to several columns. It relies on importDefinition having at least
        /// as many entries as there are columns, which generateGridColumns ensures.
        /// </summary>
        private void ApplyDefinitionsMapping(List<ImportField> mappingList)
        {
            if(mappingList == null)
            {
                mappingList = new List<ImportField>();
            }

            for(int i=0; i< this.dg_ImportPreview.Columns.Count; i++)
            {
                ImportField def = ImportField.None;
                if (mappingList.Count > i)
                {
                    def = mappingList[i];
                }

                ((TextBlock)this.dg_ImportPreview.Columns[i].Header).Text = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:ImportField_" + def.ToString());
                this.importDefinition[i] = def;


            }
        }

        /// <summary>
        /// After confirmation, headers and visible mappings are set to None through
        /// ApplyDefinitionsMapping. The loop then also resets positions beyond the grid, so a
        /// later, wider file starts fully unmapped.
        /// </summary>
        private void btn_ClearMapping_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:clear_column_assignment_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:clear_column_assignment_caption"), MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }
            
            this.ApplyDefinitionsMapping(new List<ImportField>());
            for (int i = 0; i < this.importDefinition.Count; i++)
            {
                this.importDefinition[i] = ImportField.None;
            }
            return;

        }
    }
}
