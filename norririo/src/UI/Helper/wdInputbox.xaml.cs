/*
 * Modal single-line text prompt that returns true through DialogResult only when the input reaches
 * MinLength characters. Clicking submit or pressing Enter in the text box both run the same check,
 * and a close by any other route sets the result to false. Focus moves into the text box once the
 * window has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI.Helper
{
    /// <summary>
    /// Interaktionslogik für wdInputbox.xaml
    /// </summary>
    public partial class wdInputbox
    {
        private bool wasSubmitted = false;

        public wdInputbox()
        {
            InitializeComponent();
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

        private void btn_Submit_Click(object sender, RoutedEventArgs e)
        {
            // A too-short input shows the localized message with MinLength filled in and keeps the
            // window open; wasSubmitted stays false, so a later close still reports false.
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
            if (e.Key == Key.Return)
            {
                btn_Submit_Click(this, new RoutedEventArgs());
            }
        }

        private void WdInputbox_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded so the caret lands in the text box when the window first appears.
            txt_Input.Focus();
        }
    }
}
