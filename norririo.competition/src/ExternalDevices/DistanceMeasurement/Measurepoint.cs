/*
 * Holds one polar reading: a horizontal Angle, the raw MeasureLength, and an optional device
 * Height and VerticalAngle. Length is computed on each read from those values according to
 * HeightCorrectionType, and it is the value DistanceCalculator uses. Length therefore raises no
 * change notification, while the four stored values raise one when set. Both correction routines
 * return null when MeasureLength is missing or not positive, and they write their inputs and
 * results to the global debug log.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using norririo.resources;
using norririo.resources.Annotations;

namespace norririo.competition.ExternalDevices.DistanceMeasurement
{
    [Serializable]
    public class Measurepoint : INotifyPropertyChanged
    {
        private double? _measureLength;
        private double? _height;
        private double? _angle;
        private double? _verticalAngle;

        /// <summary>
        /// With None as the default, Length equals MeasureLength until a correction mode is chosen.
        /// </summary>
        public Measurepoint()
        {
            HeightCorrectionType = HeightCorrectionType.None;
        }

        public HeightCorrectionType HeightCorrectionType { get; set; }

        public double? VerticalAngle
        {
            get { return _verticalAngle; }
            set
            {
                _verticalAngle = value;
                OnPropertyChanged(nameof(VerticalAngle));
            }
        }

        /// <summary>
        /// The result is MeasureLength times sin(|180 − VerticalAngle|); for angles within 0–180°
        /// that equals sin(VerticalAngle). So 90° leaves the length unchanged, and 100° turns 10
        /// into about 9.85.
        /// </summary>
        private double? HeightCorrectionAngle()
        {
            GlobalListener.Instance.NotifyGlobalLog(this, "Calculating Height Correction with vertical Angle", GlobalLogLevel.Debug);

            if (VerticalAngle is null)
                return null; 

            if (MeasureLength.HasValue && MeasureLength.Value > 0)
            {
                var tempAngle = 180 - VerticalAngle.Value;
                var subBeta = Math.Abs(tempAngle);
    
                GlobalListener.Instance.NotifyGlobalLog(this, "Alpha (Sub-Angle to Vertical Angle Beta) " + subBeta, GlobalLogLevel.Debug);

                var alpha = Math.Sin(DistanceCalculator.DegreeToRadian(subBeta));
                GlobalListener.Instance.NotifyGlobalLog(this, "Sin(Alpha): " + alpha, GlobalLogLevel.Debug);

                var lenKorr = alpha*MeasureLength.Value;

                GlobalListener.Instance.NotifyGlobalLog(this, "Input Distance: " + MeasureLength.Value, GlobalLogLevel.Debug);
                GlobalListener.Instance.NotifyGlobalLog(this, "Corrected Distance: " + lenKorr, GlobalLogLevel.Debug);
                return lenKorr;
            }

            return null;
        }

        /// <summary>
        /// By Pythagoras the result is √(L² − h²): a length of 10 at height 1.2 gives √98.56 ≈
        /// 9.928. A Height greater than MeasureLength produces NaN rather than null.
        /// </summary>
        private double? HeightCorrectionDeviceHeight()
        {
            GlobalListener.Instance.NotifyGlobalLog(this, "Calculating Height Correction with Device-Height", GlobalLogLevel.Debug);

            if (MeasureLength.HasValue && MeasureLength.Value > 0)
            {
                if (Height.HasValue && Height.Value > 0)
                {
                    var lenKorr = Math.Sqrt( Math.Pow(MeasureLength.Value, 2) - Math.Pow(Height.Value, 2));

                    GlobalListener.Instance.NotifyGlobalLog(this, "Input Distance: " + MeasureLength.Value, GlobalLogLevel.Debug);
                    GlobalListener.Instance.NotifyGlobalLog(this, "Corrected Distance: " + lenKorr, GlobalLogLevel.Debug);

                    return lenKorr;
                }
            }

            return null;
        }

        /// <summary>
        /// In DeviceHeight mode, a null, negative or near-zero Height (below 0.0001) falls back to
        /// the raw length. Any mode other than the three handled here returns null.
        /// </summary>
        public double? Length
        {
            get
            {
                if (HeightCorrectionType == HeightCorrectionType.None)
                    return MeasureLength;
                
                if(HeightCorrectionType == HeightCorrectionType.DeviceHeight)
                {
                    if(Height is null || Height.Value < 0.0001)
                        return MeasureLength;
                    
                    return HeightCorrectionDeviceHeight();
                }

                if (HeightCorrectionType == HeightCorrectionType.VerticalAngle)
                    return HeightCorrectionAngle();

                return null;
            }
        }

        public double? MeasureLength
        {
            get { return _measureLength; }
            set
            {
                _measureLength = value;
                OnPropertyChanged(nameof(MeasureLength));
            }
        }

        public double? Height
        {
            get { return _height; }
            set
            {
                _height = value;
                OnPropertyChanged(nameof(Height));
            }
        }

        public double? Angle
        {
            get { return _angle; }
            set
            {
                _angle = value;
                OnPropertyChanged(nameof(Angle));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
