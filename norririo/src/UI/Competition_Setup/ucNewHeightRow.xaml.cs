/*
 * Adds a height to the HeatGroup set on the control, via the Return key or the Add button.
 * AddHeight turns the metre text into a decimal and rejects values of zero or below. It then
 * decides whether the height is a jump-off from the checkbox and from prompts about duplicate
 * values, lower values or existing jump-offs. In KiLa events jump-offs are never used and
 * duplicate values are refused. It then gives the height an Order among the existing heights,
 * shifting later ones up, creates the Height and raises HeightAdded.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MoreLinq;
using norririo.competition;
using norririo.resources;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI.Competition_Setup
{
  public partial class ucNewHeightRow : UserControl
  {

    /// <summary>
    /// With the default null group, AddHeight returns at once and adds nothing.
    /// </summary>
    public static readonly DependencyProperty HeatGroupProperty =
      DependencyProperty.Register("HeatGroup", typeof(HeatGroup), typeof(ucNewHeightRow), new PropertyMetadata(null));

    public ucNewHeightRow()
    {
      InitializeComponent();
    }

    public HeatGroup HeatGroup
    {
      get
      {
        return (HeatGroup) GetValue(HeatGroupProperty);
      }
      set
      {
        SetValue(HeatGroupProperty, value);
      }
    }


    #region Events

    public event Action<Height> HeightAdded;

    #endregion

    #region EventHandler

    private void TbHeightValue_OnKeyUp(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Return)
      {
        AddHeight();
        e.Handled = true;
      }
      
    }

    private void TbHeightValue_OnKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Return)
      {
        AddHeight();
        e.Handled = true;
      }
    }

    private void BtnAdd_OnClick(object sender, RoutedEventArgs e)
    {
      AddHeight();
    }
    #endregion

    #region Methods

    private void AddHeight()
    {
      if (this.HeatGroup == null)
        return;

      var heightValue = 0M;

      var userInput = tbHeightValue.Text;
      var isJumpOff = cbJumpOff.IsChecked.HasValue && cbJumpOff.IsChecked.Value;
      // In KiLa events the checkbox is ignored and every height is a regular one.
      if (HeatGroup.Round?.Event != null && HeatGroup.Round.Event.IsKiLaEvent)
      {
        //Einsprung in einem KiLA-Wettbewerb stellt kein JumpOff dar!
        isJumpOff = false;
      }
      heightValue = (decimal)TextHelper.MeterToValue(userInput);
      // Blank input, and any text that converts to zero or below, is refused before any other
      // check or prompt.
      if (string.IsNullOrWhiteSpace(userInput) || heightValue <= 0)
      {
        MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:height_no_valid_value"));
        tbHeightValue.SelectAll();
        tbHeightValue.Focus();
        return;
      }

      // The accepted value is formatted with two decimals for the messages, so 1.5 is shown as
      // "1.50" with the current culture's separator.
      userInput = $"{heightValue:N2}";

      if (HeatGroup.Round?.Event != null && HeatGroup.Round.Event.IsKiLaEvent)
      {
        // In KiLa events any height with the same value, jump-off or not, aborts the add without
        // offering a jump-off.
        if (HeatGroup.Heights.Any(h => h.Value == heightValue))
        {
          MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:height_existing_abort"), userInput), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:height_add"), MessageBoxButton.OK);
          tbHeightValue.SelectAll();
          tbHeightValue.Focus();
          return;
        }
      }
      else
      {
        // A value equal to an existing regular height can only be added as a jump-off; answering
        // No aborts.
        if (!isJumpOff && HeatGroup.Heights.Any(h => h.Value == heightValue && !h.IsJumpOff))
        {
          if (MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:height_existing_insert_as_jumpOff"), userInput), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:height_add"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            isJumpOff = true;
          else
          {
            tbHeightValue.SelectAll();
            tbHeightValue.Focus();
            return;
          }
        }
        else if (!isJumpOff && HeatGroup.Heights.Any(h => heightValue < h.Value))
        {
          // A value below an existing height asks three ways: Yes makes it a jump-off, No keeps it
          // regular and sorts it into place, Cancel or closing the box aborts.
          var translate = MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:height_lower_as_existing_insert_as_jumpOff"), userInput), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:height_add"), MessageBoxButton.YesNoCancel);

          switch (translate)
          {
            case MessageBoxResult.Cancel:
            case MessageBoxResult.None:
              tbHeightValue.SelectAll();
              tbHeightValue.Focus();
              return;
            case MessageBoxResult.Yes:
              isJumpOff = true;
              break;
          }
        }
        //Prüfen ob das letzt JumpOff ist
        if (!isJumpOff)
        {
          // This is true whenever the group holds any jump-off height, whatever its Order.
          var lastHeightIsJumpOff=HeatGroup.Heights.OrderBy(h => h.Order).LastOrDefault(h => h.IsJumpOff)!=null;
          if (lastHeightIsJumpOff)
          {
            var translate = MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:height_last_isjumpoff_insert_as_jumpOff"), userInput), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:height_add"), MessageBoxButton.YesNoCancel);

            switch (translate)
            {
              case MessageBoxResult.Cancel:
              case MessageBoxResult.None:
                tbHeightValue.SelectAll();
                tbHeightValue.Focus();
                return;
              case MessageBoxResult.Yes:
                isJumpOff = true;
                break;
            }
          }
        }
      }

      // Jump-offs are appended at Count + 1. A regular height takes the slot of the first larger
      // regular height, or failing that of the first jump-off, and every height at or after that
      // slot moves up one. Example: 1.50 (1), 1.60 (2) and jump-off 1.55 (3); adding a regular
      // 1.55 gives it order 2, with 1.60 moving to 3 and the jump-off to 4.
      var heightOrder = HeatGroup.Heights.Count + 1;
      if (!isJumpOff)
      {
        var h = HeatGroup.Heights.Where(t => !t.IsJumpOff).OrderBy(x => x.Order).FirstOrDefault(x => x.Value > heightValue);
        if (h != null)
        {
          heightOrder = h.Order;
          // ForEach from MoreLinq changes the Order of the existing heights in place, before the
          // new height exists.
          HeatGroup.Heights.Where(x => x.Order >= heightOrder).ForEach(x => x.Order += 1);
        }
        else
        {
          var j = HeatGroup.Heights.Where(t => t.IsJumpOff).OrderBy(x => x.Order)
            .FirstOrDefault();
          if (j != null)
          {
            heightOrder = j.Order;
            HeatGroup.Heights.Where(x => x.Order >= heightOrder).ForEach(x => x.Order += 1);
          }
        }
      }


      var newHeight = new Height(HeatGroup.Serie)
      {
        HeatGroup = HeatGroup,
        Value = heightValue,
        IsJumpOff = isJumpOff,
        Order = heightOrder
      };
      newHeight.UpdateNavigation();
      tbHeightValue.Clear();
      tbHeightValue.Focus();
      // The checkbox keeps the last height's jump-off state, so after a jump-off the next entry
      // also starts out as a jump-off.
      cbJumpOff.IsChecked = isJumpOff;
      OnHeightAdded(newHeight);
    }

    /// <summary>
    /// The event is raised only if there are subscribers, and a derived control can override this
    /// to step in.
    /// </summary>
    protected virtual void OnHeightAdded(Height h)
    {
      HeightAdded?.Invoke(h);
    }

    #endregion
  }
}
