/*
 * Groups DisplayBoardClient instances into preview and output sets so that one layout or playlist
 * can be driven on all of them with a single call. Each operation runs over Previews first and
 * then Outputs, forwarding this object's Name to the per-client methods. The Is* flags record what
 * was last requested, not anything the server confirmed. TransactionBegin and TransactionEnd
 * bracket a batch, so each client queues the resulting packets and sends them together.
 */
using DisplayBoard.Communication.Packets;
using System.Collections.Generic;
using System.ComponentModel;

namespace DisplayBoard.Client
{
    public static class DisplayBoardClientHelper
    {
        /// <summary>
        /// A blank prefix becomes "Layout_". A given prefix is joined to the GUID with no
        /// separator, e.g. "Playlist" followed directly by the GUID.
        /// </summary>
        public static string GenerateLayoutName(string prefix = null)
        {
            if (string.IsNullOrWhiteSpace(prefix))
            {
                prefix = "Layout_";
            }
            return prefix + System.Guid.NewGuid().ToString();
        }
    }

    /// <summary>
    /// Playlist counterpart of DisplayBoardClientLayout. It supports showing and transactions, and
    /// sends its name, entries and repeat flag in one packet per client.
    /// </summary>
    public class DisplayBoardClientLayoutPlaylist : INotifyPropertyChanged
    {
        public string Name { get; set; }

        public bool Repeat { get; set; }

        public List<LayoutPlaylistEntry> Entries { get; set; }

        public bool IsLoaded { get; private set; }

        public bool IsShown { get; private set; }

        public bool IsPreviewed { get; private set; }

        /// <summary>
        /// The clients are only referenced here. This class never connects or disconnects them.
        /// </summary>
        public List<DisplayBoardClient> Previews { get; set; }

        public List<DisplayBoardClient> Outputs { get; set; }

        public DisplayBoardClientLayoutPlaylist(string playlistName)
        {
            Name = playlistName;
            Entries = new List<LayoutPlaylistEntry>();
            Previews = new List<DisplayBoardClient>();
            Outputs = new List<DisplayBoardClient>();
        }

        public DisplayBoardClientLayoutPlaylist() : this(DisplayBoardClientHelper.GenerateLayoutName("Playlist"))
        {
        }

        /// <summary>
        /// Opens a transaction on every client in both sets, so commands sent before TransactionEnd
        /// are queued per client.
        /// </summary>
        public void TransactionBegin()
        {
            foreach (DisplayBoardClient client in Previews)
            {
                client.TransactionBegin();
            }
            foreach (DisplayBoardClient client in Outputs)
            {
                client.TransactionBegin();
            }
        }

        /// <summary>
        /// Each client flushes its whole queue, including commands other callers queued on it in
        /// the meantime.
        /// </summary>
        public void TransactionEnd()
        {
            foreach (DisplayBoardClient client in Previews)
            {
                client.TransactionEnd();
            }
            foreach (DisplayBoardClient client in Outputs)
            {
                client.TransactionEnd();
            }
        }

        /// <summary>
        /// IsShown is set even when a client's gate drops the command.
        /// </summary>
        public void ShowOutputs(bool shouldBeOnlyVisibleLayout = true)
        {
            foreach (var item in Outputs)
            {
                item.ShowLayoutPlaylist(this);
            }
            IsShown = true;
        }

        public void ShowPreview(bool shouldBeOnlyVisibleLayout = true)
        {
            foreach (var item in Previews)
            {
                item.ShowLayoutPlaylist(this);
            }
            IsPreviewed = true;
        }

        /// <summary>
        /// Previews are always shown before outputs.
        /// </summary>
        public void ShowAll(bool shouldBeOnlyVisibleLayout = true)
        {
            ShowPreview();
            ShowOutputs();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each subscriber is handled on its own. If it belongs to a DispatcherObject on another
        /// thread, the call is queued there asynchronously at DataBind priority. Any other
        /// subscriber runs synchronously on the calling thread.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            var eventHandler = PropertyChanged;
            if (eventHandler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                foreach (PropertyChangedEventHandler handler in eventHandler.GetInvocationList())
                {
                    var dispatcherObject = handler.Target as System.Windows.Threading.DispatcherObject;
                    if (dispatcherObject != null && !dispatcherObject.CheckAccess())
                    {
                        dispatcherObject.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind, handler, this, e);
                    }
                    else
                    {
                        handler(this, e);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A layout file plus the unique name under which it is loaded on every client in Previews and
    /// Outputs.
    /// </summary>
    public class DisplayBoardClientLayout : INotifyPropertyChanged
    {
        public string Name { get; set; }

        public string FileName { get; set; }

        public bool IsLoaded { get; private set; }

        public bool IsShown { get; private set; }

        public bool IsPreviewed { get; private set; }

        public List<DisplayBoardClient> Previews { get; set; }

        public List<DisplayBoardClient> Outputs { get; set; }

        public DisplayBoardClientLayout(string filename, string layoutName)
        {
            Name = layoutName;
            FileName = filename;
            Previews = new List<DisplayBoardClient>();
            Outputs = new List<DisplayBoardClient>();
        }

        public DisplayBoardClientLayout(string filename) : this(filename, DisplayBoardClientHelper.GenerateLayoutName())
        {
        }

        public void TransactionBegin()
        {
            foreach (DisplayBoardClient client in Previews)
            {
                client.TransactionBegin();
            }
            foreach (DisplayBoardClient client in Outputs)
            {
                client.TransactionBegin();
            }
        }

        public void TransactionEnd()
        {
            foreach (DisplayBoardClient client in Previews)
            {
                client.TransactionEnd();
            }
            foreach (DisplayBoardClient client in Outputs)
            {
                client.TransactionEnd();
            }
        }

        /// <summary>
        /// Does not set IsLoaded; only LoadAll does.
        /// </summary>
        public void LoadOutputs()
        {
            foreach (var item in Outputs)
            {
                item.LoadLayout(FileName, Name);
            }
        }

        public void LoadPreview()
        {
            foreach (var item in Previews)
            {
                item.LoadLayout(FileName, Name);
            }
        }

        public void LoadAll()
        {
            LoadPreview();
            LoadOutputs();
            IsLoaded = true;
        }

        /// <summary>
        /// shouldBeOnlyVisibleLayout is forwarded as ShowLayout's clearOthers, so by default other
        /// layouts on the channel are cleared.
        /// </summary>
        public void ShowOutputs(bool shouldBeOnlyVisibleLayout = true)
        {
            foreach (var item in Outputs)
            {
                item.ShowLayout(Name, shouldBeOnlyVisibleLayout);
            }
            IsShown = true;
        }

        public void ShowPreview(bool shouldBeOnlyVisibleLayout = true)
        {
            foreach (var item in Previews)
            {
                item.ShowLayout(Name, shouldBeOnlyVisibleLayout);
            }
            IsPreviewed = true;
        }

        public void ShowAll(bool shouldBeOnlyVisibleLayout = true)
        {
            ShowPreview(shouldBeOnlyVisibleLayout);
            ShowOutputs(shouldBeOnlyVisibleLayout);
        }

        /// <summary>
        /// Sends HideLayout for this name to every output and then marks the layout as not shown.
        /// </summary>
        public void HideOutputs(bool shouldBeOnlyVisibleLayout = true)
        {
            foreach (var item in Outputs)
            {
                item.HideLayout(Name);
            }
            IsShown = false;
        }

        public void HidePreview(bool shouldBeOnlyVisibleLayout = true)
        {
            foreach (var item in Previews)
            {
                item.HideLayout(Name);
            }
            IsPreviewed = false;
        }

        /// <summary>
        /// Previews are hidden before outputs.
        /// </summary>
        public void HideAll(bool shouldBeOnlyVisibleLayout = true)
        {
            HidePreview();
            HideOutputs();
        }

        /// <summary>
        /// Passes this object, so each client unloads by Name. IsLoaded drops to false in any case.
        /// </summary>
        public void Unload()
        {
            foreach (DisplayBoardClient client in Previews)
            {
                client.UnloadLayout(this);
            }
            foreach (DisplayBoardClient client in Outputs)
            {
                client.UnloadLayout(this);
            }
            IsLoaded = false;
        }

        public void SetText(string elementName, string text)
        {
            SetProperty(elementName, "Text", text);
        }

        /// <summary>
        /// The same value object goes into the packet for every client, previews first.
        /// </summary>
        public void SetProperty(string elementName, string propertyName, object value)
        {
            foreach (DisplayBoardClient client in Previews)
            {
                client.SetProperty(Name, elementName, propertyName, value);
            }
            foreach (DisplayBoardClient client in Outputs)
            {
                client.SetProperty(Name, elementName, propertyName, value);
            }
        }

        /// <summary>
        /// Calls the method on both sets. The Preview and Output variants below restrict the call
        /// to one set.
        /// </summary>
        public void CallMethodAll(string elementName, string methodName, params object[] values)
        {
            foreach (DisplayBoardClient client in Previews)
            {
                client.CallMethod(Name, elementName, methodName, values);
            }
            foreach (DisplayBoardClient client in Outputs)
            {
                client.CallMethod(Name, elementName, methodName, values);
            }
        }

        public void CallMethodPreview(string elementName, string methodName, params object[] values)
        {
            foreach (DisplayBoardClient client in Previews)
            {
                client.CallMethod(Name, elementName, methodName, values);
            }
        }

        public void CallMethodOutput(string elementName, string methodName, params object[] values)
        {
            foreach (DisplayBoardClient client in Outputs)
            {
                client.CallMethod(Name, elementName, methodName, values);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            var eventHandler = PropertyChanged;
            if (eventHandler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                foreach (PropertyChangedEventHandler handler in eventHandler.GetInvocationList())
                {
                    var dispatcherObject = handler.Target as System.Windows.Threading.DispatcherObject;
                    if (dispatcherObject != null && !dispatcherObject.CheckAccess())
                    {
                        dispatcherObject.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind, handler, this, e);
                    }
                    else
                    {
                        handler(this, e);
                    }
                }
            }
        }
    }
}
