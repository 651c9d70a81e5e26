/*
 * Sets up a serial live-distance device at 19200 baud, 8 data bits, no parity, one stop bit and no
 * handshake, writing these both to its own port properties and to CommunicatorSettings. It
 * registers DoProcessProtocol as the parser for each received message. The parser reads the
 * seventh comma-separated field as a finished distance in metres. No angles, calibration or height
 * correction are involved, so the parsed value is used as it is.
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
using norririo.resources;
using System.Collections.Generic;

namespace norririo.competition.ExternalDevices.LiveDistance.LeicaTS16AthleticLivedistance
{
	[Serializable]
	[ExternalHardware(DisplayName = "Leica TS16 Athletic Livedistance", Version = "1.0", ShowInManager = true)]
	public class LeicaTS16AthleticLivedistance : SerialLivedistanceDevice
	{
		public LeicaTS16AthleticLivedistance()
		{
			this.Name = "Leica TS16 Athletic Livedistance";
			this.GivenName = "Leica TS16 Athletic Livedistance";
			this.SettingsControl = new ucExternalHardwareCommunicationDeviceSettings();
			this.SettingsControl.DataContext = this;

			this.PortName = "COM1";
			this.Baud = 19200;
			this.Parity = Parity.None;
			this.Databits = 8;
			this.StopBits = StopBits.One;
			this.Handshake = Handshake.None;

			this.CommunicatorSettings.Layer = BRARETEC.Communication.CommunicationLayer.Serial;
			this.CommunicatorSettings.Serial.BaudRate = 19200;
			this.CommunicatorSettings.Serial.DataBits = 8;
			this.CommunicatorSettings.Serial.Parity = Parity.None;
			this.CommunicatorSettings.Serial.StopBits = StopBits.One;
			this.CommunicatorSettings.Serial.Handshake = Handshake.None;

			this.ProcessProtocol = DoProcessProtocol;
			// The newline byte is the only separator listed, so each buffer handed to
			// DoProcessProtocol is expected to hold one line.
			this.Separators = new List<byte>() { 0x0a }; // \n
		}

		private LivedistanceData DoProcessProtocol(byte[] dataBuffer)
		{
			string data = Encoding.UTF8.GetString(dataBuffer);
			if (data.Length < 28) return null; // Length is only 28 or higher if the message is complete

			string[] tokens = data.Split(',');
			if (tokens.Length < 7) return null;

			// Split into tokens & cast correctly
			LivedistanceData receivedData = new LivedistanceData();

			// Only set distance if it is valid, otherwise set to "null"
			String distanceString = tokens[6];
			// A blank or "x"-marked distance field means the instrument failed to measure. The
			// result is then returned with IsFail set and no distance, which keeps it apart from
			// the null returned for an incomplete line.
			if (String.IsNullOrWhiteSpace(distanceString) || distanceString.Contains("x")) { receivedData.IsFail = true; return receivedData; }
			// Only fields containing a decimal point are parsed, e.g. "12.34" gives Distance 12.34
			// with the same high-precision value. A field without a point, such as "1234", or one
			// that decimal.Parse rejects falls through to return null.
			if (distanceString.Contains("."))
				try
				{
					receivedData.Distance = decimal.Parse(distanceString, CultureInfo.InvariantCulture);
					receivedData.DistanceHighPrecision = receivedData.Distance;
					return receivedData;
				}
				catch (Exception) { }

			return null;
		}
	}
}
