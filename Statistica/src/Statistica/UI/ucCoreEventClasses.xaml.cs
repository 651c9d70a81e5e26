/*
 * Edits which events are offered in which classes of the open performance list through a grid of
 * checkboxes, one per class and event. Each cell's DataContext is either an existing EventsClasses
 * link or an object array holding the class and the event. Checking a cell creates or re-enables a
 * link, while unchecking only marks the link disabled. The event axis can be narrowed by event
 * type and a search text, after which the grid is regenerated, and a button toggles all cells at
 * once. Every change is saved through App.DataBase.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using norririo.resources;
using norririo.resources.Controls.MultiSelectGrid;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using Statistica.Datamodel;
using norririo.resources.Helper;

namespace Statistica.UI
{
	/// <summary>
	/// Interaktionslogik für ucCoreEventClasses.xaml
	/// </summary>
	public partial class ucCoreEventClasses : ucPerformanceBase
	{
		public static readonly DependencyProperty EventsProperty = DependencyProperty.Register(
			"Events", typeof(List<Event>), typeof(ucCoreEventClasses), new PropertyMetadata(default(List<Event>)));

		private List<Class> classes;


		public ucCoreEventClasses()
		{
			App.PropertyChanged+=App_PropertyChanged;
			InitializeComponent();
		}

		public List<Event> Events
		{
			get { return (List<Event>) GetValue(EventsProperty); }
			set { SetValue(EventsProperty, value); }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
		}

		private void App_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != "CurrentPerformancelist")
				return;

			if (App.CurrentPerformancelist == null)
				return;
			{
				// SetCurrentValue changes the value without replacing any binding on Events; the
				// grid is regenerated after both events and classes are reloaded.
				SetCurrentValue(EventsProperty, App.CurrentPerformancelist.Events.ToList());

				classes = App.CurrentPerformancelist.Classes.ToList();
				msg_Parameters.GenerateGrid();
			}
		}

		private void filterEvents()
		{
			if (cmb_EventType.SelectedItem == null)
				return;

			if (App.CurrentPerformancelist == null)
			{
				return;
			}

			IEnumerable<Event> pToDisplayEvent;
			// Any selected item that is not an EventType leaves the events unfiltered by type.
			if (cmb_EventType.SelectedItem is EventType)
			{

				EventType et = (EventType) cmb_EventType.SelectedItem;
				pToDisplayEvent = App.CurrentPerformancelist.Events.Where(ev => ev.Type == et);
			}
			else
			{
				pToDisplayEvent = App.CurrentPerformancelist.Events;
			}

			string search = stb_EventSearch.Text.ToLower();
			// Texts longer than 3 characters match Discipline, InternationalShort or Name, while
			// shorter ones match only Discipline; e.g. "100" searches disciplines alone, while
			// "100m" searches all three.
			if (search.Length > 3)
			{
				pToDisplayEvent = pToDisplayEvent.Where(ev =>
					ev.Discipline.ToLower().Contains(search) ||
					ev.InternationalShort.ToLower().Contains(search) || ev.Name.ToLower().Contains(search));
			}
			else if(search.Length > 0)
			{
				pToDisplayEvent = pToDisplayEvent.Where(ev =>
					ev.Discipline.ToLower().Contains(search));
			}

			SetCurrentValue(EventsProperty,pToDisplayEvent.ToList());

			msg_Parameters.GenerateGrid();
		}

		private void Cmb_EventType_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			filterEvents();
		}


		private void Stb_ClassSearch_OnSearch(object sender, RoutedEventArgs e)
		{
		}

		private void Stb_EventSearch_OnSearch(object sender, RoutedEventArgs e)
		{
			filterEvents();
		}

		private void Evcl_cb_Clicked(object sender, RoutedEventArgs eventArgs)
		{
			CheckBox cb = (CheckBox)sender;
			if (cb.IsChecked == true && cb.IsChecked == true)
			{
				try
				{
					EventsClasses pEvCl;
					if (cb.DataContext is EventsClasses)
					{
						pEvCl = (EventsClasses)cb.DataContext;
						pEvCl.Disabled = false;
					}
					else
					{
						object[] os = (object[])cb.DataContext;
						Class pClass = os[0] as Class;
						Event pEvent = os[1] as Event;

						if (pClass == null || pEvent == null)
							return;

						// The new link becomes the checkbox's DataContext, so later clicks on this
						// cell take the EventsClasses branch instead of creating another link.
						pEvCl= App.CurrentPerformancelist.AddEventsClass(pEvent, pClass);
						cb.DataContext = pEvCl;
					}

					App.DataBase.SaveChanges();

				}
				catch (Exception)
				{
					MessageBox.Show("Unable to Resolve Event or Class");
				}

			}
			else
			{
				// A cell that never had a link holds an array here and has nothing to disable.
				EventsClasses pEvCl = cb.DataContext as EventsClasses;
				// Unchecking keeps the link and only flags it as disabled, so checking again
				// restores the same EventsClasses record.
				if(pEvCl != null)
				{
					pEvCl.Disabled = true;
					App.DataBase.SaveChanges();
				}
			}

		}


		private void Msg_Parameters_OnOnIntersectionsChanged()
		{
		}

		private void btn_SetEvcl_Click(object sender, RoutedEventArgs eventArgs)
		{
			// First pass: found becomes true if any cell has no link yet or has a disabled link,
			// i.e. not every cell is currently enabled.
			bool found = false;
			foreach (Intersection msg_ParametersIntersection in msg_Parameters.Intersections)
			{
				EventsClasses pEvCl;
				if (msg_ParametersIntersection.DisplayingObject.DataContext is EventsClasses)
				{
					pEvCl = (EventsClasses)msg_ParametersIntersection.DisplayingObject.DataContext;

					if (pEvCl.Disabled == true)
					{
						found = true;
					}
				}
				else
				{
					found = true;
				}
			}

			// Second pass: if any cell was not enabled, every cell is enabled or given a new link;
			// if all were already enabled, all are disabled, so the button toggles the whole grid.
			foreach (Intersection msg_ParametersIntersection in msg_Parameters.Intersections)
			{
				EventsClasses pEvCl;
				if (found)
				{
					try
					{
						if (msg_ParametersIntersection.DisplayingObject.DataContext is EventsClasses)
						{
							pEvCl = (EventsClasses)msg_ParametersIntersection.DisplayingObject.DataContext;
							pEvCl.Disabled = false;
						}
						else
						{
							object[] os = (object[])msg_ParametersIntersection.DisplayingObject.DataContext;
							Class pClass = os[0] as Class;
							Event pEvent = os[1] as Event;

							if (pClass == null || pEvent == null)
								return;

							pEvCl = App.CurrentPerformancelist.AddEventsClass(pEvent, pClass);
							msg_ParametersIntersection.DisplayingObject.DataContext = pEvCl;
						}
					}
					catch (Exception)
					{
						MessageBox.Show("Unable to Resolve Event or Class");
					}
				}
				else
				{

					if (msg_ParametersIntersection.DisplayingObject.DataContext is EventsClasses)
					{
						pEvCl = (EventsClasses)msg_ParametersIntersection.DisplayingObject.DataContext;
						pEvCl.Disabled = true;
					}

				}
			}



			// One save covers all cells changed by both passes; with no intersections, nothing
			// changes before it.
			App.DataBase.SaveChanges();
		}
	}
}
