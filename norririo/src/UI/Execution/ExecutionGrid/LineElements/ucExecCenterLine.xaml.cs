/*
 * Builds and maintains the row of attempt boxes for one entry line in the execution grid, and
 * turns keystrokes in them into attempt data. When the line's data context becomes a SingleEntry,
 * it grows a reused cache of ClickSelectTextBox controls to match the entry's ordered results,
 * shows or collapses them, and points each box at its Result. Each new box gets multibindings that
 * run its text, enabled state and background through converters. The same box also gets key, focus
 * and click handlers. For vertical jumps the key handler parses typed tries, updates entry state,
 * moves focus and may send the entry over the network.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using norririo.Converter;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.UI.Execution.ExecutionGrid.LineElements;

public partial class ucExecCenterLine
{
    /// <summary>
    /// Wind display mode for the line. It defaults to Performance, and the key handler ignores
    /// keystrokes in technical events while it is Wind.
    /// </summary>
    public static readonly DependencyProperty ShowWindProperty =
        DependencyProperty.Register("ShowWind", typeof(WindPerformance), typeof(ucExecCenterLine),
            new PropertyMetadata(WindPerformance.Performance));

    /// <summary>
    /// One instance of each converter is shared by every box this line creates.
    /// </summary>
    private readonly IsResultEnabledConverter isResultEnabledConverter = new();
    private readonly DetailResultValueConverter detailValueConverter = new();
    private readonly MultiResultCurrentNextTryColorConverter mrColorConverter = new();
    private readonly Style ExecutionTextBoxStyle;
    /// <summary>
    /// Boxes are created once and reused across data context changes. The list only grows; surplus
    /// boxes are collapsed rather than removed.
    /// </summary>
    private readonly List<ClickSelectTextBox> resultsCache;
    private readonly Thickness SEPERATOR_THICKNESS = new(1);
    private readonly SolidColorBrush SEPERATOR_BRUSH;
    /// <summary>
    /// Matches only strings made of X, O, r and -, including the empty string.
    /// </summary>
    private readonly Regex verticalJumpRegex;

    public ucExecCenterLine()
    {
        InitializeComponent();
        this.resultsCache = new List<ClickSelectTextBox>();
        this.DataContextChanged += UcExecCenterLine_DataContextChanged;
        // FindResource throws if a key is absent, so both resources must be reachable from this
        // control.
        this.ExecutionTextBoxStyle = (Style)FindResource("ExecutionTextBoxStyle");
        this.SEPERATOR_BRUSH = (SolidColorBrush)FindResource("DradetraDarkGray");
        this.verticalJumpRegex = new("^[XOr-]*$");
    }

    public event Action<Result> ResultClick;
    public event Action<Result> ResultDoubleClick;

    public WindPerformance ShowWind
    {
        get { return (WindPerformance)GetValue(ShowWindProperty); }
        set { SetValue(ShowWindProperty, value); }
    }

    /// <summary>
    /// Binds one box's text, IsEnabled and Background to its own DataContext, a Result, through
    /// multibindings. Swapping the box's DataContext re-evaluates all three without building new
    /// bindings.
    /// </summary>
    private void generateMultiBinding(ClickSelectTextBox tb_result)
    {
        Binding b_sw = new("ShowWind");
        b_sw.Source = this;
        b_sw.Mode = BindingMode.OneWay;
        // The converter is shared, so this re-sets the same ShowWind binding on it each time a box
        // is created. This keeps the converter's own ShowWind in step with the line's.
        BindingOperations.SetBinding(this.detailValueConverter, DetailResultValueConverter.ShowWindProperty, b_sw);

        MultiBinding mb_result = new();
        mb_result.NotifyOnSourceUpdated = true;
        Binding bindingDataContext = new()
        {
            Path = new PropertyPath("DataContext"),
            Source = tb_result,
            Mode = BindingMode.TwoWay
        };
        // Only this TwoWay DataContext binding can take a value back from the converter's
        // ConvertBack. The OneWay bindings after it exist so the text is reconverted when Value,
        // tries, wind, ShowWind or entry state change.
        mb_result.Bindings.Add(bindingDataContext);

        Binding bindingDataContextResult = new()
        {
            Path = new PropertyPath("DataContext.Value"),
            Source = tb_result,
            Mode = BindingMode.OneWay
        };
        mb_result.Bindings.Add(bindingDataContextResult);

        Binding bindingDataContextHighjumptries = new()
        {
            Path = new PropertyPath("DataContext.Highjumptries"),
            Source = tb_result,
            Mode = BindingMode.OneWay
        };
        mb_result.Bindings.Add(bindingDataContextHighjumptries);

        Binding bindingDataContextWind = new()
        {
            Path = new PropertyPath("DataContext.Wind"),
            Source = tb_result,
            Mode = BindingMode.OneWay
        };
        mb_result.Bindings.Add(bindingDataContextWind);

        Binding bindingThisShowWind = new()
        {
            Path = new PropertyPath("ShowWind"),
            Source = this,
            Mode = BindingMode.OneWay
        };
        mb_result.Bindings.Add(bindingThisShowWind);

        Binding bindingState = new()
        {
            Path = new PropertyPath("DataContext.Entry.State"),
            Source = tb_result,
            Mode = BindingMode.OneWay
        };
        mb_result.Bindings.Add(bindingState);

        mb_result.ConverterParameter = tb_result;
        mb_result.Converter = this.detailValueConverter;
        // The edited text is pushed back only when the box loses focus, not on each keystroke.
        mb_result.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
        tb_result.SetBinding(TextBox.TextProperty, mb_result);

        MultiBinding mbIsEnabled = new();

        Binding b1 = new()
        {
            Path = new PropertyPath("DataContext"),
            Source = tb_result,
            Mode = BindingMode.TwoWay
        };
        mbIsEnabled.Bindings.Add(b1);

        Binding b2 = new()
        {
            Path = new PropertyPath("DataContext.Value"),
            Source = tb_result,
            Mode = BindingMode.OneWay
        };
        mbIsEnabled.Bindings.Add(b2);

        Binding bindingHighJumpTries = new()
        {
            Path = new PropertyPath("DataContext.Highjumptries"),
            Source = tb_result,
            Mode = BindingMode.OneWay
        };
        mbIsEnabled.Bindings.Add(bindingHighJumpTries);

        Binding bindingEntryBest = new()
        {
            Path = new PropertyPath("DataContext.Entry.Best"),
            Source = tb_result,
            Mode = BindingMode.OneWay
        };
        // Best and OrderedResults are bound so the enabled state is recomputed when the entry's
        // best or result list changes.
        mbIsEnabled.Bindings.Add(bindingEntryBest);

        Binding bindingEntryOrderedResults = new()
        {
            Path = new PropertyPath("DataContext.Entry.OrderedResults"),
            Source = tb_result,
            Mode = BindingMode.OneWay
        };
        mbIsEnabled.Bindings.Add(bindingEntryOrderedResults);
        mbIsEnabled.Converter = this.isResultEnabledConverter;

        mbIsEnabled.ConverterParameter = tb_result;
        mbIsEnabled.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
        tb_result.SetBinding(UIElement.IsEnabledProperty, mbIsEnabled);

        MultiBinding mbBackgroundColor = new();
        mbBackgroundColor.Converter = this.mrColorConverter;

        Binding b_techState = new()
        {
            Path = new PropertyPath("DataContext"),
            Source = tb_result,
            Mode = BindingMode.OneWay
        };
        mbBackgroundColor.Bindings.Add(b_techState);

        Binding b_entry = new()
        {
            Path = new PropertyPath("DataContext.Entry"),
            Source = tb_result,
            Mode = BindingMode.OneWay
        };
        mbBackgroundColor.Bindings.Add(b_entry);

        Binding bindingEntryHeatGroup = new()
        {
            Path = new PropertyPath("DataContext.Entry.HeatGroup"),
            Source = tb_result,
            Mode = BindingMode.OneWay
        };
        mbBackgroundColor.Bindings.Add(bindingEntryHeatGroup);

        Binding bindingHeatGroupNextResult = new()
        {
            Path = new PropertyPath("DataContext.Entry.HeatGroup.NextResult"),
            Source = tb_result,
            Mode = BindingMode.OneWay
        };
        // Binding NextResult and CurrentResult makes the background follow the heat group's
        // current and next attempt as they move.
        mbBackgroundColor.Bindings.Add(bindingHeatGroupNextResult);

        Binding bindingHeatGroupCurrentResult = new()
        {
            Path = new PropertyPath("DataContext.Entry.HeatGroup.CurrentResult"),
            Source = tb_result,
            Mode = BindingMode.OneWay
        };
        mbBackgroundColor.Bindings.Add(bindingHeatGroupCurrentResult);

        tb_result.SetBinding(Control.BackgroundProperty, mbBackgroundColor);
    }

    /// <summary>
    /// Assumes the data context handler has already created at least one box; an empty cache throws
    /// on index 0.
    /// </summary>
    public bool FocusFirst()
    {
        this.resultsCache[0].Focus();
        return true;
    }

    /// <summary>
    /// Returns true and moves focus right when the box is not the entry's last result. It returns
    /// false so the caller can move on from the line. Example: with three results, the box at index
    /// 1 moves (1 &lt; 2), while the box at index 2 returns false.
    /// </summary>
    public bool ProceedFocus(UIElement originalSource)
    {
        if (originalSource as ClickSelectTextBox != null)
        {
            SingleEntry e = this.DataContext as SingleEntry;
            ClickSelectTextBox tb = originalSource as ClickSelectTextBox;
            if (resultsCache.IndexOf(tb) < e.OrderedResults.Count - 1)
            {
                originalSource.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
                return true;
            }
        }

        return false;
    }
    #region InitializationHandling

    private void setStyle(ClickSelectTextBox llex)
    {
        llex.Style = this.ExecutionTextBoxStyle;
        llex.Height = 25;
        llex.Width = 40;
        llex.VerticalContentAlignment = VerticalAlignment.Center;
        llex.BorderBrush = this.SEPERATOR_BRUSH;
        llex.BorderThickness = SEPERATOR_THICKNESS;
    }

    private void UcExecCenterLine_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // A context that is not a SingleEntry leaves the boxes as they were.
        SingleEntry context = this.DataContext as SingleEntry;
        if (context == null)
        {
            return;
        }

        // Without detailed execution, and in single-try non-vertical rounds, every box is
        // collapsed. In these cases the right line takes the result instead.
        if (!context.Round.Event.Competition.DetailedExecution)
        {
            foreach (ClickSelectTextBox lab in this.resultsCache)
                lab.Visibility = Visibility.Collapsed;

            return;
        }

        if (context.Round.Tries <= 1 && context.Round.Event.Type != EventType.VerticalJump)
        {
            foreach (ClickSelectTextBox lab in this.resultsCache)
                lab.Visibility = Visibility.Collapsed;

            return;
        }

        int resultsCacheSize = this.resultsCache.Count;
        int resultsOrderedSize = context.OrderedResults.Count;
        // Only the shortfall is created. Example: with 2 cached boxes and 4 results, two boxes are
        // added. Handlers are attached here once, so reused boxes never get duplicate
        // subscriptions.
        if (resultsCacheSize < resultsOrderedSize)
        {
            for (int i = 0; i < resultsOrderedSize - resultsCacheSize; i++)
            {
                ClickSelectTextBox llex = new();
                this.resultsCache.Add(llex);
                sp_center.Children.Add(llex);
                llex.KeyUp += llex_KeyUp;
                setStyle(llex);
                generateMultiBinding(llex);
                llex.LostFocus += llex_LostFocus;
                llex.Click += llex_Click;
                llex.DoubleClick += llex_DoubleClick;
            }
        }

        for (int i = 0; i < resultsOrderedSize; i++)
        {
            if (this.resultsCache[i].Visibility != Visibility.Visible)
            {
                this.resultsCache[i].Visibility = Visibility.Visible;
            }
        }

        // With 5 cached boxes and 3 results, boxes 3 and 4 are collapsed but kept for later
        // entries.
        for (int i = resultsOrderedSize; i < this.resultsCache.Count; i++)
        {
            if (this.resultsCache[i].Visibility != Visibility.Collapsed)
            {
                this.resultsCache[i].Visibility = Visibility.Collapsed;
            }
        }

        for (int i = 0; i < resultsOrderedSize; i++)
        {
            // DataContext is assigned only when it differs, which avoids re-running every binding
            // for unchanged boxes.
            if (this.resultsCache[i].DataContext != context.OrderedResults[i])
                this.resultsCache[i].DataContext = context.OrderedResults[i];
        }
    }

    /// <summary>
    /// Recalculates the entry once a box is left, passing true as the third argument where the key
    /// handler passes false.
    /// </summary>
    private async void llex_LostFocus(object sender, RoutedEventArgs e)
    {
        ClickSelectTextBox llex = sender as ClickSelectTextBox;
        if (llex != null)
        {
            Result r = llex.DataContext as Result;
            if (r != null)
                r.Entry.RecalcResultChange(null, null, true);
        }
    }

    /// <summary>
    /// Boxes whose DataContext is not a Result raise neither click event.
    /// </summary>
    private void llex_DoubleClick(ClickSelectTextBox sender)
    {
        Result r = sender.DataContext as Result;
        if (r == null)
        {
            return;
        }

        this.ResultDoubleClick?.Invoke(r);
    }

    private void llex_Click(ClickSelectTextBox sender)
    {
        Result r = sender.DataContext as Result;
        if (r == null)
        {
            return;
        }

        this.ResultClick?.Invoke(r);
    }

    /// <summary>
    /// Runs after each key release in an attempt box. The whole body is wrapped so any exception is
    /// logged to the global log at Error level instead of escaping the async void handler.
    /// </summary>
    async private void llex_KeyUp(object sender, KeyEventArgs e)
    {
        try
        {
	        TextBox llex = sender as TextBox;
	        Result r = llex.DataContext as Result;
	        UIElement element = e.OriginalSource as UIElement;

	        if (EventTypeHelper.isTechnicalEventWithoutVerticalJump(r.Entry.Round.Event.Type))
	        {
		        // In Wind mode keystrokes are not treated as attempt marks.
		        if (ShowWind == WindPerformance.Wind)
		        {
			        return;
		        }

		        // In these events a single X, *, + or - key completes the attempt, so focus jumps
		        // straight to the next box.
		        if (e.Key == Key.X
		            || e.Key == Key.Multiply
		            || e.Key == Key.OemPlus
		            || e.Key == Key.Add
		            || e.Key == Key.OemMinus
		            || e.Key == Key.Subtract
		           )
		        {
			        element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
			        return;
		        }

		        // In rounds the helper accepts, O or 0 also completes the attempt.
		        if (EventAndEvaluationTypeHelper.IsOxCountHorizontalJump(r.Entry.Round))
		        {
			        if (e.Key == Key.O
			            || e.Key == Key.D0
			            || e.Key == Key.NumPad0
			           )
			        {
				        element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
				        return;
			        }
		        }
	        }

	        // Everything below handles vertical jumps only.
	        if (r.Entry.Round.Event.Type != EventType.VerticalJump)
	        {
		        return;
	        }

	        // Navigation and shift keys are ignored, so moving between boxes does not reprocess
	        // text already there.
	        if (e.Key == Key.Tab || e.Key == Key.LeftShift || e.Key == Key.RightShift || e.Key == Key.Return || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down)
	        {
		        return;
	        }

	        string userinput = llex.Text;
	        // Typing exactly "s" marks every earlier result with no tries as "-" and clears this
	        // one. It then lets the heat group pick the next free entry and result. Example: at
	        // index 2 with results 0 empty and 1 "XO", result 0 becomes "-".
	        if (userinput == "s")
	        {
		        int idx = r.Entry.OrderedResults.IndexOf(r);
		        if (idx > -1)
		        {
			        for (int i = 0; i < idx; i++)
			        {
				        if (string.IsNullOrEmpty(r.Entry.OrderedResults[i].Highjumptries))
				        {
					        r.Entry.OrderedResults[i].Highjumptries = "-";
				        }
			        }

			        r.Highjumptries = "";
			        r.Notify("Highjumptries");
			        r.Entry.HeatGroup.SetNextFreeEntryAndResult();
		        }
	        }
	        else
	        {
		        StringBuilder builder = new(userinput);

		        // Extra characters are cut from position Tries-1, so the newest keystroke takes
		        // the last slot. Example: Tries 3 and "XXOX" remove one character at index 2,
		        // giving "XXX".
		        if (builder.Length > r.Entry.Round.Tries)
		        {
			        int numOfFailsToRemove = builder.Length - r.Entry.Round.Tries;
			        builder.Remove(r.Entry.Round.Tries - 1, numOfFailsToRemove);
		        }

		        TextHelper.ReplaceVerticalJumpTries(builder);
		        userinput = builder.ToString();

		        // Clearing the box clears the tries and returns before any focus move, dirty flag
		        // or network send.
		        if (String.IsNullOrEmpty(userinput))
		        {
			        r.Highjumptries = "";
			        r.Entry.RecalcResultChange(null, null, false);
			        return;
		        }

		        // Input taken as an entry state command returns after recalculation. A Dsq state
		        // opens the rule dialog modally first. This path skips the dirty flag and the
		        // network send below.
		        if (CommandHelper.SetEntryState(userinput, r.Entry))
		        {
			        r.Entry.RecalcResultChange(null, null, false);
			        if (r.Entry.State == EntryState.Dsq)
			        {
				        wdApplyRule dlgApplyRule = new();
				        dlgApplyRule.Entry = r.Entry;
				        dlgApplyRule.ShowDialog();
			        }

			        element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

			        return;
		        }

		        // Input outside the allowed characters is left in the box but not stored in the
		        // result.
		        if (!this.verticalJumpRegex.Match(userinput).Success)
		        {
			        return;
		        }

		        // Anything after the first O is dropped. Example: "XOX" becomes "XO".
		        if (userinput.Contains("O"))
		        {
			        userinput = userinput.Substring(0, userinput.IndexOf('O') + 1);
		        }

		        r.Entry.State = EntryState.Set;
		        r.Highjumptries = userinput;
	        }

	        r.Entry.RecalcResultChange(null, null, false);

	        // Focus moves on for any of these checks: a cleared try, tries reaching the round's
	        // limit, a pass "-", an "r", or a fail state on the entry.
	        if (r.oCount > 0)
	        {
		        element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
	        }
	        else if (r.Entry.remainingXcountCurrent(r) >= r.Entry.Round.Tries)
	        {
		        element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
	        }
	        else if (r.Highjumptries.Contains("-"))
	        {
		        element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
	        }
	        else if (r.Highjumptries.Contains("r"))
	        {
		        element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
	        }
	        else if (r.Entry.HasFailState())
	        {
		        element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
	        }

	        r.Entry.HeatGroup.hasDirtyResults = true;

	        // Putting the caret at the end makes the next keystroke append to the stored tries.
	        llex.SelectionStart = llex.Text.Length;

	        // The network send is chosen by the key pressed, not by the text. It only happens when
	        // the application implements INetworkApp.
	        if (e.Key == Key.R || e.Key == Key.S)
	        {
		        if (Application.Current is INetworkApp na)
		        {
			        await na.SendDataAsync(r.Entry.GetDataForNetwork(true));
		        }
	        }
        }
        catch (Exception ex)
        {
	        GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
        }
    }
    #endregion
}
