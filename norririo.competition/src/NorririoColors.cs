using System.Collections.Generic;
using System.Windows.Media;

namespace norririo.competition
{
    /// <summary>
    /// One shared cycle of 21 colors for the whole process. Every caller moves the same position,
    /// so two views that draw colors in turn each get every other color.
    /// </summary>
    public static class NorririoColors
    {
        static NorririoColors()
        {
            _colors.Add(Colors.Red);
            _colors.Add(Colors.Yellow);
            _colors.Add(Colors.Green);
            _colors.Add(Colors.DarkBlue);
            _colors.Add(Colors.Pink);

            _colors.Add(Colors.Orange);
            _colors.Add(Colors.Violet);
            _colors.Add(Colors.Tomato);
            _colors.Add(Colors.YellowGreen);
            _colors.Add(Colors.Silver);

            _colors.Add(Colors.Orchid);
            _colors.Add(Colors.Olive);
            _colors.Add(Colors.Moccasin);
            _colors.Add(Colors.LightSalmon);
            _colors.Add(Colors.LightGray);

            _colors.Add(Colors.HotPink);
            _colors.Add(Colors.Fuchsia);
            _colors.Add(Colors.Firebrick);
            _colors.Add(Colors.DeepSkyBlue);
            _colors.Add(Colors.DarkSeaGreen);
            _colors.Add(Colors.Crimson);
        }

        private static int _current = 0;
        private static readonly List<Color> _colors = new List<Color>();

        public static void Reset()
        {
            _current = 0;
        }

        /// <summary>
        /// The position moves before the read, so after Reset the first call returns Yellow (index
        /// 1). Red comes only on the 21st call, when index 21 wraps to 0.
        /// </summary>
        public static Color GetNext()
        {
            _current++;
            if (_current == _colors.Count)
            {
                _current = 0;
            }
            return _colors[_current];
        }
    }
}
