/*
 * Modal text prompt: the caller sets Prompt, ButtonText, MinLength and optionally InputText, shows
 * it with ShowDialog, then reads InputText when the result is true. The button and Enter both go
 * through one length check before the dialog is accepted.
 */
using System.Windows;
using System.Windows.Input;

namespace norririo.UI.Helper
{
	/// <summary>
	/// Interaktionslogik für wdUniverseInput.xaml
	/// </summary>
	public partial class wdUniverseInput
	{
		/// <summary>
		/// Set only after a valid submit, so Window_Closing can tell an accepted close from a
		/// cancel.
		/// </summary>
		private bool wasSubmitted;

		public wdUniverseInput()
		{
			InitializeComponent();
		}

		public string InputText
		{
			get
			{
				return txt_Input.Text;
			}
			set
			{
				txt_Input.Text = value;
			}
		}

		public string Prompt
		{
			get
			{
				return tb_prompt.Text;
			}
			set
			{
				tb_prompt.Text = value;
			}
		}

		public string ButtonText
		{
			get
			{
				return btn_Submit.Content as string;
			}
			set
			{
				btn_Submit.Content = value;
			}
		}

		public int MinLength { get; set; }

		public void FocusAllInput()
		{
			txt_Input.SelectAll();
			txt_Input.Focus();
		}

		private void btn_Submit_Click(object sender, RoutedEventArgs e)
		{
			// With MinLength 3, input "ab" shows the localized message with 3 filled in and leaves
			// the dialog open.
			if (InputText.Length < MinLength)
			{
				MessageBox.Show(string.Format(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:inputbox_input_not_long_enough", null, null), MinLength));
				return;
			}
			this.wasSubmitted = true;
			DialogResult = true;
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!this.wasSubmitted)
			{
				DialogResult = false;
			}
		}

		private void Txt_Input_OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if(e.Key == Key.Enter)
			{
				// Routes Enter through the click handler so the same MinLength check applies.
				btn_Submit_Click(this, new RoutedEventArgs());
			}
		}

		private void WdInputbox_OnLoaded(object sender, RoutedEventArgs e)
		{
			this.txt_Input.Focus();
		}
	}
}
