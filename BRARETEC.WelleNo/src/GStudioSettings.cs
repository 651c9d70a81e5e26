/*
 * Holds the serializable studio configuration: the host list, with each host's connection type and
 * project, plus the draw, clear, on-air and preview-click rules. The default constructor produces
 * a single live host named localhost for a sample project and no preview host.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using System;
using BRARETEC.Settings;

namespace BRARETEC.WelleNo
{
    [Serializable()]
    [TypeConverter(typeof(ExpandableConverter<GStudioSettings>))]
    public class GStudioSettings
    {
        public GStudioSettings()
            : this("localhost", "", "SampleProject")
        {
        }

        public GStudioSettings(string mainHost, string previewHost, string project)
        {

            TitleManagerSettings MainHost = new TitleManagerSettings(mainHost, TitleManagerSettings.ConnectionTypes.ConnectAsLive, project, 0);
            // Only an empty string skips the preview host; ("a", "b", "p") gives [a live, b
            // preview], both with offset argument 0. A null previewHost is not equal to "" and so
            // adds a preview entry.
            if (previewHost != "")
            Hosts = new TitleManagerSettings[]
            {
                MainHost,
                new TitleManagerSettings(previewHost, TitleManagerSettings.ConnectionTypes.ConnectAsPreview, project, 0)
            };
            else
            Hosts = new TitleManagerSettings[]
            {
                MainHost
            };
            // Defaults allow one drawn scene at a time, clear on-air and drawn scenes together,
            // allow several on air, and only refresh the preview on click.
            DrawBehaviour = DrawBehaviours.OnlyOneDrawnPerTime;
            ClearBehaviour = ClearBehaviours.ClearOnAirAndDrawn;
            OnAirBehaviour = OnAirBehaviours.AllowMultipleOnAirs;
            PreviewClick = PreviewClickBehaviours.RefreshPreview;
            SceneModifiers = new SceneModifier[] { };
        }

        /// <summary>
        /// Summary text for the expandable property display, for example "2 Hosts".
        /// </summary>
        public override string ToString()
        {
            return Hosts.Length.ToString() + " Hosts";
        }

        public enum DrawBehaviours { AllowMultipleDraws, OnlyOneDrawnPerTime }
        public enum OnAirBehaviours { AllowMultipleOnAirs, OnlyOneOnAirPerTime }
        public enum ClearBehaviours { ClearOnAirAndDrawn, ClearOnAirThenDrawn }

        public enum PreviewClickBehaviours { RefreshPreview, RefreshPreviewAndUndock }

        public ClearBehaviours ClearBehaviour { get; set; }
        public DrawBehaviours DrawBehaviour { get; set; }
        public TitleManagerSettings[] Hosts { get; set; }

        public OnAirBehaviours OnAirBehaviour { get; set; }

        public PreviewClickBehaviours PreviewClick { get; set; }

        public SceneModifier[] SceneModifiers { get; set; }
    }
}
