using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace norririo.UI {
	/// <summary>
	/// Search options of the event search box used by the live board: a search that runs while
	/// typing, a button that clears the selection, and a search logic that replaces the built-in
	/// match of event and class codes.
	/// </summary>
	public partial class EventSearchComboBox {

		public static readonly DependencyProperty DelayProperty = DependencyProperty.Register(
			"Delay", typeof (int), typeof (EventSearchComboBox), new PropertyMetadata(0, DelayChanged));

		public static readonly DependencyProperty ShowDeleteItemButtonProperty = DependencyProperty.Register(
			"ShowDeleteItemButton", typeof (bool), typeof (EventSearchComboBox), new PropertyMetadata(false, ShowDeleteItemButtonChanged));

		public static readonly DependencyProperty SearchLogicProperty = DependencyProperty.Register(
			"SearchLogic", typeof (Func<object, string, bool>), typeof (EventSearchComboBox), new PropertyMetadata(null));

		private DispatcherTimer _delayTimer;
		private Button _deleteItemButton;

		/// <summary>
		/// Milliseconds after the last key stroke in the search box until the search runs; 0 runs
		/// it only on Enter.
		/// </summary>
		public int Delay {
			get { return (int) GetValue(DelayProperty); }
			set { SetValue(DelayProperty, value); }
		}

		/// <summary>Shows a button next to the list that clears the selected event.</summary>
		public bool ShowDeleteItemButton {
			get { return (bool) GetValue(ShowDeleteItemButtonProperty); }
			set { SetValue(ShowDeleteItemButtonProperty, value); }
		}

		/// <summary>
		/// Decides whether an item matches the search text; null keeps the built-in match of
		/// event and class codes.
		/// </summary>
		public Func<object, string, bool> SearchLogic {
			get { return (Func<object, string, bool>) GetValue(SearchLogicProperty); }
			set { SetValue(SearchLogicProperty, value); }
		}

		private static void DelayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var ctrl = (EventSearchComboBox) d;
			ctrl.tb_Search.TextChanged -= ctrl.Tb_Search_OnTextChanged;
			if ((int) e.NewValue > 0)
				ctrl.tb_Search.TextChanged += ctrl.Tb_Search_OnTextChanged;
		}

		private void Tb_Search_OnTextChanged(object sender, TextChangedEventArgs e) {
			if (_delayTimer == null) {
				_delayTimer = new DispatcherTimer();
				_delayTimer.Tick += (s, a) => {
					_delayTimer.Stop();
					ProcessSearch();
				};
			}
			_delayTimer.Stop();
			_delayTimer.Interval = TimeSpan.FromMilliseconds(Delay);
			_delayTimer.Start();
		}

		private static void ShowDeleteItemButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var ctrl = (EventSearchComboBox) d;
			if (ctrl._deleteItemButton == null) {
				if (!(bool) e.NewValue) return;
				ctrl._deleteItemButton = new Button { Content = "X", Padding = new Thickness(4, 0, 4, 0) };
				ctrl._deleteItemButton.Click += (s, a) => ctrl.SetItemNull();
				DockPanel.SetDock(ctrl._deleteItemButton, Dock.Right);
				var panel = (DockPanel) ctrl.Content;
				panel.Children.Insert(panel.Children.IndexOf(ctrl.cb_Events), ctrl._deleteItemButton);
			}
			ctrl._deleteItemButton.Visibility = (bool) e.NewValue ? Visibility.Visible : Visibility.Collapsed;
		}
	}
}
