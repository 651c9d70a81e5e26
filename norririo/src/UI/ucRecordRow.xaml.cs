/*
 * Shows one competition record as a list row. When the data context changes, the value text box is
 * bound to the record. The event combo box restores its previous text when a typed key leaves text
 * that matches no event. Delete removes the record from its competition and saves.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using norririo.resources.Controls;

namespace norririo.UI
{
    public partial class ucRecordRow : ListBoxItem
    {
        /// <summary>
        /// Holds the combo box text captured on PreviewKeyDown, before the key changes it, so that
        /// KeyUp can restore it.
        /// </summary>
        private string ControlText;
        norririo.competition.Record record;

        protected App App { get; set; }

        public ucRecordRow()
        {
            InitializeComponent();
            DataContextChanged += ucRecordRow_DataContextChanged;

            App = (App)App.Current;
        }

        private void ucRecordRow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // If the data context is not a Record, this is null and the converter gets null as its
            // parameter.
            record = DataContext as norririo.competition.Record;

            Binding settingRankingValueBinding = new Binding("Value");
            settingRankingValueBinding.Converter = new Converter.RecordValueConverter();
            // The converter receives the whole record as its parameter, as well as the bound
            // Value.
            settingRankingValueBinding.ConverterParameter = record;
            this.tb_recordvalue.SetBinding(TextBox.TextProperty, settingRankingValueBinding);
        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            EnumComboBox box = sender as EnumComboBox;
            if (box == null) return;

            BindingExpression bindingExpression = box.GetBindingExpression(Selector.SelectedItemProperty);
            // Pushes the selected item to the source right away. The null check skips boxes that
            // have no binding on SelectedItem.
            bindingExpression?.UpdateSource();
        }

        private void cbEvent_OnKeyUp(object sender, KeyEventArgs e)
        {
            ComboBox combobox = sender as ComboBox;

            foreach (object o in combobox.Items)
            {
                // Input is accepted if it is empty or equals an event's Shortname exactly. For
                // example, with items "100m" and "200m", typing "1000m" finds no match, so the
                // text reverts to "100m".
                if (((norririo.jsondata.Event)o).Shortname == combobox.Text || string.IsNullOrEmpty(combobox.Text))
                {
                    return;
                }
            }

            combobox.Text = ControlText;
            // Cleared after restoring, so the next PreviewKeyDown captures fresh text.
            ControlText = "";

            TextBox textBox = combobox.FindChild("PART_EditableTextBox", typeof(TextBox)) as TextBox;
            if (textBox == null) return;

            // Selecting the restored text in the template's editable box means the next keystroke
            // replaces it.
            textBox.SelectAll();
        }

        private void cbEvent_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            ComboBox combobox = sender as ComboBox;
            ControlText = combobox.Text;
        }

        private void ButDelete_OnClick(object sender, RoutedEventArgs e)
        {
            // The record is removed from its competition's collection before its back-reference is
            // cleared, and only then are the changes saved.
            record.Competition.Records.Remove(record);
            record.Competition = null;
            
            App.DataBase.SaveChanges(true, false);
        }
    }
}
