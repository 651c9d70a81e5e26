/*
 * Provides the record-management screen of a WPF application: manual entry and deletion of records
 * and record trackers, a record recalculation over all entries, a CSV export, a CSV or Excel
 * import with a per-column field mapping, and a generated yearly-best record per event and class.
 * Imported rows land in ImportContent as lists of cell strings. The parallel importDefinition list
 * holds, per preview column index, which RecordImportField that column feeds.
 * btn_StartImport_Records walks both lists together to build Record objects. The export writes a
 * marker line and a fixed column order, which importCsv recognizes and maps back automatically
 * through ApplyDefinitionsMapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.Converter;
using MoreLinq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.ExternalInterfaces.InternalFormats.BaseData;
using norririo.resources.Helper;
using Newtonsoft.Json;
using System.Windows.Data;
using System.IO;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using DialogResult = System.Windows.Forms.DialogResult;
using WPFLocalizeExtension.Extensions;
using Record = norririo.competition.Record;
using Event = norririo.jsondata.Event;
using RecordSubType = Dradetra.Athletics.Enums.RecordSubType;
using RecordType = Dradetra.Athletics.Enums.RecordType;

namespace norririo.UI {
    /// <summary>
    /// Interaktionslogik für ucRecords.xaml
    /// </summary>
    public partial class ucRecords {
        /// <summary>
        /// The metadata default is null and is shared by all instances, so the constructor gives
        /// each instance its own list before InitializeComponent runs.
        /// </summary>
        public static readonly DependencyProperty ImportContentProperty = DependencyProperty.Register("ImportContent", typeof(ObservableList<List<object>>), typeof(ucRecords), new PropertyMetadata(null));
        public ObservableList<List<object>> ImportContent {
            get { return (ObservableList<List<object>>)GetValue(ImportContentProperty); }
            set { SetValue(ImportContentProperty, value); }
        }


        /// <summary>
        /// Field assignment per preview column index, kept in step with the preview grid's columns.
        /// generateGridColumns only appends to it and never removes entries, so after a narrower
        /// file it can be longer than the column count, and assignments from a previous file carry
        /// over to the same positions.
        /// </summary>
        private readonly List<RecordImportField> importDefinition;


        /// <summary>
        /// Returns the part of importDefinition that matches an existing preview column, for
        /// example the first 5 entries when the grid has 5 columns but the list holds 8 from an
        /// earlier, wider file.
        /// </summary>
        private List<RecordImportField> ImportDefinitionsInUse {
            get {
                if (importDefinition != null) {
                    return importDefinition.Take(dg_ImportPreview.Columns.Count).ToList();
                }

                return new List<RecordImportField>();
            }
        }

        /// <summary>
        /// When true, the import and the content check skip ImportContent[0], for example a header
        /// row.
        /// </summary>
        public static readonly DependencyProperty IgnoreFirstRowProperty = DependencyProperty.Register("IgnoreFirstRow", typeof(bool), typeof(ucRecords), new PropertyMetadata(false));
        public bool IgnoreFirstRow {
            get { return (bool)GetValue(IgnoreFirstRowProperty); }
            set { SetValue(IgnoreFirstRowProperty, value); }
        }


        /// <summary>
        /// One context menu shared by every preview column header; each header TextBlock carries
        /// its column in Tag so the menu handler can find the column index.
        /// </summary>
        private readonly ContextMenu _headerMenu;

        /// <summary>
        /// The import list and the mapping list are created before InitializeComponent so the XAML
        /// bindings see non-null objects; the header menu can only be looked up after
        /// InitializeComponent has loaded the resources.
        /// </summary>
        public ucRecords() {
            ImportContent = new ObservableList<List<object>>();
            importDefinition = new List<RecordImportField>();
            InitializeComponent();
            _headerMenu = (ContextMenu)FindResource("headerContextMenu");
            
        }

        /// <summary>
        /// Writes one semicolon-separated line per record in the same field order that importCsv
        /// assigns when it sees the marker line. A record whose event short name matches no known
        /// event (compared case-insensitively against both the national and the international short
        /// name) is left out of the file.
        /// </summary>
        private void but_ExportRecordsFile(object sender, RoutedEventArgs e) {
            if (!App.CurrentCompetition.Records.Any()) {
                return;
            }

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "Rekorde (*.csv)|*.csv";
            if (saveFileDialog.ShowDialog() != DialogResult.OK) {
                return;
            }

            var sb = new System.Text.StringBuilder();
            // Marker line that importCsv looks for to switch to the fixed column mapping.
            sb.AppendLine(";;;NORRIRIO Records");

            foreach (var record in App.CurrentCompetition.Records) {
                var recEventShort = record.EventShort.ToLower();

                var evt = StaticJsonStore.JEvents.Values.FirstOrDefault(
                    v =>
                        v.Shortname.ToLower() == recEventShort ||
                        v.ShortnameInternational.ToLower() == recEventShort);
                if (evt != null) {
                    // The value is formatted according to the event's measure type, so the same
                    // stored number can come out as a time or as a distance.
                    var stringValue = record.OutputValue(evt.strTypeMeasure);

                    sb.Append(record.Code);
                    sb.Append(";");
                    sb.Append(record.ClassShort);
                    sb.Append(";");
                    sb.Append(record.EventShort);
                    sb.Append(";");
                    sb.Append(record.TypeValue);
                    sb.Append(";");
                    sb.Append(stringValue);
                    sb.Append(";");
                    sb.Append(record.Wind);
                    sb.Append(";");
                    sb.Append(record.CompetitorLastName);
                    sb.Append(";");
                    sb.Append(record.CompetitorFirstName);
                    sb.Append(";");
                    sb.Append(record.CompetitorNation);
                    sb.Append(";");
                    // A year of birth of 0 or below is written as an empty field.
                    if (record.CompetitorYob > 0) {
                        sb.Append(record.CompetitorYob);
                    }
                    else {
                        sb.Append("");
                    }
                    sb.Append(";");
                    sb.Append(record.Location_Nation);
                    sb.Append(";");
                    sb.Append(record.Location_Town);
                    sb.Append(";");
                    // Dates in or before the year 1800, which includes an unset DateTime, are
                    // written as an empty field; others are written as day.month.year.
                    if (record.Date.Year > 1800) {
                        sb.Append(record.Date.ToString("dd.MM.yyyy"));
                    }
                    else {
                        sb.Append("");
                    }
                    sb.Append(";");

                    sb.Append(record.Gender);
                    sb.Append(";");
                    sb.AppendLine(record.Environment.ToString());
                }
            }

            // The file is written as UTF-8, the same encoding importCsv reads with.
            File.WriteAllText(saveFileDialog.FileName, sb.ToString(), System.Text.Encoding.UTF8);

            MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:export_success"));
        }

        /// <summary>
        /// Does nothing when the competition has no records; otherwise the trackers are generated
        /// by the competition and then saved.
        /// </summary>
        private void but_GenerateTrackers(object sender, RoutedEventArgs e) {
            if (!App.CurrentCompetition.Records.Any()) {
                return;
            }

            App.CurrentCompetition.GenerateRecordTrackers();
            App.DataBase.SaveChanges();
        }

        #region Nav events

        /// <summary>
        /// Return creates a tracker only when both code and name are filled. Otherwise the key is
        /// left unhandled so it reaches the default handling.
        /// </summary>
        private void gd_NewTracker_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return) {
                if (string.IsNullOrEmpty(cb_Tracker_Code.Text)) {
                    e.Handled = false;
                    return;
                }

                if (string.IsNullOrEmpty(cb_Tracker_Name.Text)) {
                    e.Handled = false;
                    return;
                }

                if (!(System.Windows.Application.Current is App app)) {
                    return;
                }
                GenerateNewTracker();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Both type and subtype must be selected, or nothing happens and no message is shown. A
        /// code is rejected when another tracker of the current competition already uses it,
        /// compared case-insensitively, so "ab" clashes with "AB". On success the tracker is linked
        /// to the current serie and competition, saved, and the input fields are reset for the next
        /// entry.
        /// </summary>
        private void GenerateNewTracker() {
            if (ecb_Tracker_type.SelectedItem == null) {
                return;
            }

            if (ecb_Tracker_subtype.SelectedItem == null) {
                return;
            }

            var tr = new TrackingRecordItem();
            tr.Code = cb_Tracker_Code.Text;
            tr.RecordType = (RecordType)ecb_Tracker_type.SelectedItem;
            tr.RecordSubType = (RecordSubType)ecb_Tracker_subtype.SelectedItem;
            tr.Longname = cb_Tracker_Name.Text;

            if (string.IsNullOrEmpty(tr.Code)) {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_code_entered"));
                return;
            }

            if (string.IsNullOrEmpty(tr.Longname)) {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_name_entered"));
                return;
            }
            
            if (App.CurrentCompetition.TrackingRecordItems.Any(r=>r.Code.ToLower()==tr.Code.ToLower())) {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:code_not_unique"));
                
                return;
            }

            tr.Serie = App.CurrentCompetition.Serie;
            tr.Competition = App.CurrentCompetition;
            // UpdateNavigation is called after Serie and Competition are set, so the tracker's
            // links are in place before it is saved.
            tr.UpdateNavigation();
            App.DataBase.SaveChanges();
            cb_Tracker_Code.Text = "";
            ecb_Tracker_type.SelectedIndex = -1;
            ecb_Tracker_subtype.SelectedIndex = -1;
            cb_Tracker_Name.Text = "";
        }

        private void btn_AddNewTrackerClick(object sender, RoutedEventArgs e) {
            GenerateNewTracker();
        }

        /// <summary>
        /// Handling the DataGrid delete command here, with CanExecute left false, keeps the grid
        /// from removing the row itself. Deletion goes through deleteTracker, which asks for
        /// confirmation first.
        /// </summary>
        private void dgTrackers_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            var grdTrackers = (DataGrid)sender;
            if (e.Command == DataGrid.CommitEditCommand) {
                DataGridEditingUnit currentItem = (DataGridEditingUnit)e.Parameter;
            }

            if (Equals(e.Command, DataGrid.DeleteCommand)) {
                var tr = grdTrackers.SelectedItem as TrackingRecordItem;

                deleteTracker(tr);

                e.Handled = true;
            }
        }

        /// <summary>
        /// Returns true only if the user confirms with OK; the tracker is then unlinked through
        /// DeleteNavigations and the change is saved.
        /// </summary>
        private bool deleteTracker(TrackingRecordItem tr) {
            var result = MessageBox.Show(
                $"{tr.Longname}: {LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_delete_text")}",
                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Events_delete_caption"),
                MessageBoxButton.OKCancel);

            if (result != MessageBoxResult.OK) {
                return false;
            }

            tr.DeleteNavigations();

            App?.DataBase?.SaveChanges();

            return true;
        }

        /// <summary>
        /// The delete button sits inside a grid row, so its DataContext is the tracker of that row.
        /// </summary>
        private void ButDeleteTracker_OnClick(object sender, RoutedEventArgs e) {
            var butDelete = sender as Button;
            if (butDelete == null) {
                return;
            }
            var tr = (TrackingRecordItem)butDelete.DataContext;
            if (tr == null) {
                return;
            }
            deleteTracker(tr);
        }

        /// <summary>
        /// After a Yes, every single entry that has a heat group recalculates its records. They are
        /// processed in order of round date, then round time, then heat position. All multi entries
        /// follow. The changed entries and all competition records are then sent in one network
        /// notification.
        /// </summary>
        private void btn_Recalc_Records(object sender, RoutedEventArgs e) {
            if (MessageBox.Show(
                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:recalc_records_text"),
                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:recalc_records_caption"),
                MessageBoxButton.YesNo) == MessageBoxResult.No) {
                return;
            }

            List<EntityBase> updEntities = new List<EntityBase>();
            foreach (SingleEntry singleEntry in App.CurrentCompetition.Serie.SingleEntries.Where(s => s.HeatGroup != null).OrderBy(s => s.Round.Date).ThenBy(s => s.Round.Time).ThenBy(s => s.HeatPosition)) {
                singleEntry.ReCalcRecords();
                updEntities.Add(singleEntry);
            }
            foreach (MultiEntry multiEntry in App.CurrentCompetition.Serie.MultiEntries) {
                multiEntry.ReCalcRecords();
                updEntities.Add(multiEntry);
            }

            updEntities.AddRange(App.CurrentCompetition.Records);

            GlobalListener.Instance.NotifyNetwork("this", updEntities, null, null, NetworkChangeHandleType.Instance);
        }
        #endregion

        #region Nav events

        /// <summary>
        /// Return creates a record only when code, class, event, value, last name, first name,
        /// location and date are all filled. GenerateNewRecord itself checks only code, class,
        /// event and value, so the Add button can create a record with the other fields empty.
        /// </summary>
        private void gd_NewRecord_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return) {
                if (string.IsNullOrEmpty(cb_Record_Code.Text)) {
                    e.Handled = false;
                    return;
                }

                if (string.IsNullOrEmpty(cb_Record_Class.Text)) {
                    e.Handled = false;
                    return;
                }

                if (string.IsNullOrEmpty(cb_Record_Event.Text)) {
                    e.Handled = false;
                    return;
                }

                if (string.IsNullOrEmpty(cb_Record_Value.Text)) {
                    e.Handled = false;
                    return;
                }

                if (string.IsNullOrEmpty(cb_Record_Lastname.Text)) {
                    e.Handled = false;
                    return;
                }

                if (string.IsNullOrEmpty(cb_Record_Firstname.Text)) {
                    e.Handled = false;
                    return;
                }

                if (string.IsNullOrEmpty(cb_Record_Location.Text)) {
                    e.Handled = false;
                    return;
                }
                if (!dp_Record_Date.SelectedDate.HasValue) {
                    e.Handled = false;
                    return;
                }

                if (!(System.Windows.Application.Current is App app)) {
                    return;
                }
                GenerateNewRecord();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Builds a record from the input fields, validates them one at a time, showing a message
        /// for the first empty one, then resolves the event and converts the value text into the
        /// stored number. If no known event matches the entered short name, the record is still
        /// saved but its Value is not set. After saving, the inputs are cleared and focus returns
        /// to the code box for the next entry.
        /// </summary>
        private void GenerateNewRecord() {
            var se = new Record();
            se.Code = cb_Record_Code.Text;
            se.ClassShort = cb_Record_Class.Text;
            se.EventShort = cb_Record_Event.Text;
            se.TypeValue = cb_Record_TypeValue.Text;
            var newVal = cb_Record_Value.Text;
            se.CompetitorLastName = cb_Record_Lastname.Text;
            se.CompetitorFirstName = cb_Record_Firstname.Text;
            se.Location_Town = cb_Record_Location.Text;
            if (dp_Record_Date.SelectedDate.HasValue) {
                se.Date = dp_Record_Date.SelectedDate.Value;
            }

            if (string.IsNullOrEmpty(se.Code)) {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_code_entered"));
                return;
            }

            if (string.IsNullOrEmpty(se.ClassShort)) {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_class_entered"));
                return;
            }

            if (string.IsNullOrEmpty(se.EventShort)) {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_event_entered"));
                return;
            }

            if (string.IsNullOrEmpty(newVal)) {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_value_entered"));
                return;
            }

            Event evt = null;
            if (!string.IsNullOrEmpty(se.EventShort)) {
                // The entered text may be either the national or the international short name. On
                // a match both names are replaced by the event's own spelling, so "100M" is stored
                // in the catalogue's casing.
                var recEventShort = se.EventShort.ToLower();

                evt = StaticJsonStore.JEvents.Values.FirstOrDefault(
                    v =>
                        v.Shortname.ToLower() == recEventShort ||
                        v.ShortnameInternational.ToLower() == recEventShort);
                if (evt != null) {
                    se.EventShortInternational = evt.ShortnameInternational;
                    se.EventShort = evt.Shortname;
                }
            }
            else if (!string.IsNullOrEmpty(se.EventShortInternational)) {
                var recEventShortInternational = se.EventShortInternational.ToLower();

                evt = StaticJsonStore.JEvents.Values.FirstOrDefault(
                    v =>
                        v.Shortname.ToLower() == recEventShortInternational ||
                        v.ShortnameInternational.ToLower() == recEventShortInternational);
                if (evt != null) {
                    se.EventShortInternational = evt.ShortnameInternational;
                    se.EventShort = evt.Shortname;
                }
            }

            if (evt != null) {
                // Conversion depends on the event: runs whose measure is neither meters nor points
                // are parsed as time strings; vertical jumps and throws go through PointsToValue;
                // everything else uses TechStringToValue with the event's measure.
                newVal = newVal.Trim();

                if (EventTypeHelper.isRun(evt.Type) && !ValueFormatHelper.ValueFormatIsMeterOrPoints(evt.strTypeMeasure)) {
                    // The "h" measure starts the time parse at position 0 with the "h" format; all
                    // other run measures start at position 2 with the default format.
                    if (evt.strTypeMeasure == "h") {
                        int position = 0;
                        se.Value = TextHelper.TimestringToMilliseconds(newVal, ref position, "h");
                    }
                    else {
                        int position = 2;
                        se.Value = TextHelper.TimestringToMilliseconds(newVal, ref position);
                    }
                }
                else if (evt.Type == EventType.VerticalJump ||
                         evt.Type == EventType.Throw ||
                         evt.Type == EventType.Throw ||
                         evt.Type == EventType.VerticalJump ||
                         evt.Type == EventType.Throw) {
                    se.Value = TextHelper.PointsToValue(newVal);
                }
                else {
                    se.Value = TextHelper.TechStringToValue(newVal, evt.strTypeMeasure);
                }
            }

            // Serie and Competition are set before UpdateNavigation so the new record is linked to
            // the current competition before it is saved.
            se.Serie = App.CurrentCompetition.Serie;
            se.Competition = App.CurrentCompetition;
            se.UpdateNavigation();
            App.DataBase.SaveChanges();
            cb_Record_Code.Text = "";
            cb_Record_Class.Text = "";
            cb_Record_Event.Text = "";
            cb_Record_TypeValue.Text = "";
            cb_Record_Value.Text = "";
            cb_Record_Lastname.Text = "";
            cb_Record_Firstname.Text = "";
            cb_Record_Location.Text = "";
            cb_Record_Code.Focus();
        }

        private void btn_AddNewRecordClick(object sender, RoutedEventArgs e) {
            GenerateNewRecord();
        }

        /// <summary>
        /// Same handling as for trackers: marking the grid delete command handled keeps the row
        /// from being removed without the confirmation in deleteRecord.
        /// </summary>
        private void dgRecords_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            var dgRecords = (DataGrid)sender;
            if (e.Command == DataGrid.CommitEditCommand) {
                DataGridEditingUnit currentItem = (DataGridEditingUnit)e.Parameter;
            }

            if (Equals(e.Command, DataGrid.DeleteCommand)) {
                var rec = dgRecords.SelectedItem as Record;

                deleteRecord(rec);

                e.Handled = true;
            }
        }

        /// <summary>
        /// Returns true only after an OK confirmation; the record is unlinked with
        /// DeleteNavigations and the change is saved.
        /// </summary>
        private bool deleteRecord(Record tr) {
            var result = MessageBox.Show(
                $"{tr.Code}: {LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_delete_text")}",
                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Events_delete_caption"),
                MessageBoxButton.OKCancel);

            if (result != MessageBoxResult.OK) {
                return false;
            }

            tr.DeleteNavigations();

            App?.DataBase?.SaveChanges();

            return true;
        }

        private void ButDeleteRecord_OnClick(object sender, RoutedEventArgs e) {
            var butDelete = sender as Button;
            if (butDelete == null) {
                return;
            }
            var tr = (Record)butDelete.DataContext;
            if (tr == null) {
                return;
            }
            deleteRecord(tr);
        }
        #endregion

        /// <summary>
        /// Rebuilds the preview columns for the widest row. Column i binds to index i of the row's
        /// list and shows the localized name of importDefinition[i], which is extended with None
        /// for new positions. Existing assignments keep their place, so with an old mapping of
        /// [Code, Value] and amount 4, columns 0 and 1 keep Code and Value and columns 2 and 3
        /// become None.
        /// </summary>
        private void generateGridColumns(int amount) {
            dg_ImportPreview.Columns.Clear();
            for (int i = 0; i < amount; i++) {
                var importDef = RecordImportField.None;
                if (importDefinition.Count > i) {
                    importDef = importDefinition[i];
                }
                else {
                    importDefinition.Add(importDef);
                }
                DataGridTextColumn column = new DataGridTextColumn() {
                    Binding = new Binding("[" + i + "]")
                };
                dg_ImportPreview.Columns.Add(column);
                var headerText = new TextBlock() {
                    Text = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:RecordImportField_" + importDef)
                };
                // Each header's Tag points back to its column so contextHeaderMenuAssign_Click can
                // find the column index from the header.
                headerText.ContextMenu = _headerMenu;
                column.Header = headerText;
                headerText.Tag = column;
            }
        }

        /// <summary>
        /// Reads the file line by line as UTF-8 and splits each line on ';' without quote handling,
        /// so "a;b;;c" gives the four cells "a", "b", "" and "c". Rows are added without
        /// notifications; the grid is refreshed once, after the columns exist. On a read error the
        /// exception is shown and no columns are generated. Rows read before the error stay in
        /// ImportContent.
        /// </summary>
        private void importCsv(string filename) {
            int maxLength = 0;
            bool custom = false;
            try {
                using (FileStream fs = File.Open(filename, FileMode.Open, FileAccess.Read)) {
                    using (StreamReader sr = new StreamReader(fs, System.Text.Encoding.UTF8)) {
                        while (!sr.EndOfStream) {
                            var line = sr.ReadLine();
                            if (line != null) {
                                // The export's marker line is not a data row; it only switches on
                                // the fixed mapping applied at the end.
                                if (line == ";;;NORRIRIO Records") {
                                    custom = true;
                                    continue;
                                }
                                List<object> content = new List<object>();
                                foreach (var rowcontent in line.Split(';')) {
                                    content.Add(rowcontent);
                                }
                                
                                ImportContent.AddWithoutNotification(content);

                                // Rows can have different cell counts; the longest one decides how
                                // many preview columns are created.
                                int length = content.Count;
                                if (length > maxLength) {
                                    maxLength = length;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_csv_exception"), ex));
                return;
            }

            // Columns are created only if at least one row was read, so an empty file leaves the
            // grid unchanged.
            if (ImportContent.FirstOrDefault() != null) {
                generateGridColumns(maxLength);
                ImportContent.SendGuiRefresh();
            }

            // The order here matches the field order written by but_ExportRecordsFile. It has to
            // be applied after generateGridColumns, because ApplyDefinitionsMapping only walks
            // existing grid columns.
            if (custom) {
                List<RecordImportField> mappingList = new List<RecordImportField>();
                mappingList.Add(RecordImportField.Code);
                mappingList.Add(RecordImportField.ClassShort);
                mappingList.Add(RecordImportField.EventShort);
                mappingList.Add(RecordImportField.TypeValue);
                mappingList.Add(RecordImportField.Value);
                mappingList.Add(RecordImportField.Wind);
                mappingList.Add(RecordImportField.Lastname);
                mappingList.Add(RecordImportField.Firstname);
                mappingList.Add(RecordImportField.CompetitorNation);
                mappingList.Add(RecordImportField.CompetitorYob);
                mappingList.Add(RecordImportField.LocationNation);
                mappingList.Add(RecordImportField.LocationTown);
                mappingList.Add(RecordImportField.Date);
                mappingList.Add(RecordImportField.Gender);
                mappingList.Add(RecordImportField.Environment);

                ApplyDefinitionsMapping(mappingList);
            }
        }

        /// <summary>
        /// Reads the first sheet of an Excel file into the preview rows, one cell value per column,
        /// the same way importCsv fills them from a CSV file.
        /// </summary>
        private void importExcel(string filename) {
            // Tracks the widest row, as importCsv does, to size the preview columns.
            int maxLength = 0;
            try {
                using (FileStream fs = File.Open(filename, FileMode.Open, FileAccess.Read)) {
                    using (var reader = ExcelDataReader.ExcelReaderFactory.CreateReader(fs)) {
                        while (reader.Read()) {
                            List<object> content = new List<object>();
                            for (int i = 0; i < reader.FieldCount; i++) {
                                // Each cell is stored as its string form and an empty cell becomes
                                // "", so the import loop sees the same kind of content as from a
                                // CSV file.
                                content.Add(reader.GetValue(i)?.ToString() ?? "");
                            }
                            ImportContent.AddWithoutNotification(content);
                            if (content.Count > maxLength) {
                                maxLength = content.Count;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_csv_exception"), ex));
                return;
            }

            if (ImportContent.FirstOrDefault() != null) {
                generateGridColumns(maxLength);
                ImportContent.SendGuiRefresh();
            }
        }

        /// <summary>
        /// Any earlier preview rows are dropped before loading. A file with the .csv extension, in
        /// any casing, goes to importCsv and returns, so the success message below is only shown
        /// after importExcel. importExcel also shows it after a read error, because that error is
        /// reported inside importExcel.
        /// </summary>
        private void btn_importExcel_Click(object sender, RoutedEventArgs e) {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() != DialogResult.OK) {
                return;
            }
            ImportContent.Clear();
            if (Path.GetExtension(openFileDialog.FileName)?.ToLower() == ".csv") {
                importCsv(openFileDialog.FileName);
                return;
            }
            
            importExcel(openFileDialog.FileName);

            MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_success"));
        }

        /// <summary>
        /// Assigns the field carried in the clicked menu item's Tag to the column whose header
        /// opened the menu. A field other than None may be used by only one column at a time; None
        /// can be assigned to any number of columns.
        /// </summary>
        private void contextHeaderMenuAssign_Click(object sender, RoutedEventArgs e) {
            if (!(sender is MenuItem menuItem)) {
                return;
            }

            if (!(menuItem.Tag is RecordImportField)) {
                return;
            }

            var importDef = (RecordImportField)menuItem.Tag;

            if (importDef != RecordImportField.None) {
                if (ImportDefinitionsInUse.Contains(importDef)) {
                    MessageBox.Show(
                        string.Format(
                            LocExtension.GetLocalizedValue<string>(
                                "norririo.resources:ui:import_definition_already_assigned_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:RecordImportField_" + importDef)),
                        LocExtension.GetLocalizedValue<string>("norririo.resources:ui:column_assignment"));
                    return;
                }
            }

            // The menu item's DataContext is the header TextBlock, and its Tag is the column, so
            // the column index in the grid gives the position in importDefinition.
            var headerTextBlock = (TextBlock)menuItem.DataContext;
            var column = headerTextBlock.Tag as DataGridColumn;
            var pos = dg_ImportPreview.Columns.IndexOf(column);

            headerTextBlock.Text = menuItem.Header?.ToString();
            importDefinition[pos] = importDef;
        }

        /// <summary>
        /// Import needs at least one data row after the optional header row is skipped. For
        /// example, one row with IgnoreFirstRow set counts as 0 and is refused. Import also needs
        /// at least one column assigned to a field other than None.
        /// </summary>
        private bool CheckCommonBeforeStartImport() {
            if (ImportContent == null || ImportContent.Count - (IgnoreFirstRow ? 1 : 0) <= 0) {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_no_content"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_file_title"));
                return false;
            }

            if (importDefinition == null || ImportDefinitionsInUse.Count(idef => idef != RecordImportField.None) == 0) {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_no_definitions"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_file_title"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts every preview row into a Record using the column mapping. The records then pass
        /// through RecordsInCompetitionConverter with the class-only and event-only check boxes.
        /// Only those not already present by RecordEqualityComparer are linked to the current
        /// competition. A row that throws while its fields are read is logged and skipped. A row
        /// that throws during value conversion is still added, with whatever had been set before
        /// the exception.
        /// </summary>
        private void btn_StartImport_Records(object sender, RoutedEventArgs e) {
            if (!CheckCommonBeforeStartImport()) {
                return;
            }

            var result = MessageBox.Show(
                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_file_records_question"),
                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:import_file_title"),
                MessageBoxButton.YesNo);

            if (result == MessageBoxResult.No) {
                return;
            }
            
           
            
            var preAnlageRecords = new List<Record>();
            for (int importContentRow = IgnoreFirstRow ? 1 : 0; importContentRow < ImportContent.Count; importContentRow++) {
                var rowList = ImportContent[importContentRow];
                
                Record newRecord;
                List<string> nameParts;
                object recVal = null;
                try {
                    newRecord = new Record();
                    // Outdoor is the default; an Environment column can override it.
                    newRecord.Environment = CompetitionEnvironment.Outdoor;
                    for (int rowcontent = 0; rowcontent < rowList.Count; rowcontent++) {
                        // importDefinition has at least as many entries as the widest row, because
                        // generateGridColumns extended it to that width.
                        if (importDefinition[rowcontent] == RecordImportField.None) {
                            continue;
                        }

                        var content = rowList[rowcontent];
                        if (content == null) {
                            continue;
                        }
                        switch (importDefinition[rowcontent]) {
                            case RecordImportField.Firstname:
                                newRecord.CompetitorFirstName = content.ToString().Trim();
                                break;
                            case RecordImportField.Lastname:
                                newRecord.CompetitorLastName = content.ToString().Trim();
                                break;
                            // Splits on spaces; the first word is the first name and the rest the
                            // last name, so "X Y Z" gives first name "X" and last name "Y Z". A
                            // single word leaves both names unset.
                            case RecordImportField.FirstnameLastname:
                                nameParts = content.ToString().Split(' ').ToList();
                                if (nameParts.Count < 2) {
                                    continue;
                                }

                                newRecord.CompetitorFirstName = nameParts[0].Trim();
                                nameParts.RemoveAt(0);
                                newRecord.CompetitorLastName = string.Join(" ", nameParts).Trim();
                                break;
                            // Same split with the roles swapped: "X Y Z" gives last name "X" and
                            // first name "Y Z".
                            case RecordImportField.LastnameFirstname:
                                nameParts = content.ToString().Split(' ').ToList();
                                if (nameParts.Count < 2) {
                                    continue;
                                }

                                newRecord.CompetitorLastName = nameParts[0].Trim();
                                nameParts.RemoveAt(0);
                                newRecord.CompetitorFirstName = string.Join(" ", nameParts).Trim();
                                break;
                            // Splits on commas: "X, Y" gives last name "X" and first name "Y";
                            // further comma parts are joined with spaces into the first name.
                            case RecordImportField.LastnameFirstnameSeparated:
                                nameParts = content.ToString().Split(',').ToList();
                                if (nameParts.Count < 2) {
                                    continue;
                                }

                                newRecord.CompetitorLastName = nameParts[0].Trim();
                                nameParts.RemoveAt(0);
                                newRecord.CompetitorFirstName = string.Join(" ", nameParts).Trim();
                                break;
                            case RecordImportField.Code:
                                newRecord.Code = content.ToString().Trim();
                                break;
                            // An empty or unparsable year of birth becomes 0, which the export
                            // writes as an empty field.
                            case RecordImportField.CompetitorYob:
                                if (string.IsNullOrEmpty(content.ToString())) {
                                    newRecord.CompetitorYob = 0;
                                }
                                else {
                                    try {
                                        newRecord.CompetitorYob = Int32.Parse(content.ToString().Trim());
                                    }
                                    catch (Exception) {
                                        newRecord.CompetitorYob = 0;
                                    }
                                }

                                break;
                            case RecordImportField.EventShort:
                                newRecord.EventShort = content.ToString().Trim();
                                break;
                            case RecordImportField.EventShortInternational:
                                newRecord.EventShortInternational = content.ToString().Trim();
                                break;
                            case RecordImportField.ClassShort:
                                newRecord.ClassShort = content.ToString().Trim();
                                break;
                            case RecordImportField.LocationTown:
                                newRecord.Location_Town = content.ToString().Trim();
                                break;
                            case RecordImportField.LocationNation:
                                newRecord.Location_Nation = content.ToString().Trim();
                                break;
                            case RecordImportField.TypeValue:
                                newRecord.TypeValue = content.ToString().Trim();
                                break;
                            // The raw value is kept until after the loop, because converting it
                            // needs the event, and the event may come from a column further right.
                            case RecordImportField.Value:
                                recVal = content;
                                break;
                            // "x" and "mix" are tested before "m" so that "mixed" is not taken as
                            // male; any other text, including an empty cell, becomes Female.
                            case RecordImportField.Gender:
                                if (content.ToString().ToLower().StartsWith("x") ||
                                    content.ToString().ToLower().StartsWith("mix")) {
                                    newRecord.Gender = Gender.Mixed;
                                }
                                else if (content.ToString().ToLower().StartsWith("m")) {
                                    newRecord.Gender = Gender.Male;
                                }
                                else {
                                    newRecord.Gender = Gender.Female;
                                }

                                break;
                            // A comma decimal separator is accepted by turning it into a dot, so
                            // "1,5" is read as 1.5. Text that still fails to parse throws, and the
                            // outer catch skips the whole row.
                            case RecordImportField.Wind: {
                                var windString = content.ToString().Trim();

                                if (string.IsNullOrWhiteSpace(windString)) {
                                    newRecord.Wind = null;
                                }
                                else {
                                    windString = windString.Replace(",", ".");
                                    newRecord.Wind = decimal.Parse(windString,
                                        System.Globalization.CultureInfo.InvariantCulture);
                                }

                                break;
                            }

                            // Empty or unparsable dates leave the record's date unset;
                            // DateTime.TryParse reads the text with the current culture.
                            case RecordImportField.Date: {
                                var dateString = content.ToString();
                                if (string.IsNullOrWhiteSpace(dateString)) {
                                    continue;
                                }

                                if (!DateTime.TryParse(dateString, out var tmpDate)) {
                                    continue;
                                }

                                newRecord.Date = tmpDate;
                                break;
                            }
                            // Enum.TryParse matches the exact enum name or a number. Otherwise
                            // "i", "o" or the localized environment names are accepted in any
                            // casing. Unrecognized text keeps the Outdoor default.
                            case RecordImportField.Environment: {
                                var environmentString = content.ToString();
                                if (string.IsNullOrWhiteSpace(environmentString)) {
                                    continue;
                                }

                                if (Enum.TryParse(environmentString, out CompetitionEnvironment tmpDate)) {
                                    newRecord.Environment = tmpDate;
                                }
                                else {
                                    var lowerEnvironment = environmentString.ToLower();
                                    if (lowerEnvironment == "i" ||
                                        lowerEnvironment == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:CompetitionEnvironment_" + CompetitionEnvironment.Indoor).ToLower()) {
                                        newRecord.Environment = CompetitionEnvironment.Indoor;
                                    }
                                    else if (lowerEnvironment == "o" ||
                                             lowerEnvironment == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:CompetitionEnvironment_" + CompetitionEnvironment.Outdoor).ToLower()) {
                                        newRecord.Environment = CompetitionEnvironment.Outdoor;
                                    }
                                    else {
                                        continue;
                                    }
                                }

                                break;
                            }
                            case RecordImportField.CompetitorNation:
                                newRecord.CompetitorNation = content.ToString().Trim();
                                break;
                            default: continue;
                        }
                    }
                }
                catch (Exception ex) {
                    GlobalListener.Instance.NotifyGlobalLog(this, $"Error reading record {ex.ToString()}", GlobalLogLevel.Error);

                    newRecord = null;
                    continue;
                }

                try {
                    Event evt = null;
                    // Resolves the event as in GenerateNewRecord, using the national short name
                    // first and the international one only when the national one is empty, and
                    // normalizes both names on a match. Without a match the Value stays unset.
                    if (!string.IsNullOrEmpty(newRecord.EventShort)) {
                        var recEventShort = newRecord.EventShort.ToLower();

                        evt = StaticJsonStore.JEvents.Values.FirstOrDefault(
                            v =>
                                v.Shortname.ToLower() == recEventShort ||
                                v.ShortnameInternational.ToLower() == recEventShort);
                        if (evt != null) {
                            newRecord.EventShortInternational = evt.ShortnameInternational;
                            newRecord.EventShort = evt.Shortname;
                        }
                    }
                    else if (!string.IsNullOrEmpty(newRecord.EventShortInternational)) {
                        var recEventShortInternational = newRecord.EventShortInternational.ToLower();

                        evt = StaticJsonStore.JEvents.Values.FirstOrDefault(
                            v =>
                                v.Shortname.ToLower() == recEventShortInternational ||
                                v.ShortnameInternational.ToLower() == recEventShortInternational);
                        if (evt != null) {
                            newRecord.EventShortInternational = evt.ShortnameInternational;
                            newRecord.EventShort = evt.Shortname;
                        }
                    }

                    if (evt != null) {
                        // A numeric cell for a run is multiplied by 1000, so 10.5 becomes 10500,
                        // the same unit TimestringToMilliseconds yields; other numbers are stored
                        // unchanged.
                        if (recVal is double dRecVal) {
                            if (EventTypeHelper.isRun(evt.Type)) {
                                newRecord.Value = dRecVal * 1000;
                            }
                            else {
                                newRecord.Value = dRecVal;
                            }
                        }
                        else {
                            string recValS = recVal.ToString().Trim();
                            if (EventTypeHelper.isRun(evt.Type) &&
                                !ValueFormatHelper.ValueFormatIsMeterOrPoints(evt.strTypeMeasure)) {
                                if (evt.strTypeMeasure == "h") {
                                    int position = 0;
                                    newRecord.Value = TextHelper.TimestringToMilliseconds(recValS, ref position, "h");
                                }
                                else {
                                    int position = 2;
                                    newRecord.Value = TextHelper.TimestringToMilliseconds(recValS, ref position, null);
                                }
                            }
                            else if (evt.Type == EventType.VerticalJump ||
                                     evt.Type == EventType.Throw ||
                                     evt.Type == EventType.Throw ||
                                     evt.Type == EventType.VerticalJump ||
                                     evt.Type == EventType.Throw) {
                                // Dots are removed before PointsToValue, so "1.234" is read as
                                // "1234".
                                newRecord.Value = TextHelper.PointsToValue(recValS.Replace(".", ""));
                            }
                            else {
                                newRecord.Value = TextHelper.TechStringToValue(recValS, evt.strTypeMeasure);
                            }
                        }
                    }
                }
                catch (Exception) {
                }


                preAnlageRecords.Add(newRecord);
            }

            // Records already in the competition, as judged by RecordEqualityComparer, are not
            // added again, so importing the same file twice does not create duplicates.
            var eqCheck = new RecordEqualityComparer();

            var createdRecordConverter = new RecordsInCompetitionConverter();

            // The converter gets the parsed records, the competition and the states of the
            // class-only and event-only check boxes, and returns the records to keep.
            foreach (var record in (List<Record>)createdRecordConverter.Convert(new object[] { preAnlageRecords,App.CurrentCompetition,cb_onlyClasses.IsChecked,cb_onlyEvents.IsChecked }, typeof(List<Record>),
                         null, System.Globalization.CultureInfo.InvariantCulture)) {
                if (!App.CurrentCompetition.Records.Contains(record, eqCheck)) {
                    record.Serie = App.CurrentCompetition.Serie;
                    record.Competition = App.CurrentCompetition;
                    record.UpdateNavigation();
                }
            }
        }

        /// <summary>
        /// Writes the whole importDefinition list as JSON, including entries beyond the current
        /// column count. Newtonsoft writes enum values as numbers by default, so a saved mapping is
        /// tied to the order of RecordImportField.
        /// </summary>
        private void btn_SaveMapping_Click(object sender, RoutedEventArgs e) {
            var json = JsonConvert.SerializeObject(importDefinition);

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:fd_importMapping_filterLabel") + "|*.rim";
            saveFileDialog.Title = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:save_importmapping_title");
            if (saveFileDialog.ShowDialog() != DialogResult.OK) {
                return;
            }
            File.WriteAllText(saveFileDialog.FileName, json);
        }

        /// <summary>
        /// A file that cannot be read or parsed shows the exception message and leaves the current
        /// mapping as it was.
        /// </summary>
        private void btn_LoadMapping_Click(object sender, RoutedEventArgs e) {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:fd_importMapping_filterLabel") + "|*.rim";
            openFileDialog.Title = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:load_importmapping_title");
            if (openFileDialog.ShowDialog() != DialogResult.OK) {
                return;
            }

            List<RecordImportField> jsonMapping;
            try {
                jsonMapping = JsonConvert.DeserializeObject<List<RecordImportField>>(File.ReadAllText(openFileDialog.FileName));
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:load_importmapping_title"));
                return;
            }
            ApplyDefinitionsMapping(jsonMapping);
        }

        /// <summary>
        /// Maps position i of the list onto preview column i, updating both the header text and
        /// importDefinition. Columns beyond the end of the list, or all columns for a null list,
        /// become None, and list entries beyond the column count are ignored. Indexing
        /// importDefinition is valid because generateGridColumns made it at least as long as the
        /// column count.
        /// </summary>
        private void ApplyDefinitionsMapping(List<RecordImportField> mappingList) {
            if (mappingList == null) {
                mappingList = new List<RecordImportField>();
            }
            for (int i = 0; i < dg_ImportPreview.Columns.Count; i++) {
                var importDef = RecordImportField.None;
                if (mappingList.Count > i) {
                    importDef = mappingList[i];
                }

                ((TextBlock)dg_ImportPreview.Columns[i].Header).Text = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:RecordImportField_" + importDef);
                importDefinition[i] = importDef;
            }
        }

        /// <summary>
        /// After a Yes, every column is reset to None. The second loop also resets the entries
        /// beyond the current columns, so they are not reapplied when a wider file is loaded later.
        /// </summary>
        private void btn_ClearMapping_Click(object sender, RoutedEventArgs e) {
            var result = MessageBox.Show(
                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:clear_column_assignment_text"),
                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:clear_column_assignment_caption"),
                MessageBoxButton.YesNo);

            if (result == MessageBoxResult.No) {
                return;
            }

            ApplyDefinitionsMapping(new List<RecordImportField>());
            for (int i = 0; i < importDefinition.Count; i++) {
                importDefinition[i] = RecordImportField.None;
            }
        }

        /// <summary>
        /// For each event and class of the competition, searches the base athletes for the best
        /// season-best performance in that event and environment. Only athletes whose class age
        /// lies within the class's best-list range count, and only those of the class's gender
        /// unless the class is mixed. The winner is written into the competition's yearly-best
        /// record for that event and class. That record is found by code, event, class and the type
        /// value "SUI", and created if missing.
        /// </summary>
        private void btn_SwissYearLead(object sender, RoutedEventArgs e) {
            foreach (var evcl in App.CurrentCompetition.EventsClasses) { 
                var candidats = StaticJsonStore.JBaseAthletes.Values.Where(a => evcl.Class.StartForBestList <= CompetitorHelper.GetClassAge(a, App.CurrentCompetition) && CompetitorHelper.GetClassAge(a, App.CurrentCompetition) <= evcl.Class.EndForBestList);
                if (evcl.Class.Gender != Gender.Mixed) {
                    candidats = candidats.Where(a => a.Gender == evcl.Class.Gender).ToList();
                }

                // Runs look for the lowest value and start from double.MaxValue; all other events
                // look for the highest and start from double.MinValue. Comparisons are strict, so
                // on equal values the first athlete found keeps the lead.
                var bestValue = double.MinValue;
                if (EventTypeHelper.isRun(evcl.Event.Type)) {
                    bestValue = double.MaxValue;
                }

                norririo.resources.ExternalInterfaces.InternalFormats.BaseData.Competitor bestCompetitor = null;
                CompetitorPerformance bestPerf = null;

                foreach (var candidat in candidats) {
                    var perfs = candidat.Disciplines.Where(d => d.EventCode == evcl.Event.Short && d.Environment == App.CurrentCompetition.Environment);
                    // With a height or weight set, only performance groups with that exact value
                    // or with no value count. Ordering by HasValue descending puts the exact match
                    // ahead of a group without one, so FirstOrDefault prefers it.
                    if (evcl.HasHeight) {
                        perfs = perfs.Where(d =>  d.HeightWeight==evcl.Height || !d.HeightWeight.HasValue).OrderByDescending(d=>d.HeightWeight.HasValue);
                    }else if (evcl.HasWeight) {
                        perfs = perfs.Where(d => d.HeightWeight == evcl.Weight || !d.HeightWeight.HasValue).OrderByDescending(
                            d => d.HeightWeight.HasValue);
                    }
                    var perfGrp = perfs.FirstOrDefault();

                    if (perfGrp == null) {
                        continue;
                    }

                    // Only the first performance of type Seasonbest (the year's best) is compared.
                    var perf = perfGrp.Performances.FirstOrDefault(p => p.Type == CompetitorPerformanceType.Seasonbest);
                    if (perf == null) {
                        continue;
                    }

                    if (EventTypeHelper.isRun(evcl.Event.Type)) {
                        if (perf.Value < bestValue) {
                            bestValue = perf.Value;
                            bestPerf = perf;
                            bestCompetitor = candidat;
                        }
                    }
                    else if (perf.Value > bestValue) {
                        bestValue = perf.Value;
                        bestPerf = perf;
                        bestCompetitor = candidat;
                    }
                }

                // When no candidate has a matching season best, the event and class are skipped
                // and an existing record is left unchanged.
                if (bestCompetitor != null) {
                    var record = App.CurrentCompetition.Records.FirstOrDefault(
                        r => r.EventShort == evcl.Event.Short &&
                             r.ClassShort == evcl.Class.Short &&
                             r.Code == Record.SWISS_YEARBEST_SHORT &&
                             r.TypeValue == "SUI"
                        );

                    if (record == null) {
                        record = new Record(App.CurrentCompetition.Serie);
                        record.Code = Record.SWISS_YEARBEST_SHORT;
                        record.TypeValue = "SUI";
                        record.Competition = App.CurrentCompetition;
                        record.EventShort = evcl.Event.Short;
                        record.EventShortInternational = evcl.Event.InternationalShort;
                        record.ClassShort = evcl.Class.Short;
                        App.CurrentCompetition.Records.Add(record);
                    }

                    // Every competitor and performance field is overwritten with the winner's
                    // data. The location nation is cleared and the environment taken from the
                    // competition.
                    record.Gender = bestCompetitor.Gender;
                    record.CompetitorLastName = bestCompetitor.Lastname;
                    record.CompetitorFirstName = bestCompetitor.Firstname;
                    record.CompetitorNation = bestCompetitor.Nation;
                    record.CompetitorYob = bestCompetitor.Yob;
                    record.Location_Town = bestPerf.Competition;
                    record.Location_Nation = "";
                    record.Value = bestPerf.Value;
                    record.Wind = bestPerf.Wind;
                    // Only the date part of the performance date is kept; a missing date is
                    // replaced by a fixed fallback date.
                    if (bestPerf.Date.HasValue) {
                        record.Date = bestPerf.Date.Value.Date;
                    }else{
                        record.Date = new DateTime(2000,1,1);
                    }
                    record.Environment = App.CurrentCompetition.Environment;
                }
            }
        }
    }
}
