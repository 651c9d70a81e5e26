/*
 * Collects a code, name, order and evaluation key in one input row, builds an
 * AlternativeEvaluation for the app's current competition and raises RowSaved with it. The Add
 * button and the Return key both lead to GenerateNewEvent. That method validates the inputs, fills
 * the object, clears the text boxes and then raises the event. The IsEndurance property decides
 * whether the new evaluation is an endurance or a single-event evaluation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI.Competition_Setup
{
  public partial class ucNewAlternativeEvaluationRow : UserControl
  {
    public ucNewAlternativeEvaluationRow()
    {
      var context = (App) App.Current;
      InitializeComponent();
    }

    #region Events

    public event EventHandler<AlternativeEvaluation> RowSaved;

    /// <summary>
    /// Checks the code, then the name, then the key, stopping at the first one missing with a
    /// localized message, so nothing is built or raised until all three are present.
    /// </summary>
    private void GenerateNewEvent()
    {
      //Pruefe Eingabe
      if (string.IsNullOrEmpty(cb_Code.Text))
      {
        MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_code_entered"));
        return;
      }

      if (string.IsNullOrEmpty(txt_Name.Text))
      {
        MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_name_entered"));
        return;
      }

      if (ecb_AeKey.SelectedItem == null)
      {
        MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_type_selected"));
        return;
      }

      // The combo's selected item must be an EvaluationKeyType value, or this cast throws.
      var eType = (EvaluationKeyType) ecb_AeKey.SelectedItem;

      var context = App.Current as App;
      if (context == null)
        return;

      var ae = new AlternativeEvaluation(context.CurrentCompetition.Serie);
      ae.Competition = context.CurrentCompetition;
      if (IsEndurance)
        ae.Type = Dradetra.Athletics.Enums.EvaluationType.Endurance_Event_Competition;
      else
        ae.Type = Dradetra.Athletics.Enums.EvaluationType.Single_Event_Competition;
      // Empty or non-numeric order text makes int.Parse throw, and the row is then appended: with
      // 3 existing alternative evaluations the new one gets order 4.
      try {
        ae.Order = int.Parse(txt_Order.Text);
      }
      catch (Exception) {
        ae.Order = context.CurrentCompetition.AlternativeEvaluations.Count + 1;
      }

      ae.Key = eType;
      ae.Name = txt_Name.Text;
      ae.Code = cb_Code.Text;
      ae.UpdateNavigation();

      // The text boxes are reset before RowSaved is raised, so handlers get the finished object
      // and a blank row; the key selection is kept.
      cb_Code.Text = "";
      txt_Order.Text = "";
      txt_Name.Text = "";
      if (RowSaved != null)
        RowSaved(this, ae);

      cb_Code.Focus();
    }

    #endregion

    #region EventHandler

    private void Cb_Code_OnTextInput(object sender, TextCompositionEventArgs e)
    {
      
    }

    private void btn_AddClick(object sender, RoutedEventArgs e)
    {
      GenerateNewEvent();
    }

    private void gd_Events_KeyDown(object sender, KeyEventArgs e)
    {
      // Return anywhere in the grid adds the row and marks the key handled so it stops there.
      if (e.Key == Key.Return)
      {
        var context = App.Current as App;
        if (context == null)
          return;

        GenerateNewEvent();
        e.Handled = true;
      }
    }

    #endregion

    /// <summary>
    /// Defaults to false, so rows create single-event evaluations unless the property is set.
    /// </summary>
    public static readonly DependencyProperty IsEnduranceProperty = DependencyProperty.Register("IsEndurance", typeof(bool),
      typeof(ucNewAlternativeEvaluationRow), new PropertyMetadata(default(bool)));

    public bool IsEndurance
    {
      get
      {
        return (bool) GetValue(IsEnduranceProperty);
      }
      set
      {
        SetValue(IsEnduranceProperty, value);
      }
    }
  }
}
