using norririo.resources;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices.Fotofinish
{
    /// <summary>
    /// Photo finish device that exchanges heat results as files.
    /// </summary>
    public interface ITimingDevice : IExternalHardware
    {
        Competition Competition { get; set; }
        ObservableList<FotofinishHeatResult> Results { get; set; }

        /// <summary>
        /// Schreibt die Dateien des Headgroups in das VL-Verzeichnis.
        /// </summary>
        /// <param name="hg">Der Headgroup, von dem die Ergebnisrohdateien geschrieben werden sollen.</param>
        /// <param name="competition">Die Einstellungen.</param>
        /// <param name="isAutomatic">TRUE if triggered by automatic action</param>
        /// <returns>War der Schreibvorgang erfolgreich?</returns>
        bool WriteFiles(HeatGroup hg, Competition competition, bool isAutomatic);

        /// <summary>
        /// Liest die Dateien aus dem VL-Verzeichnis.
        /// </summary>
        /// <param name="competition">DIe Einstellungen.</param>
        /// <returns>War der Leseversuch erfolgreich?</returns>
        bool ReadFiles(Competition competition);

        bool PhotoFinishImagesEnabled { get; set; }
        void LoadPhotoFinishImagesList();
        ObservableList<PhotoFinishImage> PhotoFinishImages { get; }
        void ArchivePhotoFinishImage(PhotoFinishImage image);

        /// <summary>
        /// Gets or sets a value indicating whether Result files are to be generated.
        /// </summary>
        /// <value><c>true</c> if results are to be written; otherwise, <c>false</c>.</value>
        bool WriteFilesEnabled { get; set; }
        /// <summary>
        /// Called before use; enables the image list only when requested.
        /// </summary>
        void InitializeDevice(bool enablePhotoFinishImages);
        void CloseDevice();
        /// <summary>
        /// Raised when a heat result has been read from the device.
        /// </summary>
        event HeatResultReceived HeatResultReceived;
    }
}
