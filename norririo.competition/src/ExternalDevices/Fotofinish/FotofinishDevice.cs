/*
 * Base class for photo-finish timing devices. It stores the device settings (folders, flags, a
 * heat result list) and keeps two optional FileSystemWatchers. The image watcher rebuilds
 * PhotoFinishImages from the image folder on every change. The result watcher passes the paths of
 * changed files with matching extensions to the overridable HandleResultFileChange. Subclasses
 * turn what they read into FotofinishHeatResult objects and publish them through
 * OnHeatResultReceived. Set the folder paths and flags first, then call InitializeDevice, which
 * rebuilds both watchers from those values; CloseDevice removes them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using norririo.competition;
using norririo.competition.ExternalDevices.Fotofinish;
using norririo.torrazo;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Helper;
using BRARETEC;

namespace norririo.competition.ExternalDevices.Fotofinish
{
    /// <summary>
    /// Subscriber signature for a finished heat result; source is the device that raised it, passed
    /// as this by OnHeatResultReceived.
    /// </summary>
    public delegate void HeatResultReceived(FotofinishHeatResult heatResult, ITimingDevice source);

    [Serializable]
    [ExternalHardware(DisplayName = "Generic Fotofinish Device DO NOT USE", Version = "1.0", ShowInManager = false)]
    public class FotofinishDevice : ITimingDevice, IExternalHardware
    {
        /// <summary>
        /// Extensions are given without a leading dot and are passed as the filter to
        /// GetFilesOfDirectoryFiltered when the image list is rebuilt.
        /// </summary>
        protected readonly string[] ImageFileExtensions = new string[] { "jpg", "png", "bmp" };

        /// <summary>
        /// Null while no image folder is watched; AddPhotoFinishImagesWatcher creates it and
        /// DeletePhotoFinishImagesWatcher disposes it and resets it to null.
        /// </summary>
        protected FileSystemWatcher PhotoFinishImagesWatcher;
        /// <summary>
        /// Same lifecycle as PhotoFinishImagesWatcher, but for InputFolder and managed by the
        /// ResultFiles methods.
        /// </summary>
        protected FileSystemWatcher ResultFilesWatcher;
        /// <summary>
        /// Left null here, and a null or empty array makes ResultFilesWatcher_Changed ignore every
        /// event. Entries are compared against the lower-cased file name, so they must be lower
        /// case to match.
        /// </summary>
        protected string[] ResultFilesExtensions;

        /// <summary>
        /// PhotoFinishImagesEnabled only becomes true here when the running application implements
        /// ILicenseModuleCheck and reports the image module as licensed; otherwise it keeps its
        /// default of false until InitializeDevice sets it.
        /// </summary>
        public FotofinishDevice()
        {
            Name = "Generic Fotofinish Device DO NOT USE";
            GivenName = "Generic Fotofinish Device DO NOT USE";
            Results = new ObservableList<FotofinishHeatResult>();
            WriteFilesEnabled = true;
            PhotoFinishImages = new ObservableList<PhotoFinishImage>();

            var openevent = Application.Current as ILicenseModuleCheck;
            if (openevent != null)
            {
                PhotoFinishImagesEnabled = openevent.IsModuleLicensed(NorririoModule.CORE_PhotoFinish_Images);
            }
        }

        public event HeatResultReceived HeatResultReceived;

        #region properties

        public string Name { get; set; }

        public string GivenName { get; set; }

        [XmlIgnore]
        public UserControl SettingsControl { get; set; }

        [XmlIgnore]
        public NorririoModule NeededModule { get; protected set; }

        public string InputFolder { get; set; }

        public string OutputFolder { get; set; }

        public virtual void AfterCreation() { }

        [XmlIgnore]
        public Competition Competition { get; set; }

        [XmlIgnore]
        public ObservableList<FotofinishHeatResult> Results { get; set; }

        #region WriteFiles

        public bool WriteFilesEnabled { get; set; }

        [XmlIgnore]
        public bool AutomaticWriteFilesAvailable { get; protected set; }

        [XmlIgnore]
        public bool AutomaticReadFilesAvailable { get; protected set; }

        public bool AutomaticWriteFilesEnabled { get; set; }

        public bool AutomaticReadFilesEnabled { get; set; }

        /// <summary>
        /// Base version writes nothing and returns false; devices that support writing override it.
        /// </summary>
        public virtual bool WriteFiles(HeatGroup hg, Competition competition, bool isAutomatic)
        {
            return false;
        }

        /// <summary>
        /// Base version reads nothing and returns false.
        /// </summary>
        public virtual bool ReadFiles(Competition competition)
        {
            return false;
        }

        #region PhotoFinishImages
        public string PhotoFinishImagesFolderPath { get; set; }

        /// <summary>
        /// Not serialized, so after loading it comes only from the license check in the constructor
        /// or from InitializeDevice.
        /// </summary>
        [XmlIgnore] 
        public bool PhotoFinishImagesEnabled { get; set; }

        [XmlIgnore] 
        public ObservableList<PhotoFinishImage> PhotoFinishImages { get; protected set; }
        /// <summary>
        /// Moves an image that is currently listed into an "Archive" subfolder of the image folder.
        /// Images not in PhotoFinishImages, a disabled feature or a missing folder all make it
        /// return without doing anything. The list itself is not edited here; because the archive
        /// folder is inside the watched folder and subdirectories are watched, the resulting file
        /// events trigger a reload.
        /// </summary>
        public void ArchivePhotoFinishImage(PhotoFinishImage image)
        {
            if (!PhotoFinishImages.Contains(image))
            {
                return;
            }

            string imageFolderPath = this.PhotoFinishImagesFolderPath;
            if (!this.PhotoFinishImagesEnabled || string.IsNullOrWhiteSpace(imageFolderPath) ||
                !imageFolderPath.DirectoryExists())
            {
                return;
            }

            // The move runs on a thread-pool task, so the method returns before the file has
            // moved, and any failure is only logged, never thrown to the caller.
            Task.Run(() =>
            {
                try
                {
                    string archiveFolder = System.IO.Path.Combine(PhotoFinishImagesFolderPath, @"Archive");
                    if (!FileSystemHelper.DirectoryExists(archiveFolder))
                    {
                        Directory.CreateDirectory(archiveFolder);
                    }
                    string archivedFilePath = System.IO.Path.Combine(archiveFolder, image.FileName);

                    // File.Move throws when the target exists, so an earlier archived copy with
                    // the same name is deleted and replaced by the newer image.
                    if (File.Exists(archivedFilePath))
                    {
                        File.Delete(archivedFilePath);
                    }

                    File.Move(image.FullPath, archivedFilePath);
                }
                catch (Exception e)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, $@"Error moving PF image to archive for {GivenName}{Environment.NewLine}{e}", GlobalLogLevel.Error);
                }
            });
        }
        #endregion
        #endregion
        #endregion

        #region methods

        /// <summary>
        /// Each watcher is deleted before it is re-added, so calling this again does not leave an
        /// older watcher subscribed. The image list is loaded right away, so it matches the folder,
        /// or is emptied when images are disabled, without waiting for a file event.
        /// </summary>
        public virtual void InitializeDevice(bool enablePhotoFinishImages)
        {
            PhotoFinishImagesEnabled = enablePhotoFinishImages;
            this.DeletePhotoFinishImagesWatcher();
            this.AddPhotoFinishImagesWatcher();
            this.LoadPhotoFinishImagesList();

            this.DeleteResultFilesWatcher();
            this.AddResultFilesWatcher();
        }

        public virtual void CloseDevice()
        {
            this.DeletePhotoFinishImagesWatcher();
            this.DeleteResultFilesWatcher();
        }

        #region PhotoFinishImages

        /// <summary>
        /// Creates no watcher (the field stays null) unless images are enabled and the folder
        /// exists; changing the folder later requires another InitializeDevice.
        /// </summary>
        protected void AddPhotoFinishImagesWatcher()
        {
            string imageFolderPath = this.PhotoFinishImagesFolderPath;
            if (!this.PhotoFinishImagesEnabled || string.IsNullOrWhiteSpace(imageFolderPath) || !imageFolderPath.DirectoryExists())
            {
                return;
            }

            this.PhotoFinishImagesWatcher = new FileSystemWatcher();
            this.PhotoFinishImagesWatcher.Path = imageFolderPath;
            this.PhotoFinishImagesWatcher.IncludeSubdirectories = true;
            this.PhotoFinishImagesWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.Attributes | NotifyFilters.Size | NotifyFilters.LastWrite;
            this.PhotoFinishImagesWatcher.Created += PhotoFinishImagesWatcher_Changed;
            this.PhotoFinishImagesWatcher.Changed += PhotoFinishImagesWatcher_Changed;
            this.PhotoFinishImagesWatcher.Renamed += PhotoFinishImagesWatcher_Changed;
            this.PhotoFinishImagesWatcher.Deleted += PhotoFinishImagesWatcher_Changed;
            this.PhotoFinishImagesWatcher.EnableRaisingEvents = true;

            // Only when the application implements ISyncHost are events marshalled through its
            // sync object. Otherwise the handlers, and the list changes they cause, run on
            // thread-pool threads.
            var app = Application.Current as ISyncHost;
            if (app != null)
            {
                this.PhotoFinishImagesWatcher.SynchronizingObject = app.SyncInvoke;
            }
        }

        protected void DeletePhotoFinishImagesWatcher()
        {
            if (this.PhotoFinishImagesWatcher == null)
            {
                return;
            }

            // Raising is stopped before the handlers are detached and the watcher is disposed, so
            // no further reload is triggered while the watcher is torn down.
            this.PhotoFinishImagesWatcher.EnableRaisingEvents = false;
            this.PhotoFinishImagesWatcher.Created -= PhotoFinishImagesWatcher_Changed;
            this.PhotoFinishImagesWatcher.Changed -= PhotoFinishImagesWatcher_Changed;
            this.PhotoFinishImagesWatcher.Renamed -= PhotoFinishImagesWatcher_Changed;
            this.PhotoFinishImagesWatcher.Deleted -= PhotoFinishImagesWatcher_Changed;
            this.PhotoFinishImagesWatcher.Dispose();
            this.PhotoFinishImagesWatcher = null;
        }

        /// <summary>
        /// Every event kind causes a full reload. Saving one file can raise several events, which
        /// leads to several consecutive reloads.
        /// </summary>
        private void PhotoFinishImagesWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            this.LoadPhotoFinishImagesList();
        }

        /// <summary>
        /// Clears first, so a disabled feature or a missing folder leaves an empty list rather than
        /// stale entries. Images are added oldest first by LastChange.
        /// </summary>
        public void LoadPhotoFinishImagesList()
        {
            this.PhotoFinishImages.Clear();

            string imageFolderPath = this.PhotoFinishImagesFolderPath;
            if (!this.PhotoFinishImagesEnabled || string.IsNullOrWhiteSpace(imageFolderPath) || !imageFolderPath.DirectoryExists())
            {
                return;
            }

            var images = imageFolderPath.GetFilesOfDirectoryFiltered(this.ImageFileExtensions, false);
            var photoFinishImages = new List<PhotoFinishImage>();
            foreach (var image in images)
            {
                photoFinishImages.Add(new PhotoFinishImage(image));
            }

            foreach (var image in photoFinishImages.OrderBy(i => i.LastChange))
            {
                this.PhotoFinishImages.Add(image);
            }
        }
        #endregion
        #region ResultFile

        /// <summary>
        /// Watching needs both AutomaticReadFilesAvailable, which only a subclass can set, and the
        /// user setting AutomaticReadFilesEnabled, plus an existing InputFolder.
        /// </summary>
        protected void AddResultFilesWatcher()
        {
            if (!this.AutomaticReadFilesAvailable || !this.AutomaticReadFilesEnabled ||
                string.IsNullOrWhiteSpace(this.InputFolder) || !this.InputFolder.DirectoryExists())
            {
                return;
            }

            this.ResultFilesWatcher = new FileSystemWatcher();
            this.ResultFilesWatcher.Path = this.InputFolder;
            this.ResultFilesWatcher.IncludeSubdirectories = true;
            this.ResultFilesWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.Attributes | NotifyFilters.Size | NotifyFilters.LastWrite;
            this.ResultFilesWatcher.Created += ResultFilesWatcher_Changed;
            this.ResultFilesWatcher.Changed += ResultFilesWatcher_Changed;
            this.ResultFilesWatcher.Renamed += ResultFilesWatcher_Changed;
            this.ResultFilesWatcher.Deleted += ResultFilesWatcher_Changed;
            this.ResultFilesWatcher.EnableRaisingEvents = true;

            var app = Application.Current as ISyncHost;
            if (app != null)
            {
                this.ResultFilesWatcher.SynchronizingObject = app.SyncInvoke;
            }
        }

        protected void DeleteResultFilesWatcher()
        {
            if (this.ResultFilesWatcher == null)
            {
                return;
            }

            this.ResultFilesWatcher.EnableRaisingEvents = false;
            this.ResultFilesWatcher.Created -= ResultFilesWatcher_Changed;
            this.ResultFilesWatcher.Changed -= ResultFilesWatcher_Changed;
            this.ResultFilesWatcher.Renamed -= ResultFilesWatcher_Changed;
            this.ResultFilesWatcher.Deleted -= ResultFilesWatcher_Changed;
            this.ResultFilesWatcher.Dispose();
            this.ResultFilesWatcher = null;
        }

        /// <summary>
        /// e.Name is relative to InputFolder and can include subfolders. Deleted events are
        /// forwarded too, so HandleResultFileChange may receive a path that no longer exists.
        /// </summary>
        private void ResultFilesWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            if (this.ResultFilesExtensions == null || this.ResultFilesExtensions.Length == 0)
            {
                return;
            }

            if (e.Name.ToLower().EndsWithAny(this.ResultFilesExtensions))
            {
                this.HandleResultFileChange(e.FullPath);
            }
        }

        /// <summary>
        /// Does nothing in the base class; readers override it to parse the file at path.
        /// </summary>
        protected virtual void HandleResultFileChange(string path)
        {

        }
        #endregion
        #endregion

        #region Event Handling

        /// <summary>
        /// With no subscribers the null-conditional call does nothing.
        /// </summary>
        protected void OnHeatResultReceived(FotofinishHeatResult heatResult)
        {
            this.HeatResultReceived?.Invoke(heatResult, this);
        }
        #endregion
    }
}
