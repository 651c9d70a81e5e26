/*
 * Settings panel bound to the device object. It adds a board to Boards only when the typed address
 * parses, and removes a board only after the user answers Yes to a localized confirmation.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.competition.ExternalDevices.DisplayOutput.DaldemexRTNM;
using norririo.resources;
using WPFLocalizeExtension.Extensions;


namespace norririo.competition.ExternalDevices.DisplayOutput.DaldemexRTNM
{
	/// <summary>
	/// Interaction logic for DaldemexRTNMSetting.xaml
	/// </summary>
	public partial class DaldemexRTNMSetting : UserControl
	{
		public DaldemexRTNM RTNM;
		public DaldemexRTNMSetting(DaldemexRTNM rtnm)
		{
			this.RTNM = rtnm;
			this.DataContext = rtnm;
			InitializeComponent();
		}

		private void DeleteBoard_OnClick(object sender, RoutedEventArgs e)
		{
			// The button's DataContext is the board of the row whose delete button was clicked.
			var board = (sender as Button).DataContext as DaldemexRTNMBoard;
			if (board == null)
				return;
			if (MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:ExternalHardware_RTNM_remove_board_text"), board), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:ExternalHardware_RTNM_remove_board_caption"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
				 this.RTNM.Boards.Remove(board);
		}

		private void AddBoard_OnClick(object sender, RoutedEventArgs e)
		{
			AddBoard();
		}

		/// <summary>
		/// Empty, whitespace-only or unparseable input shows a localized error containing the text,
		/// then selects the text and refocuses the box for retyping. A successful add clears the
		/// box.
		/// </summary>
		private void AddBoard()
		{
			bool boardAdded = false;
			if (!string.IsNullOrWhiteSpace(tbIP.Text))
			{
				DaldemexRTNMBoard board = new DaldemexRTNMBoard(tbIP.Text);
				if (board.CanSend)
				{
					boardAdded = true;
					this.RTNM.Boards.Add(board);
					tbIP.Clear();
				}
			}
			if (!boardAdded)
			{
				MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:ExternalHardware_RTNM_add_board_error"), tbIP.Text));
				tbIP.SelectAll();
				tbIP.Focus();
			}
		}

		private void TbIP_OnKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key != Key.Return)
				return;
			AddBoard();
		}

		private void TbIP_OnKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key != Key.Return)
				return;
			AddBoard();
		}
	}
}
