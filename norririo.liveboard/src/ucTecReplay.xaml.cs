/*
 * A user control for browsing technical log data for one heat group and sending chosen athletes to
 * App.Feed1. Setting SelectedHeatGroupTechnicalLogData wraps its LogData in a new
 * ListCollectionView, then reapplies the name filter. Search events from the search box re-run the
 * same filter, gated by EnableSearch. Button handlers take the AthleteTechnicalData from the
 * clicked element's DataContext and pass it to a matching App.Feed1 call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using norririo.competition;
using norririo.liveboard.InsertData;
using static norririo.liveboard.TecReplayLog;
using BRARETEC;

namespace norririo.liveboard
{
	/// <summary>
	/// Interaction logic for ucTecReplay.xaml
	/// </summary>
	public partial class ucTecReplay : UserControl
	{
		public App App { get; protected set; }
		
		#region  SelectedHeatGroupTechnicalLogData
        public HeatGroupTechnicalLogData SelectedHeatGroupTechnicalLogData
        {
            get
            {
                return (HeatGroupTechnicalLogData)GetValue(SelectedHeatGroupTechnicalLogDataProperty);
            }
            set
            {
                SetValue(SelectedHeatGroupTechnicalLogDataProperty, value);
            }
        }
        
        public static readonly DependencyProperty SelectedHeatGroupTechnicalLogDataProperty =
        DependencyProperty.Register("SelectedHeatGroupTechnicalLogData", typeof(HeatGroupTechnicalLogData), typeof(ucTecReplay), new FrameworkPropertyMetadata(OnSelectedHeatGroupTechnicalLogDataChanged));

        static void OnSelectedHeatGroupTechnicalLogDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Search is switched off and the text cleared before the new view is built, so a
            // search event raised during the reset is ignored. If the new value is null,
            // EnableSearch stays false and later search events do nothing until a non-null group
            // is set.
            var control = d as ucTecReplay;
            if (control != null)
            {
	            control.EnableSearch = false;
	            control.NameSearchText = "";
	            if (control.SelectedHeatGroupTechnicalLogData != null)
	            {
		            // A fresh view is built on every change, so no earlier filter carries over;
		            // FilterLogList below puts the filter back on.
		            control.SelectedLcv = new ListCollectionView(control.SelectedHeatGroupTechnicalLogData.LogData);
		            control.EnableSearch = true;
		            control.FilterLogList();
                }
            }
        }
        
      #endregion

		#region  SelectedLcv
		public ListCollectionView SelectedLcv
		{
		    get
		    {
                return (ListCollectionView)GetValue(SelectedLcvProperty);
            }
		    set
		    {
                SetValue(SelectedLcvProperty,value);
            }
		}
		public static readonly DependencyProperty SelectedLcvProperty =
		DependencyProperty.Register("SelectedLcv", typeof(ListCollectionView), typeof(ucTecReplay), new PropertyMetadata(null));
		#endregion

		#region  NameSearchText
		public string NameSearchText
		{
		    get
		    {
                return (string)GetValue(NameSearchTextProperty);
            }
		    set
		    {
                SetValue(NameSearchTextProperty,value);
            }
		}
        public static readonly DependencyProperty NameSearchTextProperty =
            DependencyProperty.Register("NameSearchText", typeof(string), typeof(ucTecReplay), new PropertyMetadata(null));

        /// <summary>
        /// A plain field, not a dependency property, so it cannot be bound; the constructor sets it
        /// to true.
        /// </summary>
        public bool EnableSearch;
		#endregion

		public ucTecReplay()
        {
            App = Application.Current as App;
            InitializeComponent();

            EnableSearch = true;
        }

        #region  SelectedEntryTechnicalLogData
        public EntryTechnicalLogData SelectedEntryTechnicalLogData
        {
            get { return (EntryTechnicalLogData)GetValue(SelectedEntryTechnicalLogDataProperty); }
            set { SetValue(SelectedEntryTechnicalLogDataProperty, value); }
        }
        public static readonly DependencyProperty SelectedEntryTechnicalLogDataProperty =
    DependencyProperty.Register("SelectedEntryTechnicalLogData", typeof(EntryTechnicalLogData), typeof(ucTecReplay), new PropertyMetadata(null));
        #endregion


        public void FilterLogList()
        {
	        // When the control is hidden or has no group, the view keeps its current filter and is
	        // not refreshed.
	        if (!IsVisible)
		        return;
	        if (SelectedHeatGroupTechnicalLogData == null)
		        return;

	        // Assigning Filter makes the ListCollectionView re-evaluate every item with the
	        // predicate below.
	        if (SelectedLcv != null)
		        SelectedLcv.Filter = FilterLogList;
		}

		private bool FilterLogList(object obj)
		{
			// Both the search text and the names are passed through ToAsciiString and lower-cased,
			// so matching ignores case. Empty or whitespace-only text shows every item.
			var search = NameSearchText.ToAsciiString().ToLowerInvariant();
			if (string.IsNullOrWhiteSpace(search))
				return true;

			var data = obj as AthleteTechnicalData;
			if (data != null)
			{
				// Athlete rows match on a first-name or last-name prefix, but the bib must equal
				// the search text exactly.
				if ((data.Result.Entry.Competitor.Lastname.ToAsciiString().ToLowerInvariant().StartsWith(search)) ||
					(data.Result.Entry.Competitor.Firstname.ToAsciiString().ToLowerInvariant().StartsWith(search)) ||
					(data.Result.Entry.Competitor.Bib == search))
					return true;
			}

			var logData = obj as EntryTechnicalLogData;
			if (logData != null)
			{
				// Entry rows match the bib by prefix instead. For example, "12" matches bib "123"
				// here but not on an athlete row.
				if ((logData.Entry.Competitor.Lastname.ToAsciiString().ToLowerInvariant().StartsWith(search)) ||
					(logData.Entry.Competitor.Firstname.ToAsciiString().ToLowerInvariant().StartsWith(search)) ||
					(logData.Entry.Competitor.Bib.StartsWith(search)))
					return true;
			}

			// Items of any other type, and non-matching items, are hidden whenever a search is
			// active.
			return false;
		}

		private void btnAfterTry_OnClick(object sender, RoutedEventArgs e)
		{
			var control = sender as FrameworkElement;
			if (control != null)
			{
				var data = control.DataContext as AthleteTechnicalData;
				if (data != null)
				{
					// After-try output is sent only for data not flagged IsBeforeTry;
					// btnBeforeTry_OnClick checks the opposite flag.
					if (data.IsBeforeTry) return;
					App.Feed1.ShowAfterTry(data);
				}
			}
		}

		private void btnBeforeTry_OnClick(object sender, RoutedEventArgs e)
		{
			var control = sender as FrameworkElement;
			if (control != null)
			{
				var data = control.DataContext as AthleteTechnicalData;
				if (data != null)
				{
					if (!data.IsBeforeTry) return;
					App.Feed1.ShowBeforeTry(data,false);
				}
			}
		}

		private void btnName_OnClick(object sender, RoutedEventArgs e)
		{
			var control = sender as FrameworkElement;
			if (control != null)
			{
				var data = control.DataContext as AthleteTechnicalData;
                // Returns early when the row has no Result or Entry, so the name calls never
                // receive null.
                if (data?.Result?.Entry == null)
                    return;
				App.Feed1.ShowName(data.Result.Entry);
			}
		}

		private void btnNameInfos_OnClick(object sender, RoutedEventArgs e)
		{
			var control = sender as FrameworkElement;
			if (control != null)
			{
				var data = control.DataContext as AthleteTechnicalData;
                if (data?.Result?.Entry == null)
                    return;
                App.Feed1.ShowNameEntry(data.Result.Entry,false);
			}
		}
		/// <summary>
		/// Ignored while EnableSearch is false, which happens during a group change and while no
		/// group is selected.
		/// </summary>
		private void stbName_OnSearch(object sender, RoutedEventArgs e)
		{
			if (!EnableSearch)
				return;

			FilterLogList();
		}
    }
}
