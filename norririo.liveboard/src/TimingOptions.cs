/*
 * Three plain on/off switches for secondary time, records and time to beat; none raises change
 * notification, and all start false.
 */
using norririo.competition;

namespace norririo.liveboard
{
	public class TimingOptions
	{
		private bool _secondaryTimeEnabled;
		public bool SecondaryTimeEnabled
		{
			get { return _secondaryTimeEnabled; }
			set { _secondaryTimeEnabled = value; }
		}

		private bool _recordsEnabled;
		public bool RecordsEnabled
		{
			get { return _recordsEnabled; }
			set { _recordsEnabled = value; }
		}

		private bool _timeToBeatEnabled;
		public bool TimeToBeatEnabled
		{
			get { return _timeToBeatEnabled; }
			set { _timeToBeatEnabled = value; }
		}
	}
}
