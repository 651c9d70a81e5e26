/*
 * Parses a replay.xml document into lists of clip events and keeps them in memory, with optional
 * reloading when the file changes on disk. vMixReplayEventList.FromXml turns each list element
 * into events through vMixReplayEvent.FromXml, and vMixReplayEventStore.Reload gathers every list
 * element in the document into a fresh Lists collection. Watching pairs a FileSystemWatcher with a
 * one-shot 250 ms timer: each file event restarts the timer, so a burst of writes ends in one
 * Reload once the file has been quiet for 250 ms. Reload runs under a lock on the store.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Timers;
using System.Xml.Linq;

namespace vMixConnector
{
    /// <summary>
    /// Represents a single Replay event/clip from replay.xml.
    /// </summary>
    public class vMixReplayEvent
    {
        public long InPoint { get; set; }

        public long OutPoint { get; set; }

        public int SelectedAngle { get; set; }

        public List<string> Descriptions { get; set; }

        public List<bool> SelectedAngles { get; set; }

        public int Id { get; set; }

        public double Speed { get; set; }

        /// <summary>
        /// Gets the duration of this event (in ticks).
        /// </summary>
        public TimeSpan Duration => TimeSpan.FromTicks(Math.Max(0, OutPoint - InPoint));

        /// <summary>
        /// Both lists start empty so a default-constructed event never exposes null collections.
        /// </summary>
        public vMixReplayEvent()
        {
            Descriptions = new List<string>();
            SelectedAngles = new List<bool>();
        }

        /// <summary>
        /// Parses a vMix replay.xml event element.
        /// </summary>
        public static vMixReplayEvent FromXml(XElement element)
        {
            // A null element yields null, which the list parser then filters out.
            if (element == null) return null;

            // Values come from child elements, not attributes; a missing or unparsable child
            // leaves 0, 0.0 or false. Repeated description and selectedAngles children are kept in
            // document order, so three selectedAngles children give a three-item list. Duration
            // derives from these points and is clamped at zero, so an out point of 40 with an in
            // point of 100 gives a zero span rather than a negative one.
            return new vMixReplayEvent
            {
                InPoint = GetLongElement(element, "inPoint"),
                OutPoint = GetLongElement(element, "outPoint"),
                SelectedAngle = GetIntElement(element, "selectedAngle"),
                Descriptions = element
                    .Elements("description")
                    .Select(e => e.Value)
                    .ToList(),
                SelectedAngles = element
                    .Elements("selectedAngles")
                    .Select(e => GetBool(e.Value))
                    .ToList(),
                Id = GetIntElement(element, "id"),
                Speed = GetDoubleElement(element, "speed")
            };
        }

        private static long GetLongElement(XElement element, string name)
        {
            // Parsing with the invariant culture does not depend on the machine's locale; a failed
            // parse leaves 0.
            long.TryParse(element.Element(name)?.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out long v);
            return v;
        }

        private static int GetIntElement(XElement element, string name)
        {
            int.TryParse(element.Element(name)?.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out int v);
            return v;
        }

        private static double GetDoubleElement(XElement element, string name)
        {
            // The invariant culture reads "0.5" as one half whatever the local decimal separator
            // is; failure leaves 0.
            double.TryParse(element.Element(name)?.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out double v);
            return v;
        }

        private static bool GetBool(string value)
        {
            bool.TryParse(value, out bool v);
            return v;
        }
    }

    /// <summary>
    /// Represents a group of Replay events (clip folder / list).
    /// </summary>
    public class vMixReplayEventList
    {
        public string Name { get; set; }

        public List<vMixReplayEvent> Events { get; set; }

        public vMixReplayEventList()
        {
            Events = new List<vMixReplayEvent>();
        }

        /// <summary>
        /// Parses a vMix replay.xml list element.
        /// </summary>
        public static vMixReplayEventList FromXml(XElement element)
        {
            // A null element yields null, which Reload filters out.
            if (element == null) return null;

            // The name is an attribute of the list element, and only its direct event children
            // become events.
            return new vMixReplayEventList
            {
                Name = element.Attribute("name")?.Value,
                Events = element
                    .Elements("event")
                    .Select(vMixReplayEvent.FromXml)
                    .Where(e => e != null)
                    .ToList()
            };
        }
    }

    /// <summary>
    /// Stores Replay events loaded from vMix replay.xml.
    /// </summary>
    public class vMixReplayEventStore : IDisposable
    {
        /// <summary>
        /// Serializes Reload so a timer-driven reload and a direct call never parse and assign at
        /// the same time.
        /// </summary>
        private readonly object _syncRoot = new object();
        private FileSystemWatcher _watcher;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so automatic reloads and
        /// their Changed handlers run off the caller's thread.
        /// </summary>
        private Timer _reloadTimer;

        /// <summary>
        /// Gets the path to replay.xml.
        /// </summary>
        public string ReplayXmlPath { get; protected set; }

        /// <summary>
        /// Gets the loaded Replay event lists.
        /// </summary>
        public List<vMixReplayEventList> Lists { get; protected set; }

        /// <summary>
        /// Gets the time when the file was last loaded successfully.
        /// </summary>
        public DateTime LastLoaded { get; protected set; }

        /// <summary>
        /// Gets the last exception that occurred during loading.
        /// </summary>
        public Exception LastLoadException { get; protected set; }

        /// <summary>
        /// Event raised after the store has reloaded successfully.
        /// </summary>
        public event Action<vMixReplayEventStore> Changed;

        /// <summary>
        /// Lists starts empty so GetEventById returns null rather than failing before any load.
        /// </summary>
        public vMixReplayEventStore()
        {
            Lists = new List<vMixReplayEventList>();
        }

        /// <summary>
        /// Loads events from a replay.xml file.
        /// </summary>
        public static vMixReplayEventStore Load(string replayXmlPath)
        {
            // Load passes no watch flag, so the returned store does not watch; automatic reloads
            // need SetReplayXmlPath(path, true) or StartWatching.
            var store = new vMixReplayEventStore();
            store.SetReplayXmlPath(replayXmlPath);
            store.Reload();
            return store;
        }

        /// <summary>
        /// Sets the path to replay.xml and starts or stops file watching.
        /// </summary>
        public void SetReplayXmlPath(string replayXmlPath, bool watch = false)
        {
            ReplayXmlPath = replayXmlPath;

            // StartWatching calls StopWatching itself, so either branch first drops any existing
            // watcher and timer.
            if (watch)
            {
                StartWatching();
            }
            else
            {
                StopWatching();
            }
        }

        /// <summary>
        /// Reloads events from the configured replay.xml file.
        /// </summary>
        public void Reload()
        {
            // A blank path or a missing file returns silently, leaving Lists, LastLoaded and
            // LastLoadException unchanged.
            if (string.IsNullOrWhiteSpace(ReplayXmlPath) || !File.Exists(ReplayXmlPath))
                return;

            lock (_syncRoot)
            {
                try
                {
                    // Any read or XML error jumps to the catch, leaving the previous Lists in
                    // place.
                    XDocument document = XDocument.Load(ReplayXmlPath);

                    // Descendants finds list elements at any depth in the document.
                    List<vMixReplayEventList> lists = document
                        .Descendants("list")
                        .Select(vMixReplayEventList.FromXml)
                        .Where(l => l != null)
                        .ToList();

                    // The whole collection is swapped rather than filled in place, so a reader
                    // holding the previous Lists keeps a complete snapshot.
                    Lists = lists;
                    LastLoaded = DateTime.Now;
                    LastLoadException = null;

                    // Raised only after a successful parse and while the lock is held; an
                    // exception from a handler lands in the catch and is stored as
                    // LastLoadException although Lists was already replaced.
                    Changed?.Invoke(this);
                }
                catch (Exception ex)
                {
                    LastLoadException = ex;
                }
            }
        }

        /// <summary>
        /// Gets an event by its id, irrespective of list.
        /// </summary>
        public vMixReplayEvent GetEventById(int id)
        {
            // Lists are searched in order and events within each, so with repeated ids the first
            // wins; no match returns null.
            return Lists
                .SelectMany(l => l.Events)
                .FirstOrDefault(e => e.Id == id);
        }

        /// <summary>
        /// Starts watching replay.xml for changes and automatically reloads it.
        /// </summary>
        public void StartWatching()
        {
            // Stopping first means repeated calls never leave two watchers or timers alive.
            StopWatching();

            if (string.IsNullOrWhiteSpace(ReplayXmlPath))
                return;

            string directory = Path.GetDirectoryName(ReplayXmlPath);
            string fileName = Path.GetFileName(ReplayXmlPath);

            // The directory must exist when watching starts; otherwise nothing is watched and no
            // error is reported.
            if (string.IsNullOrWhiteSpace(directory) || string.IsNullOrWhiteSpace(fileName) || !Directory.Exists(directory))
                return;

            // With AutoReset false the timer fires once per Start instead of repeating.
            _reloadTimer = new Timer(250)
            {
                AutoReset = false
            };
            _reloadTimer.Elapsed += (sender, args) =>
            {
                Reload();
            };

            // The filter is the exact file name, so only that file in the directory raises events.
            _watcher = new FileSystemWatcher(directory, fileName)
            {
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.Size | NotifyFilters.LastWrite
            };

            _watcher.Changed += ReplayXmlChanged;
            _watcher.Created += ReplayXmlChanged;
            _watcher.Renamed += ReplayXmlChanged;
            // Raising is enabled only after all handlers are attached.
            _watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Stops watching replay.xml for changes.
        /// </summary>
        public void StopWatching()
        {
            if (_watcher != null)
            {
                _watcher.EnableRaisingEvents = false;
                _watcher.Dispose();
                _watcher = null;
            }

            if (_reloadTimer != null)
            {
                _reloadTimer.Stop();
                _reloadTimer.Dispose();
                _reloadTimer = null;
            }
        }

        private void ReplayXmlChanged(object sender, FileSystemEventArgs e)
        {
            // The timer is null after StopWatching, so an event arriving during teardown is
            // ignored.
            if (_reloadTimer == null)
                return;

            // Stop then Start restarts the 250 ms countdown; writes at 0, 100 and 200 ms give one
            // reload at about 450 ms.
            _reloadTimer.Stop();
            _reloadTimer.Start();
        }

        public void Dispose()
        {
            // Only the watcher and timer are released; the loaded Lists stay readable.
            StopWatching();
        }
    }
}
