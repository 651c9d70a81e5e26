/*
 * Pads or truncates a line to a fixed width for character-based displays, aligned left, centre or
 * right. Blank or null input becomes a line of spaces. Longer input keeps its first numChar
 * characters, whatever the alignment.
 */
using System;

namespace norririo.competition.ExternalDevices.DisplayOutput
{
    public class TextDisplayHelper
    {
        public enum LinePosition
        {
            Left,
            Center,
            Right
        }

        public static string LineToXChar(string lineString, int numChar, LinePosition position = LinePosition.Left)
        {
            if (string.IsNullOrWhiteSpace(lineString)) lineString = "";

            if (lineString.Length > numChar) lineString = lineString.Substring(0, numChar);
            else
            {
                switch (position)
                {
                    case LinePosition.Center:
                        // When centering, an odd leftover puts the extra space on the right: width
                        // 10 and "ABC" give 3 spaces on the left and 4 on the right.
                        decimal diff = (decimal)numChar - (decimal)lineString.Length;
                        int padding1 = (int)Math.Floor(diff / 2);
                        int padding2 = (int)Math.Ceiling(diff / 2);
                        lineString = ("").PadLeft(padding1) + lineString + ("").PadRight(padding2);
                        break;
                    case LinePosition.Right:
                        lineString = lineString.PadLeft(numChar);
                        break;
                    default: //LinePosition.Left
                        lineString = lineString.PadRight(numChar);
                        break;
                }

            }

            return lineString;
        }
    }
}
