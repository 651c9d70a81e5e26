using System.Windows.Media;

namespace norririo.competition.Helper;

/// <summary>
/// Brush versions of NorririoResultColors for result cell backgrounds.
/// </summary>
public class NorririoBrushes
{
    #region "Result colors"

    public static readonly Brush Nothing_White = Brushes.White;
    public static readonly Brush OK_Green = Brushes.GreenYellow;
    public static readonly Brush Warning_Yellow = Brushes.Yellow;
    public static readonly Brush Problem_Red = Brushes.Red;
    public static readonly Brush Blocking_Gray = Brushes.Gray;
    /// <summary>
    /// The name says blue, but the colour used is LemonChiffon; this matches
    /// NorririoResultColors.Marker_Blue.
    /// </summary>
    public static readonly Brush Marker_Blue = Brushes.LemonChiffon;
    /// <summary>
    /// A diagonal gradient from the current marker to the next marker colour. Unlike the others it
    /// is not readonly and can be reassigned.
    /// </summary>
    public static GradientBrush Next_Current_Marker = new LinearGradientBrush(NorririoResultColors.Current_Marker,
        NorririoResultColors.Next_Marker, new System.Windows.Point(0, 0), new System.Windows.Point(1, 1));

    public static readonly Brush Best_Yellow = Brushes.LightGoldenrodYellow;
    public static readonly Brush Missing_Red = Brushes.IndianRed;
    public static readonly Brush Startheight_Blue = Brushes.LightBlue;
    public static readonly Brush Current_Marker = Brushes.LightSeaGreen;
    public static readonly Brush Next_Marker = Brushes.LightBlue;

    #endregion
}
