// Stand-in for the WPF Toolkit's AutoCompleteBox (not served): a text box (template part "Text")
// whose typed text filters ItemsSource (with ItemFilter, else "starts with") into a drop-down
// list (part "Selector" in part "Popup"); committing an entry sets SelectedItem and Text.
using System.Collections;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace System.Windows.Controls
{
    public class AutoCompleteBox : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(AutoCompleteBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextPropertyChanged));

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(AutoCompleteBox), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            "SelectedItem", typeof(object), typeof(AutoCompleteBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemPropertyChanged));

        public static readonly DependencyProperty ItemFilterProperty = DependencyProperty.Register(
            "ItemFilter", typeof(AutoCompleteFilterPredicate<object>), typeof(AutoCompleteBox), new PropertyMetadata(null));

        private TextBox textBox;
        private Popup popup;
        private ISelectionAdapter adapter;
        private bool settingText;

        static AutoCompleteBox()
        {
            TemplateProperty.OverrideMetadata(typeof(AutoCompleteBox), new FrameworkPropertyMetadata(CreateDefaultTemplate()));
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public AutoCompleteFilterPredicate<object> ItemFilter
        {
            get { return (AutoCompleteFilterPredicate<object>)GetValue(ItemFilterProperty); }
            set { SetValue(ItemFilterProperty, value); }
        }

        private static ControlTemplate CreateDefaultTemplate()
        {
            var text = new FrameworkElementFactory(typeof(TextBox), "Text");
            var selector = new FrameworkElementFactory(typeof(ListBox), "Selector");
            selector.SetValue(MaxHeightProperty, 200.0);
            var popup = new FrameworkElementFactory(typeof(Popup), "Popup");
            popup.SetValue(Popup.StaysOpenProperty, false);
            popup.SetValue(Popup.PlacementProperty, PlacementMode.Bottom);
            popup.AppendChild(selector);
            var grid = new FrameworkElementFactory(typeof(Grid));
            grid.AppendChild(text);
            grid.AppendChild(popup);
            return new ControlTemplate(typeof(AutoCompleteBox)) { VisualTree = grid };
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (textBox != null)
                textBox.TextChanged -= OnTextBoxTextChanged;

            textBox = GetTemplateChild("Text") as TextBox;
            popup = GetTemplateChild("Popup") as Popup;
            if (popup != null)
                popup.PlacementTarget = textBox;
            if (textBox != null)
            {
                SetTextBoxText(Text);
                textBox.TextChanged += OnTextBoxTextChanged;
            }

            adapter = GetSelectionAdapterPart();
            if (adapter != null)
            {
                adapter.Commit += (s, e) => CommitSelection(adapter.SelectedItem);
                adapter.Cancel += (s, e) => ClosePopup();
            }
        }

        /// <summary>The adapter of the template's "Selector" part.</summary>
        protected virtual ISelectionAdapter GetSelectionAdapterPart()
        {
            return GetTemplateChild("Selector") is Selector selector ? new SelectorSelectionAdapter(selector) : null;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // Up and Down only move the list's highlight, and SelectedItem and Text change only on
            // commit, whereas in the Toolkit control each change of the list's selection sets
            // SelectedItem at once.
            if (popup != null && popup.IsOpen && adapter != null && (e.Key == Key.Up || e.Key == Key.Down))
                adapter.HandleKeyDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (popup != null && popup.IsOpen && adapter != null && (e.Key == Key.Enter || e.Key == Key.Escape))
                adapter.HandleKeyDown(e);
        }

        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            if (!(bool)e.NewValue && popup != null && !popup.IsKeyboardFocusWithin)
                ClosePopup();
        }

        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AutoCompleteBox)d).SetTextBoxText((string)e.NewValue);
        }

        private static void OnSelectedItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
                ((AutoCompleteBox)d).SetCurrentValue(TextProperty, e.NewValue.ToString());
        }

        private void SetTextBoxText(string text)
        {
            if (textBox == null || textBox.Text == (text ?? string.Empty))
                return;
            settingText = true;
            textBox.Text = text ?? string.Empty;
            textBox.CaretIndex = textBox.Text.Length;
            settingText = false;
        }

        /// <summary>
        /// Typing changes Text but never SelectedItem, which keeps its last committed item, whereas
        /// the Toolkit control sets SelectedItem to the item whose text matches exactly, or to
        /// null.
        /// </summary>
        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            if (settingText)
                return;

            SetCurrentValue(TextProperty, textBox.Text);
            var search = textBox.Text;
            var filter = ItemFilter ?? ((s, item) => item != null && item.ToString().StartsWith(s, StringComparison.CurrentCultureIgnoreCase));
            var matches = string.IsNullOrEmpty(search) || ItemsSource == null
                ? new object[0]
                : ItemsSource.Cast<object>().Where(item => filter(search, item)).ToArray();

            if (adapter != null)
                adapter.ItemsSource = matches;
            if (popup != null)
                popup.IsOpen = matches.Length > 0 && textBox.IsKeyboardFocusWithin;
        }

        private void CommitSelection(object item)
        {
            ClosePopup();
            if (item == null)
                return;
            SetCurrentValue(SelectedItemProperty, item);
            SetCurrentValue(TextProperty, item.ToString());
        }

        private void ClosePopup()
        {
            if (popup != null)
                popup.IsOpen = false;
        }
    }
}
