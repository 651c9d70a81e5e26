/*
 * Reads comma-separated messages that carry a "?" marker token. It takes slope distance, vertical
 * angle and horizontal angle from the third, fourth and fifth tokens after the marker. Once the
 * assigned DistanceCalculator is calibrated, it turns these into a rounded distance using the
 * HeightCorrectionType property. The constructor sets serial defaults, turns SendsDeviceHeight off
 * and registers DoProcessProtocol as the parser. Before calibration, parsed messages still return
 * the raw length and angles with null distances. Parse errors are logged and leave a partly filled
 * result.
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

namespace norririo.competition.ExternalDevices.LiveDistance.Sokkia4BLivedistance
{
	[Serializable]
	[ExternalHardware(DisplayName = "Sokkia 4B Livedistance (Beta)", Version = "1.0", ShowInManager = true)]
	public class Sokkia4BLivedistance : SerialLivedistanceDevice, ICalcdistanceDevice
	{
		/// <summary>
		/// Passed to every Measurepoint built during parsing; it defaults to VerticalAngle.
		/// </summary>
		public HeightCorrectionType HeightCorrectionType { get; set; }

		public Sokkia4BLivedistance()
		{
			this.HeightCorrectionType = norririo.competition.ExternalDevices.DistanceMeasurement.HeightCorrectionType.VerticalAngle;

			this.Name = "Sokkia 4B Livedistance (Beta)";
			this.GivenName = "Sokkia 4B Livedistance";
			this.SettingsControl = new Sokkia4BLivedistanceSetting();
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
			// No instrument height is read from these messages, and the Measurepoint built below
			// gets no Height.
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
			// The returned data always reports VerticalAngle, whatever the HeightCorrectionType
			// property holds.
			receivedData.HeightCorrectionType = norririo.competition.ExternalDevices.DistanceMeasurement.HeightCorrectionType.VerticalAngle;

			if (!data.Contains("?")) {
				GlobalListener.Instance.NotifyGlobalLog(this, "Data doesn't contain ? as a position marker", GlobalLogLevel.Error);
				return null;
			}

			String[] tokens = data.Trim().Split(',');
			// Only a token that is exactly "?" matches, since only the whole string is trimmed,
			// not each token. Example: "?,a,b,12.345,91.5,180.25" gives idx 0, distance 12.345,
			// vertical angle 91.5 and horizontal angle 180.25.
			int idx = tokens.ToList().FindIndex(c => c == "?");

			// idx is negative when "?" only appears inside a longer token. A list with fewer than
			// idx + 6 tokens passes this check but throws on indexing below, which the catch logs.
			if (idx < 0 || tokens.Count() < 2) return null;

			try
			{
				String distanceString = tokens[idx + 3].Trim();
				double distance = Double.Parse(distanceString, CultureInfo.InvariantCulture);
				receivedData.Length = distance;
				GlobalListener.Instance.NotifyGlobalLog(this, "Slope Distance im m: " + distance.ToString(), GlobalLogLevel.Error);

				String verticalAngleString = tokens[idx + 4].Trim();
				double verticalAngle = Double.Parse(verticalAngleString, CultureInfo.InvariantCulture);
				receivedData.VerticalAngle = verticalAngle;
				GlobalListener.Instance.NotifyGlobalLog(this, "Vertical Angle: " + verticalAngle.ToString(), GlobalLogLevel.Error);

				String angleString = tokens[idx + 5].Trim();
				double angle = Double.Parse(angleString, CultureInfo.InvariantCulture);
				receivedData.Angle = angle;
				GlobalListener.Instance.NotifyGlobalLog(this, "Horizontal Angle in deg: " + angle.ToString(), GlobalLogLevel.Error);

				// DistanceCalculator must be assigned before messages arrive, because it is
				// dereferenced here without a null check.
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
					// When uncalibrated, the length and angles are still returned so the caller
					// sees the raw reading.
					receivedData.Distance = null;
					receivedData.DistanceHighPrecision = null;
				}
			}
			catch (Exception ex)
			{
				// After a failure the fields parsed so far stay set, and the object is still
				// returned rather than null.
				GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Parse Sokkia 4B: " + ex, GlobalLogLevel.Error);
			}

			return receivedData;
		}
	}
}
