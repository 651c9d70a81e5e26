/*
 * Searches a remote records database for record sets, lets the user tick sets to download their
 * records, and copies those records into the current competition. Each filter control (validity,
 * nation or continent, free text, environment, official-only) calls StartSearch, which queries
 * _recordDbComm, filters the result on the client and replaces RecordSets. Ticking a set pulls its
 * records into RecordDbRecords through PullRecords, and unticking removes them again by
 * OriginalRecordSetId. The transmit button adds tracking items for ticked sets, attaches records
 * the competition does not yet hold, regenerates the record trackers and saves. fai_Spinner is
 * shown while each database call runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.competition;
using norririo.Converter;
using norririo.Helpers;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.UI.Helper;
using Record = norririo.competition.Record;
using RecordSubType = Dradetra.Athletics.Enums.RecordSubType;
using RecordType = Dradetra.Athletics.Enums.RecordType;

namespace norririo.UI
{
	public partial class ucRecordsDownloaderPD2 : ucNorririoBase
	{
		/// <summary>
		/// Created once in the constructor; every search and pull in this control goes through this
		/// instance.
		/// </summary>
		private readonly RecordsDatabaseCommunicator _recordDbComm;

		/// <summary>
		/// Changing the competition moves the environment selector to that competition's
		/// environment, which then triggers a new search through its selection handler.
		/// </summary>
		public static readonly DependencyProperty CompetitionProperty =
			DependencyProperty.Register("Competition", typeof(Competition), typeof(ucRecordsDownloaderPD2), new PropertyMetadata(null, CompetitionChanged));

		public static readonly DependencyProperty RecordSetsProperty =
			DependencyProperty.Register("RecordSets", typeof(ObservableList<RecordSetDto>), typeof(ucRecordsDownloaderPD2), new PropertyMetadata(null));

		public static readonly DependencyProperty CountriesWithAllProperty =
			DependencyProperty.Register("CountriesWithAll", typeof(ObservableList<Country>), typeof(ucRecordsDownloaderPD2), new PropertyMetadata(null));

		public static readonly DependencyProperty RecordDbRecordsProperty =
			DependencyProperty.Register("RecordDbRecords", typeof(ObservableList<Record>), typeof(ucRecordsDownloaderPD2), new PropertyMetadata(null));

		/// <summary>
		/// Does nothing while cb_Environment is not yet available or when the new value is not a
		/// Competition, so a null competition leaves the current environment selected.
		/// </summary>
		private static void CompetitionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var u = (ucRecordsDownloaderPD2) d;
			if (u.cb_Environment != null)
			{
				if (e.NewValue is Competition c)
				{
					u.cb_Environment.SelectedItem = c.Environment;
				}
			}
		}

		public ObservableList<RecordSetDto> RecordSets
		{
			get => (ObservableList<RecordSetDto>)GetValue(RecordSetsProperty);
			set => SetValue(RecordSetsProperty, value);
		}

		public ObservableList<Country> CountriesWithAll
		{
			get => (ObservableList<Country>)GetValue(CountriesWithAllProperty);
			set => SetValue(CountriesWithAllProperty, value);
		}

		private ObservableList<RecordSetDto> selectedSets = new ObservableList<RecordSetDto>();

		/// <summary>
		/// Sentinel codes for the two extra entries in cmbNations; StartSearch replaces both with a
		/// null country code, and AllCompetitionCountries also limits results to the competitors'
		/// nations.
		/// </summary>
		private const string AllCompetitionCountries = "ALLCOMPCONTRIES";
		private const string AllCountries = "TOTALLYEVERYTHING";

		public ucRecordsDownloaderPD2()
		{
			InitializeComponent();

			_recordDbComm = new RecordsDatabaseCommunicator();
			RecordSets = new ObservableList<RecordSetDto>();
			RecordDbRecords = new ObservableList<Record>();
			// Countries with a null or one-character name are left out of the list.
			CountriesWithAll = new ObservableList<Country>(
				StaticJsonStore.JCountries.ValuesByName.Where(
					v => v.strName != null && v.strName.Length > 1));
			CountriesWithAll.Insert(
				0,
				new Country
				{
					strName = "norririo.resources:ui:all".GetLocalizedValue<string>(),
					strCode = AllCountries
				});
			// Both entries are inserted at index 0, so "all from competition" ends up first and
			// "all" second; SelectedIndex 0 therefore defaults to the competition's nations.
			CountriesWithAll.Insert(
				0,
				new Country
				{
					strName = "norririo.resources:ui:all_from_competition".GetLocalizedValue<string>(),
					strCode = AllCompetitionCountries
				});
			cmbNations.SelectedIndex = 0;
		}

		public ObservableList<Record> RecordDbRecords
		{
			get => (ObservableList<Record>)GetValue(RecordDbRecordsProperty);
			set => SetValue(RecordDbRecordsProperty, value);
		}

		public Competition Competition
		{
			get => (Competition)GetValue(CompetitionProperty);
			set => SetValue(CompetitionProperty, value);
		}

		private async void Btn_StartRecordSearch_OnClick(object sender, RoutedEventArgs e)
		{
			await StartSearch();
		}

		/// <summary>
		/// Returns without changing anything if the control is hidden or RecordDbRecords or the
		/// spinner is missing. Otherwise it discards all downloaded records before the new query
		/// runs.
		/// </summary>
		private async Task StartSearch()
		{
			if (!IsVisible)
				return;
			try
			{
				if (RecordDbRecords == null)
					return;
				if (fai_Spinner == null)
					return;

				RecordDbRecords.Clear();
				fai_Spinner.Visibility = Visibility.Visible;

				// Only Continent and National send a location code: Continent sends the selected
				// area's text, and National sends the nation code, or null for either sentinel.
				// Every other known validity sends an empty string. An unknown value throws, and
				// the catch below reports it.
				var recordType = (RecordValidity) cmbRecordValidity.SelectedValue;
				var countryOrRegionCode = "";
				switch (recordType)
				{
					case RecordValidity.Continent:
						countryOrRegionCode = cmbCountryArea.SelectedItem.ToString();

						break;
					case RecordValidity.National:
						countryOrRegionCode = (string) cmbNations.SelectedValue;
						if (countryOrRegionCode == AllCompetitionCountries || countryOrRegionCode == AllCountries)
							countryOrRegionCode = null;
						break;
					case RecordValidity.World:
					case RecordValidity.OlympicGames:
					case RecordValidity.Region:
					case RecordValidity.District:
					case RecordValidity.Area:
					case RecordValidity.Club:
					case RecordValidity.Stadium:
					case RecordValidity.Meeting:
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}

				var freetext = stb_Freetext.Text.ToLower();

				// ConfigureAwait(true) resumes on the UI thread, which the control accesses below
				// need.
				IEnumerable<RecordSetDto> result = await _recordDbComm.GetRecordSets(recordType, countryOrRegionCode, freetext)
					.ConfigureAwait(true);

				// For example, competitors from GER, GER and FRA give {GER, FRA}, so only sets
				// whose ValidityQualifier is GER or FRA remain.
				if (recordType == RecordValidity.National &&
				    (string) cmbNations.SelectedValue == AllCompetitionCountries)
				{
					var athletesNations = Competition.Competitors.Select(c => c.Nation).Distinct();
					result = result.Where(r => athletesNations.Contains(r.ValidityQualifier));
				}

				// The environment filter is always applied, so sets from another competition
				// environment never appear.
				var environment = (CompetitionEnvironment) cb_Environment.SelectedItem;
				result = result.Where(r => r.CompetitionEnvironment == environment);

				// An indeterminate (null) check state is treated like unchecked.
				if (cb_OnlyOfficial.IsChecked != null)
					if (cb_OnlyOfficial.IsChecked.Value)
						result = result.Where(r => r.Official);

				// The Where filters are deferred and run when Add enumerates them, so errors in
				// them also land in the catch below.
				RecordSets.Clear();
				RecordSets.Add(result);
			}
			catch (Exception ex)
			{
				// On any failure the list is emptied, a localized error box is shown and the full
				// exception is logged.
				RecordSets.Clear();
				MessageBox.Show("norririo.resources:ui:error".GetLocalizedValue<string>(),
					"norririo.resources:ui:error".GetLocalizedValue<string>());
				GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
			}
			finally
			{
				if (fai_Spinner != null)
					fai_Spinner.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Sends the entered password as the only query argument and shows the returned sets
		/// without any filtering. Nothing happens if the dialog is cancelled.
		/// </summary>
		private async void Btn_StartPrivateLookup_OnClick(object sender, RoutedEventArgs e)
		{
			var inputBox = new wdInputbox
			{
				ButtonText = "norririo.resources:ui:search".GetLocalizedValue<string>(),
				Prompt = "norririo.resources:ui:enter_recorddb_password".GetLocalizedValue<string>(),
				Title = "norririo.resources:ui:search".GetLocalizedValue<string>()
			};
			inputBox.ShowDialog();
			if (inputBox.DialogResult.GetValueOrDefault())
			{
				try
				{
					fai_Spinner.Visibility = Visibility.Visible;
					IEnumerable<RecordSetDto> result = await _recordDbComm.GetRecordSets(inputBox.InputText)
						.ConfigureAwait(true);
					RecordSets.Clear();
					RecordSets.Add(result);
				}
				catch (Exception exception)
				{
					Console.WriteLine(exception);
					throw;
				}
				finally
				{
					fai_Spinner.Visibility = Visibility.Collapsed;
				}
			}
		}

		/// <summary>
		/// Converts each downloaded record using its set and the tenant derived from the
		/// competition's regulation. AddIfNotExists keeps a set pulled twice from duplicating
		/// entries.
		/// </summary>
		private async Task PullRecords(RecordSetDto recordSet)
		{
			try
			{
				fai_Spinner.Visibility = Visibility.Visible;

				IEnumerable<RecordDto> recordDtos = await _recordDbComm.PullRecords(recordSet.Id);
				foreach (RecordDto rdt in recordDtos)
				{
					Record record = rdt.ToNorririoRecord(recordSet, Competition.Regulation.ToTenant());
					RecordDbRecords.AddIfNotExists(record);
				}
			}
			catch (Exception exception)
			{
				Console.WriteLine(exception);
				throw;
			}
			finally
			{
				fai_Spinner.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Adds a tracking item only for ticked sets whose Code has no tracking item in the
		/// competition yet, then attaches the downloaded records.
		/// </summary>
		private void btn_TransmitRecords_Click(object sender, RoutedEventArgs e)
		{
			foreach (RecordSetDto usedRecordSet in RecordSets.Where(r => r.UseForDownload == true))
			{
				if (Competition.TrackingRecordItems.FirstOrDefault(t => t.Code == usedRecordSet.Code) == null)
				{
					var trackingItem = new TrackingRecordItem(Competition.Serie)
					{
						Competition = Competition, 
						Code = usedRecordSet.Code,
						RecordType = usedRecordSet.RecordValidity switch
						{
							RecordValidity.World => RecordType.WR,
							RecordValidity.OlympicGames => RecordType.Other,
							RecordValidity.Continent => RecordType.AR,
							RecordValidity.National => RecordType.NR,
							RecordValidity.Region => RecordType.Regional,
							RecordValidity.District => RecordType.District,
							RecordValidity.Area => RecordType.Area,
							RecordValidity.Club => RecordType.Club,
							RecordValidity.Stadium => RecordType.SR,
							RecordValidity.Meeting => RecordType.MR,
							_ => RecordType.Other
						},
						RecordSubType = usedRecordSet.RecordType switch
						{
							PerfDbRecordSubType.Record => RecordSubType.Record,
							PerfDbRecordSubType.Limit => RecordSubType.Limit,
							PerfDbRecordSubType.AnnualBest => RecordSubType.YearBest,
							PerfDbRecordSubType.Other => RecordSubType.Other,
							_ => RecordSubType.Other
						}
					};

					// For the standard codes, the name comes from a localized key instead of the
					// set name. For example, code "WL" with AnnualBest maps to YearBest and uses
					// key "norririo.resources:ui:RecordSubType_YearBest", while "NR" with Record
					// under National uses "norririo.resources:ui:RecordType_NR".
					if (new[] { "WR", "WL", "NR", "ER", "EL" }.Contains(trackingItem.Code))
					{
						if (trackingItem.RecordSubType == RecordSubType.YearBest)
						{
							var subTypeName = ("norririo.resources:ui:RecordSubType_" + trackingItem.RecordSubType).GetLocalizedValue<string>();
							trackingItem.Longname = subTypeName;
							trackingItem.Shortname = subTypeName;
						}
						else
						{
							var typeName = ("norririo.resources:ui:RecordType_" + trackingItem.RecordType).GetLocalizedValue<string>();
							trackingItem.Longname = typeName;
							trackingItem.Shortname = typeName;
						}
					}
					else
					{
						// Any other code takes the set's own name for both the long and the short
						// name.
						trackingItem.Longname = usedRecordSet.Name;
						trackingItem.Shortname = usedRecordSet.Name;
					}

					// New tracking items are enabled for print, TV and CIS output, and print under
					// their own code.
					trackingItem.Output_PrintRecord = true;
					trackingItem.Output_TVRecord = true;
					trackingItem.Output_ViewCIS = true;
					trackingItem.PrintCode = trackingItem.Code;
					trackingItem.UpdateNavigation();
				}
			}

			RecordEqualityComparer comp = new RecordEqualityComparer();
			var convert = new RecordsInCompetitionConverter();
			// The converter receives the downloaded records, the current competition and the two
			// restriction check states, and returns the records to add as a List<Record>.
			var addRecords= (List<Record>) convert.Convert(new object[] { RecordDbRecords, App.CurrentCompetition, cb_onlyClasses.IsChecked, cb_onlyEvents.IsChecked }, typeof(List<Record>), null, System.Globalization.CultureInfo.InvariantCulture);
			foreach (var record in addRecords)
			{
				// Records the comparer already finds in the competition are skipped; each
				// remaining record is linked to the competition's series and the competition
				// itself.
				if (!App.CurrentCompetition.Records.Contains(record, comp))
				{
					record.Serie = App.CurrentCompetition.Serie;
					record.Competition = App.CurrentCompetition;
					record.UpdateNavigation();
				}
			}
			// Trackers are regenerated after the new records are attached, and only then is the
			// database saved.
			App.CurrentCompetition.GenerateRecordTrackers();
			App.DataBase.SaveChanges(true, false);

			MessageBox.Show("All transmitted!");
		}

		/// <summary>
		/// Checking pulls the sets one after another; IsChecked is read again on each pass, so
		/// unchecking during the loop stops further pulls. Unchecking clears every set's flag and
		/// removes its records.
		/// </summary>
		private async void cb_CheckAllSets_Click(object sender, RoutedEventArgs e)
		{
			if (cb_CheckAllSets.IsChecked.Value)
				foreach (RecordSetDto record in RecordSets)
				{
					if (!cb_CheckAllSets.IsChecked.Value)
						break;
					record.UseForDownload = true;
					await PullRecords(record);
				}
			else
				foreach (RecordSetDto experimentalRecordSet in RecordSets)
				{
					experimentalRecordSet.UseForDownload = false;
					RecordDbRecords.RemoveAll(r => r.OriginalRecordSetId == experimentalRecordSet.Id, true);
				}
		}

		/// <summary>
		/// Each row checkbox carries its RecordSetDto as DataContext. Checking pulls that set's
		/// records, and unchecking removes the records that came from it.
		/// </summary>
		private async void Cb_UseSet_OnClick(object sender, RoutedEventArgs e)
		{
			if (selectedSets == null)
				selectedSets = new ObservableList<RecordSetDto>();
			if (sender is CheckBox cb)
			{
				var data = cb.DataContext;
				if (data is RecordSetDto rsb)
				{
					if (cb.IsChecked.GetValueOrDefault())
					{
						rsb.UseForDownload = true;
						await PullRecords(rsb);
					}
					else
					{
						rsb.UseForDownload = false;
						RecordDbRecords.RemoveAll(r => r.OriginalRecordSetId == rsb.Id, true);
					}
				}
			}
		}

		/// <summary>
		/// Pressing Return in the filter box runs the search.
		/// </summary>
		private async void Tb_recordset_filter_OnKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
				await StartSearch();
		}

		/// <summary>
		/// Returns while cmbCountryArea is not yet available. Otherwise it shows only the selector
		/// that matches the chosen validity and then searches again.
		/// </summary>
		private async void CmbRecordValidity_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (cmbCountryArea == null)
				return;
			cmbCountryArea.Visibility = Visibility.Collapsed;
			cmbNations.Visibility = Visibility.Collapsed;
			switch ((RecordValidity) cmbRecordValidity.SelectedValue)
			{
				case RecordValidity.Continent:
					cmbCountryArea.Visibility = Visibility.Visible;
					break;
				case RecordValidity.National:
					cmbNations.Visibility = Visibility.Visible;
					break;
				default:
					throw new ArgumentOutOfRangeException();
				case RecordValidity.World:
				case RecordValidity.OlympicGames:
				case RecordValidity.Region:
				case RecordValidity.District:
				case RecordValidity.Area:
				case RecordValidity.Club:
				case RecordValidity.Stadium:
				case RecordValidity.Meeting:
					break;
			}

			await StartSearch();
		}

		private async void CmbNations_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			await StartSearch();
		}

		private async void Cb_Environment_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			await StartSearch();
		}

		private async void stbFreetext_onSearch(object sender, RoutedEventArgs e)
		{
			await StartSearch();
		}

		private async void Cb_OnlyOfficial_OnChecked(object sender, RoutedEventArgs e)
		{
			await StartSearch();
		}

		/// <summary>
		/// Runs the first search when the control becomes visible and nothing has been loaded yet.
		/// </summary>
		private async void UcRecordsDownloaderPD2_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (IsVisible && !RecordSets.Any())
				await StartSearch();
		}
	}
}
