/*
 * Wraps an Xceed RichTextBox in a user control with a formatting toolbar: font family and size
 * pickers, bold, italic, underline, strikethrough, sub- and superscript toggles, alignment toggles
 * and text and back color pickers. Toolbar handlers apply formatting to the current selection.
 * RichTextControl_SelectionChanged reads the formatting back from the selection to set the
 * toggles, pickers and color button backgrounds, then updates the line and column labels through
 * Zeilennummer and Spaltennummer. KeyDown pushes the picked font family and size onto the
 * selection before each keystroke. dataChanged is raised by edits and key presses and lowered by
 * Clear.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace norririo.resources.Controls.RichTextEditor
{
   /// <summary>
   /// Interaction logic for RichTextEditor.xaml
   /// </summary>
   public partial class RichTextEditor : UserControl
   {
      #region member

      /// <summary>
      /// Set to true by TextChanged and KeyDown and back to false by Clear.
      /// </summary>
      private bool dataChanged = false;
      private string privateText;
      /// <summary>
      /// Backing fields for aktZeile and aktSpalte; they hold 1 until the Loaded handler computes
      /// the real caret position.
      /// </summary>
      private int privAktZeile = 1;
      private int privAktSpalte = 1;
      /// <summary>
      /// Last label texts written by the aktZeile and aktSpalte setters.
      /// </summary>
      private string zeilenangabe;
      private string spaltenangabe;

      #endregion member

      #region dependency properties

      /// <summary>The Dependency Property for Text</summary>
      public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(RichTextEditor), new PropertyMetadata(null));

      /// <summary>The Dependency Property for ContentBackground</summary>
      public static readonly DependencyProperty ContentBackgroundProperty = DependencyProperty.Register("ContentBackground", typeof(Brush), typeof(RichTextEditor), new PropertyMetadata());

      #endregion dependency properties

      #region Constructor / Init

      public RichTextEditor()
      {
         // Both lists are filled before InitializeComponent, so they already hold their values
         // when the XAML-defined controls are created.
         FontList = new List<string>();

         // FontFamily.ToString gives the family source name, the same string form that the Loaded
         // and SelectionChanged handlers assign to Fonttype.SelectedValue.
         foreach (var item in Fonts.SystemFontFamilies)
            FontList.Add(item.ToString());

         // Sizes are kept as strings and passed to ApplyPropertyValue as strings, which converts
         // them to the font size type.
         FontHeightList = new List<string> { "8", "9", "10", "11", "12", "14", "16", "18", "20", "22", "24", "26", "28", "36", "48", "72" };

         InitializeComponent();
      }

      #endregion Constructor / Init

      #region properties

      /// <summary>
      /// Value is held by the dependency property system and is separate from the document content
      /// returned by the lowercase text property.
      /// </summary>
      public string Text
      {
         get { return (string)GetValue(TextProperty); }
         set { SetValue(TextProperty, value); }
      }

      public Brush ContentBackground
      {
         get { return (Brush)GetValue(ContentBackgroundProperty); }
         set { SetValue(ContentBackgroundProperty, value); }
      }

      public List<string> FontList { get; private set; }
      public List<string> FontHeightList { get; private set; }

      /// <summary>
      /// Gives callers direct access to the inner RichTextBox and its document.
      /// </summary>
      public Xceed.Wpf.Toolkit.RichTextBox Box
      {
         get { return RichTextControl; }
      }


      /// <summary>
      /// Getter builds a range over the whole document and returns its plain text with all
      /// formatting dropped; the setter only stores the value in privateText and leaves the
      /// document as it is.
      /// </summary>
      public string text
      {
         get
         {

            TextRange textRange = new TextRange(
                RichTextControl.Document.ContentStart,
                RichTextControl.Document.ContentEnd
            );


            return textRange.Text;
         }
         set { privateText = value; }
      }

      public int aktZeile
      {
         get { return privAktZeile; }
         // Also writes the label, e.g. 3 becomes "Ze: 3", so this must run after
         // InitializeComponent has created LabelZeileNr.
         set
         {
            privAktZeile = value;
            zeilenangabe = "Ze: " + value.ToString();
            LabelZeileNr.Content = zeilenangabe;
         }
      }

      public int aktSpalte
      {
         get { return privAktSpalte; }
         // Same pattern as aktZeile, e.g. 5 becomes "Sp: 5" in LabelSpalteNr.
         set
         {
            privAktSpalte = value;
            spaltenangabe = "Sp: " + value.ToString();
            LabelSpalteNr.Content = spaltenangabe;
         }
      }



      #endregion properties

      #region Event Handler

      /// <summary>
      /// Syncs the pickers and the line and column labels with the starting caret before any
      /// selection change has been handled.
      /// </summary>
      private void RichTextEditor_OnLoaded(object sender, RoutedEventArgs e)
      {
         TextRange textRange = new TextRange(RichTextControl.Selection.Start, RichTextControl.Selection.End);
         // A selection mixing fonts returns DependencyProperty.UnsetValue, whose string form
         // matches no font entry.
         Fonttype.SelectedValue = textRange.GetPropertyValue(FlowDocument.FontFamilyProperty).ToString();

         object value = textRange.GetPropertyValue(FlowDocument.FontSizeProperty);
         SetFontHeight(value);

         // Zeile und Spalte ermitteln
         this.aktZeile = Zeilennummer();
         this.aktSpalte = Spaltennummer();

         //set cursor to RichTextBox
         RichTextControl.Focus();
      }

      /// <summary>
      /// Toggles strikethrough: when the selection is exactly strikethrough all decorations are
      /// removed, otherwise the whole decoration value is replaced, so an existing underline is
      /// lost.
      /// </summary>
      private void btnStrikeout_Click(object sender, RoutedEventArgs e)
      {
         TextRange selectedText = new TextRange(RichTextControl.Selection.Start, RichTextControl.Selection.End);
         var currentValue = RichTextControl.Selection.GetPropertyValue(Inline.TextDecorationsProperty) as TextDecorationCollection;
         TextDecorationCollection newValue;
         // A mixed selection gives UnsetValue, the cast yields null, and strikethrough is applied.
         if (currentValue == null || !currentValue.Equals(TextDecorations.Strikethrough))
            newValue = TextDecorations.Strikethrough;
         else
            newValue = new TextDecorationCollection();

         selectedText.ApplyPropertyValue(Inline.TextDecorationsProperty, newValue);
      }

      private void BtnTextColor_OnClick(object sender, RoutedEventArgs e)
      {
         // Seeds the picker with the selection's current color; gradient brushes or mixed colors
         // leave the picker unchanged.
         var textColorBrush = RichTextControl.Selection.GetPropertyValue(FlowDocument.ForegroundProperty) as SolidColorBrush;
         if (textColorBrush == null)
            return;

         cpTextColor.SelectedColor = textColorBrush.Color;
      }

      /// <summary>
      /// Also fires when BtnTextColor_OnClick seeds the picker, so seeding reapplies the same color
      /// to the selection.
      /// </summary>
      private void CpTextColor_OnSelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color?> e)
      {
         if (cpTextColor.SelectedColor == null)
            return;

         Color col = (Color)cpTextColor.SelectedColor;
         TextRange selectedText = new TextRange(RichTextControl.Selection.Start, RichTextControl.Selection.End);
         selectedText.ApplyPropertyValue(FlowDocument.ForegroundProperty, new SolidColorBrush(col));
      }

      private void BtnBackColor_OnClick(object sender, RoutedEventArgs e)
      {
         // Same seeding as the text color button, for the background.
         var backColorBrush = RichTextControl.Selection.GetPropertyValue(FlowDocument.BackgroundProperty) as SolidColorBrush;
         if (backColorBrush == null)
            return;

         cpBackColor.SelectedColor = backColorBrush.Color;
      }

      /// <summary>
      /// Like CpTextColor_OnSelectedColorChanged, this also runs after BtnBackColor_OnClick sets
      /// the picker.
      /// </summary>
      private void CpBackColor_OnSelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color?> e)
      {
         if (cpBackColor.SelectedColor == null)
            return;

         Color col = (Color)cpBackColor.SelectedColor;
         TextRange selectedText = new TextRange(RichTextControl.Selection.Start, RichTextControl.Selection.End);
         selectedText.ApplyPropertyValue(FlowDocument.BackgroundProperty, new SolidColorBrush(col));
      }

      private void btnSubscript_Click(object sender, RoutedEventArgs e)
      {
         // The as-cast yields null for unset or mixed values, so anything but a uniform subscript
         // becomes subscript and a uniform subscript returns to the baseline.
         BaselineAlignment newAlignment = (RichTextControl.Selection.GetPropertyValue(Inline.BaselineAlignmentProperty) as BaselineAlignment?) == BaselineAlignment.Subscript ? BaselineAlignment.Baseline : BaselineAlignment.Subscript;
         RichTextControl.Selection.ApplyPropertyValue(Inline.BaselineAlignmentProperty, newAlignment);
      }

      private void btnSuperscript_Click(object sender, RoutedEventArgs e)
      {
         // Same toggle logic as btnSubscript_Click, for superscript.
         BaselineAlignment newAlignment = (RichTextControl.Selection.GetPropertyValue(Inline.BaselineAlignmentProperty) as BaselineAlignment?) == BaselineAlignment.Superscript ? BaselineAlignment.Baseline : BaselineAlignment.Superscript;
         RichTextControl.Selection.ApplyPropertyValue(Inline.BaselineAlignmentProperty, newAlignment);
      }

      private void Fontheight_DropDownClosed(object sender, EventArgs e)
      {
         // SelectedItem is null when the list closes without a choice, and then nothing is
         // applied.
         var selectedValue = (string)Fontheight.SelectedItem;
         if (selectedValue == null)
            return;

         // Control.FontSizeProperty is an added owner of TextElement.FontSizeProperty, so it
         // applies to the document text; the string, e.g. "14", is converted on apply.
         RichTextControl.Selection.ApplyPropertyValue(Control.FontSizeProperty, selectedValue);

         //set cursor to RichTextBox
         RichTextControl.Focus();
      }

      /// <summary>
      /// Cleans typed sizes: " 1a2.5pt" is trimmed, loses "a", "p" and "t" to "12.5", and is
      /// applied. Text set by SetFontHeight also passes through here and is applied back to the
      /// selection.
      /// </summary>
      private void Fontheight_OnTextChanged(object sender, TextChangedEventArgs e)
      {
         string value = Fontheight.Text;

         if (string.IsNullOrWhiteSpace(value))
            return;

         //Strip away all but float digits.
         value = Regex.Replace(value.Trim(), @"[^0-9,.]", "");

         //Truncate to six characters.
         if (value.Length > 6)
            value = value.Substring(0, 6);

         // Writing Text raises this handler again; on that pass the text is already clean, so it
         // is not rewritten and the recursion stops.
         if (Fontheight.Text != value)
            Fontheight.Text = value;

         // Input with no digits, e.g. "abc", becomes empty and nothing is applied.
         if (string.IsNullOrWhiteSpace(value))
            return;

         RichTextControl.Selection.ApplyPropertyValue(Control.FontSizeProperty, value);
      }

      private void Fonttype_DropDownClosed(object sender, EventArgs e)
      {
         // Like Fontheight_DropDownClosed, closing without a choice applies nothing.
         var selectedValue = (string)Fonttype.SelectedItem;
         if (selectedValue == null)
            return;

         RichTextControl.Selection.ApplyPropertyValue(Control.FontFamilyProperty, selectedValue);

         //set cursor to RichTextBox
         RichTextControl.Focus();
      }

      /// <summary>
      /// The three alignment handlers only keep at most one toggle checked; unchecking the active
      /// one leaves none checked.
      /// </summary>
      private void btnAlignLeft_Click(object sender, RoutedEventArgs e)
      {
         if (btnAlignLeft.IsChecked == true)
         {
            btnAlignCenter.IsChecked = false;
            btnAlignRight.IsChecked = false;
         }
      }

      private void btnAlignCenter_Click(object sender, RoutedEventArgs e)
      {
         if (btnAlignCenter.IsChecked == true)
         {
            btnAlignLeft.IsChecked = false;
            btnAlignRight.IsChecked = false;
         }
      }

      private void btnAlignRight_Click(object sender, RoutedEventArgs e)
      {
         if (btnAlignRight.IsChecked == true)
         {
            btnAlignCenter.IsChecked = false;
            btnAlignLeft.IsChecked = false;
         }
      }


      /// <summary>
      /// Reads the selection's formatting back into the toolbar; each GetPropertyValue returns
      /// UnsetValue when the selection mixes values.
      /// </summary>
      private void RichTextControl_SelectionChanged(object sender, RoutedEventArgs e)
      {
         TextRange selectedText = new TextRange(RichTextControl.Selection.Start, RichTextControl.Selection.End);

         // A mixed weight turns into the text of UnsetValue, which is not "Bold", so the toggle is
         // unchecked.
         if (selectedText.GetPropertyValue(TextBlock.FontWeightProperty).ToString() == "Bold")
            btnBold.IsChecked = true;
         else
            btnBold.IsChecked = false;

         if (selectedText.GetPropertyValue(TextBlock.FontStyleProperty).ToString() == "Italic")
            btnItalic.IsChecked = true;
         else
            btnItalic.IsChecked = false;

         // Compared by reference with the shared Underline collection, so a selection carrying
         // underline and strikethrough together leaves both toggles unchecked.
         if ((selectedText.GetPropertyValue(Inline.TextDecorationsProperty) as TextDecorationCollection) == TextDecorations.Underline)
            btnUnderline.IsChecked = true;
         else
            btnUnderline.IsChecked = false;

         if ((selectedText.GetPropertyValue(Inline.TextDecorationsProperty) as TextDecorationCollection) == TextDecorations.Strikethrough)
            btnStrikeout.IsChecked = true;
         else
            btnStrikeout.IsChecked = false;

         // The alignment toggles are only set here, never unchecked; a mixed alignment matches
         // none of them and leaves them as they were.
         if (selectedText.GetPropertyValue(FlowDocument.TextAlignmentProperty).ToString() == "Left")
            btnAlignLeft.IsChecked = true;

         if (selectedText.GetPropertyValue(FlowDocument.TextAlignmentProperty).ToString() == "Center")
            btnAlignCenter.IsChecked = true;

         if (selectedText.GetPropertyValue(FlowDocument.TextAlignmentProperty).ToString() == "Right")
            btnAlignRight.IsChecked = true;

         // The unboxing cast throws when the value is UnsetValue for a mixed selection, and the
         // catch clears both toggles.
         try
         {
            switch ((BaselineAlignment)selectedText.GetPropertyValue(Inline.BaselineAlignmentProperty))
            {
               case BaselineAlignment.Subscript:
                  btnSubscript.IsChecked = true;
                  btnSuperscript.IsChecked = false;
                  break;

               case BaselineAlignment.Superscript:
                  btnSubscript.IsChecked = false;
                  btnSuperscript.IsChecked = true;
                  break;
               default:
                  btnSubscript.IsChecked = false;
                  btnSuperscript.IsChecked = false;
                  break;
            }
         }
         catch (Exception)
         {
            btnSubscript.IsChecked = false;
            btnSuperscript.IsChecked = false;
         }

         Fonttype.SelectedValue = selectedText.GetPropertyValue(FlowDocument.FontFamilyProperty).ToString();
         object value = selectedText.GetPropertyValue(FlowDocument.FontSizeProperty);
         // SetFontHeight sets Fontheight.Text, which runs Fontheight_OnTextChanged and applies
         // that size back to the selection.
         SetFontHeight(value);

         // Gradient or mixed brushes show as transparent on the button.
         var windowsTextColorBrush = selectedText.GetPropertyValue(FlowDocument.ForegroundProperty) as SolidColorBrush;
         if (windowsTextColorBrush != null)
            btnTextColor.Background = windowsTextColorBrush;
         else
            btnTextColor.Background = Brushes.Transparent;

         var windowsBackColorBrush = selectedText.GetPropertyValue(FlowDocument.BackgroundProperty) as SolidColorBrush;
         if (windowsBackColorBrush != null)
            btnBackColor.Background = windowsBackColorBrush;
         else
            btnBackColor.Background = Brushes.Transparent;

         // Zeile und Spalte ermitteln
         this.aktZeile = Zeilennummer();
         this.aktSpalte = Spaltennummer();
      }

      private void RichTextControl_TextChanged(object sender, TextChangedEventArgs e)
      {
         dataChanged = true;
      }

      /// <summary>
      /// Runs before the key is processed, so the picked family and size are set on the selection
      /// or empty caret range and typed characters take them on.
      /// </summary>
      private void RichTextControl_KeyDown(object sender, KeyEventArgs e)
      {
         dataChanged = true;

         // select wanted font family and font height
         var selectedFontFamily = (string)Fonttype.SelectedValue;
         var selectedFontHeight = (string)Fontheight.SelectedValue;
         // With no list item selected, the typed size, e.g. "12.5", is used instead.
         if (string.IsNullOrWhiteSpace(selectedFontHeight))
            selectedFontHeight = Fontheight.Text;

         TextRange selectedText = new TextRange(RichTextControl.Selection.Start, RichTextControl.Selection.End);
         selectedText.ApplyPropertyValue(TextElement.FontFamilyProperty, selectedFontFamily);
         if (!string.IsNullOrWhiteSpace(selectedFontHeight))
            selectedText.ApplyPropertyValue(TextElement.FontSizeProperty, selectedFontHeight);
      }

      private void RichTextControl_KeyUp(object sender, KeyEventArgs e)
      {
         if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.B)
         {
            if (btnBold.IsChecked == true)
               btnBold.IsChecked = false;
            else
               btnBold.IsChecked = true;
         }

         if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.I)
         {
            if (btnItalic.IsChecked == true)
               btnItalic.IsChecked = false;
            else
               btnItalic.IsChecked = true;
         }

         if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.U)
         {
            if (btnUnderline.IsChecked == true)
               btnUnderline.IsChecked = false;
            else
               btnUnderline.IsChecked = true;
         }
      }

      #endregion Event Handler

      #region private Method

      /// <summary>
      /// Counts rendered lines from the document start to the caret's line, so a wrapped paragraph
      /// counts as several. On the third line the loop steps twice and returns 3.
      /// </summary>
      private int Zeilennummer()
      {
         TextPointer curCaret = RichTextControl.CaretPosition.GetLineStartPosition(0);
         TextPointer lineStart = RichTextControl.Document.ContentStart.GetLineStartPosition(0);
         int ln = 1;
         int p;

         while (curCaret.CompareTo(lineStart) > 0)
         {
            lineStart = lineStart.GetLineStartPosition(1, out p);
            // p is the number of lines actually moved; 0 means there is no next line, which ends
            // the loop.
            if (p == 0)
               break;
            else
               ln++;
         }
         return ln;
      }

      /// <summary>
      /// The offset counts text symbols, where element boundaries count as well as characters, so
      /// one is subtracted and the result is clamped at 0.
      /// </summary>
      private int Spaltennummer()
      {
         //Get the current caret position.
         TextPointer caretPosition = RichTextControl.CaretPosition;

         //Count the characters
         //from the start of the line to the caret.
         int column = RichTextControl.CaretPosition
             .GetLineStartPosition(0)
             .GetOffsetToPosition(caretPosition) - 1;

         // Return the Column
         return Math.Max(column, 0);
      }

      /// <summary>
      /// Removes all blocks and lowers the change flag; the Text property and privateText are left
      /// as they were.
      /// </summary>
      public void Clear()
      {
         dataChanged = false;
         this.RichTextControl.Document.Blocks.Clear();
      }

      /// <summary>
      /// UnsetValue from a mixed selection blanks the size box; its string form is not empty, so
      /// the reference check is what catches it. Otherwise a size such as 16 is written as "16".
      /// </summary>
      private void SetFontHeight(object value)
      {
         string strValue = value.ToString();
         if (value == DependencyProperty.UnsetValue || string.IsNullOrWhiteSpace(strValue))
         {
            Fontheight.Text = "";
            return;
         }
         Fontheight.Text = strValue;
      }

      #endregion private Method
   }
}
