/*
 * Holds one board's address and derives two UDP endpoints from it: one on the control port and one
 * on the content port. Only IP is serialized; the endpoints and CanSend are recomputed each time
 * IP is set, and CanSend is true only when the trimmed text parses as an IP address.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using norririo.resources;
using WPFLocalizeExtension.Extensions;

namespace norririo.competition.ExternalDevices.DisplayOutput.DaldemexRTNM
{
	[Serializable]
	public class DaldemexRTNMBoard
	{
		private readonly int portControl = 51801;
		private readonly int portContent = 51702;

		public DaldemexRTNMBoard()
		{
			this.IP = "";
		}

		public DaldemexRTNMBoard(string ip)
		{
			this.IP = ip;
		}

		[XmlIgnore]
		public IPEndPoint ipEndPointControl { get; private set; }
		[XmlIgnore] 
		public IPEndPoint ipEndPointContent { get; private set; }
		[XmlIgnore] 
		public bool CanSend { get; private set; }

		private string _IP;
		public string IP
		{
			get { return _IP; }
			set
			{
				// Trimmed before parsing so stray spaces still parse; a parse failure leaves both
				// endpoints null.
				this._IP = value.Trim();
				IPAddress tmpIPAddress;
				if (IPAddress.TryParse(_IP, out tmpIPAddress))
				{
					this.ipEndPointControl = new IPEndPoint(tmpIPAddress, this.portControl);
					this.ipEndPointContent = new IPEndPoint(tmpIPAddress, this.portContent);
					this.CanSend = true;
				}
				else
				{
					this.ipEndPointControl = null;
					this.ipEndPointContent = null;
					this.CanSend = false;
				}
			}
		}

		public override string ToString()
		{
			return this.IP;
		}
	}
}
