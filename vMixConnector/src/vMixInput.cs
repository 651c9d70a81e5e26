using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using BRARETEC;

namespace vMixConnector
{
    /// <summary>
    /// Represents a vMix input (source) and its associated state.
    /// </summary>
    public class vMixInput : SimpleBindableBase
    {
        #region Definition

        /// <summary>
        /// Gets the GUID of the input.
        /// </summary>
        public Guid ObjectID { get; protected set; }

        /// <summary>
        /// Gets the type of the input (e.g., Camera, Audio, Video).
        /// </summary>
        public vMixInputType InputType { get; protected set; }

        private string _name;

        /// <summary>
        /// Gets the name of the input.
        /// </summary>
        public string Name
        {
            get => _name;
            protected set
            {
                if (SetProperty(ref _name, value))
                {
                    // The combined label depends on Name, so its change is raised too.
                    Notify(nameof(InfoWithNumberAndName));
                }
            }
        }

        private int _number;

        /// <summary>
        /// Gets the number index of the input.
        /// </summary>
        public int Number
        {
            get => _number;
            protected set
            {
                if (SetProperty(ref _number, value))
                {
                    // The combined label depends on Number, so its change is raised too.
                    Notify(nameof(InfoWithNumberAndName));
                }
            }
        }

        /// <summary>
        /// Gets the combined info string with number and name.
        /// </summary>
        public string InfoWithNumberAndName => Number + " - " + Name;

        private string _shortTitle;

        /// <summary>
        /// Gets the short title of the input.
        /// </summary>
        public string ShortTitle
        {
            get => _shortTitle;
            protected set => SetProperty(ref _shortTitle, value);
        }

        private string _state;

        /// <summary>
        /// Gets the state of the input as reported by vMix.
        /// </summary>
        public string State
        {
            get => _state;
            protected set => SetProperty(ref _state, value);
        }

        #endregion

        #region Media

        private long _position;

        /// <summary>
        /// Gets the position of the input in vMix media playback.
        /// </summary>
        public long Position
        {
            get => _position;
            protected set => SetProperty(ref _position, value);
        }

        private long _duration;

        /// <summary>
        /// Gets the duration of the input in vMix media playback.
        /// </summary>
        public long Duration
        {
            get => _duration;
            protected set => SetProperty(ref _duration, value);
        }

        private int? _selectedIndex;

        /// <summary>
        /// Gets the selected item index in a list (if applicable).
        /// </summary>
        public int? SelectedIndex
        {
            get => _selectedIndex;
            protected set => SetProperty(ref _selectedIndex, value);
        }

        #endregion

        #region Replay

        private vMixReplayState _replayState;

        /// <summary>
        /// Gets the current Replay system state (if this input is a Replay instance).
        /// </summary>
        public vMixReplayState ReplayState
        {
            get => _replayState;
            protected set => SetProperty(ref _replayState, value);
        }

        #endregion

        #region Audio

        protected vMix vMix;
        private int? _AudioVolume;

        /// <summary>
        /// Gets or sets the audio volume (0-100).
        /// </summary>
        public int? AudioVolume
        {
            get => _AudioVolume;
            set
            {
                // Only non-null changes are sent; a null volume stays local.
                if (SetProperty(ref _AudioVolume, value) && _AudioVolume.HasValue)
                {
                    if (vMix?.SendOnPropertySetEnabled == true)
                    {
                        vMix?.SetInputAudioVolume(this, _AudioVolume.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the audio volume without triggering communication with vMix.
        /// </summary>
        public void UpdateAudioVolume(int? volume)
        {
            SetProperty(ref _AudioVolume, volume, nameof(AudioVolume));
        }

        private bool _audioActive;

        /// <summary>
        /// Gets or sets whether audio is active for this input.
        /// </summary>
        public bool AudioActive
        {
            get => _audioActive;
            set
            {
                if (SetProperty(ref _audioActive, value))
                {
                    if (vMix?.SendOnPropertySetEnabled == true)
                    {
                        // The mixer is sent a toggle, not the new value, so this relies on the
                        // local state matching the mixer before the set.
                        vMix.ToogleInputAudio(this);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the audio active state without triggering communication with vMix.
        /// </summary>
        public void UpdateAudioActive(bool isAudioActive)
        {
            SetProperty(ref _audioActive, isAudioActive, nameof(AudioActive));
        }

        /// <summary>
        /// Toggles the audio active state.
        /// </summary>
        public bool ToggleAudioActive()
        {
            // Routed through the setter so the toggle reaches the mixer when sending is enabled.
            bool newValue = !AudioActive;
            AudioActive = newValue;
            return newValue;
        }

        private bool _soloAcitve;

        /// <summary>
        /// Gets or sets whether solo mode is active for this input.
        /// </summary>
        public bool SoloAcitve
        {
            get => _soloAcitve;
            set
            {
                SetProperty(ref _soloAcitve, value);
            }
        }

        /// <summary>
        /// Updates the solo active state without triggering communication with vMix.
        /// </summary>
        public void UpdateSoloActive(bool isSoloAcitve)
        {
            SetProperty(ref _soloAcitve, isSoloAcitve, nameof(SoloAcitve));
        }

        /// <summary>
        /// Gets a value indicating whether this input has audio capabilities.
        /// </summary>
        public bool HasAudio
        {
            get
            {
                // Inputs that don't have audio
                if (InputType == vMixInputType.Colour || InputType == vMixInputType.Image)
                {
                    return false;
                }
                return true;
            }
        }

        #endregion

        #region Activity

        private bool _IsPreview;

        /// <summary>
        /// Gets or sets whether this input is in preview mode.
        /// </summary>
        public bool IsPreview
        {
            get => _IsPreview;
            set
            {
                if (SetProperty(ref _IsPreview, value))
                {
                    if (vMix?.SendOnPropertySetEnabled == true)
                    {
                        // The side effect runs only when sending is enabled; with sending off, the
                        // flag changes but CurrentPreview is not touched.
                        HandleIsPreviewChanged(value);
                        if (value)
                        {
                            this.vMix.PreviewInput(this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the preview state without triggering communication with vMix.
        /// </summary>
        public void UpdateIsPreview(bool isPreview)
        {
            // Local updates still move CurrentPreview, keeping the mixer mirror consistent without
            // sending anything.
            if (SetProperty(ref _IsPreview, isPreview, nameof(IsPreview)))
            {
                HandleIsPreviewChanged(isPreview);
            }
        }

        /// <summary>
        /// Sets this input to preview mode.
        /// </summary>
        public void Preview()
        {
            IsPreview = true;
        }

        /// <summary>
        /// Handles side effects when preview state changes.
        /// </summary>
        protected void HandleIsPreviewChanged(bool newValue)
        {
            // Clearing the flag leaves CurrentPreview as it was; only a new preview replaces it.
            if (newValue)
            {
                vMix.CurrentPreview = this;
            }
        }

        private bool _IsActive;

        /// <summary>
        /// Gets or sets whether this input is currently on air (output).
        /// </summary>
        public bool IsActive
        {
            get => _IsActive;
            set
            {
                if (SetProperty(ref _IsActive, value))
                {
                    if (vMix?.SendOnPropertySetEnabled == true)
                    {
                        // As with preview, CurrentOutput is only updated here when sending is
                        // enabled.
                        HandleIsActiveChanged(value);
                        if (value)
                        {
                            this.vMix.OutputInput(this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets this input to output/active mode.
        /// </summary>
        public void Output()
        {
            IsActive = true;
        }

        /// <summary>
        /// Updates the active state without triggering communication with vMix.
        /// </summary>
        public void UpdateIsActive(bool isActive)
        {
            if (SetProperty(ref _IsActive, isActive, nameof(IsActive)))
            {
                HandleIsActiveChanged(isActive);
            }
        }

        /// <summary>
        /// Handles side effects when active state changes.
        /// </summary>
        protected void HandleIsActiveChanged(bool newValue)
        {
            // Only setting true moves CurrentOutput; clearing leaves it pointing at this input.
            if (newValue)
            {
                vMix.CurrentOutput = this;
            }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Converts a string to the corresponding vMixInputType.
        /// </summary>
        public static vMixInputType GetInputType(string input)
        {
            // Matching is exact and case-sensitive; a null or unknown type maps to Other.
            switch (input)
            {
                case "Camera": return vMixInputType.Camera;
                case "SRT": return vMixInputType.SRT;
                case "NDI": return vMixInputType.NDI;
                case "Colour": return vMixInputType.Colour;
                case "Video": return vMixInputType.Video;
                case "Audio": return vMixInputType.Audio;
                case "Image": return vMixInputType.Image;
                case "Replay": return vMixInputType.Replay;
                case "ReplayPreview": return vMixInputType.ReplayPreview;
                default: return vMixInputType.Other;
            }
        }

        #endregion

        #region Construction / init

        public vMixInput(vMix vmix, Guid key, XElement inputElement)
        {
            vMix = vmix;
            ObjectID = key;
            var typeString = inputElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "type")?.Value;
            // The type is fixed at construction; Update never re-reads it.
            InputType = GetInputType(typeString);
            // Runs after InputType is set because HasAudio and the replay branch depend on it.
            Update(inputElement);
        }

        public bool Update(XElement inputElement)
        {
            // Set only when Number or Name changes; other properties change silently as far as the
            // return value goes.
            bool numberOrNameChanged = false;

            // Number
            int oldNumber = Number;
            int newNumber;
            // A missing or unparsable number becomes 0.
            int.TryParse(inputElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "number")?.Value, out newNumber);
            Number = newNumber;
            if (oldNumber != newNumber) numberOrNameChanged = true;

            // Name
            string newName = "";
            var titleName = inputElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "title")?.Value;
            if (!string.IsNullOrWhiteSpace(titleName))
                newName = titleName;
            else
                newName = Number + " - " + "UNNAMED INPUT";

            if (newName != Name)
            {
                Name = newName;
                numberOrNameChanged = true;
            }

            // ShortTitle
            ShortTitle = inputElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "shortTitle")?.Value;

            // State
            State = inputElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "state")?.Value;

            // Position
            var postionString = inputElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "position")?.Value;
            // Position and Duration keep their previous values when the attribute is missing or
            // unparsable.
            if (long.TryParse(postionString, NumberStyles.Any, CultureInfo.InvariantCulture, out long newPosition))
            {
                Position = newPosition;
            }

            // Duration
            var durationString = inputElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "duration")?.Value;
            if (long.TryParse(durationString, NumberStyles.Any, CultureInfo.InvariantCulture, out long newDuration))
            {
                Duration = newDuration;
            }

            // Selected Item
            var selectedIndexString = inputElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "selectedIndex")?.Value;
            if (int.TryParse(selectedIndexString, NumberStyles.Any, CultureInfo.InvariantCulture, out int newSelectedIndex))
            {
                SelectedIndex = newSelectedIndex;
            }
            else
            {
                // Unlike Position, a missing selectedIndex clears the value.
                SelectedIndex = null;
            }

            // Volume
            var volumeString = inputElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "volume")?.Value;
            if (!string.IsNullOrWhiteSpace(volumeString) &&
                double.TryParse(volumeString, NumberStyles.Any, CultureInfo.InvariantCulture, out double volumeDouble))
            {
                UpdateAudioVolume(ConversionHelper.AudioXmlVolumeToVolume(volumeDouble));
            }
            else
            {
                UpdateAudioVolume(null);
            }

            // Audio states
            if (HasAudio)
            {
                // Muted
                var mutedString = inputElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "muted")?.Value;
                bool.TryParse(mutedString, out bool muted);
                UpdateAudioActive(!muted);

                // Solo
                var soloString = inputElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "solo")?.Value;
                bool.TryParse(soloString, out bool solo);
                UpdateSoloActive(solo);
            }
            else
            {
                // Inputs without audio are always forced to inactive and unsoloed, whatever the
                // XML says.
                UpdateAudioActive(false);
                UpdateSoloActive(false);
            }

            // Update replay state if this is a replay input
            if (InputType == vMixInputType.Replay)
            {
                // Reset first so a replay input whose element lacks a replay child ends up with no
                // state.
                ReplayState = null;
                if (inputElement.HasElements)
                {
                    for (XNode node = inputElement.FirstNode; node != null; node = node.NextNode)
                    {
                        if (!(node is XElement replayElement)) continue;
                        if (replayElement.Name != "replay") continue;

                        // If several replay children exist, each is forwarded and the last one is
                        // kept.
                        ReplayState = vMixReplayState.FromXml(replayElement);
                        vMix?.UpdateReplayState(ReplayState);
                    }
                }
            }

            return numberOrNameChanged;
        }

        #endregion
    }
}
