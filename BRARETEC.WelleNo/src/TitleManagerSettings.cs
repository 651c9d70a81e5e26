/*
 * Holds the connection and display settings for one title manager: the host, project, channel
 * numbers, startup mode, zoom and per-scene modifiers. The parameterless and three-argument
 * constructors chain to the full one, which sets ChannelID 0, PreviewChannelID 1, no preview
 * channel and an empty modifier list. The channel-number setters ignore negative values, and
 * ToString prints a one-line summary of all of these settings.
 */
using System;

namespace BRARETEC.WelleNo
{
    public class TitleManagerSettings
    {
        private int _channelID;
        private int _previewChannelID;

        /// <summary>
        /// Default values for a new entry, with zoom 0, which means Title applies no channel
        /// scaling.
        /// </summary>
        public TitleManagerSettings()
            : this("remoteHost", ConnectionTypes.ConnectAsLive, "project", 0)
        {
        }

        public TitleManagerSettings(string host, ConnectionTypes startupConnectionType, string project)
            : this(host, startupConnectionType, project, 0)
        {
        }

        public TitleManagerSettings(string host, ConnectionTypes startupConnectionType, string project, float zoom)
        {
            Host = host;
            StartupConnectionType = startupConnectionType;
            Project = project;
            Zoom = zoom;
            Description = "";
            Tag = "";
            HasPreviewChannel = false;
            SceneModifiers = new SceneModifier[] { };
            ChannelID = 0;
            PreviewChannelID = 1;
        }

        public override string ToString()
        {
            // For example, a manager with a preview channel gives "host (Channel: 0, Startup:
            // ConnectAsLive, Project: p, PreviewChannel: 1, Zoom: 0, 0 scene modifiers)".
            return Host + " (Channel: " + ChannelID + ", Startup: " + StartupConnectionType + ", Project: " + Project +
                   ((HasPreviewChannel) ? ", PreviewChannel: " + PreviewChannelID : ", PreviewChannel: None") +
                   ", Zoom: " + Zoom + ", " + SceneModifiers.Length + " scene modifiers)";
        }

        public string Description
        {
            get;
            set;
        }

        public bool HasPreviewChannel
        {
            get;
            set;
        }

        public int PreviewChannelID
        {
            get { return _previewChannelID; }
            set
            {
                // A negative value is dropped without an error and the previous id is kept.
                if (value >= 0)
                    _previewChannelID = value;
            }
        }

        public string Host
        {
            get;
            set;
        }

        public int ChannelID
        {
            get { return _channelID; }
            set
            {
                // Same rule as PreviewChannelID: setting -1 leaves the current channel unchanged.
                if (value >= 0)
                    _channelID = value;
            }
        }

        public string Project
        {
            get;
            set;
        }

        /// <summary>
        /// Searched by set name in Title before the global GStudio modifiers, so an entry here
        /// takes priority for this manager's titles.
        /// </summary>
        public SceneModifier[] SceneModifiers
        {
            get;
            set;
        }

        public ConnectionTypes StartupConnectionType
        {
            get;
            set;
        }

        public string Tag
        {
            get;
            set;
        }

        /// <summary>
        /// Applied to all three scale axes by Title only when it is greater than 0 and the scene
        /// has no enabled modifier.
        /// </summary>
        public float Zoom
        {
            get;
            set;
        }

        #region Enums
        
        /// <summary>
        /// Ein Enum, um zu definieren, für was der Titlemanager verwendet werden soll
        /// </summary>
        public enum ConnectionTypes
        {
            /// <summary>
            /// Wird für normale Abläufe genutzt
            /// </summary>
            ConnectAsLive = 0,
            /// <summary>
            /// Wird für Previews genutzt
            /// </summary>
            ConnectAsPreview,
            /// <summary>
            /// Keine Verbindung
            /// </summary>
            NoConnection
        }
        #endregion
    }
}
