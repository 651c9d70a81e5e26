/*
 * Shows a start page with a list of recently opened databases and a news feed read in the
 * background. The constructor shows a loading overlay, builds the recent list and starts a
 * BackgroundWorker. The worker downloads and parses the feed, then posts each entry to the UI
 * thread. The overlay is hidden when the worker completes. The new-database button and the recent
 * list both follow the same steps: confirm if a database is already open, choose a file, call
 * App.OpenDataBase, rebuild the list, and offer to open the download pane if the database lacks
 * event or class definitions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.ServiceModel.Syndication;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Xml;
using norririo;
using norririo.resources;
using norririo.resources.Annotations;
using norririo.resources.Controls;
using WPFLocalizeExtension.Extensions;
using MessageBox = System.Windows.MessageBox;

namespace Statistica.UI
{
    /// <summary>
    /// Interaktionslogik für ucFile_Nepen.xaml
    /// </summary>

    public partial class ucFile_Nepen : ucPerformanceBase
    {
        /// <summary>
        /// Backs RssFeedItems as a dependency property, so bindings also notice when the whole
        /// collection is replaced. It stays null until the constructor assigns an empty list.
        /// </summary>
        public static readonly DependencyProperty RssFeedItemsProperty =
            DependencyProperty.Register("RssFeedItems", typeof(ObservableList<RssFeedItem>), typeof(ucFile_Nepen),
                new PropertyMetadata(null));

        /// <summary>
        /// Localized label for the "other file" entry. It is the list's first item, and open()
        /// compares the selected value against it to decide whether to show a file dialog.
        /// </summary>
        private readonly string _otherFile;

        public ObservableList<RssFeedItem> RssFeedItems
        {
            get { return (ObservableList<RssFeedItem>)GetValue(RssFeedItemsProperty); }
            set { SetValue(RssFeedItemsProperty, value); }
        }

        public ucFile_Nepen()
        {
            _otherFile = "norririo.resources:ui:other_file".Localize();
            InitializeComponent();
            tb_LoadingNewsOverlay.Visibility = Visibility.Visible;
            generateLastItems();
            // Must be assigned before the worker starts, because every item the worker posts is
            // added to this collection.
            RssFeedItems = new ObservableList<RssFeedItem>();

            // DoWork runs on a thread-pool thread and RunWorkerCompleted runs back on the UI
            // thread, so the constructor returns without waiting for the network.
            var bw = new BackgroundWorker();
            bw.DoWork += ReadRssServer;
            bw.RunWorkerCompleted += bw_RunWorkerCompleted;
            bw.RunWorkerAsync();
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            tb_LoadingNewsOverlay.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Runs off the UI thread, so it never touches controls or the bound collection directly.
        /// Each entry is handed to the Dispatcher instead.
        /// </summary>
        private void ReadRssServer(object sender, DoWorkEventArgs e)
        {
            try
            {
                var webRequest = WebRequest.Create("https://rss.newsfeed.example/news.rss");
                // Timeout is in milliseconds, so the request gives up after 10 seconds and falls
                // into the catch block.
                webRequest.Timeout = 10000;
                using (var response = webRequest.GetResponse())
                {
                    using (var reader = XmlReader.Create(response.GetResponseStream()))
                    {
                        var feed = SyndicationFeed.Load(reader);
                        foreach (var item in feed.Items)
                        {
                            var subject = item?.Title?.Text;
                            // Content comes from the summary first and falls back to plain-text
                            // content only when the summary is missing or empty. Other content
                            // kinds leave it empty.
                            var content = "";

                            if (item.Summary != null)
                            {
                                content = item.Summary.Text;
                            }

                            if (string.IsNullOrEmpty(content))
                            {
                                if (item.Content is TextSyndicationContent)
                                {
                                    content = (item.Content as TextSyndicationContent).Text;
                                }
                            }

                            try
                            {
                                if (!string.IsNullOrEmpty(content))
                                {
                                    // string.Replace is case-sensitive, so only the exact
                                    // uppercase tag is turned into a line break.
                                    content = content.Replace("<BR>", Environment.NewLine);
                                }
                            }
                            catch (Exception exc)
                            {
                            }

                            var publish = DateTime.Now;
                            publish = item.PublishDate.DateTime;
                            // subject, content and publish are declared inside the loop, so each
                            // queued lambda captures its own entry's values rather than the last
                            // one.
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                RssFeedItems.Add(new RssFeedItem()
                                {
                                    Content = content,
                                    Header = subject,
                                    PublishDateTime = publish
                                });
                            }), DispatcherPriority.Background);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any failure, whether timeout, HTTP error or bad XML, adds a single bilingual
                // placeholder entry. Entries already posted before the failure stay in the list.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    RssFeedItems.Add(new RssFeedItem()
                    {
                        Content = "Der News Server ist derzeit leider nicht erreichbar." + Environment.NewLine +
                                  "The news server is currently not available",
                        Header = "News Server unavailable",
                        PublishDateTime = DateTime.Now
                    });
                }), DispatcherPriority.Background);
            }
        }

        private void butNew_Click(object sender, RoutedEventArgs e)
        {
            if (App.DatabaseIsOpen)
            {
                if (
                    MessageBox.Show("norririo.resources:ui:database_change_already_open".Localize(),
                        "norririo.resources:ui:database_change_header".Localize(),
                        MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    return;
                }
            }

            // A SaveFileDialog lets the user pick a path for a new file. App.OpenDataBase is then
            // given that path.
            var fd = new System.Windows.Forms.SaveFileDialog();
            fd.Filter = "sdf Files (*.sdf)|*.sdf";


            if (fd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }


            App.OpenDataBase(fd.FileName);

            // Rebuilt after opening so the list reflects App.Settings.LastDatabases as it stands
            // now.
            generateLastItems();

            // Offers the download pane when a database is open and its performance list has no
            // events or no classes. A null list counts the same as an empty one.
            if (App.DatabaseIsOpen && App.CurrentPerformancelist != null &&
                (App.CurrentPerformancelist.Events == null || App.CurrentPerformancelist.Events.Count == 0 ||
                 App.CurrentPerformancelist.Classes == null || App.CurrentPerformancelist.Classes.Count == 0))
            {
                if (MessageBox.Show(
                    "Diese Datenbank enthält noch keine Bewerbs/Klassen-Definitionen. Sie sollten diese nun downloaden. Wollen Sie zum Dialog wechseln?",
                    "Fehlende Definitionsdaten", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    App.wdMain.addToAnchorablePane(App.wdMain.ucBradaTroUpDown);
                }
            }
        }

        /// <summary>
        /// Each entry of App.Settings.LastDatabases becomes a path item with a database icon. With
        /// no recent databases, the list holds only the "other file" entry.
        /// </summary>
        private void generateLastItems()
        {
            var l = new List<ImageListboxItem>();
            foreach (var item in App.Settings.LastDatabases)
            {
                l.Add(new ImageListboxItem(item, "/norririo.resources;component/Resources/32/light/database_global.png",
                    ImageListboxItem.ValueType.Path));
            }

            // Inserted at index 0 so the "browse for another file" entry always sits at the top,
            // above the recent paths.
            l.Insert(0,
                new ImageListboxItem(_otherFile, "/norririo.resources;component/Resources/32/light/file.png",
                    ImageListboxItem.ValueType.SingleLineString));

            lst_RecentOpened.ItemsSource = l;
        }

        /// <summary>
        /// Called when the mouse is released over the recent list. The already-open confirmation
        /// runs before the selection check, so it can appear even when nothing is selected.
        /// </summary>
        private void open()
        {
            if (App.DatabaseIsOpen)
            {
                if (
                    MessageBox.Show("norririo.resources:ui:database_change_already_open".Localize(),
                        "norririo.resources:ui:database_change_header".Localize(),
                        MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    return;
                }
            }

            if (lst_RecentOpened.SelectedItem == null)
            {
                return;
            }


            // The sentinel label means "browse". Any other value is a recent database path and is
            // opened directly.
            if (lst_RecentOpened.SelectedImageItemValue == _otherFile)
            {
                var fd = new System.Windows.Forms.OpenFileDialog();
                fd.Filter = "norririo.resources:ui:fd_Database_filterLabel".Localize() + "|*.sdf";

                if (fd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                App.OpenDataBase(fd.FileName);
            }
            else
            {
                App.OpenDataBase(lst_RecentOpened.SelectedImageItemValue as string);
            }


            generateLastItems();

            if (App.DatabaseIsOpen && App.CurrentPerformancelist != null &&
                (App.CurrentPerformancelist.Events == null || App.CurrentPerformancelist.Events.Count == 0 ||
                 App.CurrentPerformancelist.Classes == null || App.CurrentPerformancelist.Classes.Count == 0))
            {
                if (MessageBox.Show(
                    "Diese Datenbank enthält noch keine Bewerbs/Klassen-Definitionen. Sie sollten diese nun downloaden. Wollen Sie zum Dialog wechseln?",
                    "Fehlende Definitionsdaten", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    App.wdMain.addToAnchorablePane(App.wdMain.ucBradaTroUpDown);
                }
            }
        }


        private void butTemplate_Click(object sender, RoutedEventArgs e)
        {
            var wd = Window.GetWindow(this) as wdMain;
        }

        private void Lst_RecentOpened_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            open();
        }

        private void butWizard_Click(object sender, RoutedEventArgs e)
        {
            var wd = Window.GetWindow(this) as wdMain;
        }

        /// <summary>
        /// One feed entry for binding. Property setters raise PropertyChanged, and Content also
        /// announces ParsedContentBlock because that value is derived from it.
        /// </summary>
        public class RssFeedItem : INotifyPropertyChanged
        {
            private string _content;

            private string _header;

            private DateTime _publishDateTime;

            public DateTime PublishDateTime
            {
                get { return _publishDateTime; }
                set
                {
                    _publishDateTime = value;
                    OnPropertyChanged();
                }
            }

            public string Header
            {
                get { return _header; }
                set
                {
                    _header = value;
                    OnPropertyChanged();
                }
            }

            public string Content
            {
                get { return _content; }
                set
                {
                    _content = value;
                    OnPropertyChanged();
                    OnPropertyChanged("ParsedContentBlock");
                }
            }

            /// <summary>
            /// Builds a new TextBlock on every read. The text is split into plain runs and
            /// Hyperlinks for each URL-like match, in order of appearance.
            /// </summary>
            public TextBlock ParsedContentBlock
            {
                get
                {
                    Regex regex = new Regex(@"(([\w-]+:\/\/?|www[.])[^\s()<>]+(?:\([\w\d]+\)|([^[:punct:]\s]|\/)))",
                        RegexOptions.Compiled);


                    var textblock = new TextBlock();
                    textblock.TextWrapping = TextWrapping.Wrap;
                    textblock.Inlines.Clear();


                    string sLine = Content;

                    // sLine holds only the text not yet emitted. For each match, the text before
                    // it becomes a plain run, the match becomes a link, and both are cut from the
                    // front.
                    foreach (Match match in regex.Matches(sLine))
                    {
                        var idx = sLine.IndexOf(match.ToString());
                        if (idx > 0)
                        {
                            textblock.Inlines.Add(sLine.Substring(0, idx));
                            sLine = sLine.Remove(0, idx);
                        }

                        Hyperlink link = new Hyperlink();
                        var url = match.ToString();
                        link.NavigateUri = new Uri(url.StartsWith("www", StringComparison.OrdinalIgnoreCase)
                            ? "http://" + url
                            : url);
                        link.Inlines.Add(match.ToString());
                        link.RequestNavigate += Hyperlink_RequestNavigate;
                        textblock.Inlines.Add(link);
                        sLine = sLine.Remove(0, match.ToString().Length);
                    }

                    // Whatever remains after the last link, or the whole text when nothing
                    // matched, is added as the final run.
                    textblock.Inlines.Add(sLine);
                    return textblock;
                }
            }


            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Only absolute http and https URIs are passed to Process.Start. Relative URIs, null
            /// URIs and other schemes are ignored.
            /// </summary>
            private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
            {
                var uri = e.Uri;
                if (uri == null || !uri.IsAbsoluteUri ||
                    (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                {
                    return;
                }

                Process.Start(uri.ToString());
            }

            [NotifyPropertyChangedInvocator]
            protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                // Copying the handler to a local means an unsubscribe between the null check and
                // the call cannot make the invocation null. CallerMemberName fills in the setter's
                // property name.
                var handler = PropertyChanged;
                if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
