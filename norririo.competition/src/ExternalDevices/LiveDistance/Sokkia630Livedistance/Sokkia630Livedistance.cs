/*
 * Reads space-separated messages holding exactly three integers: slope distance in millimetres,
 * then vertical and horizontal angles scaled by 10000. It converts them to metres and plain angle
 * values and stores them in a LivedistanceData. When the assigned DistanceCalculator is
 * calibrated, it also computes the rounded distance with the HeightCorrectionType property. The
 * constructor sets serial defaults, turns SendsDeviceHeight off and registers DoProcessProtocol.
 * Errors after the token count check are logged, and the partly filled result is still returned.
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
using System.Linq;

namespace norririo.competition.ExternalDevices.LiveDistance.Sokkia630Livedistance
{
	[Serializable]
	[ExternalHardware(DisplayName = "Sokkia 630 Livedistance (Beta)", Version = "1.0", ShowInManager = true)]
	public class Sokkia630Livedistance : SerialLivedistanceDevice, ICalcdistanceDevice
	{
		public HeightCorrectionType HeightCorrectionType { get; set; }

		public Sokkia630Livedistance()
		{
			this.HeightCorrectionType = norririo.competition.ExternalDevices.DistanceMeasurement.HeightCorrectionType.VerticalAngle;

			this.Name = "Sokkia 630 Livedistance (Beta)";
			this.GivenName = "Sokkia 630 Livedistance";
			this.SettingsControl = new Sokkia630LivedistanceSetting();
			this.SettingsControl.DataContext = this;

			this.PortName = "COM1";
			this.Baud = 19200;
			this.Parity = Parity.None;
			this.Databits = 8;
			this.StopBits = StopBits.One;
			this.Handshake = Handshake.None;

			this.CommunicatorSettings.Layer = BRARETEC.Communication.CommunicationLayer.Serial;
			this.CommunicatorSettings.Serial.BaudRate = 38400;
			this.CommunicatorSettings.Serial.DataBits = 8;
			this.CommunicatorSettings.Serial.Parity = Parity.None;
			this.CommunicatorSettings.Serial.StopBits = StopBits.One;
			this.CommunicatorSettings.Serial.Handshake = Handshake.None;
			this.SendsDeviceHeight = false;

			this.ProcessProtocol = DoProcessProtocol;
		}

		public bool SendsDeviceHeight { get; set; }

		protected override void OnConnected()
		{

		}

		private LivedistanceData DoProcessProtocol(byte[] dataBuffer)
		{
			string data = Encoding.UTF8.GetString(dataBuffer);

			LivedistanceData receivedData = new LivedistanceData();
			// The returned data always reports VerticalAngle, independent of the
			// HeightCorrectionType property.
			receivedData.HeightCorrectionType = norririo.competition.ExternalDevices.DistanceMeasurement.HeightCorrectionType.VerticalAngle;

			// Remove escape characters and whitespace
			string[] tokens = data.Trim().Replace("\u0015", "").Split(' ');

			// Exactly three tokens are required. Doubled spaces create empty tokens, and a U+0015
			// that sits between whitespace can leave a space exposed after trimming, so such
			// messages are rejected as null.
			if (tokens.Count() != 3) return null;

			try
			{
				String distanceString = tokens[0].Trim();
				double distance = Double.Parse(distanceString, CultureInfo.InvariantCulture);
				// Millimetres to metres, e.g. 12345 becomes 12.345.
				distance = distance / 1000.0;
				receivedData.Length = distance;
				GlobalListener.Instance.NotifyGlobalLog(this, "Slope Distance im m: " + distance.ToString(), GlobalLogLevel.Error);

				String angleString = tokens[1].Trim();
				double verticalAngle = Double.Parse(angleString, CultureInfo.InvariantCulture);
				// e.g. 900000 becomes 90.0; the horizontal angle below is scaled the same way.
				verticalAngle = verticalAngle / 10000.0;
				receivedData.VerticalAngle = verticalAngle;
				GlobalListener.Instance.NotifyGlobalLog(this, "Vertical Angle in deg: " + verticalAngle.ToString(), GlobalLogLevel.Error);

				String angleString2 = tokens[2].Trim();
				double angle = Double.Parse(angleString2, CultureInfo.InvariantCulture);
				angle = angle / 10000.0;
				receivedData.Angle = angle;
				GlobalListener.Instance.NotifyGlobalLog(this, "Horizontal Angle in deg: " + angle.ToString(), GlobalLogLevel.Error);

				// DistanceCalculator must already be assigned; a null calculator throws here and
				// lands in the catch.
				if (this.DistanceCalculator.IsCalibrated)
				{
					decimal calculatedDistance = this.DistanceCalculator.CalculateDistance(new Measurepoint()
					{
						Angle = receivedData.Angle,
						MeasureLength = receivedData.Length,
						VerticalAngle = receivedData.VerticalAngle,
						HeightCorrectionType = HeightCorrectionType
					});
					receivedData.DistanceHighPrecision = this.DistanceCalculator.RoundDistanceForHighPrecision(calculatedDistance);
					receivedData.Distance = this.DistanceCalculator.RoundDistance(calculatedDistance);
				}
				else
				{
					// Uncalibrated readings keep length and angles but carry no distance.
					receivedData.Distance = null;
					receivedData.DistanceHighPrecision = null;
				}
			}
			catch (Exception ex)
			{
				// The object is returned even after a failure, holding whichever fields were
				// parsed before the error.
				GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Parse Sokkia 630 Serial: " + ex, GlobalLogLevel.Error);
			}

			return receivedData;
		}
	}
}
