/*
 * Code-behind for a WPF control that edits team evaluations of the endurance event competition
 * type. The main grid shows the competition's alternative evaluations, filtered to that type. For
 * the evaluation selected in dgAlternatives, further grids list its events, classes and values.
 * Edits to event and class rows are not kept as typed. The old text is captured and a deferred
 * dispatcher callback restores it, then uses the typed code or name as a lookup key to link an
 * existing event or class instead. Every sub-grid handler casts dgAlternatives.SelectedItem, so
 * each one assumes an evaluation is selected.
 */
namespace norririo.UI
{
	#region Using Directives

	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;

	using System.Windows.Input;
	using norririo.competition;

	using System;
	using System.Linq;
	using System.Windows.Threading;

	#endregion

	/// <summary>
	/// Lógica de interacción para ucEnduranceTeamEvaluations.xaml
	/// </summary>
	public partial class ucEnduranceTeamEvaluations : ucNorririoBase

	{
		public ucEnduranceTeamEvaluations() : base()
		{
			this.InitializeComponent();

		}  //constructor

		#region ucNorririoBase events

		private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
		{
            if (this.IsVisible == true)
            {
                // This replaces the filter on the competition's evaluation view, and only does so
                // when the control is visible.
                this.App.CurrentCompetition.AlternativeEvaluations.DefaultView.Filter = FilterEnduranceEvaluations;
            }
		}

		#endregion

		#region Event handlers

		private void dgEvents_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
		{
			Event obj = (Event)e.Row.Item;
			string oldcode = obj.Short;
			string oldname = obj.Name;
			// Read now, while the grid's add transaction is still open; inside the deferred
			// callback it would already be closed.
			bool isadding = ((AlternativeEvaluation)this.dgAlternatives.SelectedItem).Events.DefaultView.IsAddingNew;
			
			// Background priority lets the grid commit the edit first, so the row item already
			// holds the typed text when this runs.
			this.Dispatcher.BeginInvoke(new Action(delegate () {

				string newcode = obj.Short;
				string newname = obj.Name;
				// Restoring the old values keeps the existing Event object from being renamed; the
				// typed text serves only as a search key.
				obj.Short = oldcode;
				obj.Name = oldname;


				// Clearing both cells removes the event from the selection and removes the
				// selection from the event's back-link list.
				if (newcode == "" && newname == "")
				{
					((AlternativeEvaluation)this.dgAlternatives.SelectedItem).Events.Remove(obj);
					obj.AlternativeEvaluations.Remove((AlternativeEvaluation)dgAlternatives.SelectedItem);
					return;
				}

				List<Event> query = new List<Event>();
                if (newcode != "" && newcode != oldcode)
                {
                    // The code match ignores case and is limited to endurance events. The
                    // case-sensitive name match below overwrites it when both cells changed.
                    query = this.App.DataBase.Serie.CurrentCompetition.Events.Where(c => (c.Short.ToLower() == newcode.ToLower()) && (c.Type == Dradetra.Athletics.Enums.EventType.Endurance)).ToList();
                }
                if (newname != "" && newname != oldname)
                {    
                    query = this.App.DataBase.Serie.CurrentCompetition.Events.Where(c => (c.Name == newname) && (c.Type == Dradetra.Athletics.Enums.EventType.Endurance)).ToList();
                }
				// Only the first match is used, and only if it is not already linked. For example,
				// a code matching an unlinked event X makes X replace the edited row and gain a
				// back-link to the evaluation.
				if ((query.Count > 0) && (((AlternativeEvaluation)this.dgAlternatives.SelectedItem).Events.Where(c => c == query[0]).Count() == 0))
				{
					query[0].AlternativeEvaluations.Add((AlternativeEvaluation)dgAlternatives.SelectedItem);
					((AlternativeEvaluation)dgAlternatives.SelectedItem).Events.Replace(obj, query[0]);
				}
				else
				{
					// With no usable match, a newly added row is discarded, while an edited
					// existing row keeps its restored values.
					if (isadding == true)
					{
						((AlternativeEvaluation)this.dgAlternatives.SelectedItem).Events.Remove(obj);
						obj.AlternativeEvaluations.Remove((AlternativeEvaluation)dgAlternatives.SelectedItem);
					}
				}

			}), DispatcherPriority.Background);
		}

		private void dgClasses_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
		{
			Class obj = (Class)e.Row.Item;
			string oldcode = obj.Short;
			string oldname = obj.Name;
			bool isadding = ((AlternativeEvaluation)this.dgAlternatives.SelectedItem).Classes.DefaultView.IsAddingNew;
			
			this.Dispatcher.BeginInvoke(new Action(delegate () {
				string newcode = obj.Short;
				string newname = obj.Name;
				obj.Short = oldcode;
				obj.Name = oldname;

				
				if (newcode == "" && newname == "")
				{
					((AlternativeEvaluation)this.dgAlternatives.SelectedItem).Classes.Remove(obj);
					obj.AlternativeEvaluations.Remove((AlternativeEvaluation)dgAlternatives.SelectedItem);
					return;
				}

				List<Class> query = new List<Class>();
				if (newcode != "" && newcode != oldcode)
				{
					// This tries the class code first, ignoring case.
					query = this.App.CurrentCompetition.Classes.Where(a => a.Short.ToLower() == newcode.ToLower()).ToList();
				}

				if (query.Count == 0 && newcode != "" && newcode != oldcode)
				{
					// If no class code matched, this falls back to classes owning a category whose
					// name equals the typed text exactly.
					query = this.App.CurrentCompetition.Classes.Where(d => d.Categories.Where(cc => cc.Name == newcode).Count() > 0).ToList();
				}

				if (newname != "" && newname != oldname)
				{
					// A changed name overwrites any code or category result, and is matched
					// ignoring case.
					query = this.App.CurrentCompetition.Classes.Where(f => f.Name.ToLower() == newname.ToLower()).ToList();
				}

				// Exactly one match that is not yet listed replaces the edited row and gets a
				// back-link.
				if (query.Count == 1 && ((AlternativeEvaluation)this.dgAlternatives.SelectedItem).Classes.Where(g => g == query[0]).Count() == 0) 
				{
					query[0].AlternativeEvaluations.Add((AlternativeEvaluation)dgAlternatives.SelectedItem);
					((AlternativeEvaluation)dgAlternatives.SelectedItem).Classes.Replace(obj, query[0]);
				}
				else
				{
					// When several classes match, for example one category shared by two classes,
					// the row is removed and each match not yet listed is added.
					if (query.Count > 1)
					{
						((AlternativeEvaluation)this.dgAlternatives.SelectedItem).Classes.Remove(obj);
						foreach (var c in query)
						{
							if (((AlternativeEvaluation)this.dgAlternatives.SelectedItem).Classes.Where(cc => cc == c).Count() == 0)
							{
								((AlternativeEvaluation)this.dgAlternatives.SelectedItem).Classes.Add(c);
							}
						}
					}
					else
					{
						if (isadding == true)
						{
							((AlternativeEvaluation)this.dgAlternatives.SelectedItem).Classes.Remove(obj);
							obj.AlternativeEvaluations.Remove((AlternativeEvaluation)dgAlternatives.SelectedItem);
						}
					}
				}
			}), DispatcherPriority.Background);
		}


		#endregion

		#region dgNewAlternative

		/// <summary>
		/// A new evaluation is tied to the current competition as a team endurance evaluation, so
		/// the type filter keeps showing it.
		/// </summary>
		private void dgAlternatives_InitializingNewItem(object sender, InitializingNewItemEventArgs e)
		{
			((AlternativeEvaluation)e.NewItem).Competition = this.App.CurrentCompetition;
			((AlternativeEvaluation)e.NewItem).Type = Dradetra.Athletics.Enums.EvaluationType.Endurance_Event_Competition;   
			((AlternativeEvaluation)e.NewItem).Key = Dradetra.Athletics.Enums.EvaluationKeyType.Team;
		}

		#endregion

		#region DG related

		#region Evaluations

		private void txtFilterEvaluations_TextChanged(object sender, TextChangedEventArgs e)
		{
			// WPF refuses to change a view's Filter during an AddNew transaction, so the filter is
			// only reassigned when no add is in progress.
			if(this.App.CurrentCompetition.AlternativeEvaluations.DefaultView.IsAddingNew == false)
				this.App.CurrentCompetition.AlternativeEvaluations.DefaultView.Filter = FilterEnduranceEvaluationsDetail;
		}

		private bool FilterEnduranceEvaluations(object item)
		{
			AlternativeEvaluation alt = (item as AlternativeEvaluation);

			if ((alt.Type == Dradetra.Athletics.Enums.EvaluationType.Endurance_Event_Competition))
			{
				return true;
			}

			return false;
		}

		private bool FilterEnduranceEvaluationsDetail(object item)
		{
			string filter = this.txtFilterEvaluations.Text.ToLower();
			AlternativeEvaluation alt = (item as AlternativeEvaluation);
			if (alt.Type == Dradetra.Athletics.Enums.EvaluationType.Endurance_Event_Competition) 
			{
				// The check ignores case and looks at name, key text or code; an empty filter box
				// matches every endurance evaluation.
				if (alt.Name.ToLower().Contains(filter) || alt.Key.ToString().ToLower().Contains(filter) || alt.Code.ToLower().Contains(filter))
				{
					return true;
				}
			}
			return false;
		}	
		#endregion

		#region Values

		/// <summary>
		/// New value rows belong to the currently selected evaluation.
		/// </summary>
		private void dgValues_InitializingNewItem(object sender, InitializingNewItemEventArgs e)
		{
			((AlternativeEvaluationValue)e.NewItem).AlternativeEvaluation = (AlternativeEvaluation)this.dgAlternatives.SelectedItem;
		}

		private void txtFilterValues_TextChanged(object sender, TextChangedEventArgs e)
		{
			if(((AlternativeEvaluation)dgAlternatives.SelectedItem).Values.DefaultView.IsAddingNew == false)
				((AlternativeEvaluation)dgAlternatives.SelectedItem).Values.DefaultView.Filter = FilterAlternativeEvaluationValues;
		}
		
		private bool FilterAlternativeEvaluationValues(object item)
		{
			string filter = this.txtFilterValues.Text.ToLower();
			AlternativeEvaluationValue alt = (item as AlternativeEvaluationValue);
			// This is a case-insensitive substring match on the value text.
			if(alt.Value.ToLower().Contains(filter))
			{
				return true;
			}

			return false;
		}
		#endregion

		#endregion

	}  //ucEnduranceTeamEvaluations
}  // namespace
