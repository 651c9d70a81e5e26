/*
 * Holds the shared palette of result-cell colours as static read-only WPF colours, all named fully
 * opaque colours, plus an opacity value. NorririoBrushes builds its gradient marker brush from
 * Current_Marker and Next_Marker here.
 */
using System.Windows.Media;

namespace norririo.competition.Helper;

public class NorririoResultColors
{
    /// <summary>
    /// A fraction from 0 to 1, kept separate from the colours.
    /// </summary>
    public static readonly double Opacity = 0.7;

    #region "Result colors"

    public static readonly Color Nothing_White = Colors.White;
    public static readonly Color OK_Green = Colors.GreenYellow;
    public static readonly Color Warning_Yellow = Colors.Yellow;
    public static readonly Color Problem_Red = Colors.Red;
    public static readonly Color Blocking_Gray = Colors.Gray;
    public static readonly Color Marker_Blue = Colors.LemonChiffon;
    public static readonly Color Best_Yellow = Colors.LightGoldenrodYellow;
    public static readonly Color Missing_Red = Colors.IndianRed;
    public static readonly Color Startheight_Blue = Colors.LightBlue;
    public static readonly Color Current_Marker = Colors.LightSeaGreen;
    public static readonly Color Next_Marker = Colors.LightBlue;

    #endregion
}
