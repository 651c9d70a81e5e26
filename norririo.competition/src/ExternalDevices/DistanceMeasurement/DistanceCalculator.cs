/*
 * Computes how far a measured point lies from a reference line or arc, using only polar readings
 * (horizontal angle in degrees and length) from one device. SetCalibrationPoints fixes the two
 * reference points Pb1 and Pb2. CalculateDistance then calls SetupBaseValues for the chord between
 * them and solves the resulting triangles with the law of cosines, SWS for a side and SSS for an
 * angle. Each intermediate length and angle is left in a public property, and the RoundDistance
 * overloads trim the result afterwards.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using norririo.resources;
using norririo.resources.Annotations;

namespace norririo.competition.ExternalDevices.DistanceMeasurement
{
    public class DistanceCalculator : INotifyPropertyChanged
    {
        private const double PI = 3.141592654;

        private double _circleRadius;
        private double _boardDistance;

        public DistanceCalculator()
        {
            BoardDistance = 1;
        }

        public Measurepoint Pb1 { get; set; }

        /// <summary>
        /// B2
        /// </summary>
        public Measurepoint Pb2 { get; set; }

        public double CircleRadius
        {
            get { return _circleRadius; }
            set
            {
                _circleRadius = value;
                OnPropertyChanged(nameof(CircleRadius));
            }
        }
        
        public double BoardDistance
        {
            get { return _boardDistance; }
            set
            {
                _boardDistance = value;
                OnPropertyChanged(nameof(BoardDistance));
            }
        }
        public double Wvk { get; set; }
        public double LPb1 { get; set; }
        public double LPb2 { get; set; }

        public double Wib { get; set; }
        public double Lenb { get; set; }
        public double Wik { get; set; }

        /// <summary>
        /// Either the Left Device or the right 
        /// </summary>
        public bool DeviceIsLeft { get; set; }

        public bool DeviceIsOver { get; set; }

        public SweepDirection DeviceSweepDirection { get; set; }

        public bool IsCalibrated { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The shorter reading becomes Pb1; equal lengths, or a null on either side, fall to the
        /// else branch, which makes the right point Pb1. DeviceIsLeft records whether the left
        /// point was the nearer one.
        /// </summary>
        public void SetCalibrationPoints(Measurepoint left, Measurepoint right)
        {
            if (left.Length < right.Length)
            {
                Pb1 = left;
                Pb2 = right;
                DeviceIsLeft = true;
            }
            else
            {
                Pb1 = right;
                Pb2 = left;
                DeviceIsLeft = false;
            }

            // Under Clockwise sweep a larger Pb1 angle means DeviceIsOver; counterclockwise
            // inverts this, so equal angles give false for Clockwise and true otherwise.
            if (DeviceSweepDirection == SweepDirection.Clockwise)
            {
                if (Pb1.Angle > Pb2.Angle)
                    DeviceIsOver = true;
                else
                    DeviceIsOver = false;
            }
            else
            {
                if (Pb1.Angle > Pb2.Angle)
                    DeviceIsOver = false;
                else
                    DeviceIsOver = true;
            }


        }

        /// <summary>
        /// Example with Pb1 (0°, 4), Pb2 (90°, 3) and Ps (0°, 7): Lenb 5, LPb1 3, LPb2 √58, Wvk ≈
        /// 143.13°, and the height is sin(143.13°)·3 = 1.8. A missing reading or any exception
        /// returns -1; NaN geometry returns 0.
        /// </summary>
        public decimal CalculateDistance(Measurepoint Ps)
        {
            try
            {
                #region SSS
                if (Ps == null || !Ps.Angle.HasValue || !Ps.Length.HasValue)
                {
                    return -1;
                }

                // Lenb and Wik are rebuilt on every call, so changes to Pb1, Pb2 or CircleRadius
                // take effect at once.
                SetupBaseValues();

                var height = 0.0;
                var wis = Math.Abs(Pb1.Angle.Value - Ps.Angle.Value);
                LPb1 = SWS(Ps.Length.Value, wis, Pb1.Length.Value);

                var wjs = Math.Abs(Pb2.Angle.Value - Ps.Angle.Value);
                LPb2 = SWS(Ps.Length.Value, wjs, Pb2.Length.Value);

                // Wvk is the angle at Pb1 between the directions to Ps and to Pb2. Noisy readings
                // that cannot close a triangle push the Acos argument out of range and yield NaN.
                Wvk = SSS(LPb1, LPb2, Lenb);

                if (CircleRadius > 0)
                {
                    // The centre is taken at Wik beyond the chord on the side away from Ps, so the
                    // angle at Pb1 is Wvk + Wik. Subtracting the radius leaves the distance beyond
                    // the arc, which is negative when Ps is inside.
                    height = SWS(LPb1, (Wvk + Wik), CircleRadius);
                    height = height - CircleRadius;
                }
                else
                {
                    // Acos keeps Wvk within 0–180°, so this perpendicular distance to the chord is
                    // never negative.
                    height = CalcHeight(LPb1, Wvk);
                }
                #endregion

                // This happens, for example, when Lenb exceeds twice CircleRadius and Wik becomes
                // NaN.
                if (Double.IsNaN(height))
                {
                    return 0;
                }
                return Convert.ToDecimal(height);
            }
            catch (Exception)
            {
                MessageBox.Show("Konnte Messwert nicht berechnen");
                return -1;
            }
        }

        /// <summary>
        /// Zero returns at once; otherwise the sign picks which MathHelper routine trims the value,
        /// and any exception shows its full text and returns -1.
        /// </summary>
        public decimal RoundDistance(decimal distance, int digitsAfterPoint)
        {
            try
            {
                if (distance == 0) return 0;
                decimal temp = 0;

                if (distance > 0)
                {
                    temp = MathHelper.FloorAfterPoint(distance, digitsAfterPoint);
                }
                else
                {
                    temp = MathHelper.CeilingAfterPoint(distance, digitsAfterPoint);
                }
                
                return temp;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in Distance Rounding: " + ex.ToString());
                return -1;
            }
        }

        public decimal RoundDistanceForHighPrecision(decimal distance)
        {
            return RoundDistance(distance, 3);
        }

        public decimal RoundDistance(decimal distance)
        {
            return RoundDistance(distance, 2);
        }

        public double CalcHeight(double sideB, double angleA)
        {
            return Math.Sin(DegreeToRadian(angleA)) * sideB;
        }

        /// <summary>
        /// Returns false and leaves Wib, Lenb and Wik unchanged if either point lacks a length or
        /// angle.
        /// </summary>
        public bool SetupBaseValues()
        {
            if (Pb1 == null || Pb2 == null) return false;
            if (Pb1.Length == null || Pb1.Angle == null) return false;
            if (Pb2.Length == null || Pb2.Angle == null) return false;

            Wib = Math.Abs(Pb1.Angle.Value - Pb2.Angle.Value);
            Lenb = SWS(Pb1.Length.Value, Wib, Pb2.Length.Value);
            if (CircleRadius > 0)
            {
                Wik = IsoscelesTriangleAngle(CircleRadius, Lenb);
            }
            return true;
        }

        /// <summary>
        /// This reduces to acos(sideC / (2·sideAB)); legs 5 and base 6 give acos(0.6) ≈ 53.13°, and
        /// a base longer than 2·sideAB gives NaN.
        /// </summary>
        public double IsoscelesTriangleAngle(double sideAB, double sideC)
        {
            return RadianToDegree(Math.Acos(Math.Pow(sideC, 2) / (2 * sideAB * sideC)));
        }

        /// <summary>
        /// The result is in degrees and is the angle between sideA and sideC; SSS(3, 5, 4) gives
        /// 90°.
        /// </summary>
        public double SSS(double sideA, double sideB, double sideC)
        {
            //cos(a) == (pow(opp, 2) + pow(len, 2) - pow(hyp, 2)) / (2 * opp * len); | opp = a, len = c, hyp = b
            return RadianToDegree(Math.Acos((Math.Pow(sideA, 2) + (Math.Pow(sideC, 2)) - Math.Pow(sideB, 2)) / (2 * sideA * sideC)));
        }

        /// <summary>
        /// The angle is in degrees: SWS(3, 90, 4) = 5, and an angle of 0 gives |sideA − sideC|.
        /// </summary>
        public double SWS(double sideA, double angleB, double sideC)
        {
            //b = Math.Sqrt(a^2+c^2-2acCosb);
            return Math.Sqrt(Math.Pow(sideA, 2) + Math.Pow(sideC, 2) - (2 * sideA * sideC) * Math.Cos(DegreeToRadian(angleB)));
        }

        public static double DegreeToRadian(double angle)
        {
            return PI * angle / 180.0;
        }

        public static double RadianToDegree(double angle)
        {
            return angle * (180.0 / PI);
        }

        /// <summary>
        /// For example, 10, 30 and 36 give 10 + 0.5 + 0.01 = 10.51.
        /// </summary>
        public static double DegreeAngleToDouble(double degrees, double minutes, double seconds)
        {
            return degrees + minutes / 60 + seconds / 3600;
        }

        /// <summary>
        /// Invariant culture makes '.' the decimal separator whatever the system locale; a parse
        /// failure is logged at debug level and returns -1.
        /// </summary>
        public static double DegreeAngleToDouble(string degrees, string minutes, string seconds)
        {
            try
            {
                var degree = Double.Parse(degrees, CultureInfo.InvariantCulture);
                var minute = Double.Parse(minutes, CultureInfo.InvariantCulture);
                var second = Double.Parse(seconds, CultureInfo.InvariantCulture);
                return DegreeAngleToDouble(degree, minute, second);
            }
            catch (Exception)
            {
                GlobalListener.Instance.NotifyGlobalLog("Distance Calculator", "Unable to convert string Degrees to Double", GlobalLogLevel.Debug);
                return -1;
            }
        }

        /// <summary>
        /// Only CircleRadius and BoardDistance raise this event; the other properties change
        /// without notice.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
             PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
