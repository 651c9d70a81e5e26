/*
 * A WPF row control for entering one competitor into an event round. The type combo fills the
 * round list, and a round choice fills the class list and builds a new SingleEntry or MultiEntry.
 * ApplyDataAsync checks the choices, links the entry into its round and the competitor, collects
 * the changed entities and sends them over the network. Setting Competitor subscribes the row to
 * that competitor's entry collections so outside changes reset it. The isApplying flag keeps the
 * row's own additions from triggering that reset midway.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using MoreLinq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using Application = System.Windows.Application;
using UserControl = System.Windows.Controls.UserControl;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI.Entries
{
	public partial class ucNewEntryRow : UserControl
	{
		public static readonly DependencyProperty CompetitorProperty = DependencyProperty.Register(nameof(Competitor), typeof(Competitor), typeof(ucNewEntryRow), new FrameworkPropertyMetadata(CompetitorChanged));
		public static readonly DependencyProperty EntryProperty = DependencyProperty.Register(nameof(Entry), typeof(Entry), typeof(ucNewEntryRow), new PropertyMetadata(null));
		/// <summary>
		/// The default NO makes setClassItemSource offer only classes that FitInCompetitor accepts.
		/// </summary>
		public static readonly DependencyProperty EntryTypeProperty = DependencyProperty.Register(nameof(EntryType), typeof(EntryType), typeof(ucNewEntryRow), new PropertyMetadata(EntryType.NO));

		public static readonly DependencyProperty IsOnlyNewEntryProperty = DependencyProperty.Register("IsOnlyNewEntry", typeof(bool), typeof(ucNewEntryRow), new PropertyMetadata(false));
		public bool IsOnlyNewEntry
		{
			get { return (bool)GetValue(IsOnlyNewEntryProperty); }
			set { SetValue(IsOnlyNewEntryProperty, value); }
		}   

		private readonly bool isLoading;

		private readonly IDatabaseHost DataBaseHost;
		/// <summary>
		/// Set while ApplyDataAsync adds the entry to the competitor's collections, so the two
		/// collection handlers skip ResetView. It is set back to false at the end, when the limit
		/// prompt is declined and when the round add fails.
		/// </summary>
		private bool isApplying;
		private readonly INotifitcationHost NotificationHost;

		/// <summary>
		/// The `as` casts give null hosts when Application.Current lacks an interface. The App cast
		/// throws instead, which is logged as critical and leaves App null while the hosts already
		/// assigned stay set.
		/// </summary>
		public ucNewEntryRow(Competitor comp, Entry ent)
		{
			InitializeComponent();
			try
			{
				NotificationHost = Application.Current as INotifitcationHost;
				DataBaseHost = Application.Current as IDatabaseHost;
				App = (App)Application.Current;
			}
			catch (Exception e)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, "Error creating App or DC in Base " + e, GlobalLogLevel.Critical);
			}
			// The competitor goes first, as changing it resets the row and clears the entry.
			Competitor = comp;
			Entry = ent;
		}

		/// <summary>
		/// Same host lookup as the other constructor, with Competitor and Entry left unset.
		/// </summary>
		public ucNewEntryRow()
		{
			InitializeComponent();
			try
			{
				NotificationHost = Application.Current as INotifitcationHost;
				DataBaseHost = Application.Current as IDatabaseHost;
				App = (App)Application.Current;
			}
			catch (Exception e)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, "Error creating App or DC in Base " + e, GlobalLogLevel.Critical);
			}
		}

		public Competitor Competitor
		{
			get => (Competitor)GetValue(CompetitorProperty);
			set => SetValue(CompetitorProperty, value);
		}

		protected App App { get; set; }

		public Entry Entry
		{
			get => (Entry)GetValue(EntryProperty);
			set => SetValue(EntryProperty, value);
		}

		public EntryType EntryType
		{
			get => (EntryType)GetValue(EntryTypeProperty);
			set => SetValue(EntryTypeProperty, value);
		}

		/// <summary>
		/// Runs on every Competitor change. It resets the row, then moves both collection handlers
		/// from the old competitor to the new one, so only the current competitor's changes reset
		/// the row.
		/// </summary>
		private static void CompetitorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var entryRow = (ucNewEntryRow)d;
			if (entryRow != null)
			{
				entryRow.ResetView();
				if (e.OldValue != null)
				{
					var competitor = e.OldValue as Competitor;
					if (competitor != null)
					{
						competitor.SingleEntries.CollectionChanged -= entryRow.SingleEntries_CollectionChanged;
						competitor.MultiEntries.CollectionChanged -= entryRow.MultiEntriesOnCollectionChanged;
					}
				}
				if (e.NewValue != null)
				{
					var competitor = e.NewValue as Competitor;
					if (competitor != null)
					{
						competitor.SingleEntries.CollectionChanged += entryRow.SingleEntries_CollectionChanged;
						competitor.MultiEntries.CollectionChanged += entryRow.MultiEntriesOnCollectionChanged;
					}
				}
			}
		}

		private void MultiEntriesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
		{
			if (!isApplying)
				ResetView();
		}

		private void SingleEntries_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (!isApplying)
				ResetView();
		}

		public event Action<Entry> EntryCreated;

		/// <summary>
		/// Drops any entry that was never applied and clears Entry with SetCurrentValue, so a
		/// binding on Entry is kept rather than replaced.
		/// </summary>
		public void ResetView()
		{
			CleanUpEntryIfNeeded();
			SetCurrentValue(EntryProperty, null);

			// Passing through -1 makes SelectionChanged fire even when index 0 was already
			// selected, so cmbType_SelectionChanged rebuilds the round list.
			cmbType.SelectedIndex = -1;
			cmbType.SelectedIndex = 0;

			cmbRound.ResetFilter();
			object oldSelectedItem = cmbRound.SelectedItem;
			cmbRound.SetItemNull();
			cmbRound.SelectedItem = oldSelectedItem;

			txtEntryValue.Text = null;
			cmbFee.SelectedIndex = 0;

			// Focus only moves for a competitor with a last name. It goes to the round box when
			// more than one round is offered, else to the class box when there is more than one
			// class, else to the value box once both are chosen. BeginInvoke at Input priority
			// runs the focus after work already queued on the dispatcher.
			if (Competitor != null && string.IsNullOrEmpty(Competitor.Lastname)==false)
			{ 
				if (cmbRound.Items.Count > 1)
				{
					cmbRound.SetItemNull();
					cmbRound.Dispatcher.BeginInvoke(DispatcherPriority.Input, new ThreadStart(() => cmbRound.FocusTextbox()));
				}
				else if (cmbClass.Items.Count > 1)
				{
					cmbClass.Dispatcher.BeginInvoke(DispatcherPriority.Input, new ThreadStart(() => cmbClass.Focus()));
				}
				else if (cmbRound.SelectedValue != null && cmbClass.SelectedItem!=null)
				{
					txtEntryValue.Dispatcher.BeginInvoke(DispatcherPriority.Input, new ThreadStart(() => txtEntryValue.Focus()));
				}
			}
		}

		/// <summary>
		/// The round list comes from the competitor's possible events for the chosen type,
		/// honouring the competition's duplicate-entry setting.
		/// </summary>
		private void cmbType_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (cmbType.SelectedItem == null) return;
			var type = ((EntryType)cmbType.SelectedItem);
			if (Competitor == null) return;
			var newList = Competitor.GetPossibleEvents(type, Competitor.Competition.AllowDuplicateEntries).ToList();
			cmbRound.BaseItemsSource = newList;
		}

		/// <summary>
		/// A new class re-applies the entry's class-dependent values. Non-team rows then jump to
		/// the value box with its text selected for overtyping.
		/// </summary>
		private void cmbClass_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (isLoading) return;
			if (Competitor == null) return;
			var eventClass = cmbClass.SelectedItem as Class;
			if (eventClass != null && Entry != null)
			{
				EntryHelper.SetAllEntryValues(Entry, eventClass, Competitor);
			}

			if (Competitor.Type != CompetitorType.Team)
			{
				txtEntryValue.Focus();
				txtEntryValue.SelectAll();
			}
		}

		/// <summary>
		/// With no rounds offered, focus goes to the type selector so another type can be picked.
		/// </summary>
		public void SetIntelligentFocus()
		{
			if (cmbRound.Items.Count == 0)
			{
				cmbType.Focus();
			}
			else if (cmbRound.Items.Count >= 1)
			{
				cmbRound.FocusTextbox();
			}
		}

		/// <summary>
		/// An entry whose Competitor is still null has not been applied, so its navigations are
		/// deleted before the row drops or replaces it. Applied entries are left untouched.
		/// </summary>
		private void CleanUpEntryIfNeeded()
		{
			if (Entry != null)
				if (Entry.Competitor == null)
					Entry.DeleteNavigations();
		}

		/// <summary>
		/// Replaces Entry with a fresh object for the selected round, or with null when none is
		/// selected. Single-event types get a SingleEntry and all others a MultiEntry. Serie, Round
		/// and the competition's value environment are copied in.
		/// </summary>
		private void GenerateEntryObject()
		{
			CleanUpEntryIfNeeded();
			Round selectedRound = (Round)cmbRound.SelectedValue;
			if (selectedRound == null)
			{
				SetCurrentValue(EntryProperty, null);
				return;
			}

			if (EventTypeHelper.isSingleEvent(selectedRound.Event.Type))
				this.SetCurrentValue(EntryProperty, new SingleEntry());
			else
				this.SetCurrentValue(EntryProperty, new MultiEntry());

			if (Entry != null)
			{
				Entry.Serie = selectedRound.Serie;
				Entry.Round = selectedRound;
				if (Competitor != null)
					Entry.EntryValueEnvironment = Competitor.Competition.Environment;
			}
		}

		/// <summary>
		/// Stops with a message box when no round or class is chosen. Otherwise it completes Entry
		/// and gathers in rl every entity to send: the competitor, the entry and whatever each
		/// linking step returns.
		/// </summary>
		public async Task ApplyDataAsync()
		{
			if (cmbRound.SelectedItem == null)
			{
				MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_event_selected"));
				return;
			}

			var selectedRound = (Round)cmbRound.SelectedValue;
			var clsItem = cmbClass.SelectedItem;
			if (selectedRound == null)
			{
				MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_event_selected"));
				return;
			}

			var cls = (Class)clsItem;
			if (cls == null)
			{
				MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_class_selected"));
				return;
			}

			isApplying = true;

			if (Entry == null)
				GenerateEntryObject();

			Entry.Type = EntryType;
			Entry.Competitor = Competitor;
			Entry.Round = selectedRound;
			Entry.Class = cls;
			var rl = new List<EntityBase>();

			rl.Add(Competitor);
			rl.Add(Entry);

			try
			{
				// Pushes pending text edits into the entry's bound properties before the values
				// are read. Exceptions are swallowed, including those from a text box without a
				// binding, whose expression is null.
				BindingOperations.GetBindingExpression(txtEntryValue, TextBox.TextProperty).UpdateSource();
				BindingOperations.GetBindingExpression(txtSeasonBest, TextBox.TextProperty).UpdateSource();
				BindingOperations.GetBindingExpression(txtPersonalBest, TextBox.TextProperty).UpdateSource();
			}
			catch (Exception ex)
			{
			}

			// Teams get relay entries from InitializeTeamEntry, using the relay setting when App
			// is available and 0 otherwise.
			if (Competitor.Type == CompetitorType.Team)
			{
				var multiEntry = Entry as MultiEntry;
				var relayPos = 0;
				if (App != null)
				{
					relayPos = App.Settings.GenerateRelaysInTeamEvents;
				}

				if (multiEntry != null)
					rl.AddRange(multiEntry.InitializeTeamEntry(relayPos));
			}
			else
			{
				if (Entry.Round == null) return;
				if (Entry.Class == null) return;
				try
				{
					// The limit check runs only when the event's class has a MinValue above 0.
					// Parse errors are swallowed, so the entry then goes on unchecked.
					double value = -1;
					var evcl = Entry.Round.Event.EventsClasses.FirstOrDefault(ev => ev.Class == Entry.Class);
					if (evcl != null && evcl.MinValue > 0)
					{
						if (EventTypeHelper.isRun(Entry.Round.Event.Type))
						{
							value = TextHelper.TimestringToMilliseconds(txtEntryValue.Text);
						}
						else
						{
							// Without a decimal separator, only digits are kept and the separator
							// is placed before the last two. With "." as separator, "745" and
							// "7m45" both become "7.45". Fewer than two digits makes Insert throw,
							// which skips the check.
							var res = txtEntryValue.Text;
							if (!res.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
							{
								res = new string((from c in res where char.IsDigit(c) select c).ToArray());
								res = res.Insert(res.Length - 2, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
							}

							value = double.Parse(res);
						}

						if (value > 0)
						{
							var limitRes = MessageBoxResult.Yes;
							// Run times are in milliseconds, where lower is better, so values
							// above MinValue miss the limit. For other events values below it
							// miss. Answering No cancels the apply.
							if (EventTypeHelper.isRun(Entry.Round.Event.Type))
							{
								if (value > evcl.MinValue)
									limitRes = MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:entry_value_not_in_limit_text"),
										LocExtension.GetLocalizedValue<string>("norririo.resources:ui:entry_value_not_in_limit_caption"),
										MessageBoxButton.YesNo);
							}
							else
							{
								if (value < evcl.MinValue)
									limitRes = MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:entry_value_not_in_limit_text"),
										LocExtension.GetLocalizedValue<string>("norririo.resources:ui:entry_value_not_in_limit_caption"),
										MessageBoxButton.YesNo);
							}

							if (limitRes != MessageBoxResult.Yes)
							{
								isApplying = false;
								return;
							}
						}
					}
				}
				catch (Exception ex)
				{
				}
			}

			// If adding to the round throws, the entered value is reported as invalid, cleared,
			// and the apply stops.
			try
			{
				if (Entry is SingleEntry)
					Entry.Round.SingleEntries.AddIfNotExists(Entry as SingleEntry);
				if (Entry is MultiEntry)
					Entry.Round.MultiEntries.AddIfNotExists(Entry as MultiEntry);
			}
			catch
			{
				NotificationHost?.Notify(NotificationLevel.Warning, string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:invalid_entry_value_x"), txtEntryValue.Text));

				txtEntryValue.Text = "";
				isApplying = false;
				return;
			}

			// A single entry new to the competitor is added, its parent links are rebuilt and
			// sent, and it gets a default squad. Guides are ensured on every apply and any present
			// are sent.
			if (Entry is SingleEntry se)
			{
				if (!Competitor.SingleEntries.Contains(Entry))
				{
					Competitor.SingleEntries.AddIfNotExists(se);
					rl.AddRange(se.RebuildParentConnections());
					se.SetDefaultSquad();
				}

				se.EnsureGuides(false);

				if (se.ParaGuides != null && se.ParaGuides.Any())
				{
					rl.AddRange(se.ParaGuides);
				}
			}

			// For a new multi entry in a non-team event with child events, child links and entries
			// are rebuilt and each child's single entry gets the chosen class's values. The
			// round's squad with the lowest start number is then assigned.
			if (Entry is MultiEntry me)
			{
				if (!Competitor.MultiEntries.Contains(me))
				{
					Competitor.MultiEntries.AddIfNotExists(me);

					if (Entry.Round.Event.Children.Count > 0 && !EventTypeHelper.isTeamEvent(Entry.Round.Event.Type))
					{
						rl.AddRange(me.RebuildChildLinksAndEntries());
						me.Children.ForEach(c => EntryHelper.SetAllEntryValues(c.SingleEntry, cls, Competitor));
					}
				}

				var rs = me.Round.RoundSquads.OrderBy(squad => squad.SquadStart.Number).FirstOrDefault();
				if (rs != null)
				{
					rl.AddRange(Entry.SetSquad(rs.SquadStart));
				}
			}

			// Listeners see the finished entry before ResetView clears Entry for the next input.
			// Short IDs for the serie are generated with this client's short number before the
			// collected entities are sent.
			Entry.UpdateNavigation();
			OnEntryCreated(Entry);
			ResetView();
			cmbRound.FocusTextbox();
			isApplying = false;
			var app = (INetworkApp)Application.Current;

			DataBaseHost?.CurrentCompetition.Serie.GenerateAllShortIDs(app.ClientShortNumber);

			await app.SendDataAsync(rl).ConfigureAwait(false);
		}

		/// <summary>
		/// Key.Enter and Key.Return share one value. Handling the preview event lets Enter in any
		/// field of the row apply it.
		/// </summary>
		private async void EntryRow_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Enter || e.Key == Key.Return)
			{
				await ApplyDataAsync();
			}
		}

		private async void butAdd_Click(object sender, RoutedEventArgs e)
		{
			await ApplyDataAsync();
		}

		protected virtual void OnEntryCreated(Entry entry)
		{
			EntryCreated?.Invoke(entry);
		}

		/// <summary>
		/// With no event the class list is emptied. Type NO keeps classes that fit the competitor,
		/// OC keeps classes of the competitor's gender or mixed ones, and other types keep all. A
		/// mixed-gender team with no match falls back to the event's lowest-Order class. A single
		/// class is selected automatically, otherwise the class box gets focus.
		/// </summary>
		public void setClassItemSource(Event ev)
		{
			var cls = new List<Class>();
			if (ev == null)
			{
				cmbClass.ItemsSource = new ListCollectionView(cls);
				return;
			}

			if (EntryType == EntryType.NO)
			{
				ev.EventsClasses.Where(evcl => evcl.Class.FitInCompetitor(Competitor)).ForEach(evcl => cls.Add(evcl.Class));
			}
			else if (EntryType == EntryType.OC)
			{
				ev.EventsClasses.Where(evcl => (evcl.Class.Gender == Competitor.Gender || evcl.Class.Gender == Gender.Mixed)).ForEach(evcl => cls.Add(evcl.Class));
			}
			else
			{
				ev.EventsClasses.ToList().ForEach(evcl => cls.Add(evcl.Class));
			}

			if (Competitor.Type == CompetitorType.Team && Competitor.Gender == Gender.Mixed)
			{
				if (!cls.Any())
					cls.Add(ev.Classes.OrderBy(c => c.Order).FirstOrDefault());
			}

			cmbClass.ItemsSource = new ListCollectionView(cls);

			if (cmbClass.Items.Count == 1)
				cmbClass.SelectedItem = cmbClass.Items[0];
			else
				cmbClass.Focus();
		}

		/// <summary>
		/// Changing the round rebuilds the class list and the draft entry, then applies the
		/// preselected class's values. With exactly one class, focus skips straight to the value
		/// box.
		/// </summary>
		private void cmbRound_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (Competitor == null) return;
			if (Competitor.Competition == null) return;

			var ev = (Event)cmbRound.SelectedItem;
			setClassItemSource(ev);
			if (ev == null) return;
			
			GenerateEntryObject();
			var eventClass = cmbClass.SelectedItem as Class;
			if (eventClass != null && Entry != null)
			{
				EntryHelper.SetAllEntryValues(Entry, eventClass, Competitor);
			}

			if (cmbClass.Items.Count == 1)
			{
				txtEntryValue.Focus();
				txtEntryValue.SelectAll();
			}
		}
	}
}
