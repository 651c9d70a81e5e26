/*
 * Holds one distance reading and turns it into text and bytes for display and transfer. The
 * observable properties raise PropertyChanged through OnPropertyChanged, so bound views refresh
 * when they change. The geometry values further down are plain auto-properties and raise nothing.
 * IsFail takes priority over Distance in ToString and in the FormattedText getter, while ToByte
 * encodes the two independently. The FormattedText setter parses edited text back into Distance
 * and DistanceHighPrecision.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using norririo.resources;
using norririo.resources.Annotations;

namespace norririo.competition.ExternalDevices.LiveDistance
{
    public class LivedistanceData : INotifyPropertyChanged
    {

        private DateTime _captureTimestamp;
        private decimal? _distance;
        private decimal? _distanceHighPrecision;
        private bool _isFail;
        private Result _targetResult;



        public LivedistanceData()
        {
            IsFail = false;
            Distance = null;
            // Setting through the properties raises PropertyChanged, but no handler can be
            // attached yet; the timestamp is local time.
            CaptureTimestamp = DateTime.Now;
        }

        public DateTime CaptureTimestamp
        {
            get { return _captureTimestamp; }
            set
            {
                _captureTimestamp = value;
                OnPropertyChanged();
            }
        }

        public Result TargetResult
        {
            get { return _targetResult; }
            set
            {
                _targetResult = value;
                OnPropertyChanged();
            }
        }

        public decimal? Distance
        {
            get { return _distance; }
            set
            {
                _distance = value;
                OnPropertyChanged();
            }
        }

        public decimal? DistanceHighPrecision
        {
            get { return _distanceHighPrecision; }
            set
            {
                _distanceHighPrecision = value;
                OnPropertyChanged();
            }
        }

        public bool IsFail
        {
            get { return _isFail; }
            set
            {
                _isFail = value;
                OnPropertyChanged();
            }
        }

        public double Angle { get; set; }

        public double Length { get; set; }

        public double DeviceHeight { get; set; }

        public double VerticalAngle { get; set; }

        public DistanceMeasurement.HeightCorrectionType HeightCorrectionType { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public override string ToString()
        {
            // A failed reading shows "x" even when Distance still holds a value.
            if (IsFail)
                return "x";

            // Two decimals in invariant culture, e.g. 7.456 becomes "7.46" and 3 becomes "3.00".
            if (Distance.HasValue)
                return Distance.Value.ToString("#0.00", CultureInfo.InvariantCulture);

            return "n/a";
        }

        public string FormattedText
        {
            get
            {
                return ToString();
            }
            set
            {
                // null resets to the empty state, which the getter shows as "n/a".
                if (value == null)
                {
                    Distance = null;
                    DistanceHighPrecision = null;
                    IsFail = false;
                }
                else
                {
                    // Matches "x" case-insensitively after trimming, so " X " also marks a
                    // failure.
                    if (value.Trim().ToLower() == "x")
                    {
                        Distance = null;
                        DistanceHighPrecision = null;
                        IsFail = true;
                    }
                    else
                    {
                        IsFail = false;

                        decimal updated_value = 0.0M;
                        // Parsing uses the current culture, unlike the invariant output of
                        // ToString. "n/a" or any other unparsable text leaves both distances null
                        // with IsFail false. A parsed value goes unrounded into both distances.
                        if (decimal.TryParse(value, out updated_value))
                        {
                            Distance = updated_value;
                            DistanceHighPrecision = updated_value;
                        }
                        else
                        {
                            Distance = null;
                            DistanceHighPrecision = null;
                        }
                    }
                }
            }
        }

        public byte[] ToByte()
        {
            StringBuilder sb = new StringBuilder();

            // One status character, 'x' for failure and '!' otherwise, is followed by the distance
            // or "xxxx". Distance 12.3 gives "!12.30", and a failed reading without a distance
            // gives "xxxxx".
            if (IsFail)
                sb.Append('x');
            else
                sb.Append('!');

            if (Distance.HasValue)
                sb.Append(Distance.Value.ToString("#0.00", CultureInfo.InvariantCulture));
            else
                sb.Append("xxxx");

            return Encoding.UTF8.GetBytes(sb.ToString());
        }


        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }


    }


}
