/*
 * Draws a scaled plan of a jump runway and pit, a ball-throw field, or a throwing circle with
 * sector arcs on cv_drawincanvas. It also steps the user through a two-point calibration of a
 * measuring device. SetDistanceCalculator must run first: the DistanceCalculator it installs
 * supplies the geometry that places the device and hit icons, and it computes and rounds every
 * distance shown. The forward and back buttons move CurrentCalibrationState through
 * SetGuiCalibration from NotCalibrated to FirstPointGiven, SecondPointGiven, TestMeasureDone and
 * Calibrated. FinalizeCalibration stores the accepted points in a JSON file keyed by mode and by
 * the selected circle radius or board distance, and LoadModeCalibration restores an entry younger
 * than 24 hours. Every shape goes through MeterToPixel, so the PixelPerMeter value set for each
 * phase scales the whole drawing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Newtonsoft.Json;
using WPFLocalizeExtension.Extensions;
using norririo.competition.ExternalDevices.LiveDistance;
using norririo.resources;
using norririo.resources.Annotations;

namespace norririo.competition.ExternalDevices.DistanceMeasurement
{
	public partial class ucDistanceGui : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// SetupGui copies one of these spreads into arcSpread. The drawing code converts it with
		/// DegreeToRadian and splits it evenly either side of 90, so the value is the full angular
		/// width of the sector arcs, side lines and calibration markers in throw modes.
		/// </summary>
		private const double JT_ArcSpread = 28.96;
		private const double Throw_ArcSpread = 34.92;
		/// <summary>
		/// Radii in metres offered in cb_Radius and written to DistanceCalculator.CircleRadius.
		/// JT_Radius also fixes the radius of the solid arc in DrawThrowingCircle, whatever radius
		/// is selected.
		/// </summary>
		private const double JT_Radius = 8;
		private const double SP_Radius = 1.0675;
		private const double DT_Radius = 1.25;
		private const double HT_Radius = 1.0675;

		/// <summary>
		/// When true, DrawThrow adds a blue dashed line from the circle centre to the hit point;
		/// nothing else reads it.
		/// </summary>
		private readonly bool DebugMode;

		/// <summary>
		/// Leaves DistanceCalculator unset, so drawing and calibration handlers that dereference it
		/// need SetDistanceCalculator to have been called.
		/// </summary>
		public ucDistanceGui()
		{
			CurrentCalibrationState = CalibrationState.NotCalibrated;
			DistanceStatus = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:edmDistanceStatus_not_calibrated");
			// The dependency properties register null defaults, so each control creates its own
			// Measurepoint objects here. A default object placed in the metadata would be shared
			// by every instance.
			LeftCalibrationpoint = new Measurepoint();
			RightCalibrationPoint = new Measurepoint();
			Measurepoint = new Measurepoint();

			// Starting scale only: SetGuiCalibration switches it to 45 (or
			// ballCalibrationPixelPerMeter) for calibration, and FinalizeCalibration switches it
			// to 10 or 4.2.
			PixelPerMeter = 5;
			InitializeComponent();

			// Set after InitializeComponent, this replaces the JT default from the GuiModeProperty
			// registration with LJ.
			GuiMode = DistanceGuiMode.LJ;
		}



        /// <summary>
        /// Gibt an, ob die Höhe der Wurfscheibe angezeigt werden soll
        /// </summary>
		public bool ShowHeightColumn
        {
			get { return (bool)GetValue(ShowHeightColumnProperty); }
			set { SetValue(ShowHeightColumnProperty, value); }
		}

		/// <summary>
		/// Gibt an, ob das Gerät kalbrieriert werden muss
		/// </summary>
		public bool RequiresCalibration
		{
			get { return (bool)GetValue(RequiresCalibrationProperty); }
			set { SetValue(RequiresCalibrationProperty, value); }
		}

		/// <summary>
		/// A plain property with no change notification. DrawCalibrationMarker, both button
		/// handlers and guiMode_SelectionChanged branch on it, and SetGuiCalibration and the
		/// calibration loaders write it.
		/// </summary>
		public CalibrationState CurrentCalibrationState { get; set; }

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raised by ButtonBase_OnClick with a LivedistanceData built from Measurepoint and the
		/// rounded Distance, after the canvas has been redrawn.
		/// </summary>
		public event ManualDistanceMeasurement OnManualDistanceMeasurement;

		public string DistanceStatus
		{
			get { return (string)GetValue(DistanceStatusProperty); }
			set { SetValue(DistanceStatusProperty, value); }
		}

		public string CalibrationFile
		{
			get { return (string)GetValue(CalibrationFileProperty); }
			set { SetValue(CalibrationFileProperty, value); }
		}

		/// <summary>
		/// Distance and DistanceHighPrecision come from the same raw CalculateDistance result,
		/// rounded by RoundDistance and RoundDistanceForHighPrecision respectively.
		/// FinalizeCalibration tests Distance, not the high-precision value.
		/// </summary>
		public decimal Distance
		{
			get { return (decimal)GetValue(DistanceProperty); }
			set { SetValue(DistanceProperty, value); }
		}

		public decimal DistanceHighPrecision
		{
			get { return (decimal)GetValue(DistanceHighPrecisionProperty); }
			set { SetValue(DistanceHighPrecisionProperty, value); }
		}

		public bool ShowHeighPrecisionDistance
		{
			get { return (bool)GetValue(ShowHeighPrecisionDistanceProperty); }
			set { SetValue(ShowHeighPrecisionDistanceProperty, value); }
		}

		private DistanceCalculator _distanceCalculator;
		/// <summary>
		/// A plain CLR property rather than a dependency property, so the setter raises
		/// PropertyChanged itself for bindings.
		/// </summary>
		public DistanceCalculator DistanceCalculator
		{
			get { return _distanceCalculator; }
			set { _distanceCalculator = value;
				OnPropertyChanged(nameof(DistanceCalculator));
			}
		}

		public Measurepoint LeftCalibrationpoint
		{
			get { return (Measurepoint)GetValue(LeftCalibrationpointProperty); }
			set { SetValue(LeftCalibrationpointProperty, value); }
		}

		public Measurepoint RightCalibrationPoint
		{
			get { return (Measurepoint)GetValue(RightCalibrationPointProperty); }
			set { SetValue(RightCalibrationPointProperty, value); }
		}

		public Measurepoint Measurepoint
		{
			get { return (Measurepoint)GetValue(MeasurepointProperty); }
			set { SetValue(MeasurepointProperty, value); }
		}

		public DistanceGuiMode GuiMode
		{
			get { return (DistanceGuiMode)GetValue(GuiModeProperty); }
			set { SetValue(GuiModeProperty, value); }
		}

		private readonly Brush BorderLinesBrush = Brushes.White;


		/// <summary>
		/// Metres used by DrawJump. Runway, pit, the space beyond the pit and lenUnderSpace add up
		/// to the canvas height, and the pit width plus a 1 m margin on each side gives the width.
		/// For example, (14 + 9 + 3) m at 45 px/m is 1170 px high and (5 + 2) m is 315 px wide when
		/// lenUnderSpace holds its default of zero.
		/// </summary>
		private readonly double lenAnlauf = 14;
		private readonly double lenGrube = 9;
		private readonly double lenOverSpace = 3;
		private readonly double lenUnderSpace;
		private readonly double lenSpaceSide = 1;
		private readonly double widthGrube = 5;
		#region Throw Specific
		/// <summary>
		/// Written only in the throw branches of SetupGui. Jump and ball modes keep whatever value
		/// was there before, which is harmless because only throw drawing and throw calibration
		/// markers read it.
		/// </summary>
		private  double arcSpread;
		#endregion

		/// <summary>
		/// Pixel position of the throwing-circle centre, set by DrawThrow. DrawCalibrationMarker
		/// and the throw-mode scroll in SetGuiCalibration read it, so they depend on DrawThrow
		/// having run for the current scale.
		/// </summary>
		private Point Center;

		/// <summary>
		/// Metres from the canvas bottom to the reference line. DrawJump sets it to the top of the
		/// takeoff board and DrawBall sets it to ballMaxDistance. Calibration markers and scrolling
		/// reuse whatever the last drawing left here.
		/// </summary>
		private double jumpboardDistance = 0;

		/// <summary>
		/// Pixels, not metres: DrawThrow sets it to MeterToPixel(2 × CircleRadius), so it must be
		/// recomputed whenever the scale or radius changes.
		/// </summary>
		private double ThrowingCircleDiameter = 0;


		/// <summary>
		/// Ball-field geometry in metres. With ballCalibrationPixelPerMeter of 7, the canvas is
		/// (120 + 8) × 7 = 896 px high and 50 × 7 = 350 px wide.
		/// </summary>
		private readonly double ballMaxDistance = 120;
		private readonly double ballFieldWidth = 50;
		private readonly double ballSpaceBehindLine = 8;
		private readonly double ballLineWidth = 30;
		private readonly double ballCalibrationPixelPerMeter = 7;

		/// <summary>
		/// Time Zur Anzeige der Messstrecke als texterläuterung.
		/// </summary>
		private string CircleRadiusBoardDistanceInfo = "";

		/// <summary>
		/// Pixels per metre used by MeterToPixel and PixelToMeter. Changing it has no visible
		/// effect until the next DrawJumpHit.
		/// </summary>
		public double PixelPerMeter { get; set; }

		/// <summary>
		///		Stellt die Berechnungsklasse ein.
		/// </summary>
		/// <param name="dc">Zuvor erstellte Berechnungsklasse</param>
		public void SetDistanceCalculator(DistanceCalculator dc)
		{
			DistanceCalculator = dc;
			// Empty calibration points go in before SetupBaseValues, so the calculator's base
			// values start without calibration data. The sweep direction is fixed before that
			// computation.
			DistanceCalculator.SetCalibrationPoints(new Measurepoint(), new Measurepoint());
			DistanceCalculator.DeviceSweepDirection = SweepDirection.Counterclockwise;
			DistanceCalculator.SetupBaseValues();

			// SetupGui dereferences DistanceCalculator, so it has to follow the assignment above.
			SetupGui();

			SetGuiCalibration(CalibrationState.NotCalibrated);
		}

		/// <summary>
		/// Rebuilds the radius and board-distance choices for the current GuiMode and shows only
		/// the matching panel. It then selects the first entry of each list and redraws, so it also
		/// runs when the mode changes.
		/// </summary>
		private void SetupGui()
		{
			sp_Radius.Visibility = Visibility.Collapsed;
			sp_BoardDistance.Visibility = Visibility.Collapsed;

			// Both lists are cleared so that items from the previous mode never remain. Throw
			// modes fill only cb_Radius, while jump and ball modes fill only cb_BoardDistance.
			cb_Radius.Items.Clear();
			cb_BoardDistance.Items.Clear();

			DistanceCalculator.CircleRadius = -1; // unknown circle radius
			DistanceCalculator.BoardDistance = 1; // unknown board distance

			switch (GuiMode)
			{
				// Javelin offers 8 m first and makes it the active radius, with the DT and HT
				// radii as alternatives. The sector uses the narrower JT_ArcSpread.
				case DistanceGuiMode.JT:
					cb_Radius.Items.Add(8d);
					cb_Radius.Items.Add(DT_Radius);
					cb_Radius.Items.Add(HT_Radius);
					DistanceCalculator.CircleRadius = 8;
					arcSpread = JT_ArcSpread;
					sp_Radius.Visibility = Visibility.Visible;

					break;
				// Ball mode offers a single board distance of 0 and sets no radius, so
				// CircleRadius stays at -1.
				case DistanceGuiMode.BALL:
					cb_BoardDistance.Items.Add(0);
					sp_BoardDistance.Visibility = Visibility.Visible;
					break;

				case DistanceGuiMode.SP:

					cb_Radius.Items.Add(SP_Radius);
					cb_Radius.Items.Add(DT_Radius);
					DistanceCalculator.CircleRadius = SP_Radius;
					arcSpread = Throw_ArcSpread;
					sp_Radius.Visibility = Visibility.Visible;

					break;
				case DistanceGuiMode.CT:
					cb_Radius.Items.Add(SP_Radius);
					cb_Radius.Items.Add(DT_Radius);
					DistanceCalculator.CircleRadius = SP_Radius;
					arcSpread = Throw_ArcSpread;
					sp_Radius.Visibility = Visibility.Visible;

					break;
				case DistanceGuiMode.DT:
					cb_Radius.Items.Add(DT_Radius);
					cb_Radius.Items.Add(HT_Radius);
					DistanceCalculator.CircleRadius = DT_Radius;
					arcSpread = Throw_ArcSpread;
					sp_Radius.Visibility = Visibility.Visible;

					break;
				case DistanceGuiMode.HT:
					cb_Radius.Items.Add(HT_Radius);
					DistanceCalculator.CircleRadius = HT_Radius;
					arcSpread = Throw_ArcSpread;
					sp_Radius.Visibility = Visibility.Visible;

					break;
				// Jump modes add ints rather than doubles. cb_Parameter_Changed later parses their
				// text into BoardDistance.
				case DistanceGuiMode.LJ:
					cb_BoardDistance.Items.Add(1);
					cb_BoardDistance.Items.Add(3);
					sp_BoardDistance.Visibility = Visibility.Visible;
					break;
				case DistanceGuiMode.TJ:
					// The first item, 13, becomes the selected default once SelectedIndex is set
					// to 0 below.
					cb_BoardDistance.Items.Add(13);
					cb_BoardDistance.Items.Add(11);
					cb_BoardDistance.Items.Add(9);
					cb_BoardDistance.Items.Add(7);
					cb_BoardDistance.Items.Add(5);
					sp_BoardDistance.Visibility = Visibility.Visible;
					break;
			}

			// Selecting index 0 in both lists makes the first entry current. For the list that has
			// items, this can fire the selection handler that reloads a stored calibration.
			cb_BoardDistance.SelectedIndex = 0;
			cb_Radius.SelectedIndex = 0;

			// Redraws for the new mode. The return value is ignored here, so a drawing failure
			// leaves the canvas as DrawJumpHit left it.
			DrawJumpHit();
		}

		/// <summary>
		/// Zeichnet das Kanvas des Weit / Dreifachsprungs
		/// </summary>
		private void DrawJump()
		{
			// With the default 5 px/m, the jump canvas is (9 + 14 + 3) × 5 = 130 px high and 7 × 5
			// = 35 px wide. Clearing the children drops every shape from the previous drawing
			// before the new ones are added.
			cv_drawincanvas.Background = Brushes.IndianRed;
			cv_drawincanvas.Children.Clear();
			cv_drawincanvas.Height = MeterToPixel(lenGrube + lenAnlauf + lenOverSpace + lenUnderSpace);
			cv_drawincanvas.Width = MeterToPixel(widthGrube + 2 * lenSpaceSide);

			#region Falls der SprungbalkenLänge bekannt ist; Eine Rechnung würde eine Ziemlich wilde zick zack kurve gene, einem kann schlecht werden.
			// Uses 1.2 m when the calculator has no positive Lenb. This width drives the board
			// rectangles and the half-board shift that puts the x origin at the board's left end.
			double boardLength = 1.2;
			if (DistanceCalculator.Lenb > 0)
			{
				boardLength = DistanceCalculator.Lenb;
			}

			#endregion Falls der SprungbalkenLänge bekannt ist

			#region Weichmatte
			Rectangle weichmatte = new Rectangle();
			weichmatte.Width = MeterToPixel(widthGrube);
			weichmatte.Height = MeterToPixel(lenGrube);
			weichmatte.Fill = new SolidColorBrush(Color.FromRgb(195, 142, 99));
			weichmatte.Stroke = Brushes.White;
			weichmatte.StrokeThickness = 1;

			cv_drawincanvas.Children.Add(weichmatte);

			Canvas.SetLeft(weichmatte, (cv_drawincanvas.Width / 2) - (weichmatte.Width / 2));
			// The pit's bottom edge sits lenOverSpace metres plus 1 px above the canvas bottom.
			// Its top therefore lies 12 m up from the bottom.
			Canvas.SetTop(weichmatte, cv_drawincanvas.Height - weichmatte.Height - MeterToPixel(lenOverSpace) - 1);

			Rectangle takeOffArea = new Rectangle();
			takeOffArea.Width = MeterToPixel(boardLength);
			takeOffArea.Height = MeterToPixel(lenAnlauf);
			takeOffArea.Fill = Brushes.IndianRed;
			takeOffArea.Stroke = Brushes.White;
			takeOffArea.StrokeThickness = 1;

			cv_drawincanvas.Children.Add(takeOffArea);

			Canvas.SetLeft(takeOffArea, (cv_drawincanvas.Width / 2) - (takeOffArea.Width / 2));
			// The runway rectangle starts where the pit ends and runs 14 m up. With lenUnderSpace
			// at zero it reaches the canvas top.
			Canvas.SetTop(takeOffArea, cv_drawincanvas.Height - weichmatte.Height - takeOffArea.Height - MeterToPixel(lenOverSpace));

			const double brettHöhe = 0.2;
			Rectangle takeOffBoard = new Rectangle();
			takeOffBoard.Width = MeterToPixel(boardLength);
			takeOffBoard.Height = MeterToPixel(brettHöhe);
			takeOffBoard.Fill = Brushes.White;
			takeOffBoard.Stroke = Brushes.White;
			takeOffBoard.StrokeThickness = 1;

			cv_drawincanvas.Children.Add(takeOffBoard);

			Canvas.SetLeft(takeOffBoard, (cv_drawincanvas.Width / 2) - (takeOffBoard.Width / 2));
			// Height of the board's top edge above the canvas bottom. For LJ with board distance
			// 1: 1 + 3 + 9 + 0.2 = 13.2 m, so the takeoff line at 13.0 m lies 1 m past the pit
			// edge.
			jumpboardDistance = DistanceCalculator.BoardDistance + lenOverSpace + lenGrube + brettHöhe;
			Canvas.SetTop(takeOffBoard, cv_drawincanvas.Height - MeterToPixel(jumpboardDistance));


			#region Bahnlinie
			// Dashed line across the full pit width at the takeoff line, jumpboardDistance minus
			// the 0.2 m board depth.
			Line bahnLinie = new Line();
			bahnLinie.Stroke = Brushes.Black;
			bahnLinie.StrokeDashArray = new DoubleCollection();
			bahnLinie.StrokeDashArray.Add(4);
			bahnLinie.StrokeDashArray.Add(4);
			bahnLinie.X1 = cv_drawincanvas.Width / 2 - MeterToPixel(widthGrube) / 2;
			bahnLinie.X2 = cv_drawincanvas.Width / 2 + MeterToPixel(widthGrube) / 2;
			bahnLinie.Y1 = cv_drawincanvas.Height - MeterToPixel(jumpboardDistance - brettHöhe);
			bahnLinie.Y2 = cv_drawincanvas.Height - MeterToPixel(jumpboardDistance - brettHöhe);
			cv_drawincanvas.Children.Add(bahnLinie);
			#endregion

			// The black strip is half the board depth tall, and its top edge lies on the takeoff
			// line.
			Rectangle breitoderDreifachSprunglinie = new Rectangle();
			breitoderDreifachSprunglinie.Width = MeterToPixel(boardLength);
			breitoderDreifachSprunglinie.Height = MeterToPixel(brettHöhe / 2);
			breitoderDreifachSprunglinie.Fill = Brushes.Black;
			breitoderDreifachSprunglinie.Stroke = Brushes.Black;
			breitoderDreifachSprunglinie.StrokeThickness = 1;

			cv_drawincanvas.Children.Add(breitoderDreifachSprunglinie);

			Canvas.SetLeft(breitoderDreifachSprunglinie, (cv_drawincanvas.Width / 2) - (breitoderDreifachSprunglinie.Width / 2));
			Canvas.SetTop(breitoderDreifachSprunglinie, cv_drawincanvas.Height - MeterToPixel(jumpboardDistance - brettHöhe));
			#endregion

			#region Hitpoint
			// The icons are added before the guard below, so without both lengths they stay at the
			// canvas origin with no position set.
			Image hitPoint = new Image();
			BitmapImage hitImage = new BitmapImage(new System.Uri(@"pack://application:,,,/norririo.resources;component/Resources/32/hiticon.png"));
			hitPoint.Width = 15;
			hitPoint.Height = 15;
			hitPoint.Source = hitImage;
			cv_drawincanvas.Children.Add(hitPoint);

			#endregion
			#region Device
			Image deviceLeft = new Image();
			BitmapImage deviceImage = new BitmapImage(new System.Uri(@"pack://application:,,,/norririo.resources;component/Resources/32/devices.png"));
			deviceLeft.Width = 15;
			deviceLeft.Height = 15;
			deviceLeft.Source = deviceImage;
			cv_drawincanvas.Children.Add(deviceLeft);

			#endregion

			// Without both Pb1 and Pb2 lengths, SSS and the casts below cannot be used. The
			// drawing stops after the static field.
			if (!DistanceCalculator.Pb1.Length.HasValue || !DistanceCalculator.Pb2.Length.HasValue)
			{
				return;
			}

			// The angle from SSS of the two device lengths and Lenb, together with Pb1.Length,
			// places the device relative to the board.
			double startAngle = DistanceCalculator.SSS((double)DistanceCalculator.Pb1.Length, (double)DistanceCalculator.Pb2.Length, (double)DistanceCalculator.Lenb);

			double PB1X;
			PB1X = Math.Cos(DistanceCalculator.DegreeToRadian(startAngle));
			PB1X *= (double)DistanceCalculator.Pb1.Length;
			// Subtracting half the board length moves the origin from the board centre to its left
			// end, where the first (left) calibration marker is drawn.
			PB1X -= (boardLength / 2);
			PB1X = MeterToPixel(PB1X);

			double PB1Y;
			PB1Y = Math.Sin(DistanceCalculator.DegreeToRadian(startAngle));
			PB1Y *= (double)DistanceCalculator.Pb1.Length;

			// DeviceIsOver puts the device below the board on the canvas, toward the pit.
			// Otherwise it goes above the board, toward the runway.
			if (DistanceCalculator.DeviceIsOver)
			{
				PB1Y = jumpboardDistance - PB1Y;
			}
			else
			{
				PB1Y = jumpboardDistance + PB1Y;
			}
			PB1Y = MeterToPixel(PB1Y);

			// The icon is centred on the computed point by subtracting half its 15 px size. The y
			// value is flipped because the canvas y grows downward while metres are counted up
			// from the bottom.
			Canvas.SetLeft(deviceLeft, (cv_drawincanvas.Width / 2) + PB1X - deviceLeft.Width / 2);
			Canvas.SetTop(deviceLeft, cv_drawincanvas.Height - PB1Y - deviceLeft.Height / 2);

			double hitPointX;
			// The hit point uses Wvk and LPb1 instead of the device angle, with the same
			// half-board x shift.
			hitPointX = Math.Cos(DistanceCalculator.DegreeToRadian(DistanceCalculator.Wvk)) * DistanceCalculator.LPb1;

			hitPointX -= (boardLength / 2);
			hitPointX = MeterToPixel(hitPointX);

			double hitPointY;
			hitPointY = Math.Sin(DistanceCalculator.DegreeToRadian(DistanceCalculator.Wvk)) * DistanceCalculator.LPb1;

			// Measured down from the takeoff line (board top minus brettHöhe), so positive sine
			// values put the hit into the pit.
			hitPointY = jumpboardDistance - hitPointY - brettHöhe;
			hitPointY = MeterToPixel(hitPointY);

			Canvas.SetLeft(hitPoint, (cv_drawincanvas.Width / 2) + hitPointX - hitPoint.Width / 2);
			Canvas.SetTop(hitPoint, cv_drawincanvas.Height - hitPointY - hitPoint.Height / 2);

			// The red dashed line drops straight from the takeoff line to the hit point at the
			// hit's x, showing the measured distance as a perpendicular to the line.
			Line drawPb1 = new Line();
			drawPb1.Stroke = Brushes.Red;
			drawPb1.StrokeThickness = 2;
			drawPb1.StrokeDashArray = new DoubleCollection();
			drawPb1.StrokeDashArray.Add(4);
			drawPb1.StrokeDashArray.Add(4);
			drawPb1.X1 = cv_drawincanvas.Width / 2 + hitPointX;
			drawPb1.Y1 = cv_drawincanvas.Height - MeterToPixel(jumpboardDistance - brettHöhe);
			drawPb1.X2 = cv_drawincanvas.Width / 2 + hitPointX;
			drawPb1.Y2 = cv_drawincanvas.Height - hitPointY;
			cv_drawincanvas.Children.Add(drawPb1);


			#region Weitsprung Linien

			// White guide lines measured from the takeoff line: 4–8 m for LJ and 14–18 m for TJ.
			if (GuiMode == DistanceGuiMode.LJ)
			{
				DrawHorizontalJumpLine(4, jumpboardDistance - brettHöhe);
				DrawHorizontalJumpLine(5, jumpboardDistance - brettHöhe);
				DrawHorizontalJumpLine(6, jumpboardDistance - brettHöhe);
				DrawHorizontalJumpLine(7, jumpboardDistance - brettHöhe);
				DrawHorizontalJumpLine(8, jumpboardDistance - brettHöhe);
			}
			else if (GuiMode == DistanceGuiMode.TJ)
			{
				DrawHorizontalJumpLine(14, jumpboardDistance - brettHöhe);
				DrawHorizontalJumpLine(15, jumpboardDistance - brettHöhe);
				DrawHorizontalJumpLine(16, jumpboardDistance - brettHöhe);
				DrawHorizontalJumpLine(17, jumpboardDistance - brettHöhe);
				DrawHorizontalJumpLine(18, jumpboardDistance - brettHöhe);
			}


			#endregion
		}

		/// <summary>
		/// Uses the same device and hit placement as DrawJump, but jumpboardDistance is fixed at
		/// ballMaxDistance and the hit is measured from the ball line with no board depth
		/// subtracted.
		/// </summary>
		private void DrawBall()
		{
			cv_drawincanvas.Background = Brushes.DarkGreen;
			cv_drawincanvas.Children.Clear();
			cv_drawincanvas.Height = MeterToPixel(ballMaxDistance + ballSpaceBehindLine);
			cv_drawincanvas.Width = MeterToPixel(ballFieldWidth);
			double middle = cv_drawincanvas.Width / 2;

			double boardLength = 1.2;
			if (DistanceCalculator.Lenb > 0)
			{
				boardLength = DistanceCalculator.Lenb;
			}

			// With a canvas of 128 m and a reference of 120 m, the ball line falls
			// ballSpaceBehindLine (8 m) below the top. At 7 px/m that is y = 56.
			jumpboardDistance = ballMaxDistance;

			// One line every 10 m past the ball line, down to the canvas bottom. At index 10 the
			// line sits 110 m above the bottom, i.e. 10 m past the ball line; 50 m and 100 m get
			// solid 2 px lines.
			for (int index = 10; index <= ballMaxDistance;index+= 10)
			{
				Line bahnLinie = new Line();
				bahnLinie.Stroke = Brushes.White;
				bahnLinie.StrokeThickness = index % 50 ==0 ? 2:1;

				if (index% 50 !=0)  // solid line every 50 meters, dashed lines in between
				{
					bahnLinie.StrokeDashArray = new DoubleCollection();
					bahnLinie.StrokeDashArray.Add(6);
					bahnLinie.StrokeDashArray.Add(4);
				}

				bahnLinie.X1 = 0;
				bahnLinie.X2 = cv_drawincanvas.Width;
				bahnLinie.Y1 = cv_drawincanvas.Height - MeterToPixel(jumpboardDistance - index);
				bahnLinie.Y2 = bahnLinie.Y1;
				cv_drawincanvas.Children.Add(bahnLinie);
			}


			double ballLine = cv_drawincanvas.Height - MeterToPixel(jumpboardDistance);
			Line line = new Line();
			line.Stroke = Brushes.White;
			line.StrokeThickness = 9;
			line.X1 = middle - MeterToPixel(ballLineWidth) / 2;
			line.X2 = middle + MeterToPixel(ballLineWidth) / 2;
			line.Y1 = ballLine;
			line.Y2 = ballLine;

			cv_drawincanvas.Children.Add(line);

			Line colorLine = new Line();
			colorLine.Stroke = Brushes.Black;
			colorLine.StrokeThickness = 4;
			colorLine.X1 = line.X1;
			colorLine.X2 = line.X2;
			colorLine.Y1 = ballLine + 6;
			colorLine.Y2 = ballLine + 6;

			cv_drawincanvas.Children.Add(colorLine);


			#region Hitpoint
			Image hitPoint = new Image();
			BitmapImage hitImage = new BitmapImage(new System.Uri(@"pack://application:,,,/norririo.resources;component/Resources/32/hiticon.png"));
			hitPoint.Width = 15;
			hitPoint.Height = 15;
			hitPoint.Source = hitImage;
			cv_drawincanvas.Children.Add(hitPoint);

			#endregion
			#region Device
			Image deviceLeft = new Image();
			BitmapImage deviceImage = new BitmapImage(new System.Uri(@"pack://application:,,,/norririo.resources;component/Resources/32/devices.png"));
			deviceLeft.Width = 15;
			deviceLeft.Height = 15;
			deviceLeft.Source = deviceImage;
			cv_drawincanvas.Children.Add(deviceLeft);

			#endregion

			// Same guard as in DrawJump: the icons stay unpositioned when either device length is
			// missing.
			if (!DistanceCalculator.Pb1.Length.HasValue || !DistanceCalculator.Pb2.Length.HasValue)
			{
				return;
			}

			double startAngle = DistanceCalculator.SSS((double)DistanceCalculator.Pb1.Length, (double)DistanceCalculator.Pb2.Length, (double)DistanceCalculator.Lenb);

			double PB1X;
			PB1X = Math.Cos(DistanceCalculator.DegreeToRadian(startAngle));
			PB1X *= (double)DistanceCalculator.Pb1.Length;
			PB1X -= (boardLength / 2);
			PB1X = MeterToPixel(PB1X);

			double PB1Y;
			PB1Y = Math.Sin(DistanceCalculator.DegreeToRadian(startAngle));
			PB1Y *= (double)DistanceCalculator.Pb1.Length;

			// DeviceIsOver places the device on the field side of the ball line (downward on the
			// canvas); otherwise it goes behind the line.
			if (DistanceCalculator.DeviceIsOver)
			{
				PB1Y = jumpboardDistance - PB1Y;
			}
			else
			{
				PB1Y = jumpboardDistance + PB1Y;
			}
			PB1Y = MeterToPixel(PB1Y);

			Canvas.SetLeft(deviceLeft, middle + PB1X - deviceLeft.Width / 2);
			Canvas.SetTop(deviceLeft, cv_drawincanvas.Height - PB1Y - deviceLeft.Height / 2);

			double hitPointX;
			hitPointX = Math.Cos((DistanceCalculator.DegreeToRadian(DistanceCalculator.Wvk))) * (DistanceCalculator.LPb1);

			hitPointX -= (boardLength / 2);
			hitPointX = MeterToPixel(hitPointX);

			double hitPointY;
			hitPointY = Math.Sin(DistanceCalculator.DegreeToRadian(DistanceCalculator.Wvk)) * DistanceCalculator.LPb1;

			// The hit lies sin(Wvk) × LPb1 metres past the ball line, away from the canvas top.
			hitPointY = jumpboardDistance - hitPointY;

			hitPointY = MeterToPixel(hitPointY);
			Canvas.SetLeft(hitPoint, middle + hitPointX - hitPoint.Width / 2);
			Canvas.SetTop(hitPoint, cv_drawincanvas.Height - hitPointY - hitPoint.Height / 2);

			Line drawPb1 = new Line();
			drawPb1.Stroke = Brushes.Red;
			drawPb1.StrokeThickness = 2;
			drawPb1.StrokeDashArray = new DoubleCollection();
			drawPb1.StrokeDashArray.Add(4);
			drawPb1.StrokeDashArray.Add(4);
			drawPb1.X1 = middle + hitPointX;
			// The red line runs from the ball line straight down to the hit, at the hit's x.
			drawPb1.Y1 = cv_drawincanvas.Height - MeterToPixel(jumpboardDistance);
			drawPb1.X2 = middle + hitPointX;
			drawPb1.Y2 = cv_drawincanvas.Height - hitPointY;
			cv_drawincanvas.Children.Add(drawPb1);
		}



		/// <summary>
		///		Zeichnet die im Weit und Dreifachsprung eine Horizontale Messlinie
		/// </summary>
		/// <param name="meters">Höhe der Linie von der Absprunglinie aus</param>
		private void DrawHorizontalJumpLine(double meters, double jumpboardDistance)
		{
			Line jumpLine = new Line();
			jumpLine.Stroke = Brushes.White;
			jumpLine.StrokeThickness = 1;
			jumpLine.StrokeDashArray = new DoubleCollection();
			jumpLine.StrokeDashArray.Add(6);
			jumpLine.StrokeDashArray.Add(4);
			// x runs from the 1 m side margin to 6 m, matching the pit's horizontal extent.
			jumpLine.X1 = MeterToPixel(lenSpaceSide);
			jumpLine.Y1 = cv_drawincanvas.Height - MeterToPixel(jumpboardDistance - meters);
			jumpLine.X2 = MeterToPixel(widthGrube + lenSpaceSide);
			jumpLine.Y2 = cv_drawincanvas.Height - MeterToPixel(jumpboardDistance - meters);
			cv_drawincanvas.Children.Add(jumpLine);
		}

		/// <summary>
		/// Zeichnet einen Radialen Bogen.
		/// </summary>
		/// <param name="meters">Wieviele Meter muss der Bogen umfassen?</param>
		private void DrawArc(double meters)
		{
			// 90 ± arcSpread/2 puts the arc symmetric about straight down on the canvas: with
			// DegreeToRadian, an angle of 90 gives cos 0 and sin 1, and canvas y grows downward.
			double boardStartAngle = DistanceCalculator.DegreeToRadian((90 - arcSpread / 2));
			double boardEndAngle = DistanceCalculator.DegreeToRadian((90 + arcSpread / 2));

			Arc arc = new Arc();
			arc.Stroke = BorderLinesBrush;
			arc.StrokeDashArray = new DoubleCollection();
			arc.StrokeDashArray.Add(4);
			arc.StrokeDashArray.Add(4);
			arc.SnapsToDevicePixels = true;
			arc.StartAngle = boardStartAngle;
			arc.EndAngle = boardEndAngle;
			arc.SmallAngle = true;
			arc.Radius = MeterToPixel(meters);
			// The arc's own centre is (0,0), and the element is placed at Center, so its radius is
			// measured from the throwing-circle centre.
			arc.Center = new Point(0.0, 0.0);
			cv_drawincanvas.Children.Add(arc);
			Canvas.SetTop(arc, Center.Y);
			Canvas.SetLeft(arc, Center.X);
		}

		/// <summary>
		///		Zeichnet die 2 Linien, welche die Bögen für die Messung verbindet
		/// </summary>
		/// <param name="maxmeters">Wie Lang müssen die Linien gezeichnet werden?</param>
		private void DrawArcLines(double maxmeters)
		{
			// The two sector side lines start on the circle rim at CircleRadius and run out to
			// maxmeters along the same start and end angles as DrawArc.
			double boardStartAngle = DistanceCalculator.DegreeToRadian((90 - arcSpread / 2));
			double boardEndAngle = DistanceCalculator.DegreeToRadian((90 + arcSpread / 2));


			Line arcStartSpreadLine = new Line();
			arcStartSpreadLine.Stroke = BorderLinesBrush;
			arcStartSpreadLine.StrokeThickness = 1;
			// With SP at 4.2 px/m and spread 34.92, the start angle is 72.54°. The line begins
			// about 1.0675 × 4.2 ≈ 4.5 px from Center and ends (80 + 1.0675) × 4.2 ≈ 340 px out.
			arcStartSpreadLine.X1 = Center.X + Math.Cos(boardStartAngle) * MeterToPixel(DistanceCalculator.CircleRadius);
			arcStartSpreadLine.Y1 = Center.Y + Math.Sin(boardStartAngle) * MeterToPixel(DistanceCalculator.CircleRadius);
			arcStartSpreadLine.X2 = Center.X + Math.Cos(boardStartAngle) * MeterToPixel(maxmeters);
			arcStartSpreadLine.Y2 = Center.Y + Math.Sin(boardStartAngle) * MeterToPixel(maxmeters);
			cv_drawincanvas.Children.Add(arcStartSpreadLine);


			Line acrEndSpreadLine = new Line();
			acrEndSpreadLine.Stroke = BorderLinesBrush;
			acrEndSpreadLine.StrokeThickness = 1;
			acrEndSpreadLine.X1 = Center.X + Math.Cos(boardEndAngle) * MeterToPixel(DistanceCalculator.CircleRadius);
			acrEndSpreadLine.Y1 = Center.Y + Math.Sin(boardEndAngle) * MeterToPixel(DistanceCalculator.CircleRadius);
			acrEndSpreadLine.X2 = Center.X + Math.Cos(boardEndAngle) * MeterToPixel(maxmeters);
			acrEndSpreadLine.Y2 = Center.Y + Math.Sin(boardEndAngle) * MeterToPixel(maxmeters);
			cv_drawincanvas.Children.Add(acrEndSpreadLine);
		}

		/// <summary>
		///		Zeichnet den Tartan für den Wurfbereich und Halbkreis
		/// </summary>
		private void DrawTartan()
		{
			// JT gets an 18.5 m red band starting 10 m above the canvas top, so 8.5 m of it shows.
			// Other throws get a 7 m band from the top edge.
			if (GuiMode == DistanceGuiMode.JT)
			{
				Rectangle halfCircle = new Rectangle();
				halfCircle.Width = cv_drawincanvas.Width;
				halfCircle.Height = MeterToPixel(18.5);
				halfCircle.Fill = Brushes.IndianRed;
				cv_drawincanvas.Children.Add(halfCircle);
				Canvas.SetTop(halfCircle, -MeterToPixel(10));
				Canvas.SetLeft(halfCircle, 0);
			}
			else
			{
				Rectangle toe = new Rectangle();
				toe.Width = cv_drawincanvas.Width;
				toe.Height = MeterToPixel(7);
				toe.Fill = Brushes.IndianRed;
				cv_drawincanvas.Children.Add(toe);
				Canvas.SetTop(toe, 0);
				Canvas.SetLeft(toe, 0);
			}
		}

		/// <summary>
		/// Zeichnet den Wurfkreis
		/// </summary>
		private void DrawThrowingCircle()
		{
			// For JT the circle is filled without outline, and a solid arc at JT_Radius closes the
			// run-up. Other modes get only an outlined circle of the selected radius.
			if (GuiMode == DistanceGuiMode.JT)
			{
				Ellipse ali = new Ellipse();
				ali.Height = ThrowingCircleDiameter;
				ali.Width = ThrowingCircleDiameter;
				ali.Stroke = Brushes.Transparent;
				ali.Fill = Brushes.IndianRed;
				ali.StrokeThickness = 0;
				cv_drawincanvas.Children.Add(ali);
				Canvas.SetTop(ali, Center.Y - ThrowingCircleDiameter / 2);
				Canvas.SetLeft(ali, Center.X - ThrowingCircleDiameter / 2);
				double boardStartAngle = DistanceCalculator.DegreeToRadian((90 - arcSpread / 2));
				double boardEndAngle = DistanceCalculator.DegreeToRadian((90 + arcSpread / 2));
				Arc arc = new Arc();
				arc.Stroke = BorderLinesBrush;
				arc.SnapsToDevicePixels = true;
				arc.StartAngle = boardStartAngle;
				arc.EndAngle = boardEndAngle;
				arc.SmallAngle = true;
				arc.Radius = MeterToPixel(JT_Radius);
				arc.Center = new Point(0.0, 0.0);
				cv_drawincanvas.Children.Add(arc);
				Canvas.SetTop(arc, Center.Y);
				Canvas.SetLeft(arc, Center.X);

				Line halfCircleSpreadLine = new Line();
				halfCircleSpreadLine.Stroke = BorderLinesBrush;
				halfCircleSpreadLine.StrokeThickness = 1;

				// The two vertical lines rise from the rim points at CircleRadius, not at
				// JT_Radius, to the canvas top. They meet the arc ends only when the selected
				// radius is 8.
				halfCircleSpreadLine.X1 = Center.X + Math.Cos(boardStartAngle) * MeterToPixel(DistanceCalculator.CircleRadius);
				halfCircleSpreadLine.Y1 = Center.Y + Math.Sin(boardStartAngle) * MeterToPixel(DistanceCalculator.CircleRadius);
				halfCircleSpreadLine.X2 = halfCircleSpreadLine.X1;
				halfCircleSpreadLine.Y2 = 0;
				cv_drawincanvas.Children.Add(halfCircleSpreadLine);

				halfCircleSpreadLine = new Line();
				halfCircleSpreadLine.Stroke = BorderLinesBrush;
				halfCircleSpreadLine.StrokeThickness = 1;
				halfCircleSpreadLine.X1 = Center.X + Math.Cos(boardEndAngle) * MeterToPixel(DistanceCalculator.CircleRadius);
				halfCircleSpreadLine.Y1 = Center.Y + Math.Sin(boardEndAngle) * MeterToPixel(DistanceCalculator.CircleRadius);
				halfCircleSpreadLine.X2 = halfCircleSpreadLine.X1;
				halfCircleSpreadLine.Y2 = 0;
				cv_drawincanvas.Children.Add(halfCircleSpreadLine);
			}
			else
			{
				Ellipse ali = new Ellipse();
				ali.Height = ThrowingCircleDiameter;
				ali.Width = ThrowingCircleDiameter;

				ali.Stroke = BorderLinesBrush;
				ali.StrokeThickness = 1;
				cv_drawincanvas.Children.Add(ali);
				Canvas.SetTop(ali, Center.Y - ThrowingCircleDiameter / 2);
				Canvas.SetLeft(ali, Center.X - ThrowingCircleDiameter / 2);
			}
		}

		/// <summary>
		/// Zeichnet das Kanvas des Wurfes
		/// </summary>
		private void DrawThrow()
		{
			// Throw canvas is 100 m × 50 m. The centre sits 1 m below the top for JT and 5 m for
			// the others, leaving room for the tartan band above it.
			cv_drawincanvas.Background = Brushes.DarkGreen;
			cv_drawincanvas.Children.Clear();
			cv_drawincanvas.Height = MeterToPixel(100);
			cv_drawincanvas.Width = MeterToPixel(50);

			if (GuiMode == DistanceGuiMode.JT)
				Center = new Point(cv_drawincanvas.Width / 2, MeterToPixel(1));
			else
				Center = new Point(cv_drawincanvas.Width / 2, MeterToPixel(5));

			// Recomputed on every draw, because both the scale and CircleRadius may have changed
			// since the last one.
			ThrowingCircleDiameter = MeterToPixel(DistanceCalculator.CircleRadius * 2);



			// Children later in the collection render above earlier ones. Tartan goes first and
			// the hit and device icons last, so the icons stay visible over the arcs.
			DrawTartan();
			DrawThrowingCircle();
			// Distance arcs at 50–80 m are measured from the rim, hence CircleRadius is added to
			// each radius taken from the centre.
			DrawArc(50 + DistanceCalculator.CircleRadius);
			DrawArc(60 + DistanceCalculator.CircleRadius);
			DrawArc(70 + DistanceCalculator.CircleRadius);
			DrawArc(80 + DistanceCalculator.CircleRadius);
			DrawArcLines(80 + DistanceCalculator.CircleRadius);


			#region Hitpoint
			Image hitPoint = new Image();
			BitmapImage hitImage = new BitmapImage(new System.Uri(@"pack://application:,,,/norririo.resources;component/Resources/32/hiticon.png"));
			hitPoint.Width = 15;
			hitPoint.Height = 15;
			hitPoint.Source = hitImage;
			cv_drawincanvas.Children.Add(hitPoint);

			#endregion

			#region Device
			Image deviceLeft = new Image();
			BitmapImage deviceImage = new BitmapImage(new System.Uri(@"pack://application:,,,/norririo.resources;component/Resources/32/devices.png"));
			deviceLeft.Width = 15;
			deviceLeft.Height = 15;
			deviceLeft.Source = deviceImage;
			cv_drawincanvas.Children.Add(deviceLeft);

			#endregion

			// With either device length missing, the static field is drawn and the icons stay
			// unpositioned.
			if (!DistanceCalculator.Pb1.Length.HasValue || !DistanceCalculator.Pb2.Length.HasValue)
			{
				return;
			}

			// SSS of radius, Lenb and radius. A negative result stops placement here, leaving both
			// icons at the canvas origin.
			double wvk = DistanceCalculator.SSS(DistanceCalculator.CircleRadius, DistanceCalculator.Lenb, DistanceCalculator.CircleRadius);
			if (wvk < 0)
			{
				return;
			}
			double rvb1;
			// (rvb1, rvb1Y) is a rim point below the centre, turned by wvk/2 from vertical toward
			// the device's side. Example: wvk = 60 and a 9 px diameter put it 4.5 × sin 30° = 2.25
			// px sideways and 4.5 × cos 30° ≈ 3.9 px down.
			rvb1 = Math.Sin(DistanceCalculator.DegreeToRadian(wvk / 2)) * (ThrowingCircleDiameter / 2);
			if (DistanceCalculator.DeviceIsLeft)
			{
				rvb1 = Center.X - rvb1;
			}
			else
			{
				rvb1 = Center.X + rvb1;
			}

			double rvb1Y;

			rvb1Y = Math.Cos(DistanceCalculator.DegreeToRadian(wvk / 2)) * (ThrowingCircleDiameter / 2);

			rvb1Y = Center.Y + rvb1Y;

			double cWvk;
			// For a device on the left, 180 − Wvk mirrors the direction, because cos(180 − a) =
			// −cos a flips the x offset while the y offset keeps its sign.
			if (DistanceCalculator.DeviceIsLeft)
			{
				cWvk = 180 - DistanceCalculator.Wvk;
			}
			else
			{
				cWvk = DistanceCalculator.Wvk;
			}
			double pb1X;
			// The hit is LPb1 metres from the rim point along cWvk. X is subtracted and y added,
			// so Wvk = 90 puts the hit straight below that rim point.
			pb1X = Math.Cos(DistanceCalculator.DegreeToRadian(cWvk)) * (DistanceCalculator.LPb1);
			pb1X = MeterToPixel(pb1X);
			pb1X = rvb1 - pb1X;

			double pb1Y;
			pb1Y = Math.Sin(DistanceCalculator.DegreeToRadian(cWvk)) * DistanceCalculator.LPb1;
			pb1Y = MeterToPixel(pb1Y);

			pb1Y = rvb1Y + pb1Y;

			Canvas.SetTop(hitPoint, pb1Y - hitPoint.Height / 2);
			Canvas.SetLeft(hitPoint, pb1X - hitPoint.Width / 2);


			// The angle of the centre-to-hit ray from vertical. The next steps put the rim point
			// on that ray, so the red line shows the distance from the circle edge.
			double angleInRadian = Math.Atan(Math.Abs(pb1X - Center.X) / Math.Abs(pb1Y - Center.Y));

			double drawPb1X;
			drawPb1X = Math.Sin(angleInRadian);
			drawPb1X *= DistanceCalculator.CircleRadius;
			drawPb1X = MeterToPixel(drawPb1X);
			// The rim point is always placed below Center (y is only added) and takes the hit's
			// side in x.
			if (pb1X > Center.X)
			{
				drawPb1X = Center.X + drawPb1X;
			}
			else
			{
				drawPb1X = Center.X - drawPb1X;
			}

			double drawPb1Y;
			drawPb1Y = Math.Cos(angleInRadian);
			drawPb1Y *= DistanceCalculator.CircleRadius;
			drawPb1Y = MeterToPixel(drawPb1Y);

			drawPb1Y = Center.Y + drawPb1Y;

			Line drawPb1 = new Line();
			drawPb1.Stroke = Brushes.Red;
			drawPb1.StrokeThickness = 2;
			drawPb1.StrokeDashArray = new DoubleCollection();
			drawPb1.StrokeDashArray.Add(4);
			drawPb1.StrokeDashArray.Add(4);
			drawPb1.X1 = drawPb1X;
			drawPb1.Y1 = drawPb1Y;
			drawPb1.X2 = pb1X;
			drawPb1.Y2 = pb1Y;
			cv_drawincanvas.Children.Add(drawPb1);

			#region Draw CircleRadius C -> RVB1

			if (DebugMode)
			{

				Line c2rvb1 = new Line();
				c2rvb1.Stroke = Brushes.Blue;
				c2rvb1.StrokeThickness = 2;
				c2rvb1.StrokeDashArray = new DoubleCollection();
				c2rvb1.StrokeDashArray.Add(4);
				c2rvb1.StrokeDashArray.Add(4);
				c2rvb1.X1 = Center.X;
				c2rvb1.Y1 = Center.Y;
				c2rvb1.X2 = pb1X;
				c2rvb1.Y2 = pb1Y;
				cv_drawincanvas.Children.Add(c2rvb1);

			}




			#endregion

			// The device is Pb1.Length from the rim point, at the SSS angle of both device lengths
			// and Lenb. The x offset sign is opposite to the hit's for a left device.
			double pb2X;
			pb2X = Math.Cos(DistanceCalculator.DegreeToRadian(DistanceCalculator.SSS((double)DistanceCalculator.Pb1.Length, (double)DistanceCalculator.Pb2.Length, (double)DistanceCalculator.Lenb)));
			pb2X *= (double)DistanceCalculator.Pb1.Length;
			pb2X = MeterToPixel(pb2X);
			if (DistanceCalculator.DeviceIsLeft)
			{
				pb2X = rvb1 + pb2X;
			}
			else
			{
				pb2X = rvb1 - pb2X;
			}

			double pb2Y;
			pb2Y = Math.Sin(DistanceCalculator.DegreeToRadian(DistanceCalculator.SSS((double)DistanceCalculator.Pb1.Length, (double)DistanceCalculator.Pb2.Length,
					(double)DistanceCalculator.Lenb)));
			pb2Y *= (double)DistanceCalculator.Pb1.Length;
			pb2Y = MeterToPixel(pb2Y);

			// Subtracting y places the device above the rim point, toward the tartan.
			pb2Y = rvb1Y - pb2Y;

			Canvas.SetTop(deviceLeft, pb2Y - deviceLeft.Height / 2);
			Canvas.SetLeft(deviceLeft, pb2X - deviceLeft.Width / 2);
		}

		// convert a pixel into a meter
		private double PixelToMeter(double pixel) => pixel / PixelPerMeter;

		// convert a meter into a pixel
		private double MeterToPixel(double meter) => meter * PixelPerMeter;
		
		/// <summary>
		/// Das Drücken des Knopfes zur Berechnung, falls das Gerät nicht gefunden wird.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
		{
			// Manual computation from the values typed into Measurepoint. Both rounded distances
			// come from one raw value.
			decimal dist = DistanceCalculator.CalculateDistance(Measurepoint);

			DistanceHighPrecision = DistanceCalculator.RoundDistanceForHighPrecision(dist);
			Distance = DistanceCalculator.RoundDistance(dist);

			// Only the fields that have values are copied, so absent angle, height or length leave
			// the LivedistanceData defaults.
			var ldd = new norririo.competition.ExternalDevices.LiveDistance.LivedistanceData();
			if (Measurepoint.Angle != null)
			{
				ldd.Angle = Measurepoint.Angle.Value;
			}

			if (Measurepoint.Height != null)
			{
				ldd.DeviceHeight = Measurepoint.Height.Value;
			}

			if (Measurepoint.Length != null)
			{
				ldd.Length = Measurepoint.Length.Value;
			}
			ldd.Distance = Distance;

			// The redraw happens before the event, so a listener sees the canvas already updated.
			DrawJumpHit();

			OnManualDistanceMeasurement?.Invoke(ldd);
		}

		/// <summary>
		/// Zeichnet den Wurfkreis und den Sprungbalken.
		/// </summary>
		/// <returns>Ob die Berechnung ohne problem lief</returns>
		public bool DrawJumpHit()
		{
			// Picks the drawing for the mode: ball, jump (DistanceGuidModeHelper.IsJump) or throw.
			// Any exception, including a missing DistanceCalculator, is swallowed and reported
			// only as false.
			try
			{
				if (GuiMode == DistanceGuiMode.BALL)
				{
					DrawBall();
				}
				else if (DistanceGuidModeHelper.IsJump(GuiMode))
				{
					DrawJump();
				}
				else
				{
					DrawThrow();
				}
				// Drawn last so the markers sit above the field drawing. It also relies on
				// jumpboardDistance and Center as the drawing just set them.
				DrawCalibrationMarker();
			}
			catch (Exception)
			{
				// swallow exception.
				return false;
			}
			return true;
		}

		/// <summary>
		/// Das Aktualisieren des Kanvas, wenn passende Scrollbalken bewegt werden.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void RangeBase_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// Value changes that arrive before the control is loaded are ignored rather than
			// redrawn.
			if (IsLoaded)
			{
				DrawJumpHit();
			}
		}

		/// <summary>
		///	Zeichnet die Kalibrierungspunkte im Kanvas.
		/// </summary>
		private void DrawCalibrationMarker()
		{
			// Markers appear only while a calibration point is being taken: left (−1) in
			// FirstPointGiven and right (+1) in SecondPointGiven. Every other state returns
			// without drawing.
			bool isLeft = CurrentCalibrationState == CalibrationState.FirstPointGiven;

			if (!isLeft && CurrentCalibrationState != CalibrationState.SecondPointGiven)
			{
				return;
			}

			int leftRight = isLeft ? -1 : 1;
			if (GuiMode == DistanceGuiMode.BALL)
			{
				// Ball markers go at the ends of the 30 m ball line, 15 m either side of the
				// middle on that line.
				DrawCalibrationPoint(cv_drawincanvas.Width / 2 + leftRight * MeterToPixel(ballLineWidth) / 2, cv_drawincanvas.Height - MeterToPixel(jumpboardDistance));

			}
			else if (DistanceGuidModeHelper.IsJump(GuiMode))
			{
				double boardLength = 1.2;
				if (DistanceCalculator.Lenb > 0)
				{
					boardLength = DistanceCalculator.Lenb;
				}

				// Jump markers go at the board ends on the takeoff line. The 0.2 matches the board
				// depth used in DrawJump.
				DrawCalibrationPoint(cv_drawincanvas.Width / 2 + leftRight * MeterToPixel(boardLength / 2), cv_drawincanvas.Height - MeterToPixel(jumpboardDistance - 0.2));
			}
			else
			{
				// The left marker uses 90 + spread/2, whose cosine is negative, so it lands left
				// of centre. For SP the angles are 107.46° for the left marker and 72.54° for the
				// right, both on the circle rim.
				var rad = DistanceCalculator.DegreeToRadian(90 - leftRight * arcSpread / 2);
				var x = Math.Cos(rad) * MeterToPixel(DistanceCalculator.CircleRadius);
				var y = Math.Sin(rad) * MeterToPixel(DistanceCalculator.CircleRadius);
				DrawCalibrationPoint(Center.X + x, Center.Y + y);
			}
		}
		
		private void DrawCalibrationPoint(double x, double y)
		{
			// The diameter is one metre at the current scale, but never under 12 px. That gives 45
			// px at 45 px/m and 12 px at 5 px/m.
			double size = Math.Max(MeterToPixel(1), 12);
			Ellipse marker = new Ellipse();
			marker.Height = size;
			marker.Width = size;
			marker.Stroke = Brushes.Blue;
			marker.StrokeThickness = 2;
			cv_drawincanvas.Children.Add(marker);
			Canvas.SetLeft(marker, x - marker.Width / 2);
			Canvas.SetTop(marker, y - marker.Height / 2);
		}




		/// <summary>
		///		Setzt die obere Taskleiste des ucDistanceGuis auf die zuvor gesetzte Status.
		/// </summary>
		/// <param name="targetState">Zielstatus</param>
		private void SetGuiCalibration(CalibrationState targetState)
		{
			// All three input panels start disabled, and each state enables at most one of them,
			// so the user can only edit the point that belongs to the current step.
			sp_leftCalibration.IsEnabled = false;
			sp_rightCalibration.IsEnabled = false;
			sp_Measurement.IsEnabled = false;

			switch (targetState)
			{
				case CalibrationState.NotCalibrated:
					CurrentCalibrationState = CalibrationState.NotCalibrated;
					// Resetting only flags the calculator as uncalibrated; the point values and
					// PixelPerMeter stay as they were.
					DistanceCalculator.IsCalibrated = false;
					btn_calibrate.Content = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:calibrate");
					DistanceStatus = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:edmDistanceStatus_not_calibrated_start_calibration");
					break;
				case CalibrationState.FirstPointGiven:
					DistanceCalculator.IsCalibrated = false;
					btn_calibrate.Content = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:next");
					DistanceStatus = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:edmDistanceStatus_calibrate_left");
					sp_leftCalibration.IsEnabled = true;
					CurrentCalibrationState = CalibrationState.FirstPointGiven;
					// Switches to a close-up scale before redrawing. UpdateLayout then lets the
					// scroller see the new canvas size before the offsets below are applied.
					PixelPerMeter = this.GuiMode == DistanceGuiMode.BALL ? this.ballCalibrationPixelPerMeter : 45;
					DrawJumpHit();
					sv_scroller.UpdateLayout();
					if (DistanceGuidModeHelper.UsesTakeoffLine(GuiMode))
					{
						// Modes with a takeoff line scroll by the reference height minus half the
						// viewer height. Throw modes scroll to just over a metre above the
						// circle's rim, measured from the canvas bottom.
						sv_scroller.ScrollToVerticalOffset(MeterToPixel(jumpboardDistance) - (sv_scroller.Height / 2));
					}
					else
					{
						sv_scroller.ScrollToVerticalOffset((cv_drawincanvas.Height - Center.Y) - MeterToPixel(DistanceCalculator.CircleRadius) - MeterToPixel(1));
					}
					// Centres the canvas middle horizontally in the viewer.
					sv_scroller.ScrollToHorizontalOffset((cv_drawincanvas.Width / 2) - (sv_scroller.Width / 2));
					break;
				case CalibrationState.SecondPointGiven:
					btn_calibrate.Content = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:next");
					sp_rightCalibration.IsEnabled = true;
					DistanceStatus = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:edmDistanceStatus_calibrate_right");
					CurrentCalibrationState = CalibrationState.SecondPointGiven;
					DrawJumpHit();
					break;
				case CalibrationState.TestMeasureDone:
					// The canvas is redrawn with the previous values before the new points reach
					// the calculator. SetupBaseValues then recomputes, and its result decides
					// success.
					DrawJumpHit();
					DistanceCalculator.SetCalibrationPoints(LeftCalibrationpoint, RightCalibrationPoint);
					DistanceCalculator.SetupBaseValues();
					if (DistanceGuidModeHelper.UsesTakeoffLine(GuiMode))
					{
						// Takeoff-line modes succeed only with a positive Lenb, other modes only
						// with a positive Wik. A failure falls back to NotCalibrated with the
						// recalibrate label and keeps the measurement panel disabled.
						if (DistanceCalculator.Lenb > 0)
						{
							CurrentCalibrationState = CalibrationState.TestMeasureDone;
							DistanceCalculator.IsCalibrated = true;
							btn_calibrate.Content = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:next");
							DistanceStatus = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:edmDistanceStatus_calibrate_test");
							sp_Measurement.IsEnabled = true;
						}
						else
						{
							CurrentCalibrationState = CalibrationState.NotCalibrated;
							DistanceCalculator.IsCalibrated = false;
							btn_calibrate.Content = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:recalibrate");
							DistanceStatus = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:edmDistanceStatus_calibrate_error");
							sp_Measurement.IsEnabled = false;
						}
					}
					else
					{
						if (DistanceCalculator.Wik > 0)
						{
							CurrentCalibrationState = CalibrationState.TestMeasureDone;
							DistanceCalculator.IsCalibrated = true;
							btn_calibrate.Content = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:next");
							DistanceStatus = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:edmDistanceStatus_calibrate_test");
							sp_Measurement.IsEnabled = true;
						}
						else
						{
							CurrentCalibrationState = CalibrationState.NotCalibrated;
							DistanceCalculator.IsCalibrated = false;

							btn_calibrate.Content = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:recalibrate");
							DistanceStatus = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:edmDistanceStatus_calibrate_error");
							sp_Measurement.IsEnabled = false;

						}
					}
					break;
				case CalibrationState.Calibrated:
					// The Calibrated state is reached only through FinalizeCalibration, which may
					// still reject the test measurement and restart at FirstPointGiven.
					FinalizeCalibration(false);
					break;
			}
		}

		/// <summary>
		/// Lösche alle Messungen
		/// </summary>
		private void ClearCalibrationInput()
		{
			// Clears angle, measured length and height on all three points. Length itself is not
			// assigned here.
			Measurepoint.Angle = null;
			Measurepoint.MeasureLength = null;
			Measurepoint.Height = null;
			LeftCalibrationpoint.Angle = null;
			LeftCalibrationpoint.MeasureLength = null;
			LeftCalibrationpoint.Height = null;
			RightCalibrationPoint.Angle = null;
			RightCalibrationPoint.MeasureLength = null;
			RightCalibrationPoint.Height = null;
		}

		private void btn_BackCalibrate_Click(object sender, RoutedEventArgs e)
		{
			// Moves back one step. NotCalibrated and Calibrated have no earlier step and do
			// nothing.
			switch (CurrentCalibrationState)
			{
				case CalibrationState.FirstPointGiven:
					SetGuiCalibration(CalibrationState.NotCalibrated);
					break;
				case CalibrationState.SecondPointGiven:
					SetGuiCalibration(CalibrationState.FirstPointGiven);
					break;
				case CalibrationState.TestMeasureDone:
					SetGuiCalibration(CalibrationState.SecondPointGiven);
					break;
			}
		}

		private void btn_Calibrate_Click(object sender, RoutedEventArgs e)
		{
			// Forward transitions of the calibration workflow. Each step checks that the current
			// point has its inputs before advancing.
			switch (CurrentCalibrationState)
			{
				case CalibrationState.Calibrated:
					// Recalibrating a finished calibration needs confirmation. It then clears all
					// three points, while starting from NotCalibrated clears only the test point.
					if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:edm_ask_before_calibrate_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:edm_ask_before_calibrate_caption"), MessageBoxButton.YesNo) == MessageBoxResult.No)
					{
						return;
					}
					ClearCalibrationInput();
					SetGuiCalibration(CalibrationState.FirstPointGiven);
					break;
				case CalibrationState.NotCalibrated:
					Measurepoint.Angle = null;
					Measurepoint.MeasureLength = null;
					Measurepoint.Height = null;
					SetGuiCalibration(CalibrationState.FirstPointGiven);
					break;
				case CalibrationState.FirstPointGiven:
					// Angle and Length are nullable, so a missing value makes the comparison false
					// and shows the message. The left point is checked on Length, the right one
					// below on MeasureLength.
					if (LeftCalibrationpoint.Angle > 0 && LeftCalibrationpoint.Length > 0)
					{
						SetGuiCalibration(CalibrationState.SecondPointGiven);
					}
					else
					{
						MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:edm_left_calibration_missing"));

					}
					break;
				case CalibrationState.SecondPointGiven:
					if (RightCalibrationPoint.Angle > 0 && RightCalibrationPoint.MeasureLength > 0)
					{
						SetGuiCalibration(CalibrationState.TestMeasureDone);
					}
					else
					{
						MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:edm_right_calibration_missing"));
					}
					break;
				case CalibrationState.TestMeasureDone:
					SetGuiCalibration(CalibrationState.Calibrated);
					break;
			}
		}

		private List<CalibrationSave> ReadCalibrationFile()
		{
			// An unset path shows a message and returns an empty list. A missing file also returns
			// an empty list, so the first save creates the file.
			if (string.IsNullOrEmpty(CalibrationFile))
			{
				MessageBox.Show("No Calibration File set");
				return new List<CalibrationSave>();
			}
			List<CalibrationSave> destFile;
			if (File.Exists(CalibrationFile))
			{
				// Reads and writes both use Encoding.Default, so the file round-trips only on
				// machines with the same default encoding.
				destFile = JsonConvert.DeserializeObject<List<CalibrationSave>>(File.ReadAllText(CalibrationFile, Encoding.Default));
			}
			else
			{
				destFile = new List<CalibrationSave>();
			}
			return destFile;
		}

		private void WriteCalibrationFile(List<CalibrationSave> list)
		{
			if (string.IsNullOrEmpty(CalibrationFile))
			{
				MessageBox.Show("No Calibration File set");
				return;
			}
			// The whole list is serialized and the file overwritten, so every entry read earlier
			// is written back.
			string destFile = JsonConvert.SerializeObject(list);
			File.WriteAllText(CalibrationFile, destFile, Encoding.Default);
		}

		public void FinalizeCalibration(bool forceFinalize)
		{
			// Sets the overview scale before computing and redrawing: 10 px/m for jump modes and
			// 4.2 px/m otherwise.
			if (DistanceGuidModeHelper.IsJump(GuiMode))
			{
				PixelPerMeter = 10;
			}
			else
			{
				PixelPerMeter = 4.2;
			}

			// Uses the current Measurepoint as the test measurement.
			var dist = DistanceCalculator.CalculateDistance(Measurepoint);

			DistanceHighPrecision = DistanceCalculator.RoundDistanceForHighPrecision(dist);
			Distance = DistanceCalculator.RoundDistance(dist);

			DrawJumpHit();

			// Accepts when the rounded distance is under 0.01 (0.00 passes, 0.01 fails) or when
			// forced. Forcing, from LoadModeCalibration, skips both the confirmation and the save.
			if (Math.Abs(Distance) < (decimal)0.01 || forceFinalize)
			{
				CurrentCalibrationState = CalibrationState.Calibrated;
				DistanceStatus = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:system_ready") + " (" + LocExtension.GetLocalizedValue<string>("norririo.resources:ui:DistanceGuiMode_" + GuiMode.ToString()) + " " + CircleRadiusBoardDistanceInfo + ")";
				btn_calibrate.Content = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:recalibrate");

				// Offsets beyond the extent clamp to the maximum, so this scrolls to the
				// bottom-right corner of the canvas.
				sv_scroller.ScrollToVerticalOffset(cv_drawincanvas.Height);
				sv_scroller.ScrollToHorizontalOffset(cv_drawincanvas.Width);
				sp_Measurement.IsEnabled = false;

				if (!forceFinalize)
				{
					MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:edm_is_calibrated"));
					try
					{
						// Read-modify-write of the calibration file. Any error reading, matching
						// or writing is shown to the user and does not undo the Calibrated state.
						var file = ReadCalibrationFile();

						double boardcircle = 0;
						// The key is CircleRadius when a radius is selected, replaced by
						// BoardDistance if a board distance is selected too. With neither selected
						// it stays 0.
						if (cb_Radius.SelectedItem != null)
						{
							boardcircle = DistanceCalculator.CircleRadius;
						}

						if (cb_BoardDistance.SelectedItem != null)
						{
							boardcircle = DistanceCalculator.BoardDistance;
						}

						// A difference below Double.Epsilon amounts to exact equality. The entry
						// for this mode and key is updated in place, otherwise a new one is
						// appended, so each pair keeps one entry.
						var cal = file.FirstOrDefault(s => s.DistanceGuiMode == this.GuiMode && Math.Abs(s.BoardCircle - boardcircle) < Double.Epsilon);
						if (cal == null)
						{
							cal = new CalibrationSave();
							file.Add(cal);
						}

						cal.DateOfCalibration = DateTime.Now;

						cal.DistanceGuiMode = this.GuiMode;

						cal.BoardCircle = boardcircle;

						// The live point objects are stored and serialized straight away by
						// WriteCalibrationFile.
						cal.LeftCalibrationpoint = LeftCalibrationpoint;
						cal.RightCalibrationpoint = RightCalibrationPoint;

						WriteCalibrationFile(file);

					}
					catch (System.Exception exp)
					{
						MessageBox.Show("Calibration Save Error: " + exp);
					}
				}
			}
			else
			{
				MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:edm_calibration_error"));
				// On rejection only the test point is cleared. The left and right points stay, so
				// the user can correct them from FirstPointGiven.
				Measurepoint.Angle = null;
				Measurepoint.MeasureLength = null;
				Measurepoint.Height = null;
				SetGuiCalibration(CalibrationState.FirstPointGiven);
			}
		}

		private void LoadModeCalibration()
		{
			try
			{
				// Looks up the stored calibration by the same mode-and-key rule that
				// FinalizeCalibration uses to save it.
				List<CalibrationSave> file = ReadCalibrationFile();
				double boardcircle = 0;

				if (cb_Radius.SelectedItem != null)
				{
					boardcircle = DistanceCalculator.CircleRadius;
				}

				if (cb_BoardDistance.SelectedItem != null)
				{
					boardcircle = DistanceCalculator.BoardDistance;
				}

				var cal = file.FirstOrDefault(s => s.DistanceGuiMode == this.GuiMode && Math.Abs(s.BoardCircle - boardcircle) < Double.Epsilon);
				if (cal != null)
				{
					// Entries older than 24 hours are refused: fresh empty points go to the
					// calculator and the state becomes NotCalibrated.
					if ((DateTime.Now - cal.DateOfCalibration).TotalHours > 24)
					{
						MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:edm_calibration_too_old"));

						CurrentCalibrationState = CalibrationState.NotCalibrated;
						LeftCalibrationpoint = new Measurepoint();
						RightCalibrationPoint = new Measurepoint();
						DistanceCalculator.SetCalibrationPoints(LeftCalibrationpoint, RightCalibrationPoint);
						DistanceStatus = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:system_not_calibrated");
						DistanceCalculator.SetupBaseValues();
						DistanceCalculator.IsCalibrated = false;
						btn_calibrate.Content = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:recalibrate");
						sp_Measurement.IsEnabled = false;
					}
					else
					{
						LeftCalibrationpoint = cal.LeftCalibrationpoint;
						RightCalibrationPoint = cal.RightCalibrationpoint;
						DistanceCalculator.SetCalibrationPoints(LeftCalibrationpoint, RightCalibrationPoint);
						// The test point is replaced by an empty one, so FinalizeCalibration(true)
						// below computes from no input and relies on forcing to reach Calibrated.
						this.Measurepoint = new Measurepoint();
						DistanceCalculator.SetupBaseValues();
						DistanceCalculator.IsCalibrated = true;
						CurrentCalibrationState = CalibrationState.TestMeasureDone;
						btn_calibrate.Content = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:next");
						sp_Measurement.IsEnabled = true;

						FinalizeCalibration(true);
					}
				}
				else
				{
					// With no stored entry the state resets silently, without a message. The
					// calibrate button label is left as it was.
					CurrentCalibrationState = CalibrationState.NotCalibrated;
					LeftCalibrationpoint = new Measurepoint();
					RightCalibrationPoint = new Measurepoint();
					DistanceCalculator.IsCalibrated = false;
					DistanceCalculator.SetCalibrationPoints(LeftCalibrationpoint, RightCalibrationPoint);
					DistanceStatus = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:system_not_calibrated");
					DistanceCalculator.SetupBaseValues();
				}
			}
			catch (System.Exception exp)
			{
				// On a read or parse error the calculator is reset. The calibration points on the
				// control are not replaced.
				MessageBox.Show("Error Loading Calibration File: " + exp);
				CurrentCalibrationState = CalibrationState.NotCalibrated;
				DistanceCalculator.IsCalibrated = false;
				DistanceStatus = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:system_not_calibrated");
				DistanceCalculator.SetupBaseValues();
			}
		}

		private void guiMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Nothing happens before SetDistanceCalculator, because SetupGui needs the calculator.
			if (DistanceCalculator != null)
			{
				// True only mid-calibration (FirstPointGiven, SecondPointGiven or
				// TestMeasureDone). A finished or untouched calibration just gets the new mode's
				// layout.
				var needsReCalibration = !(CurrentCalibrationState == CalibrationState.NotCalibrated || CurrentCalibrationState == CalibrationState.Calibrated);
				SetupGui();

				// The state is read again after SetupGui, so a calibration loaded to Calibrated
				// while SetupGui ran is not restarted.
				if (needsReCalibration && CurrentCalibrationState != CalibrationState.Calibrated)
				{
					ClearCalibrationInput();
					SetGuiCalibration(CalibrationState.FirstPointGiven);
				}
			}
		}

		private void cb_Parameter_Changed(object sender, SelectionChangedEventArgs e)
		{
			// Runs only once the control is loaded and has a calculator; otherwise the call is
			// logged as an error and ignored.
			if (this.IsLoaded && DistanceCalculator != null)
			{
				bool radius = false;
				// Sorts modes into radius-based throws and board-distance-based jumps and ball, so
				// only the matching combo box's changes are applied.
				switch (GuiMode)
				{
					case DistanceGuiMode.JT:
					case DistanceGuiMode.SP:
					case DistanceGuiMode.DT:
					case DistanceGuiMode.HT:
					case DistanceGuiMode.CT:
						radius = true;
						break;
					case DistanceGuiMode.LJ:
					case DistanceGuiMode.TJ:
					case DistanceGuiMode.BALL:
						radius = false;
						break;
				}

				CircleRadiusBoardDistanceInfo = "";

				if (radius && sender == cb_Radius)
				{
					if (cb_Radius.SelectedItem != null)
					{
						// The item is formatted and parsed in the current culture, so the string
						// round-trips. For example, 1.0675 becomes CircleRadius 1.0675 and is used
						// as the calibration key.
						DistanceCalculator.CircleRadius = double.Parse(cb_Radius.SelectedItem.ToString());
						CircleRadiusBoardDistanceInfo = cb_Radius.SelectedItem.ToString();
						LoadModeCalibration();
					}
				}
				else if (!radius && sender == cb_BoardDistance)
				{
					if (cb_BoardDistance.SelectedItem != null)
					{
						DistanceCalculator.BoardDistance = double.Parse(cb_BoardDistance.SelectedItem.ToString());
						CircleRadiusBoardDistanceInfo = cb_BoardDistance.SelectedItem.ToString();
						LoadModeCalibration();
					}
				}
				else
				{
					// A change from the combo box that does not fit the mode is logged and applied
					// to nothing. The redraw below runs in every case.
					GlobalListener.Instance.NotifyGlobalLog(this, "Sender is not known. Sender is " + (sender?.ToString() ?? null),GlobalLogLevel.Error);
				}
				DrawJumpHit();
			}
			else
			{
				GlobalListener.Instance.NotifyGlobalLog(this, "Is not loaded or Distance Calc is not available", GlobalLogLevel.Error);
			}
		}

		public void SetTripleJumpBoardDistance(int distanceMeter)
		{
			// Only takes effect in TJ with the board-distance panel visible and a positive
			// distance.
			if (GuiMode == DistanceGuiMode.TJ && sp_BoardDistance.Visibility == Visibility.Visible && distanceMeter > 0)
			{
				// Does nothing when the selection is already the requested int, or when the
				// selection is not an int. Otherwise it selects the value, updates BoardDistance
				// and the status text, and reloads the stored calibration for that distance.
				if (cb_BoardDistance.SelectedItem != null && (!(cb_BoardDistance.SelectedItem is int) || ((int)cb_BoardDistance.SelectedItem) == distanceMeter))
				{
					//Nichts machen, ist ja schon ok.
				}
				else
				{
					cb_BoardDistance.SelectedValue = distanceMeter;
					DistanceCalculator.BoardDistance = distanceMeter;
					CircleRadiusBoardDistanceInfo = distanceMeter.ToString();
					LoadModeCalibration();
				}
			}
		}
        /// <summary>
        /// Informs the listener about the property change.
        /// </summary>
        /// <param name="propertyName">The name of the property that was changed.</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Only the DistanceCalculator property calls this. The dependency properties below
            // notify bindings through WPF.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

		/// <summary>
		/// Reference-typed defaults stay null here; the constructor supplies per-instance values.
		/// Distance values default to zero and ShowHeighPrecisionDistance to false.
		/// </summary>
		public static readonly DependencyProperty CalibrationFileProperty = DependencyProperty.Register(nameof(CalibrationFile), typeof(string), typeof(ucDistanceGui), new PropertyMetadata(null));
		public static readonly DependencyProperty LeftCalibrationpointProperty = DependencyProperty.Register(nameof(LeftCalibrationpoint), typeof(Measurepoint), typeof(ucDistanceGui), new PropertyMetadata(null));
		public static readonly DependencyProperty RightCalibrationPointProperty = DependencyProperty.Register(nameof(RightCalibrationPoint), typeof(Measurepoint), typeof(ucDistanceGui), new PropertyMetadata(null));
		public static readonly DependencyProperty MeasurepointProperty = DependencyProperty.Register(nameof(Measurepoint), typeof(Measurepoint), typeof(ucDistanceGui), new PropertyMetadata(null));
		public static readonly DependencyProperty DistanceStatusProperty = DependencyProperty.Register(nameof(DistanceStatus), typeof(string), typeof(ucDistanceGui), new PropertyMetadata(null));
		public static readonly DependencyProperty DistanceProperty = DependencyProperty.Register(nameof(Distance), typeof(decimal), typeof(ucDistanceGui), new PropertyMetadata(decimal.Zero));
		public static readonly DependencyProperty DistanceHighPrecisionProperty = DependencyProperty.Register(nameof(DistanceHighPrecision), typeof(decimal), typeof(ucDistanceGui), new PropertyMetadata(decimal.Zero));
		public static readonly DependencyProperty ShowHeighPrecisionDistanceProperty = DependencyProperty.Register(nameof(ShowHeighPrecisionDistance), typeof(bool), typeof(ucDistanceGui), new PropertyMetadata(false));

		/// <summary>
		/// Defaults to false. Nothing in this class reads it; it is exposed only as a settable
		/// property.
		/// </summary>
		public static readonly DependencyProperty ShowHeightColumnProperty = DependencyProperty.Register(nameof(ShowHeightColumn), typeof(bool), typeof(ucDistanceGui), new PropertyMetadata(false));

        /// <summary>
        /// GuiMode property definition.
        /// </summary>
        public static readonly DependencyProperty GuiModeProperty = DependencyProperty.Register(nameof(GuiMode), typeof(DistanceGuiMode), typeof(ucDistanceGui), new PropertyMetadata(DistanceGuiMode.JT));

		/// <summary>
		/// RequiresCalibration property definition.
		/// </summary>
		public static readonly DependencyProperty RequiresCalibrationProperty = DependencyProperty.Register(nameof(RequiresCalibration), typeof(bool), typeof(ucDistanceGui), new PropertyMetadata(true));


	}
}
