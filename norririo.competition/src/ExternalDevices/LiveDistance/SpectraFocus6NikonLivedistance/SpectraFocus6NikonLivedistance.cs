/*
 * Reads labelled messages at 38400 baud with XOn/XOff handshake. It locates the "SD:", "VA:" and
 * "HA:" markers and takes fixed-width fields after each. The slope distance is scaled down by
 * 10000, and the angles are split into 3-, 2- and 2-character parts for DegreeAngleToDouble. The
 * user-set DeviceHeight goes into each result and, once the DistanceCalculator is calibrated, into
 * the Measurepoint used for the rounded distance. Unlike the other parsers, any failure returns
 * null.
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

namespace norririo.competition.ExternalDevices.LiveDistance.SpectraFocus6NikonLivedistance
{
	[Serializable]
	[ExternalHardware(DisplayName = "Spectra Focus6 Nikon Livedistance", Version = "1.0", ShowInManager = true)]
	public class SpectraFocus6NikonLivedistance : SerialLivedistanceDevice, ICalcdistanceDevice
	{
		public HeightCorrectionType HeightCorrectionType { get; set; }

		public SpectraFocus6NikonLivedistance()
		{
			this.Name = "Spectra Focus6 Nikon Livedistance";
			this.GivenName = "Spectra Focus6 Nikon Livedistance";
			this.SettingsControl = new SpectraFocus6NikonLivedistanceSetting();
			this.SettingsControl.DataContext = this;

			this.PortName = "COM1";
			this.Baud = 38400;
			this.Parity = Parity.None;
			this.Databits = 8;
			this.StopBits = StopBits.One;
			this.Handshake = Handshake.XOnXOff;

			this.CommunicatorSettings.Layer = BRARETEC.Communication.CommunicationLayer.Serial;
			this.CommunicatorSettings.Serial.BaudRate = 38400;
			this.CommunicatorSettings.Serial.DataBits = 8;
			this.CommunicatorSettings.Serial.Parity = Parity.None;
			this.CommunicatorSettings.Serial.StopBits = StopBits.One;
			this.CommunicatorSettings.Serial.Handshake = Handshake.XOnXOff;
			this.HeightCorrectionType = HeightCorrectionType.VerticalAngle;
			this.SendsDeviceHeight = false;

			this.ProcessProtocol = DoProcessProtocol;
		}

		public bool SendsDeviceHeight { get; set; }
		public double DeviceHeight { get; set; }
		private LivedistanceData DoProcessProtocol(byte[] dataBuffer)
		{
			string data = Encoding.UTF8.GetString(dataBuffer);

			LivedistanceData receivedData = new LivedistanceData();
			receivedData.HeightCorrectionType = this.HeightCorrectionType;

			try
			{
				// Takes the text after the first "SD:". A missing label throws IndexOutOfRange,
				// and fewer than nine characters throws on Substring; both are caught.
				string sdString = data.Split(new string[] { "SD:" }, StringSplitOptions.None)[1].Substring(0, 9);
				double sdDouble = Double.Parse(sdString, CultureInfo.InvariantCulture);

				// e.g. "000123450" becomes 12.345.
				sdDouble = sdDouble / 10000.0;
				receivedData.Length = sdDouble;

				string[] verticalAngleDevString = data.Split(new string[] { "VA:" }, StringSplitOptions.None);
				// The first character after "VA:" is skipped and parts are read from offsets 1, 4
				// and 6. For example, " 0901530" gives "090", "15" and "30". The "HA:" field below
				// is read the same way.
				double verticalAngle = DistanceCalculator.DegreeAngleToDouble(verticalAngleDevString[1].Substring(1, 3), verticalAngleDevString[1].Substring(4, 2), verticalAngleDevString[1].Substring(6, 2));
				receivedData.VerticalAngle = verticalAngle;

				string[] angleDevString = data.Split(new string[] { "HA:" }, StringSplitOptions.None);
				double angle = DistanceCalculator.DegreeAngleToDouble(angleDevString[1].Substring(1, 3), angleDevString[1].Substring(4, 2), angleDevString[1].Substring(6, 2));
				receivedData.Angle = angle;

				// The height comes from settings, not from the message.
				receivedData.DeviceHeight = this.DeviceHeight;

				// A null DistanceCalculator throws here and, like every failure in this parser,
				// ends in a null return.
				if (this.DistanceCalculator.IsCalibrated)
				{
					decimal distance = this.DistanceCalculator.CalculateDistance(new Measurepoint()
					{
						Angle = receivedData.Angle,
						MeasureLength = receivedData.Length,
						Height = receivedData.DeviceHeight,
						VerticalAngle = receivedData.VerticalAngle,
						HeightCorrectionType = HeightCorrectionType
					});
					receivedData.DistanceHighPrecision = this.DistanceCalculator.RoundDistanceForHighPrecision(distance);
					receivedData.Distance = this.DistanceCalculator.RoundDistance(distance);
				}
				else
				{
					receivedData.Distance = null;
					receivedData.DistanceHighPrecision = null;
				}
			}
			catch (Exception ex)
			{
				GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Parse Spectra Focus6 Serial: " + ex, GlobalLogLevel.Error);
				return null;
			}

			return receivedData;
		}
	}
}
