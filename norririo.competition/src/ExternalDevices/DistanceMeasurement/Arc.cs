/*
 * Builds the outline of a circular arc as a WPF shape: DefiningGeometry reads the five dependency
 * properties, maps StartAngle and EndAngle to points on the circle with PointAtAngle, and lets the
 * sign and size of EndAngle minus StartAngle pick the drawing direction and the arc size flag.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace norririo.competition.ExternalDevices.DistanceMeasurement
{
    /// <summary>
    /// Circular arc shape around Center: StartAngle and EndAngle in radians, measured as in the
    /// canvas (x right, y down, so growing angles turn clockwise on screen). SmallAngle draws the
    /// shorter of the two arcs between the end points.
    /// </summary>
    public class Arc : Shape
    {
        /// <summary>
        /// Each property is registered with AffectsRender and AffectsMeasure, so any change makes
        /// WPF measure and redraw the shape with fresh geometry.
        /// </summary>
        public static readonly DependencyProperty CenterProperty = DependencyProperty.Register(nameof(Center), typeof(Point), typeof(Arc),
            new FrameworkPropertyMetadata(new Point(0, 0), FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty StartAngleProperty = DependencyProperty.Register(nameof(StartAngle), typeof(double), typeof(Arc),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty EndAngleProperty = DependencyProperty.Register(nameof(EndAngle), typeof(double), typeof(Arc),
            new FrameworkPropertyMetadata(Math.PI / 2, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty RadiusProperty = DependencyProperty.Register(nameof(Radius), typeof(double), typeof(Arc),
            new FrameworkPropertyMetadata(10.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty SmallAngleProperty = DependencyProperty.Register(nameof(SmallAngle), typeof(bool), typeof(Arc),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

        public Point Center
        {
            get => (Point)GetValue(CenterProperty);
            set => SetValue(CenterProperty, value);
        }

        public double StartAngle
        {
            get => (double)GetValue(StartAngleProperty);
            set => SetValue(StartAngleProperty, value);
        }

        public double EndAngle
        {
            get => (double)GetValue(EndAngleProperty);
            set => SetValue(EndAngleProperty, value);
        }

        public double Radius
        {
            get => (double)GetValue(RadiusProperty);
            set => SetValue(RadiusProperty, value);
        }

        public bool SmallAngle
        {
            get => (bool)GetValue(SmallAngleProperty);
            set => SetValue(SmallAngleProperty, value);
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                var start = PointAtAngle(StartAngle);
                var end = PointAtAngle(EndAngle);
                // The sweep keeps its sign: the defaults 0 and π/2 give π/2, while 0 to 3π/2 gives
                // 3π/2.
                double sweep = EndAngle - StartAngle;
                // Set only when SmallAngle is false and the sweep exceeds π, as for 3π/2; a sweep
                // of exactly π leaves it clear.
                bool largeArc = !SmallAngle && Math.Abs(sweep) > Math.PI;

                var geometry = new StreamGeometry();
                using (var context = geometry.Open())
                {
                    // Not filled and not closed, so only the stroke of the arc is drawn.
                    context.BeginFigure(start, false, false);
                    // A sweep of zero or more turns clockwise and a negative one counterclockwise;
                    // with the defaults and Center (0,0) the arc runs from (10,0) to about (0,10).
                    context.ArcTo(end, new Size(Radius, Radius), 0.0, largeArc,
                        sweep >= 0 ? SweepDirection.Clockwise : SweepDirection.Counterclockwise, true, false);
                }
                // Freezing makes the geometry read-only; a new one is built on every get.
                geometry.Freeze();
                return geometry;
            }
        }

        private Point PointAtAngle(double angle)
        {
            // Angle 0 lies Radius to the right of Center.
            return new Point(Center.X + Radius * Math.Cos(angle), Center.Y + Radius * Math.Sin(angle));
        }
    }
}
