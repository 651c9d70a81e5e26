/*
 * Shows the start page: a list of recently opened databases with an entry for browsing to any
 * other file, buttons that create a new database or switch to the template and wizard views, and a
 * panel of recent news. The constructor fills the recent list synchronously and then starts a
 * BackgroundWorker that downloads the news feed. The worker thread never touches the view
 * directly; each item is marshalled to the UI thread through the Dispatcher into RssFeedItems, and
 * the loading overlay is hidden when the worker completes. Creating a new database and opening a
 * recent one both pass through the same mode checks first.
 */
using norririo.resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.ServiceModel.Syndication;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using WPFLocalizeExtension.Extensions;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.Xml;
using norririo.resources.Annotations;
using norririo.asynccomm.BrokerModel;
using norririo.interop;
using norririo.resources.Controls;

namespace norririo.UI
{
    public partial class ucFile_Nepen : ucNorririoBase
    {
        /// <summary>
        /// One news entry bound to the view; its property setters raise change notifications so
        /// bound templates refresh.
        /// </summary>
        public class RssFeedItem : INotifyPropertyChanged
        {
            public DateTime PublishDateTime
            {
                get => _publishDateTime;
                set
                {
                    _publishDateTime = value;
                    OnPropertyChanged(nameof(PublishDateTime));
                }
            }

            public string Header
            {
                get => _header;
                set
                {
                    _header = value;
                    OnPropertyChanged(nameof(Header));
                }
            }

            public string Content
            {
                get => _content;
                set
                {
                    _content = value;
                    OnPropertyChanged(nameof(Content));
                    // ParsedContentBlock is computed from Content, so it is announced as changed
                    // here too; otherwise a bound view would keep showing the block built from the
                    // old text.
                    OnPropertyChanged(nameof(ParsedContentBlock));
                }
            }

            private string _content;
            private string _header;
            private DateTime _publishDateTime;

            /// <summary>
            /// Builds a new TextBlock on every read, splitting Content into plain text runs and
            /// clickable links. Content must not be null, because Regex.Matches throws on null.
            /// Example: 4 characters of text, then a 20-character link, then 3 characters give
            /// start = 4. The 4 characters become a run and are cut off, the link becomes a
            /// Hyperlink and is cut off, and the trailing 3 characters are appended after the loop.
            /// </summary>
            public TextBlock ParsedContentBlock
            {
                get
                {
                    // set up our regular expression, used to check for URLs
                    Regex ImStart = new Regex(@"((http(s):\/\/.)[-a-zA-Z0-9@:%._\+~#=]{2,256}\.[a-z]{2,6}\b([-a-zA-Z0-9@:%_\+.~#?&//=]*))", RegexOptions.Compiled);

                    TextBlock resultBlock = new TextBlock();
                    resultBlock.TextWrapping = TextWrapping.Wrap;
                    resultBlock.Inlines.Clear();
                    string target = Content;

                    // match our regex
                    foreach (var m1 in ImStart.Matches(target))
                    {
                        // Each match is located again by its first occurrence in the text that
                        // remains, which is still trimmed from the front; a match at the very
                        // start gives 0, so no leading run is added.
                        int start = target.IndexOf(m1.ToString());
                        if (start > 0)
                        {
                            resultBlock.Inlines.Add(target.Substring(0, start));
                            target = target.Remove(0, start);
                        }
                        Hyperlink link1 = new Hyperlink();
                        link1.NavigateUri = new Uri(m1.ToString());
                        link1.Inlines.Add(m1.ToString());
                        link1.RequestNavigate += Hyperlink_RequestNavigate;
                        resultBlock.Inlines.Add(link1);
                        target = target.Remove(0, m1.ToString().Length);
                    }
                    resultBlock.Inlines.Add(target);
                    return resultBlock;
                }
            }

            void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
            {
                // Hands the link text to Process.Start so the operating system opens it with its
                // registered handler.
                Process.Start(e.Uri.ToString());
                
            }
            public event PropertyChangedEventHandler PropertyChanged;

            [NotifyPropertyChangedInvocator]
            protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Registered as a dependency property so XAML can bind the news list to it.
        /// </summary>
        public static readonly DependencyProperty RssFeedItemsProperty =
            DependencyProperty.Register("RssFeedItems",
            typeof(ObservableList<RssFeedItem>), typeof(ucFile_Nepen));

        public ObservableList<RssFeedItem> RssFeedItems
        {
            get => (ObservableList<RssFeedItem>)GetValue(RssFeedItemsProperty);
            set => SetValue(RssFeedItemsProperty, value);
        }

        /// <summary>
        /// Localized label for the browse entry. open() recognises that entry by comparing against
        /// this exact string instance.
        /// </summary>
        private readonly string _otherFile;

        public ucFile_Nepen()
        {
            _otherFile = "norririo.resources:ui:other_file".Localize();
            InitializeComponent();
            tb_LoadingNewsOverlay.Visibility = Visibility.Visible;
            // The recent list is built before the news list exists; it does not depend on the
            // feed.
            generateLastItems();
            RssFeedItems = new ObservableList<RssFeedItem>();
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += ReadRssServer;
            worker.RunWorkerCompleted += bw_RunWorkerCompleted;
            worker.RunWorkerAsync();
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            tb_LoadingNewsOverlay.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread. Any exception, such as the 10-second request
        /// timeout or a feed that cannot be parsed, adds a single placeholder item. Items queued
        /// before the failure stay in the list.
        /// </summary>
        private void ReadRssServer(object sender, DoWorkEventArgs e)
        {
            try
            {
                WebRequest myReq = WebRequest.Create($"https://news.example/api/tafnews/{App.Settings.DefinitionCultureName}");
                myReq.Timeout = 10 * 1000;

                using (WebResponse response = myReq.GetResponse())
                {
                    using (XmlReader reader = XmlReader.Create(response.GetResponseStream()))
                    {
                        // Only the five entries with the latest PublishDate are shown, newest
                        // first.
                        foreach (var item in SyndicationFeed.Load(reader).Items.OrderByDescending(fi => fi.PublishDate).Take(5))
                        {
                            string subject = item?.Title?.Text;
                            string content = "";
                            // Summary is preferred. Content is used only when there is no summary
                            // text and it is plain TextSyndicationContent; other content kinds
                            // leave the entry empty.
                            if (item.Summary != null) content = item.Summary.Text;
                            if (string.IsNullOrEmpty(content) && item.Content != null)
                                if (item.Content is TextSyndicationContent tsc)
                                {
                                    content = tsc.Text;
                                }
                            try
                            {
                                // Only the exact uppercase "<BR>" tag is turned into a line break.
                                // Other markup stays as literal text.
                                if (!string.IsNullOrEmpty(content))
                                    content = content.Replace("<BR>", Environment.NewLine);
                            }
                            catch (Exception)
                            {
                            }

                            var publish = DateTime.Now;
                            // DateTimeOffset.DateTime keeps the feed's clock time and drops its
                            // offset without converting to local time.
                            publish = item.PublishDate.DateTime;

                            // The collection belongs to the UI thread, so each add is posted to
                            // the Dispatcher. content, subject and publish are declared inside the
                            // loop, which gives every lambda its own copies.
                            Dispatcher.BeginInvoke(new System.Action(() => { RssFeedItems.Add(new RssFeedItem { Content = content, Header = subject, PublishDateTime = publish}); }), System.Windows.Threading.DispatcherPriority.Background);
                        }
                    }
                }
            }
            catch (Exception)
            {
                Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    RssFeedItems.Add(new RssFeedItem { Content = "Der News Server ist derzeit leider nicht erreichbar." + Environment.NewLine + "The news server is currently not available", Header = "News Server unavailable", PublishDateTime = DateTime.Now });
                }), System.Windows.Threading.DispatcherPriority.Background);
            }
        }
        private void butNew_Click(object sender, RoutedEventArgs e)
        {
            // Changing the database is refused while the app is in client, BrivaTo or server mode.
            // The same checks guard opening a recent file.
            if (App.BrokerClient.IsConnected || App.BrokerClient.ShouldBeConnected)
            {
                // The refusal is shown only as a message box. The handler returns without changing
                // the open database.
                MessageBox.Show("database_change_revoke_client_mode".Localize());
                return;
            }

            if (App.BrivaTo2.ConnectionState != BrivaTo2ConnectionState.Disconnected)
            {
                MessageBox.Show("database_change_revoke_brivato_mode".Localize());
                return;
            }

            if (App.BrokerServer.RunState != BrokerServerRunState.NotRunning)
            {
                MessageBox.Show("database_change_revoke_server_mode".Localize());
                return;
            }


            // When a database is already open, answering No keeps it and aborts the whole action.
            if (App.DatabaseIsOpen && MessageBox.Show("database_change_already_open".Localize(), "database_change_header".Localize(), MessageBoxButton.YesNo) == MessageBoxResult.No)
                return;
            //new database
            var sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.Filter = "sdf Files (*.sdf)|*.sdf";
            if (sfd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            // An existing file is refused rather than overwritten, so App.OpenDataBase only ever
            // receives a path that does not exist yet.
            if (File.Exists(sfd.FileName))
            {
                MessageBox.Show("db_overwrite_cancel".Localize());
                return;
            }
            App.OpenDataBase(sfd.FileName);
            // Rebuilt after opening so the list reflects App.Settings.LastDatabases as it stands
            // now.
            generateLastItems();
            App.wdMain.ForceDisplaySwitch(typeof(ucCompetition_Settings));
        }

        /// <summary>
        /// Replaces ItemsSource with a fresh list: recent paths in settings order, with the browse
        /// entry inserted at index 0 so it is always first.
        /// </summary>
        private void generateLastItems()
        {
            var items = new List<ImageListboxItem>();;
            foreach (string item in App.Settings.LastDatabases)
            {
                items.Add(new ImageListboxItem(item, "/norririo.resources;component/Resources/32/light/database_global.png", ImageListboxItem.ValueType.Path));
            }
            items.Insert(0,new ImageListboxItem(_otherFile, "/norririo.resources;component/Resources/32/light/file.png", ImageListboxItem.ValueType.SingleLineString));
            lst_RecentOpened.ItemsSource = items;
        }

        private void open()
        {
            if (lst_RecentOpened.SelectedItem == null)
                return;
            // The cast to object makes this a reference comparison with _otherFile, the string
            // given to the first entry in generateLastItems, rather than a text comparison.
            if (lst_RecentOpened.SelectedImageItemValue == (object)_otherFile)
            {
                var ofd = new System.Windows.Forms.OpenFileDialog
                {
                    Filter = "fd_Database_filterLabel".Localize() + "|*.sdf"
                };
                // Cancelling the dialog returns before generateLastItems, so the list is left as
                // it was.
                if (ofd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                App.OpenDataBase(ofd.FileName);
            }
            else
            {
                App.OpenDataBase((string)lst_RecentOpened.SelectedImageItemValue);
            }
            generateLastItems();
        }

        private void butTemplate_Click(object sender, RoutedEventArgs e)
        {
            var wd = Window.GetWindow(this);
            (wd as wdMain)?.ForceDisplaySwitch(typeof(ucFile_Templates));
        }

        /// <summary>
        /// Applies the same client, BrivaTo, server and already-open checks as butNew_Click before
        /// open() changes the database.
        /// </summary>
        private void Lst_RecentOpened_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (App.BrokerClient.IsConnected || App.BrokerClient.ShouldBeConnected)
            {
                MessageBox.Show("database_change_revoke_client_mode".Localize());
                return;
            }

            if (App.BrivaTo2.ConnectionState != BrivaTo2ConnectionState.Disconnected)
            {
                MessageBox.Show("database_change_revoke_brivato_mode".Localize());
                return;
            }

            if (App.BrokerServer.RunState != BrokerServerRunState.NotRunning)
            {
                MessageBox.Show("database_change_revoke_server_mode".Localize());
                return;
            }

            if (App.DatabaseIsOpen && MessageBox.Show("database_change_already_open".Localize(), "database_change_header".Localize(), MessageBoxButton.YesNo) == MessageBoxResult.No)
                return;

            open();

        }

        private void butWizard_Click(object sender, RoutedEventArgs e)
        {
            var wd = Window.GetWindow(this);
            (wd as wdMain)?.ForceDisplaySwitch(typeof(ucWizard));
        }
    }
}
