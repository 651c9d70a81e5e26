using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using BRARETEC;

namespace vMixConnector
{
	/// <summary>
	/// Represents state of vMix replay information
	/// </summary>
	public class vMixReplayState : SimpleBindableBase
	{
		private bool _live;
		/// <summary>
		/// Whether playback from the Replay plugin is in Live mode, otherwise playback is from a selected event.
		/// </summary>
		public bool Live
		{
			get { return _live; }
			protected set { SetProperty(ref _live, value); }
		}

		private bool _recording;
		/// <summary>
		/// Whether the Replay plugin current recording,otherwise recording is paused.
		/// </summary>
		public bool Recording
		{
			get { return _recording; }
			protected set { SetProperty(ref _recording, value); }
		}

		private string _channelMode;
		/// <summary>
		/// Either "all" (for multi-channel) or "a/b" (for dual-channel) (per-event, not for the current recording)
		/// </summary>
		public string ChannelMode
		{
			get { return _channelMode; }
			protected set { SetProperty(ref _channelMode, value); }
		}

		private int _events;
		/// <summary>
		/// The number of available replay events for playback.
		/// </summary>
		public int Events
		{
			get { return _events; }
			protected set { SetProperty(ref _events, value); }
		}

		private int _eventsA;
		/// <summary>
		/// The number of available replay events for playback for channel A.
		/// </summary>
		public int EventsA
		{
			get { return _eventsA; }
			protected set { SetProperty(ref _eventsA, value); }
		}

		private int _eventsB;
		/// <summary>
		/// The number of available replay events for playback for channel B.
		/// </summary>
		public int EventsB
		{
			get { return _eventsB; }
			protected set { SetProperty(ref _eventsB, value); }
		}

		private int _cameraA;
		/// <summary>
		/// Index of current replay event for camera A
		/// </summary>
		public int CameraA
		{
			get { return _cameraA; }
			protected set { SetProperty(ref _cameraA, value); }
		}

		private int _cameraB;
		/// <summary>
		/// Index of current replay event for camera B
		/// </summary>
		public int CameraB
		{
			get { return _cameraB; }
			protected set { SetProperty(ref _cameraB, value); }
		}

		private double _speed;
		/// <summary>
		/// The speed of the current replay.
		/// </summary>
		public double Speed
		{
			get { return _speed; }
			protected set { SetProperty(ref _speed, value); }
		}

		private double _speedA;
		/// <summary>
		/// The speed of the current replay for camera A.
		/// </summary>
		public double SpeedA
		{
			get { return _speedA; }
			protected set { SetProperty(ref _speedA, value); }
		}

		private double _speedB;
		/// <summary>
		/// The speed of the current replay for camera B.
		/// </summary>
		public double SpeedB
		{
			get { return _speedB; }
			protected set { SetProperty(ref _speedB, value); }
		}

		private DateTime? _timecode;
		/// <summary>
		/// The current timecode of the replay playback.
		/// </summary>
		public DateTime? Timecode
		{
			get { return _timecode; }
			protected set { SetProperty(ref _timecode, value); }
		}

		private DateTime? _timecodeA;
		/// <summary>
		/// The current timecode of the replay playback for camera A.
		/// </summary>
		public DateTime? TimecodeA
		{
			get { return _timecodeA; }
			protected set { SetProperty(ref _timecodeA, value); }
		}

		private DateTime? _timecodeB;
		/// <summary>
		/// The current timecode of the replay playback for camera B.
		/// </summary>
		public DateTime? TimecodeB
		{
			get { return _timecodeB; }
			protected set { SetProperty(ref _timecodeB, value); }
		}

		/// <summary>
		/// Updates state from XML document
		/// </summary>
		/// <param name="replayElement">root element of input XML document</param>
		/// <returns>true if any property has been updated</returns>
		public bool Update(XElement replayElement)
		{
			bool result = false;

			// A null element changes nothing and reports no update, so the previous state is kept
			// rather than reset.
			if (replayElement == null) { return false; }

			// Each property is compared and assigned on its own, and the results are OR-ed with |=
			// so that every SetProperty call runs; short-circuit || would skip the later
			// properties once one had changed.
			result |= SetProperty(ref _live, GetBoolAttribute(replayElement, "live"), nameof(Live));
			result |= SetProperty(ref _recording, GetBoolAttribute(replayElement, "recording"), nameof(Recording));
			// A missing channelMode attribute sets ChannelMode to null, not to an empty string.
			result |= SetProperty(ref _channelMode, GetAttribute(replayElement, "channelMode"), nameof(ChannelMode));
			// Missing or unparsable counts, indices and speeds become 0, so a value of 0 cannot be
			// told apart from an absent attribute.
			result |= SetProperty(ref _events, GetIntAttribute(replayElement, "events"), nameof(Events));
			result |= SetProperty(ref _eventsA, GetIntAttribute(replayElement, "eventsA"), nameof(EventsA));
			result |= SetProperty(ref _eventsB, GetIntAttribute(replayElement, "eventsB"), nameof(EventsB));
			result |= SetProperty(ref _cameraA, GetIntAttribute(replayElement, "cameraA"), nameof(CameraA));
			result |= SetProperty(ref _cameraB, GetIntAttribute(replayElement, "cameraB"), nameof(CameraB));
			result |= SetProperty(ref _speed, GetDoubleAttribute(replayElement, "speed"), nameof(Speed));
			result |= SetProperty(ref _speedA, GetDoubleAttribute(replayElement, "speedA"), nameof(SpeedA));
			result |= SetProperty(ref _speedB, GetDoubleAttribute(replayElement, "speedB"), nameof(SpeedB));
			// Timecodes are read from child elements, not attributes, unlike every other field
			// here.
			result |= SetProperty(ref _timecode, GetDateTimeElement(replayElement, "timecode"), nameof(Timecode));
			result |= SetProperty(ref _timecodeA, GetDateTimeElement(replayElement, "timecodeA"), nameof(TimecodeA));
			result |= SetProperty(ref _timecodeB, GetDateTimeElement(replayElement, "timecodeB"), nameof(TimecodeB));
			return result;
		}

		/// <summary>
		/// Parses XML document to produce an instance of this class
		/// </summary>
		/// <param name="replayElement">root element of input XML document</param>
		/// <returns>instance of the class</returns>
		public static vMixReplayState FromXml(XElement replayElement)
		{
			// A null element yields an instance with every property at its default value.
			var preset = new vMixReplayState();
			preset.Update(replayElement);
			return preset;
		}

		#region Helper methods

		/// <summary>
		/// Gets attribute by name
		/// </summary>
		/// <param name="element">host element</param>
		/// <param name="name">name of requested attribute</param>
		/// <returns>value of requested attribute, null if not found</returns>
		private static string GetAttribute(XElement element, string name)
		{
			// Matching is by local name only, so an attribute in any namespace is accepted; when
			// several match, the first one wins.
			return element.Attributes()
				.FirstOrDefault(a => a.Name.LocalName == name)?.Value;
		}

		/// <summary>
		/// Gets attribute by name
		/// </summary>
		/// <param name="element">host element</param>
		/// <param name="name">name of requested attribute</param>
		/// <returns>true if value of requested attribute is "True", false otherwise</returns>
		private static bool GetBoolAttribute(XElement element, string name)
		{
			// bool.TryParse accepts "True" or "False" in any letter case; anything else, including
			// a missing attribute, yields false.
			bool.TryParse(GetAttribute(element, name), out bool value);
			return value;            
		}

		/// <summary>
		/// Gets attribute by name
		/// </summary>
		/// <param name="element">host element</param>
		/// <param name="name">name of requested attribute</param>
		/// <returns>parsed integer. If value of requested attribute cannot be parsed, returns 0.</returns>
		private static int GetIntAttribute(XElement element, string name)
		{
			// NumberStyles.Any with the invariant culture accepts signs, surrounding whitespace
			// and thousands separators, but a decimal fraction such as "1.5" fails to parse and
			// the result is 0.
			int.TryParse(GetAttribute(element, name), NumberStyles.Any, CultureInfo.InvariantCulture, out int value);
			return value;
		}

		/// <summary>
		/// Gets attribute by name
		/// </summary>
		/// <param name="element">host element</param>
		/// <param name="name">name of requested attribute</param>
		/// <returns>parsed double. If value of requested attribute cannot be parsed, returns 0.0.</returns>
		private static double GetDoubleAttribute(XElement element, string name)
		{
			// The invariant culture is needed so that "0.5" parses the same way on machines whose
			// locale uses a comma as the decimal separator.
			double.TryParse(GetAttribute(element, name), NumberStyles.Any, CultureInfo.InvariantCulture, out double value);
			return value;
		}

		/// <summary>
		/// Gets date time element by name
		/// </summary>
		/// <param name="element">host element</param>
		/// <param name="name">name of requested element</param>
		/// <returns>parsed nullable datetim. If value of requested element cannot be parsed, returns null.</returns>
		private static DateTime? GetDateTimeElement(XElement element, string name)
		{
			// AssumeLocal treats a timecode that has no zone information as local time.
			if (DateTime.TryParse(element.Elements().FirstOrDefault(e => e.Name.LocalName == name)?.Value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTime value))
			{
				// A parsed DateTime.MinValue is treated the same as a failed parse and returns
				// null.
				if (value > DateTime.MinValue)
				{
					return value;
				}
			}
			return null;
		}

		#endregion
	}
}
