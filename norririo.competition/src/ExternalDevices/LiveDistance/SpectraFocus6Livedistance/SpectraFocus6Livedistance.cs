/*
 * Reads space-separated messages at 9600 baud with XOn/XOff handshake: a distance in millimetres,
 * then two seven-character angle fields. Each angle field is split into 3-, 2- and 2-character
 * parts for DegreeAngleToDouble. The user-set DeviceHeight is copied into each result and, once
 * the DistanceCalculator is calibrated, is passed as the Measurepoint height along with the
 * angles. Any exception is logged, and the partly filled object is returned.
 */
using System;
using norririo.resources.DeviceInterfaces;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.ComponentModel;
using System.IO.Ports;
using norririo.torrazo;
using System.Text;
using System.Globalization;
using norririo.competition.ExternalDevices.DistanceMeasurement;
using norririo.resources;

namespace norririo.competition.ExternalDevices.LiveDistance.SpectraFocus6Livedistance
{
	[Serializable]
	[ExternalHardware(DisplayName = "Spectra Focus6 Livedistance", Version = "1.0", ShowInManager = true)]
	public class SpectraFocus6Livedistance : SerialLivedistanceDevice, ICalcdistanceDevice
	{
		public HeightCorrectionType HeightCorrectionType { get; set; }

		public SpectraFocus6Livedistance()
		{
			this.Name = "Spectra Focus6 Livedistance";
			this.GivenName = "Spectra Focus6 Livedistance";
			this.SettingsControl = new SpectraFocus6LivedistanceSetting();
			this.SettingsControl.DataContext = this;

			this.PortName = "COM1";
			this.Baud = 9600;
			this.Parity = Parity.None;
			this.Databits = 8;
			this.StopBits = StopBits.One;
			this.Handshake = Handshake.XOnXOff;

			this.CommunicatorSettings.Layer = BRARETEC.Communication.CommunicationLayer.Serial;
			this.CommunicatorSettings.Serial.BaudRate = 9600;
			this.CommunicatorSettings.Serial.DataBits = 8;
			this.CommunicatorSettings.Serial.Parity = Parity.None;
			this.CommunicatorSettings.Serial.StopBits = StopBits.One;
			this.CommunicatorSettings.Serial.Handshake = Handshake.XOnXOff;
			this.HeightCorrectionType = HeightCorrectionType.VerticalAngle;
			this.SendsDeviceHeight = false;

			this.ProcessProtocol = DoProcessProtocol;
		}

		public bool SendsDeviceHeight { get; set; }
		/// <summary>
		/// Entered in settings rather than received from the instrument; it is copied into every
		/// reading and used as the Measurepoint height.
		/// </summary>
		public double DeviceHeight { get; set; }
		private LivedistanceData DoProcessProtocol(byte[] dataBuffer)
		{
			string[] strings = Encoding.UTF8.GetString(dataBuffer).Split(' ');
			LivedistanceData receivedData = new LivedistanceData();
			// Unlike the Sokkia parsers, the result carries the configurable HeightCorrectionType.
			receivedData.HeightCorrectionType = this.HeightCorrectionType;

			try
			{
				String distanceString = strings[0];
				double distance = Double.Parse(distanceString, CultureInfo.InvariantCulture);
				// e.g. a first token of "12345" becomes 12.345.
				distance = distance / 1000.0;
				receivedData.Length = distance;

                // The field must be at least seven characters long, e.g. "0901530" gives "090",
                // "15" and "30". A shorter field throws and is caught.
                double verticalAngle = DistanceCalculator.DegreeAngleToDouble(strings[1].Substring(0, 3), strings[1].Substring(3, 2), strings[1].Substring(5, 2));
				receivedData.VerticalAngle = verticalAngle;

                double angle = DistanceCalculator.DegreeAngleToDouble(strings[2].Substring(0, 3), strings[2].Substring(3, 2), strings[2].Substring(5, 2));
				receivedData.Angle = angle;

				receivedData.DeviceHeight = this.DeviceHeight;

				// DistanceCalculator must be assigned before data arrives, because it is used here
				// without a null check.
				if (this.DistanceCalculator.IsCalibrated)
				{
					decimal calculatedDistance = this.DistanceCalculator.CalculateDistance(new Measurepoint()
					{
						Angle = receivedData.Angle,
						MeasureLength = receivedData.Length,
						Height = receivedData.DeviceHeight,
						VerticalAngle = receivedData.VerticalAngle,
						HeightCorrectionType = HeightCorrectionType
					});
					receivedData.DistanceHighPrecision = this.DistanceCalculator.RoundDistanceForHighPrecision(calculatedDistance);
					receivedData.Distance = this.DistanceCalculator.RoundDistance(calculatedDistance);
				}
				else
				{
					receivedData.Distance = null;
					receivedData.DistanceHighPrecision = null;
				}
			}
			catch (Exception ex)
			{
				// Returns the partial object, so an unparseable message still reaches the caller.
				GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Parse Spectra Focus6 Serial: " + ex, GlobalLogLevel.Error);
			}

			return receivedData;
		}
	}
}
