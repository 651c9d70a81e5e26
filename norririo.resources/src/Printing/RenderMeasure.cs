/*
 * Estimates how tall C1 render objects will print, in millimetres, by walking each object tree
 * recursively. The walk starts at the default font size and hands the resolved font size down to
 * children and table cells, so a size set on a parent holds until a child sets its own. A height
 * set on an object becomes its content height; otherwise the object type decides, and children can
 * raise that height. ToMm converts every length the walk meets.
 */
using System;
using System.Linq;
using C1.C1Preview;

namespace norririo.resources.Printing
{
    /// <summary>
    /// Heights of C1 render objects in mm (the document unit), as the page layout of the
    /// Printmanager needs them: texts by their lines and font size, tables row by row (a set row
    /// height wins), areas as their children stacked, images by their size; spacing and padding
    /// are added. Relative units (percent, star) count as 0.
    /// </summary>
    internal static class RenderMeasure
    {
        /// <summary>
        /// Millimetres per typographic point, about 0.3528, so 10 pt is 3.53 mm before LineSpacing.
        /// </summary>
        private const double MmPerPoint = 25.4 / 72.0;
        /// <summary>
        /// Factor on every text line: at 10 pt a line is 3.53 × 1.15 ≈ 4.06 mm.
        /// </summary>
        private const double LineSpacing = 1.15;
        private const double DefaultFontPoints = 10;

        /// <summary>The length in mm, or null for auto, expressions and relative units.</summary>
        public static double? ToMm(Unit unit)
        {
            // Auto and expression units have no fixed length, so Height measures content instead
            // and Vertical counts 0.
            if (unit == null || unit.IsAuto || unit.Expression != null)
                return null;
            switch (unit.Units)
            {
                case UnitTypeEnum.Document:
                case UnitTypeEnum.Mm:
                    return unit.Value;
                case UnitTypeEnum.Cm:
                    return unit.Value * 10;
                case UnitTypeEnum.Inch:
                    return unit.Value * 25.4;
                case UnitTypeEnum.Point:
                    return unit.Value * MmPerPoint;
                case UnitTypeEnum.Pixel:
                    return unit.Value * 25.4 / 96.0;
                case UnitTypeEnum.Line:
                case UnitTypeEnum.Char:
                    return unit.Value * PrintBlock.normalLineHeight;
                default:
                    // Percent, star and other units give null, which Height treats as unset and
                    // Vertical as 0.
                    return null;
            }
        }

        public static double Height(RenderObject ro)
        {
            return Height(ro, DefaultFontPoints);
        }

        private static double Height(RenderObject ro, double inheritedFontPoints)
        {
            if (ro == null)
                return 0;

            double fontPoints = FontPoints(ro.Style, inheritedFontPoints);
            double? set = ToMm(ro.Height);
            double content;
            // A set height wins over the content, and the children are then not measured either.
            if (set.HasValue)
            {
                content = set.Value;
            }
            else if (ro is RenderTable table)
            {
                content = TableHeight(table, fontPoints);
            }
            else if (ro is RenderText text)
            {
                // Carriage returns are dropped so "\r\n" counts once, and an empty or null text
                // still counts as one line. Two lines at 10 pt give 2 × 4.06 ≈ 8.11 mm.
                int lines = (text.Text ?? "").Replace("\r", "").Split('\n').Length;
                content = lines * fontPoints * MmPerPoint * LineSpacing;
            }
            else if (ro is RenderImage image)
            {
                // Pixel height over dots per inch gives inches: 300 px at 150 dpi is 2 in, 50.8
                // mm. A resolution below 1 is raised to 1 so a zero value cannot divide.
                content = image.Image == null ? 0 : image.Image.Height / Math.Max(1f, image.Image.VerticalResolution) * 25.4;
            }
            else if (ro is RenderLine line)
            {
                content = Math.Abs((ToMm(line.Line.Y2) ?? 0) - (ToMm(line.Line.Y1) ?? 0));
            }
            else
            {
                content = 0;
            }

            // Children stack downwards, or side by side in a horizontal area.
            if (!set.HasValue && ro.Children.Count > 0)
            {
                bool horizontal = ro is RenderArea area && area.Stacking == StackingRulesEnum.Horizontal;
                double children = horizontal
                    ? ro.Children.Max(c => Height(c, fontPoints))
                    : ro.Children.Sum(c => Height(c, fontPoints));
                // Own content and children overlap, so the larger counts, not their sum.
                content = Math.Max(content, children);
            }

            // Spacing and padding, top and bottom, are added in every case, including a set
            // height.
            return content + Vertical(ro.Style.Spacing) + Vertical(ro.Style.Padding);
        }

        private static double TableHeight(RenderTable table, double fontPoints)
        {
            // The table-wide cell padding is added to every measured cell on top of the cell's own
            // padding.
            double padding = Vertical(table.CellStyle.Padding);
            double sum = 0;
            for (int r = 0; r < table.Rows.Count; r++)
            {
                double? set = ToMm(table.Rows[r].Height);
                if (set.HasValue)
                {
                    sum += set.Value;
                    continue;
                }
                double row = 0;
                // Cells spanning more than one row are left out, so they add to no row; a row
                // without measured cells adds 0.
                foreach (TableCell cell in table.Cells.All.Where(c => c.Row == r && c.SpanRows <= 1 && c.RenderObject != null))
                {
                    double cellHeight = Height(cell.RenderObject, FontPoints(cell.Style, fontPoints))
                                        + padding + Vertical(cell.Style.Padding);
                    row = Math.Max(row, cellHeight);
                }
                sum += row;
            }
            return sum;
        }

        private static double FontPoints(Style style, double inherited)
        {
            // A Font object takes precedence over FontSize; a FontSize of 0 or less falls back to
            // the inherited size.
            if (style.Font != null)
                return style.Font.SizeInPoints;
            if (style.FontSize > 0)
                return style.FontSize;
            return inherited;
        }

        private static double Vertical(Offsets offsets)
        {
            if (offsets == null)
                return 0;
            return (ToMm(offsets.Top) ?? 0) + (ToMm(offsets.Bottom) ?? 0);
        }
    }
}
