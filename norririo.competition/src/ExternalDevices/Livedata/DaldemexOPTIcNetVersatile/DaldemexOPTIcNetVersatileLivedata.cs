/*
 * Reads a serial live-data feed in which each message is one XML element ended by a carriage
 * return, and turns it into live start, wind and result objects. DoProcessProtocol is registered
 * as ProcessProtocol and dispatches on the root element name. It keeps the inherited HeatResult
 * and lastWindValue between messages: HeatStart resets them, CompetitorEvaluated adds to or
 * updates one entry, and HeatResult replaces all entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Xml.Linq;
using norririo.competition.ExternalDevices.Fotofinish;
using norririo.competition.ExternalDevices.Fotofinish.DaldemexOPTIcNet;
using norririo.competition.ExternalDevices.Fotofinish.DaldemexOPTIcNet.XML;
using norririo.competition.ExternalDevices.Livetime;
using norririo.competition.ExternalDevices.Livewind;
using norririo.resources;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices.Livedata.DaldemexOPTIcNetVersatile
{
	[Serializable]
	[ExternalHardware(DisplayName = "Daldemex OPTIc.Net Versatile Livedata", Version = "1.0", ShowInManager = true)]
	public class DaldemexOPTIcNetVersatileLivedata : SerialLivedataDevice, IOPTIcNet
	{
		/// <summary>
		/// The last wind value that was forwarded, used to suppress repeats. It is cleared on
		/// HeatStart, so the first wind after a start always goes through.
		/// </summary>
		protected decimal? lastWindValue;

		#region constructor
		public DaldemexOPTIcNetVersatileLivedata()
		{
			Name = "Daldemex OPTIc.Net Versatile";
			GivenName = "Daldemex OPTIc.Net Versatile";
			SettingsControl = new DaldemexOPTIcNetVersatileLivedataSetting();
			SettingsControl.DataContext = this;
			Separator = Convert.ToByte('\r');
			PortName = "COM1";
			Baud = 9600;
			Databits = 8;
			Parity = Parity.None;
			StopBits = StopBits.One;
			Handshake = Handshake.None;
            // The serial layer is the default; the TCP port is only a preset for when the layer is
            // switched.
            CommunicatorSettings.Layer = BRARETEC.Communication.CommunicationLayer.Serial;
			CommunicatorSettings.TcpClient.ServerAddress.Port = 2020;
			CommunicatorSettings.Serial.BaudRate = 9600;
			CommunicatorSettings.Serial.DataBits = 8;
			CommunicatorSettings.Serial.Parity = Parity.None;
			CommunicatorSettings.Serial.StopBits = StopBits.One;
            UseLiveWind = true;
            UseThousandth = true;
			ProcessProtocol = DoProcessProtocol;
			// Each code is a semicolon-separated list of texts.
			Code_DNF = "Nicht im Ziel;aufgegeben;gestürzt;DNF;surrender;fall";
			Code_DNS = "Nicht am Start;DNS";
			Code_CAN = "abgemeldet;checkout;CAN";
			Code_DSQ = "DISQ.;disqualifiziert;DISQ;DSQ;DQ";
		}
		#endregion

		#region properties

		#region Codes
		public string Code_DSQ { get; set; }
		public string Code_DNF { get; set; }
		public string Code_CAN { get; set; }
		public string Code_DNS { get; set; }
        #endregion

        public bool UseThousandth { get; set; }
        public bool SendsReactionTimes { get; set; }
        public bool UseLiveWind { get; set; }
		#endregion

		#region methods

		#region protocol

		/// <summary>
		/// Returns null for empty, unknown or unparsable messages, because every exception is
		/// swallowed. Otherwise it returns a LiveStartData, a LivewindData, a single competitor
		/// result, or the full HeatResult.
		/// </summary>
		private object DoProcessProtocol(byte[] dataBuffer)
		{
			if (dataBuffer == null || dataBuffer.Length == 0)
			{
				return null;
			}
			string xml = Encoding.UTF8.GetString(dataBuffer);

			if (xml.Length == 0)
			{
				return null;
			}
			var data = xml.Trim(new char[] { '\r' });

            try
            {
                var rootNode = XElement.Parse(data);

                if (rootNode == null)
                {
                    return null;
                }

                switch (rootNode.Name.LocalName)
                {
                    case "HeatStart":
                        HeatResult.SingleResults.Clear();
                        HeatResult.Wind = null;
                        lastWindValue = null;
                        // A start message without a parsable Time resets the heat time and
                        // produces no start event.
                        TimeSpan? _start = ParseStart(rootNode);
                        if (_start.HasValue)
                        {
                            HeatResult.Time = _start.Value;
                            return new LiveStartData() { TimeTicks = _start.Value.Ticks };
                        }
                        else
                        {
                            HeatResult.ResetTime();
                            return null;
                        }
                    case "HeatWind":
                        // seems to be only valid before HeatStart-Event, otherwise it will be replaced by the event and should be processed manually
                        var _wind = ParseWind(rootNode);
                        // Example: winds 1.2, 1.2, 0.8 forward 1.2, then nothing, then 0.8.
                        // lastWindValue is updated even when UseLiveWind is off, so turning it on
                        // does not replay the current value.
                        if (_wind.HasValue && (!lastWindValue.HasValue || lastWindValue != _wind))
                        {
                            lastWindValue = _wind;
                            var lwd = new LivewindData { Wind = _wind };
                            return UseLiveWind ? lwd : null;
                        }
                        return null;
                    case "CompetitorEvaluated":
                        var fsr = ParseResult(rootNode);
                        if (fsr == null)
                        {
                            return null;
                        }
                        // An entry matches only when both Bib and Lane are equal. A match gets
                        // only Rank, Value and Resolution updated, and that existing instance is
                        // returned instead of the new one.
                        var fsrinher = HeatResult.SingleResults.FirstOrDefault(sr => sr.Bib == fsr.Bib && sr.Lane == fsr.Lane);
                        if (fsrinher != null)
                        {
                            fsrinher.Rank = fsr.Rank;
                            fsrinher.Value = fsr.Value;
                            fsrinher.Resolution = fsr.Resolution;

                            return fsrinher;
                        }
                        HeatResult.SingleResults.Add(fsr);
                        return fsr;
                    // Child nodes that are not elements return null from ParseResult and are
                    // skipped. The wind comes from the root element's attribute.
                    case "HeatResult":
                        HeatResult.SingleResults.Clear();
                        HeatResult.Wind = ParseWind(rootNode);
                        var results = new List<FotofinishSingleResult>();
                        if (rootNode.HasElements)
                        {
                            var _node = rootNode.FirstNode;
                            while (_node != null)
                            {
                                var fspr = ParseResult(_node);
                                if (fspr != null)
                                {
                                    results.Add(fspr);
                                }
                                _node = _node.NextNode;
                            }
                        }
                        HeatResult.SingleResults.Add(results);
                        break;
                    default:
                        return null;
                }

                // Only the HeatResult case reaches this point; the other cases return earlier, so
                // reaction-time availability is set only for complete results.
                HeatResult.ContainsReactionTimes = this.SendsReactionTimes;

                return HeatResult;
            }
            catch (Exception)
            {
            }

			return null;
		}

		/// <summary>
		/// A missing or non-numeric Bib, Lane or Rank becomes 0, because TryParse leaves 0 on
		/// failure. Text attributes are copied as raw strings, or null when absent, and the
		/// conversion is handed to ToFotofinishSingleResult together with this device.
		/// </summary>
		protected FotofinishSingleResult ParseResult(XNode node)
		{
			var xmlElement = node as XElement;

			if (xmlElement == null)
			{
				return null;
			}

            var cr = new CompetitorResult();

			int _b;
			int.TryParse(xmlElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "Bib")?.Value, out _b);
			cr.Bib = _b;

			int _l;
			int.TryParse(xmlElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "Lane")?.Value, out _l);
			cr.Lane = _l;

			int _rank;
			int.TryParse(xmlElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "Rank")?.Value, out _rank);
			cr.Rank = _rank;

			var _reaction = xmlElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "Reaction")?.Value;
			cr.Reaction = _reaction;

			var _runtime = xmlElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "Runtime")?.Value;
			cr.Runtime = _runtime;

			var _runtimeFullPrecision = xmlElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "RuntimeFullPrecision")?.Value;
			cr.RuntimeFullPrecision = _runtimeFullPrecision;

			var _disqulification = xmlElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "Disqualification")?.Value;
			cr.Disqualification = _disqulification;

			var _state = xmlElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "State")?.Value;
			cr.State = _state;

			return cr.ToFotofinishSingleResult(null, this);
		}

		/// <summary>
		/// Parses with the invariant culture, so "-0.4" gives -0.4. A missing, blank or unparsable
		/// attribute gives null.
		/// </summary>
		protected decimal? ParseWind(XElement xmlElement)
		{
			if (xmlElement == null)
			{
				return null;
			}

			var _wind = xmlElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "Wind")?.Value;

			if (!string.IsNullOrWhiteSpace(_wind))
			{
				decimal w;
				if (decimal.TryParse(_wind, NumberStyles.Any, CultureInfo.InvariantCulture, out w))
				{
					return w;
				}
			}
			return null;
		}

		/// <summary>
		/// Uses TimeSpan.TryParse with the current culture. For example "00:00:12.345" gives 12.345
		/// seconds; a missing or invalid Time gives null.
		/// </summary>
		protected TimeSpan? ParseStart(XElement xmlElement)
		{
			if (xmlElement == null)
			{
				return null;
			}

			var _time = xmlElement.Attributes().FirstOrDefault(a => a.Name.LocalName == "Time")?.Value;

			TimeSpan? timeResult = null;

			if (!string.IsNullOrWhiteSpace(_time))
			{
				TimeSpan t;
				if (TimeSpan.TryParse(_time, out t))
				{
					timeResult = t;
				}

			}

			return timeResult;
		}
		#endregion
		#endregion
	}
}
