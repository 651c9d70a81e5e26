/*
 * Modal prompt that collects free text and one choice from a caller-supplied list, returning true
 * through DialogResult only when the text meets MinLength. The submit button and the Enter key in
 * the text box both go through the same length check, unless AllowEnterSubmit is off. The closing
 * handler marks every other exit as a false result. Callers set Dropdownlist before using
 * SelectDropdownByTag, and read InputText and DropdownValue after a true result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WPFLocalizeExtension.Extensions;
using System.Windows.Input;

namespace norririo.UI.Helper
{
    /// <summary>
    /// Interaktionslogik für wdInputDropdownbox.xaml
    /// </summary>
    public partial class wdInputDropdownbox
    {
        public bool AllowEnterSubmit = true;

        private List<Object> dropdownlist;
        private Object        dropdownValue;

        private bool wasSubmitted = false;

        public wdInputDropdownbox()
        {
            InitializeComponent();

            txt_Input.Focus();
        }

        public List<object> Dropdownlist
        {
            get { return dropdownlist; }
            set
            {
                dropdownlist = value;

                // Rebinding the ItemsSource and refreshing shows the new list, and the first entry
                // is preselected so DropdownValue has a value without user action.
                cmb_Dropdown.ItemsSource = Dropdownlist;
                cmb_Dropdown.Items.Refresh();
                cmb_Dropdown.SelectedIndex = 0;
            }
        }

        public Object DropdownValue
        {
            get
            {
                return cmb_Dropdown.SelectedItem;
            }
            set
            {
                cmb_Dropdown.SelectedItem = value;
            }
        }

        public string InputText
        {
            get { return txt_Input.Text; }
            set { txt_Input.Text = value; }
        }

        public string Prompt
        {
            get { return tb_prompt.Text; }
            set { tb_prompt.Text = value; }
        }

        public string DropdownPrompt
        {
            get { return tb_dropPrompt.Text; }
            set { tb_dropPrompt.Text = value; }
        }

        public string ButtonText
        {
            get { return btn_Submit.Content as string; }
            set { btn_Submit.Content = value; }
        }

        public int MinLength { get; set; }

        public void FocusAllInput()
        {
            txt_Input.SelectAll();
            txt_Input.Focus();
        }

        public bool SelectDropdownByTag(object tag)
        {
            // Only DropdownItem entries are searched. Since Tag and tag are typed object, the ==
            // is a reference comparison: a boxed int 5 matches only the same boxed instance, not
            // another boxed 5.
            var result = Dropdownlist.OfType<DropdownItem>().FirstOrDefault(di => di.Tag == tag);

            if (result == null)
                return false;

            DropdownValue = result;
            return true;
        }

        private void btn_Submit_Click(object sender, RoutedEventArgs e)
        {
            // With MinLength 3, an input of "ab" shows the localized message formatted with 3 and
            // leaves the dialog open; the default of 0 accepts any text, including empty.
            if (InputText.Length < MinLength)
            {
                MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:inputbox_input_not_long_enough", null, null), MinLength));
                return;
            }

            wasSubmitted = true;
            DialogResult = true;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!wasSubmitted)
            {
                DialogResult = false;
            }
        }

        private void Txt_Input_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (AllowEnterSubmit && e.Key == Key.Return)
            {
                btn_Submit_Click(this, new RoutedEventArgs());
            }
        }
    }
}
