/*
 * Abstract base for devices that forward transponder passings. SendTransponderTimelinePassing
 * takes the competitor's numeric bib and the timeline's time value and hands them to
 * SendTransponderPassing. That method does nothing here, so a derived device supplies the actual
 * sending.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using norririo.torrazo;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices.Transponder
{
    [Serializable]
    [ExternalHardware(DisplayName = "Generic Transponder Passing Sender Device DO NOT USE", Version = "1.0", ShowInManager = false)]
    public abstract class TransponderPassingSenderDevice : CommunicationDevice, ILiveTransponderPassingSenderDevice
    {
        #region IExternalHardware Members

        public string Name { get; set; }

        [XmlIgnore] public System.Windows.Controls.UserControl SettingsControl { get; set; }

        public string GivenName { get; set; }

        [XmlIgnore] public NorririoModule NeededModule { get; protected set; }

        #endregion

        public bool SendNetTime{ get; set; }

        #region ILiveTransponderPassingSenderDevice

        public virtual void SendTransponderTimelinePassing(Timeline data, TransponderPassing passing)
        {
            // data.SingleEntry and its Competitor must be non-null, or this throws before anything
            // is sent.
            SendTransponderPassing(data.SingleEntry.Competitor.NumericBib, data.TimeValue, passing);
        }

        /// <summary>
        /// Empty by default; netTime can be null when the timeline carries no time.
        /// </summary>
        public virtual void SendTransponderPassing(int bib, int? netTime, TransponderPassing passing)
        {

        }

        #endregion
    }
}
