/*
 * Shows a help page in an embedded browser. Setting HtmlContent uses the value as a lookup key for
 * the application's GetHelp and renders the text it returns. A null key or a missing help text
 * gives a blank page. The hide button clears the ShowHelp setting rather than acting on the
 * control itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace norririo.UI
{
  /// <summary>
  /// Interactielogica voor UcHelp.xaml
  /// </summary>
  public partial class ucHelp : ucNorririoBase
  {
    public ucHelp()
    {
      InitializeComponent();
    }

    public static DependencyProperty HtmlContentProperty =
    DependencyProperty.Register("HtmlContent",
    typeof(String), typeof(ucHelp),
        new PropertyMetadata(null, OnHtmlContentPropertyChanged, null));

    void butHide_Click(object sender, RoutedEventArgs e)
    {
      App.Settings.ShowHelp = false;
    }

    public string HtmlContent
    {
      get { return (string)GetValue(HtmlContentProperty); }
      set { SetValue(HtmlContentProperty, value); }
    }

    private static void OnHtmlContentPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
    {
      if (e.NewValue == null)
      {
        ((ucHelp)source).wbContent.Navigate(new Uri("about:blank"));
      }
      else
      {
        // The new value is a key, not markup: its ToString goes to GetHelp, and only a non-null
        // result is rendered through NavigateToString.
        var helptext = ((App)Application.Current).GetHelp(e.NewValue.ToString());
        if (helptext != null)
          ((ucHelp)source).wbContent.NavigateToString(helptext.ToString());
        else
          ((ucHelp)source).wbContent.Navigate(new Uri("about:blank"));
      }
    }
  }
}
