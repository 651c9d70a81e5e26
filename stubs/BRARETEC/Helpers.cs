// Stands in for the maker's framework library (BRARETEC, formerly YG/Garvotix/Blenet): small static helpers and extensions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml.Serialization;

namespace BRARETEC
{
    /// <summary>Null-safe raising of events.</summary>
    public static class Events
    {
        public static void OnEvent<T>(EventHandler<T> handler, object sender, T args)
        {
            handler?.Invoke(sender, args);
        }
    }

    /// <summary>Deep copies: binary formatter for [Serializable] types, XML serializer otherwise.</summary>
    public static class DeepObjectCopier
    {
        public static T Clone<T>(T source)
        {
            if (source == null)
                return default(T);
            using (var ms = new MemoryStream())
            {
                if (source.GetType().IsSerializable)
                {
                    var bf = new BinaryFormatter();
                    bf.Serialize(ms, source);
                    ms.Position = 0;
                    return (T)bf.Deserialize(ms);
                }
                var xs = new XmlSerializer(source.GetType());
                xs.Serialize(ms, source);
                ms.Position = 0;
                return (T)xs.Deserialize(ms);
            }
        }
    }

    public static class FileSystemHelper
    {
        public static bool FileExists(this string path)
        {
            return !string.IsNullOrWhiteSpace(path) && File.Exists(path);
        }

        public static bool DirectoryExists(this string path)
        {
            return !string.IsNullOrWhiteSpace(path) && Directory.Exists(path);
        }

        /// <summary>Files of a folder whose extension is one of the given ones (".jpg" or "jpg").</summary>
        public static List<string> GetFilesOfDirectoryFiltered(this string path, IEnumerable<string> extensions, bool recursive)
        {
            var ext = (extensions ?? Enumerable.Empty<string>()).Select(e => "." + e.TrimStart('*', '.').ToLowerInvariant()).ToList();
            if (!path.DirectoryExists())
                return new List<string>();
            return Directory.GetFiles(path, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                .Where(f => ext.Count == 0 || ext.Contains(Path.GetExtension(f).ToLowerInvariant())).ToList();
        }
    }

    /// <summary>Tolerant string to number conversions (0 / false when the text is no number).</summary>
    public static class NumberConverter
    {
        public static int ToInt(this string s)
        {
            int i;
            if (s != null && int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.CurrentCulture, out i))
                return i;
            return ToIntInvariant(s);
        }

        public static int ToIntInvariant(this string s)
        {
            int i;
            if (s != null && int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                return i;
            double d;
            if (s != null && double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) && d >= int.MinValue && d <= int.MaxValue)
                return (int)d;
            return 0;
        }

        public static double ToDoubleInvariant(this string s)
        {
            double d;
            if (s != null && double.TryParse(s.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                return d;
            return 0;
        }

        /// <summary>"true"/"false", "1"/"0", "yes"/"no", "on"/"off" (any case).</summary>
        public static bool ToBool(this string s)
        {
            if (string.IsNullOrWhiteSpace(s))
                return false;
            var t = s.Trim().ToLowerInvariant();
            bool b;
            if (bool.TryParse(t, out b))
                return b;
            if (t == "yes" || t == "on" || t == "y" || t == "j" || t == "ja")
                return true;
            return ToIntInvariant(t) != 0;
        }
    }

    public static class NumericHelper
    {
        public static bool IsNumeric(char c)
        {
            return char.IsDigit(c);
        }

        public static bool IsNumeric(this string s)
        {
            double d;
            return !string.IsNullOrWhiteSpace(s) && double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }
    }

    public static class MathHelper
    {
        /// <summary>
        /// Rounds towards zero, keeping the given number of decimal places (1.2349 -> 1.234, -1.2349 -> -1.234).
        /// </summary>
        public static decimal RoundToZero(this decimal value, int nonZeroDecimalPlaces)
        {
            var factor = (decimal)Math.Pow(10, nonZeroDecimalPlaces);
            return Math.Truncate(value * factor) / factor;
        }
    }

    public static class CollectionExtensions
    {
        public static bool IsNullOrEmtpy<T>(this IEnumerable<T> list)
        {
            return list == null || !list.Any();
        }

        /// <summary>True when both lists hold equal items in the same order.</summary>
        public static bool EqualsAll<T>(this List<T> list, List<T> other)
        {
            if (list == null || other == null)
                return list == other;
            return list.SequenceEqual(other);
        }
    }

    public static class StringExt
    {
        public static string Truncate(this string s, int maxLength)
        {
            if (s == null || s.Length <= maxLength)
                return s;
            return s.Substring(0, maxLength);
        }
    }

    public static class StringExtensions
    {
        /// <summary>Replaces accented and other non-ASCII letters by their ASCII base letters; drops what has none.</summary>
        public static string ToAsciiString(this string s)
        {
            if (s == null)
                return null;
            var sb = new StringBuilder();
            foreach (var c in s.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark)
                    continue;
                switch (c)
                {
                    case 'ß': sb.Append("ss"); continue;
                    case 'Æ': sb.Append("AE"); continue;
                    case 'æ': sb.Append("ae"); continue;
                    case 'Ø': sb.Append('O'); continue;
                    case 'ø': sb.Append('o'); continue;
                    case 'Đ': sb.Append('D'); continue;
                    case 'đ': sb.Append('d'); continue;
                    case 'Ł': sb.Append('L'); continue;
                    case 'ł': sb.Append('l'); continue;
                }
                if (c < 128)
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>Last n characters (the whole string when shorter); with trim, blanks are removed first.</summary>
        public static string GetLast(this string s, int count, bool trim = true)
        {
            if (s == null)
                return null;
            if (trim)
                s = s.Trim();
            return s.Length <= count ? s : s.Substring(s.Length - count);
        }

        public static bool EndsWithAny(this string s, IEnumerable<string> endings)
        {
            return s != null && endings != null && endings.Any(e => !string.IsNullOrEmpty(e) && s.EndsWith(e, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A file name made of the string: characters not allowed in file names become the replacement;
        /// the fallback is used when nothing but blanks is left.
        /// </summary>
        public static string ToSafeFilename(this string s, string fallback, char replacement)
        {
            if (string.IsNullOrWhiteSpace(s))
                return fallback;
            var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            var result = new string(s.Select(c => invalid.Contains(c) ? replacement : c).ToArray()).Trim();
            return string.IsNullOrWhiteSpace(result.Replace(replacement, ' ')) ? fallback : result;
        }

        /// <summary>True when the string starts with one of the given beginnings (ordinal, case-sensitive).</summary>
        public static bool StartsWithAny(this string s, params string[] beginnings)
        {
            return s != null && beginnings != null && beginnings.Any(b => !string.IsNullOrEmpty(b) && s.StartsWith(b, StringComparison.Ordinal));
        }

        /// <summary>
        /// Makes a CSV field: quoted (inner quotes doubled) when it contains the delimiter, a quote or a line break,
        /// or always when alwaysQuote is set.
        /// </summary>
        public static string ToCsvColumn(this string s, string delimiter, bool alwaysQuote = false)
        {
            if (s == null)
                s = string.Empty;
            if (alwaysQuote || (!string.IsNullOrEmpty(delimiter) && s.Contains(delimiter)) || s.Contains("\"") || s.Contains("\n") || s.Contains("\r"))
                return "\"" + s.Replace("\"", "\"\"") + "\"";
            return s;
        }
    }

    public static class StringFieldParser
    {
        /// <summary>Splits a delimited line; fields may be enclosed in the quote char (a doubled quote is a literal quote).</summary>
        public static IEnumerable<string> ParseFields(this string line, char delimiter, char quote)
        {
            var result = new List<string>();
            if (line == null)
                return result;
            var sb = new StringBuilder();
            bool inQuotes = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (inQuotes)
                {
                    if (c == quote)
                    {
                        if (i + 1 < line.Length && line[i + 1] == quote) { sb.Append(quote); i++; }
                        else inQuotes = false;
                    }
                    else sb.Append(c);
                }
                else if (c == quote) inQuotes = true;
                else if (c == delimiter) { result.Add(sb.ToString()); sb.Clear(); }
                else sb.Append(c);
            }
            result.Add(sb.ToString());
            return result;
        }
    }

    /// <summary>A time span value (older form of SportTime) with a format-aware ToString.</summary>
    [Serializable]
    public class ETimeSpan
    {
        public TimeSpan BaseSpan { get; set; }

        public string ToString(string format)
        {
            if (string.IsNullOrEmpty(format))
                return BaseSpan.ToString();
            return BaseSpan.ToString(format, CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return BaseSpan.ToString();
        }
    }
}
