using System.Windows.Controls;
using norririo.resources.DeviceInterfaces;
using BRARETEC.SportTime;

namespace norririo.competition.ExternalDevices.DisplayOutput
{
    /// <summary>
    /// Defines a Interface that can be used by the WKC (e.g. TecMainTimer) to show informations on a separated
    /// monitor/beamer.
    /// </summary>
    public interface IDisplayOutputDevice : IExternalHardware
    {
        /// <summary>
        /// UI-Element for Previewing the content of the <see cref="IDisplayOutputDevice"/>.
        /// </summary>
        UserControl PreviewControl { get; }

        /// <summary>
        /// Called when the WKC stop using the <see cref="IDisplayOutputDevice"/>.
        /// </summary>
        void StopListening();

        /// <summary>
        /// Called when the WKC start using the <see cref="IDisplayOutputDevice"/>.
        /// </summary>
        bool StartListening();

        /// <summary>
        /// Displays a freetext on the <see cref="IDisplayOutputDevice"/>.
        /// </summary>
        /// <param name="text">The text to display.</param>
        void ShowFreetext(string text);

        /// <summary>
        /// Displays a (videowall-)media on the <see cref="IDisplayOutputDevice"/>.
        /// </summary>
        /// <param name="ID">The id of the media to display.</param>
        void ShowMedia(int ID);

        /// <summary>
        /// Clears the <see cref="IDisplayOutputDevice"/>.
        /// </summary>
        void Clear();

        /// <summary>
        /// Sets the (current) Time of Day (e.g. 22:22:22)
        /// </summary>
        /// <param name="timeOfDay"></param>
        void SetTimeOfDay(SportTime timeOfDay);

        /// <summary>
        /// Setting the state is expected to raise ConnectionStateChanged.
        /// </summary>
        DisplayConnectionState ConnectionState { get; set; }
        event DisplayConnectionStateChangedDelegate ConnectionStateChanged;
    }
}
