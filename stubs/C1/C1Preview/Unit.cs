// Stand-in for ComponentOne C1.C1Preview (not served): Unit, UnitTypeEnum, LengthBase, Offsets, LineDef,
// written from the calls of the printing code (norririo Printing/OrisPrints, norririo.resources, Statistica).
using System;
using System.Globalization;
using System.Windows.Media;

namespace C1.C1Preview
{
    /// <summary>Unit of a length; every spelling the callers use, same meaning under one value.</summary>
    public enum UnitTypeEnum
    {
        Document,
        Cm,
        Centimeter = Cm,
        CM = Cm,
        Mm,
        Millimeter = Mm,
        Millimiter = Mm,
        Milimeter = Mm,
        mm = Mm,
        MM = Mm,
        GridMM = Mm,
        Inch,
        Point,
        Pt = Point,
        pt = Point,
        Pixel,
        Percent,
        Relative,
        Star = Relative,
        Char,
        Character = Char,
        CharacterWidth = Char,
        CharacterWithSpaces = Char,
        Line,
    }

    public enum LengthBase
    {
        Auto,
    }

    /// <summary>A length: a value in a unit, "auto", or an expression such as "prev.Y" or "page.width".</summary>
    public class Unit
    {
        public static readonly Unit Auto = new Unit(LengthBase.Auto);

        public Unit(double value) : this(value, UnitTypeEnum.Document) { }

        public Unit(double value, UnitTypeEnum units)
        {
            Value = value;
            Units = units;
        }

        public Unit(LengthBase lengthBase)
        {
            IsAuto = true;
        }

        /// <summary>"2mm", "1.5cm", "10pt", "1in", "50%", "auto", or an expression kept as written.</summary>
        public Unit(string text)
        {
            string s = (text ?? "").Trim();
            if (s.Length == 0 || s.Equals("auto", StringComparison.OrdinalIgnoreCase))
            {
                IsAuto = true;
                return;
            }
            string[] suffixes = { "mm", "cm", "in", "pt", "px", "%", "doc" };
            UnitTypeEnum[] units = { UnitTypeEnum.Mm, UnitTypeEnum.Cm, UnitTypeEnum.Inch, UnitTypeEnum.Point, UnitTypeEnum.Pixel, UnitTypeEnum.Percent, UnitTypeEnum.Document };
            for (int i = 0; i < suffixes.Length; i++)
            {
                if (s.EndsWith(suffixes[i], StringComparison.OrdinalIgnoreCase)
                    && double.TryParse(s.Substring(0, s.Length - suffixes[i].Length), NumberStyles.Float, CultureInfo.InvariantCulture, out double v))
                {
                    Value = v;
                    Units = units[i];
                    return;
                }
            }
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
            {
                Value = d;
                Units = UnitTypeEnum.Document;
                return;
            }
            Expression = s;
        }

        public double Value { get; }
        public UnitTypeEnum Units { get; }
        public bool IsAuto { get; }
        /// <summary>The expression text ("prev.Y", "page.width", ...) when the unit is one.</summary>
        public string Expression { get; }

        public static implicit operator Unit(string text) => new Unit(text);
        public static implicit operator Unit(double value) => new Unit(value);

        public override string ToString()
        {
            if (IsAuto) return "auto";
            if (Expression != null) return Expression;
            return Value.ToString(CultureInfo.InvariantCulture) + Units;
        }
    }

    /// <summary>Unit shorthands used by the printing code (1.5.UnitCm()).</summary>
    public static class UnitExtensions
    {
        public static Unit UnitCm(this double value) => new Unit(value, UnitTypeEnum.Cm);
        public static Unit UnitMm(this double value) => new Unit(value, UnitTypeEnum.Mm);
        public static Unit UnitLines(this double value) => new Unit(value, UnitTypeEnum.Line);
    }

    /// <summary>Four lengths (spacing, padding).</summary>
    public class Offsets
    {
        public Offsets() : this(new Unit(0.0)) { }

        public Offsets(Unit all) : this(all, all, all, all) { }

        public Offsets(Unit left, Unit top, Unit right, Unit bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public Unit Left { get; set; }
        public Unit Top { get; set; }
        public Unit Right { get; set; }
        public Unit Bottom { get; set; }
    }

    /// <summary>A line: width and colour.</summary>
    public class LineDef
    {
        public LineDef(Color color) : this(new Unit(1, UnitTypeEnum.Point), color) { }

        public LineDef(Unit width, Color color)
        {
            Width = width;
            Color = color;
        }

        public Unit Width { get; }
        public Color Color { get; }
    }
}
