/*
 * Describes a named print marking in a performance list. It records which part of a printed row it
 * targets (Position), a colour name, a text style, and an Appendix string added after the marked
 * text. GetFont and SetC1Style turn these into the font and text colour used when rendering.
 */
using C1.C1Preview;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Drawing;

namespace Statistica.Datamodel
{
    [Serializable()]
    [Table("Markings")]
    public class Marking : EntityBase
    {
        public int Id { get; set; }
        public String Name { get; set; }
        public String Description { get; set; }
        public MarkingPosition Position { get; set; }
        public String Color { get; set; }
        public String Appendix { get; set; }
        public MarkingTextStyle TextStyle { get; set; }
        public virtual Performancelist Performancelist { get; set; }
        /// <summary>
        /// All fonts are 9 point generic sans serif; a TextStyle other than Bold, Italic or
        /// Underlined gives the plain font.
        /// </summary>
        public Font GetFont()
        {
            switch (TextStyle)
            {
                case MarkingTextStyle.Bold:
                    return new Font(FontFamily.GenericSansSerif, 9.0f, FontStyle.Bold);
                case MarkingTextStyle.Italic:
                    return new Font(FontFamily.GenericSansSerif, 9.0f, FontStyle.Italic);
                case MarkingTextStyle.Underlined:
                    return new Font(FontFamily.GenericSansSerif, 9.0f, FontStyle.Underline);
            }
            return new Font(FontFamily.GenericSansSerif, 9.0f);
        }

        /// <summary>
        /// Sets the text colour of the passed style in place, looking the colour up by name, and
        /// returns the same object.
        /// </summary>
        public Style SetC1Style(Style style)
        {
            style.TextColor = ColorFont.AvailableColors.GetFontColor(Color).Brush.Color;
            return style;
        }

        public override string ToString()
        {
            return Name.ToString();
        }
    }
}
