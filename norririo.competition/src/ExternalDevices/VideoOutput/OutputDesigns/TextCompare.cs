/*
 * Color rule tied to a search text. Foreground and Background are stored as hex strings without
 * '#'; the XML-ignored properties convert them to Colors, giving Transparent when a string is
 * empty or null.
 */
using System;
using System.Windows.Media;
using System.Xml.Serialization;

namespace norririo.competition.ExternalDevices.VideoOutput.OutputDesigns
{
    [Serializable]
    public class TextCompare
    {
        public string Searchtext { get; set; }

        public string Foreground { get; set; }

        public string Background { get; set; }

        [XmlIgnore]
        public Color ForegroundColor
        {
            get
            {
                // For example, "FF0000" becomes "#FF0000" and converts to red. A string that is
                // not a valid color makes ConvertFromString throw.
                if (!string.IsNullOrEmpty(Foreground))
                    return (Color)ColorConverter.ConvertFromString("#" + Foreground);
                return Colors.Transparent;
            }
        }

        [XmlIgnore]
        public Color BackgroundColor
        {
            get
            {
                if (!string.IsNullOrEmpty(Background))
                    return (Color)ColorConverter.ConvertFromString("#" + Background);
                return Colors.Transparent;
            }
        }
    }
}
