/*
 * Placeholder device that never connects or parses input. StartListening always reports success,
 * StopListening and AfterCreation do nothing, and OnLivedistanceReceived is never raised in this
 * class. It keeps a name, the shared settings control bound to itself, and a DistanceCalculator
 * that is excluded from XML serialization. SendsDeviceHeight is turned on at construction.
 */
using System;
using norririo.resources.DeviceInterfaces;
using System.Xml.Serialization;
using System.Windows.Controls;
using norririo.torrazo;
using norririo.competition.ExternalDevices.DistanceMeasurement;

namespace norririo.competition.ExternalDevices.LiveDistance.ManualLivedistance
{
	[Serializable]
	[ExternalHardware(DisplayName = "Manual Livedistance", Version = "1.0", ShowInManager = true)]
	public class ManualLivedistance : ILivedistanceDevice, ICalcdistanceDevice
	{
		public ManualLivedistance()
		{
			this.Name = "Manual Livedistance";
			this.GivenName = "Manual Livedistance";
			this.SettingsControl = new ucExternalHardwareCommunicationDeviceSettings();
			this.SettingsControl.DataContext = this;

			this.SendsDeviceHeight = true;
		}

		public bool SendsDeviceHeight { get; set; }
		public string Name { get; set; }

		[XmlIgnore]
		public UserControl SettingsControl { get; set; }

		[XmlIgnore]
		public NorririoModule NeededModule { get; protected set; }

		public void AfterCreation()
		{
			
		}

		public string GivenName { get; set; }

		public bool StartListening()
		{
			return true;
		}

		public event LivedistanceReceived OnLivedistanceReceived;

		[XmlIgnore]
		public DistanceCalculator DistanceCalculator { get; set; }

		public void StopListening()
		{
			
		}
	}
}
