/*
 * Input row for a new competition class, with an editable code combo listing the global class
 * templates by Order plus name, gender, age range and category boxes. GenerateNewClass validates
 * every input, rejects a code already used in the current competition and builds a Class. When the
 * typed code matches the selected template, the template's data is copied first. Then it sets the
 * typed values, checks whether the class is official and raises RowSaved. The Return-key handler
 * runs the same checks without messages first, so an incomplete row lets the key pass on instead
 * of adding.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;
using JClass = norririo.jsondata.Class;
using MessageBox = System.Windows.MessageBox;

namespace norririo.UI.Competition_Setup
{
  public partial class ucNewClassRow : UserControl
  {

    public ucNewClassRow()
    {
      InitializeComponent();

      // The sort is applied to a collection view, so the combo shows templates by ascending Order
      // without reordering the global store itself.
      var classessource = new CollectionViewSource();
      classessource.Source = StaticJsonStore.JGlobalClasses.Values;
      classessource.SortDescriptions.Add(new SortDescription("Order", ListSortDirection.Ascending));
      var classesbinding = new Binding()
      {
        Source = classessource
      };
      cb_Code.SetBinding(ItemsControl.ItemsSourceProperty, classesbinding);
    }

    #region Events

    public event EventHandler<Class> RowSaved;

    /// <summary>
    /// Each failed check shows its own localized message and returns, in the order code, name,
    /// gender, start age, end age, age range.
    /// </summary>
    private void GenerateNewClass()
    {
      //Pruefe Eingabe
      var age_start = 0;
      var age_end = 0;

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

      if (cmbGender.SelectedItem == null)
      {
        MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_gender_selected"));
        return;
      }

      if (string.IsNullOrEmpty(txt_from.Text) || !int.TryParse(txt_from.Text, out age_start))
      {
        MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_start_age_entered"));
        return;
      }

      if (string.IsNullOrEmpty(txt_to.Text) || !int.TryParse(txt_to.Text, out age_end))
      {
        MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_end_age_entered"));
        return;
      }

      // Zero is rejected as either bound, while equal bounds pass: 10 to 10 is accepted and 12 to
      // 10 is refused.
      if (age_end == 0 || age_start == 0 || age_end < age_start)
      {
        MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:wrong_age_range"));
        return;
      }

      var context = App.Current as App;
      if (context == null)
        return;

      //if class-code already used
      if (context.CurrentCompetition.Classes.Any(cls => cls.Short.ToLowerInvariant() == cb_Code.Text.ToLowerInvariant()))
      {
        // Both sides are lower-cased, so typing "u12" clashes with an existing "U12".
        MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:code_not_unique"));
        //Abort-Event - Canceled
        return;
      }

      //neue Klasse anlegen

      var cls = new Class(context.CurrentCompetition.Serie);
      // Template data is copied only if the selected item's Shortname equals the typed text
      // exactly; picking a template and then editing the code builds the class from scratch. The
      // typed fields below then override the copied values.
      var cmi = cb_Code.SelectedItem as JClass;
      if (cmi != null && cmi.Shortname == cb_Code.Text)
      {
        cmi.Copy(cls);
      }

      // The code is stored upper-cased and trimmed, so " u12 " is saved as "U12".
      cls.Short = cb_Code.Text.ToUpperInvariant().Trim();
      cls.Name = txt_Name.Text;
      cls.Start = age_start;
      cls.End = age_end;
      cls.Gender = (Gender) cmbGender.SelectedItem;
      cls.Competition = context.CurrentCompetition;
      // An empty category box keeps whatever category the constructor or the template copy set.
      if (!string.IsNullOrEmpty(txt_category.Text))
        cls.CategoryString = txt_category.Text;


      cls.UpdateNavigation();

      // A failing official check is only logged at Error level; the class is still saved.
      try {
        cls.Official = StaticJsonStore.JGlobalClasses.CheckIfOfficial(cls);
      }
      catch (Exception ex) {
        GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
      }

      // Only the code and category inputs are reset; name, gender and ages stay filled for the
      // next entry.
      cb_Code.SelectedIndex = 1;
      cb_Code.Text = "";
      txt_category.Text = "";

      if (RowSaved != null)
        RowSaved(this, cls);

      cb_Code.Focus();
    }

    #endregion

    #region EventHandler

    private void Cb_Code_OnTextInput(object sender, TextCompositionEventArgs e)
    {

    }

    private void btn_AddClick(object sender, RoutedEventArgs e)
    {
      GenerateNewClass();
    }

    private void gd_Classes_KeyDown(object sender, KeyEventArgs e)
    {
      // On Return, any incomplete or invalid input leaves e.Handled false and returns without a
      // message, so the key goes on to other handlers.
      if (e.Key == Key.Return)
      {
        int age_start = 0;
        int age_end = 0;

        if (string.IsNullOrEmpty(cb_Code.Text))
        {
          e.Handled = false;
          return;
        }
        if (string.IsNullOrEmpty(txt_Name.Text))
        {
          e.Handled = false;
          return;
        }
        if (cmbGender.SelectedItem == null)
        {
          e.Handled = false;
          return;
        }
        if (string.IsNullOrEmpty(txt_from.Text) || !int.TryParse(txt_from.Text, out age_start))
        {
          e.Handled = false;
          return;
        }
        if (string.IsNullOrEmpty(txt_to.Text) || !int.TryParse(txt_to.Text, out age_end))
        {
          e.Handled = false;
          return;
        }
        if (age_end == 0 || age_start == 0 || age_end < age_start)
        {
          e.Handled = false;
          return;
        }
        var context = App.Current as App;
        if (context == null)
          return;

        //if class-code already used
        if (context.CurrentCompetition.Classes.Any(cls => cls.Short.ToLowerInvariant() == cb_Code.Text.ToLowerInvariant()))
        {
          // A duplicate code is the one case here that shows a message, consumes the key and puts
          // focus back on the code box.
          MessageBox.Show("Klassen-Code exisitiert bereits");
          e.Handled = true;
          cb_Code.Focus();
          return;
        }

        // GenerateNewClass repeats all of these checks before it builds the class.
        GenerateNewClass();
        e.Handled = true;
      }
    }

    #endregion
  }
}
