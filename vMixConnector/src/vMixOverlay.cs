using System.Linq;
using System.Xml.Linq;
using BRARETEC;

namespace vMixConnector
{
    /// <summary>
    /// Represents a vMix overlay channel and its associated state.
    /// </summary>
    public class vMixOverlay : SimpleBindableBase
    {
        #region Definition

        private int _number;

        /// <summary>
        /// Gets or sets the overlay number (1-4).
        /// </summary>
        public int Number
        {
            get => _number;
            set => SetProperty(ref _number, value);
        }

        protected vMix vMix;
        private int? _inputNumber;

        /// <summary>
        /// Gets or sets which input is assigned to this overlay.
        /// </summary>
        public int? InputNumber
        {
            get => _inputNumber;
            set
            {
                if (SetProperty(ref _inputNumber, value))
                {
                    // Only an active overlay is re-sent when its input changes; an inactive one
                    // just records the number.
                    if (IsActive && vMix?.SendOnPropertySetEnabled == true)
                    {
                        vMix.OverlayIn(this);
                    }
                    UpdateSelectedInput();
                }
            }
        }

        /// <summary>
        /// Updates the input number without triggering communication with vMix.
        /// </summary>
        public void UpdateInputNumber(int? inputNumber)
        {
            if (SetProperty(ref _inputNumber, inputNumber, nameof(InputNumber)))
            {
                UpdateSelectedInput();
            }
        }

        private vMixInput _SelectedInput;

        /// <summary>
        /// Gets the input currently selected for this overlay.
        /// </summary>
        public vMixInput SelectedInput
        {
            get => _SelectedInput;
            protected set => SetProperty(ref _SelectedInput, value);
        }

        /// <summary>
        /// Updates the selected input based on InputNumber.
        /// </summary>
        public void UpdateSelectedInput()
        {
            // Resolved by number at call time, so it can go stale if inputs are renumbered without
            // calling this again.
            SelectedInput = _inputNumber.HasValue ? vMix.GetInputByNumber(_inputNumber.Value) : null;
        }

        private bool _IsActive;

        /// <summary>
        /// Gets or sets whether this overlay is currently active on air.
        /// </summary>
        public bool IsActive
        {
            get => _IsActive;
            set
            {
                // Without an assigned input the change is refused, so IsActive stays false and
                // nothing is sent.
                if (InputNumber.HasValue && SetProperty(ref _IsActive, value))
                {
                    if (vMix?.SendOnPropertySetEnabled == true)
                    {
                        vMix.ToggleOverlay(this);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the active state without triggering communication with vMix.
        /// </summary>
        public void UpdateIsActive(bool isAudioActive)
        {
            // Does not check InputNumber, so a local update can mark an overlay active with no
            // input.
            SetProperty(ref _IsActive, isAudioActive, nameof(IsActive));
        }

        /// <summary>
        /// Toggles the active state.
        /// </summary>
        public bool ToggleActive()
        {
            bool newValue = !IsActive;
            IsActive = newValue;
            // Returns the resulting state, which stays false when the setter refused the change
            // for lack of an input.
            return IsActive;
        }

        #endregion

        #region Construction / init

        public vMixOverlay(vMix vmix, XElement transitionElement)
        {
            vMix = vmix;
            Update(transitionElement);
        }

        public bool Update(XElement overlayElement)
        {
            bool hasChanged = false;

            // Number
            int oldNumber = Number;
            int newNumber;
            int.TryParse(overlayElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "number")?.Value, out newNumber);
            Number = newNumber;
            if (oldNumber != newNumber) hasChanged = true;

            // Update input assignment via value
            if (string.IsNullOrWhiteSpace(overlayElement.Value))
            {
                // The previous InputNumber is kept when the overlay goes inactive.
                UpdateIsActive(false);
            }
            else
            {
                if (int.TryParse(overlayElement.Value, out int newValue))
                {
                    UpdateInputNumber(newValue);
                    UpdateIsActive(true);
                }
                else
                {
                    // Non-numeric text is treated as inactive and leaves InputNumber unchanged.
                    UpdateIsActive(false);
                }
            }

            return hasChanged;
        }

        #endregion
    }
}
