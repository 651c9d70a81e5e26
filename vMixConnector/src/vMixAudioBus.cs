using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using BRARETEC;

namespace vMixConnector
{
    /// <summary>
    /// Represents a vMix audio bus and its associated state.
    /// </summary>
    public class vMixAudioBus : SimpleBindableBase
    {
        #region Definition

        /// <summary>
        /// Gets the type of the audio bus (e.g., Master, BusA, BusB, etc.).
        /// </summary>
        public vMixAudioBusType AudioBusType { get; protected set; }

        /// <summary>
        /// Gets the name of the audio bus, which is derived from its type.
        /// </summary>
        public string Name => AudioBusType.ToString();

        #endregion

        #region Output

        /// <summary>
        /// Back-reference used to send changes; may be null, so every send path checks it before
        /// use.
        /// </summary>
        protected vMix vMix;
        private int? _AudioVolume;

        /// <summary>
        /// Gets or sets the audio volume of the bus (0-100).
        /// </summary>
        public int? AudioVolume
        {
            get => _AudioVolume;
            set
            {
                // A change to null is stored and notified but never sent, since the mixer is only
                // given concrete volumes.
                if (SetProperty(ref _AudioVolume, value) && _AudioVolume.HasValue)
                {
                    if (vMix?.SendOnPropertySetEnabled == true)
                    {
                        vMix?.SetAudioBusVolume(this, _AudioVolume.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the audio volume without triggering communication with vMix.
        /// </summary>
        public void UpdateAudioVolume(int? volume)
        {
            // Passes the public property name so bindings refresh even though the setter's send
            // logic is bypassed.
            SetProperty(ref _AudioVolume, volume, nameof(AudioVolume));
        }

        private bool _audioActive;

        /// <summary>
        /// Gets or sets whether the audio bus is active (not muted).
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
                        vMix.SetBusAudio(this, _audioActive);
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
            // Goes through the setter, so a toggle is sent to the mixer when sending is enabled.
            bool newValue = !AudioActive;
            AudioActive = newValue;
            return newValue;
        }

        private bool _soloAcitve;

        /// <summary>
        /// Gets or sets whether solo mode is active for this bus.
        /// </summary>
        public bool SoloAcitve
        {
            get => _soloAcitve;
            set
            {
                // Solo is local only; setting it never sends anything to the mixer.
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

        #endregion

        #region Utilities

        /// <summary>
        /// Converts a bus name string to the corresponding vMixAudioBusType.
        /// </summary>
        public static vMixAudioBusType GetAudioBusType(string busName)
        {
            // Matches by prefix in enum order, so an earlier member whose name prefixes a later
            // one wins; a null name throws here.
            foreach (vMixAudioBusType type in Enum.GetValues(typeof(vMixAudioBusType)))
            {
                if (busName.ToLowerInvariant().StartsWith(type.ToString().ToLowerInvariant()))
                {
                    return type;
                }
            }
            // Returned when no enum name is a prefix of the bus name.
            return vMixAudioBusType.Unknown;
        }

        /// <summary>
        /// Gets a short string representation for the audio bus type (e.g., "M", "A", "B").
        /// </summary>
        public static string GetAudioBusTypeShort(vMixAudioBusType type)
        {
            switch (type)
            {
                case vMixAudioBusType.Master: return "M";
                case vMixAudioBusType.BusA: return "A";
                case vMixAudioBusType.BusB: return "B";
                case vMixAudioBusType.BusC: return "C";
                case vMixAudioBusType.BusD: return "D";
                case vMixAudioBusType.BusE: return "E";
                case vMixAudioBusType.BusF: return "F";
                case vMixAudioBusType.BusG: return "G";
                // Unknown and any unlisted type have no short form and yield null.
                default: return null;
            }
        }

        #endregion

        #region Construction / init

        public vMixAudioBus(vMix vmix, XElement audioElement)
        {
            vMix = vmix;
            // The element name itself, not an attribute, identifies the bus type.
            var typeString = audioElement.Name.ToString();
            AudioBusType = GetAudioBusType(typeString);
            Update(audioElement);
        }

        /// <summary>
        /// Always returns false, unlike the other Update methods, so callers cannot detect bus
        /// changes from it.
        /// </summary>
        public bool Update(XElement inputElement)
        {
            // Update AudioVolume
            var volumeString = inputElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "volume")?.Value;
            if (!string.IsNullOrWhiteSpace(volumeString) &&
                double.TryParse(volumeString, NumberStyles.Any, CultureInfo.InvariantCulture, out double volumeDouble))
            {
                // The mixer's XML volume scale differs from the 0-100 scale exposed here and is
                // converted first.
                UpdateAudioVolume(ConversionHelper.AudioXmlVolumeToVolume(volumeDouble));
            }
            else
            {
                // A missing or unparsable volume clears the value rather than keeping the previous
                // one.
                UpdateAudioVolume(null);
            }

            // Update AudioActive
            var mutedString = inputElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "muted")?.Value;
            // A missing or unparsable muted attribute reads as false, so the bus is treated as
            // active.
            bool.TryParse(mutedString, out bool muted);
            UpdateAudioActive(!muted);

            // Update SoloActive
            var soloString = inputElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "solo")?.Value;
            // A missing or unparsable solo attribute reads as false.
            bool.TryParse(soloString, out bool solo);
            UpdateSoloActive(solo);

            return false;
        }

        #endregion
    }
}
