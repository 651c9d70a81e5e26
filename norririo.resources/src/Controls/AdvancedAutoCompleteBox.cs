/*
 * Adds to the toolkit AutoCompleteBox a second selection, SelectedRealItem, kept apart from the
 * base SelectedItem. It is set in three ways: the drop-down adapter commits its item, the adapter
 * is cancelled, or Return or Tab is pressed and the typed text is checked against ItemFilter. Each
 * change of SelectedRealItem goes through one callback. That callback copies the value into
 * SelectedItem, empties Text when the value is null, and raises the bubbling RealSelectionChanged
 * event. FocusInnerText and SelectInnerText reach the template's TextBox named "Text".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace norririo.resources.Controls
{
    public class AdvancedAutoCompleteBox : AutoCompleteBox
    {
        /// <summary>
        /// The change callback runs only when the value really changes. Setting null while it is
        /// already null raises no event and leaves Text alone.
        /// </summary>
        public static readonly DependencyProperty SelectedRealItemProperty =
            DependencyProperty.Register(
                "SelectedRealItem",
                typeof(object),
                typeof(AdvancedAutoCompleteBox),
                new PropertyMetadata(OnSelectedRealItemPropertyChanged));

        public object SelectedRealItem
        {
            get { return GetValue(SelectedRealItemProperty); }
            set { SetValue(SelectedRealItemProperty, value); } 
        }
        public static readonly RoutedEvent RealSelectionChangedEvent =
    EventManager.RegisterRoutedEvent("RealSelectionChanged", RoutingStrategy.Bubble, typeof(SelectionChangedEventHandler), typeof(AdvancedAutoCompleteBox));

		public static readonly DependencyProperty EnterFocusAdvancementProperty = DependencyProperty.Register("EnterFocusAdvancement", typeof(bool), typeof(AdvancedAutoCompleteBox), new PropertyMetadata(false));
		
        public bool EnterFocusAdvancement
		{
			get { return (bool)GetValue(EnterFocusAdvancementProperty); }
			set { SetValue(EnterFocusAdvancementProperty, value); }
		}

		public static readonly DependencyProperty WatermarkTextProperty = DependencyProperty.Register("WatermarkText", typeof(string), typeof(AdvancedAutoCompleteBox), new PropertyMetadata(null));
		
        public string WatermarkText
		{
			get { return (string)GetValue(WatermarkTextProperty); }
			set { SetValue(WatermarkTextProperty, value); }
		}
        /// <summary>
        /// FILTERS AND SETS SELECTEDREALITEM
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The typed text is taken before base handling runs, because that handling can replace
            // Text. The later filtering and the undo both need what the user actually typed.
            var oldText = this.Text;

            base.OnKeyDown(e);

            // With no ItemFilter nothing is resolved here. Example: items "Apple" and "Apricot"
            // with "Ap" typed and nothing selected give Apple. If Apricot was already selected, it
            // stays, because it is among the matches.
            if (e.Key == Key.Return || e.Key == Key.Tab)
			{
				//WE NEED TO CHECK WHICH ITEM IS INTENDED BY THE USER!


				//FILTER WITH ITEMFILTER
				if (this.ItemFilter != null)
				{
					//DoFilter
					//filter contains the filtered items in a list
					List<object> filter = new List<object>();
					if (this.ItemsSource != null)
					{
						foreach (var item in this.ItemsSource)
						{
							if (this.ItemFilter(oldText, item))
							{
								filter.Add(item);
							}
						}
					}

					//check selecteditem
					if (this.SelectedRealItem == null)
					{
						//IF NO REAL ITEM IS SELECTED, THAT MEANS THE USER HAS TYPED THE CORRECT VALUE;
						this.SetValue(SelectedRealItemProperty, filter.FirstOrDefault());
					}
					else
					{
						if (!filter.Contains(SelectedRealItem))
						{
							//SHOULD BE SET TO FIRST.
							this.SetValue(SelectedRealItemProperty, filter.FirstOrDefault());
							// With no match at all, SelectedRealItem becomes null. The callback
							// then sets Text to null, so the typed text is put back after it. This
							// line must stay after the SetValue call.
							if(filter.FirstOrDefault() == null)
							{
								this.Text = oldText; //UNDO
							}
						}
					}
				}
            }
        }
        private static void OnSelectedRealItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AdvancedAutoCompleteBox daacb = d as AdvancedAutoCompleteBox;
            daacb.SelectedItem = e.NewValue;
            // A null selection also clears the visible text, so a cancel or a failed match leaves
            // the box empty.
            if (e.NewValue == null)
            {
                daacb.Text = null;
            }
            // Each list holds at most one item. A side is empty when that side of the change is
            // null.
            List<object> removed = new List<object>();
            if(e.OldValue!=null)
            {
                removed.Add(e.OldValue);
            }
            List<object> added = new List<object>();
            if(e.NewValue!=null)
            {
                added.Add(e.NewValue);
            }
            daacb.OnRealSelectionChanged(new SelectionChangedEventArgs(RealSelectionChangedEvent, removed, added));
        }

        protected virtual void OnRealSelectionChanged(SelectionChangedEventArgs e)
        {
            RaiseEvent(e);
        }
        public event SelectionChangedEventHandler RealSelectionChanged
        {
            add { AddHandler(RealSelectionChangedEvent, value); }
            remove { RemoveHandler(RealSelectionChangedEvent, value); }
        }
        protected override System.Windows.Controls.ISelectionAdapter GetSelectionAdapterPart()
        {
            // Find the Adapter
            var adapter = base.GetSelectionAdapterPart();

            // Attach to its events
            adapter.Commit += delegate(object o, RoutedEventArgs a)
            {
                // Update the selected value
                UpdateSelectedValue(adapter.SelectedItem);
            };
            // Cancelling the drop-down clears SelectedRealItem and, through the callback, Text.
            adapter.Cancel += delegate(object o, RoutedEventArgs a)
            {
                UpdateSelectedValue(null);
            };
            return adapter;
        }

        private void UpdateSelectedValue(object value)
        {
                SelectedRealItem = value;
        }
        public bool FocusInnerText()
        {
            // FindName returns nothing until the template has been applied, so before that both
            // helpers do nothing; FocusInnerText then returns false.
            TextBox inner = this.Template.FindName("Text", this) as TextBox;
            return inner != null && inner.Focus();
        }
        public void SelectInnerText()
        {
            TextBox inner = this.Template.FindName("Text", this) as TextBox;
            if (inner != null)
            {
                inner.SelectAll();
            }
        }
    }
}
