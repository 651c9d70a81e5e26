// Stand-in for ColorFont's FontColor and AvailableColors (not served): a named colour with its
// brush, and the lookup of a colour by name (the names of System.Windows.Media.Colors) or by
// "#AARRGGBB"/"#RRGGBB" text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Media;

namespace ColorFont
{
    public class FontColor
    {
        public FontColor(string name, SolidColorBrush brush)
        {
            Name = name;
            Brush = brush;
        }

        public string Name { get; }
        public SolidColorBrush Brush { get; }

        public override string ToString() => Name;
    }

    public static class AvailableColors
    {
        /// <summary>Every named colour of System.Windows.Media.Colors, by name.</summary>
        internal static readonly List<FontColor> All = typeof(Colors)
            .GetProperties(BindingFlags.Public | BindingFlags.Static)
            .Select(p => new FontColor(p.Name, new SolidColorBrush((Color)p.GetValue(null, null))))
            .ToList();

        /// <summary>The colour of that name or colour text; null when it names none.</summary>
        public static FontColor GetFontColor(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return null;

            var named = All.FirstOrDefault(c => string.Equals(c.Name, name.Trim(), StringComparison.OrdinalIgnoreCase));
            if (named != null)
                return named;

            try
            {
                return new FontColor(name, new SolidColorBrush((Color)ColorConverter.ConvertFromString(name.Trim())));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        internal static string NameOf(Color color)
        {
            return All.FirstOrDefault(c => c.Brush.Color == color)?.Name ?? color.ToString();
        }
    }
}
