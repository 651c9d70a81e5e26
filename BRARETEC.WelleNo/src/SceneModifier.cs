/*
 * Stores per-scene display settings (set name, location, zoom, preview-action flag, node modifiers
 * and enabled flag) and turns them into a comma-separated string and back for property editing.
 * ToString writes "SetName,X,Y,Zoom". SceneModifierConverter uses that string for output and, for
 * input, splits it at commas and rebuilds Location and Zoom from fields 1 to 3.
 */
using System;
using System.Drawing;
using System.ComponentModel;

namespace BRARETEC.WelleNo
{
    [Serializable()]
    [TypeConverter(typeof(SceneModifierConverter))]
    public class SceneModifier
    {
        /// <summary>
        /// en-US makes Zoom always format with '.' as the decimal separator, so the commas in
        /// ToString stay field separators.
        /// </summary>
        private static System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");

        /// <summary>
        /// Defaults for a new modifier: origin location, zoom 1, enabled, no node modifiers.
        /// </summary>
        public SceneModifier()
        {
            SetName = "notassigned";
            Location = new Point(0, 0);
            Zoom = 1;
            UsePreviewActions = false;
            Enabled = true;
            NodeModifiers = new NodeModifier[0];
        }

        #region Properties

        public bool Enabled { get; set; }

        public Point Location { get; set; }

        public NodeModifier[] NodeModifiers { get; set; }

        public string SetName { get; set; }

        [Description("If enabled, '_preview' will be added to the name of every action on preview host for e.g. actions that do in and out simultaneously")]
        public bool UsePreviewActions { get; set; }

        public float Zoom { get; set; }

        #endregion Properties


        /// <summary>
        /// Example: SetName "notassigned", Location (10,20) and Zoom 1.5 give
        /// "notassigned,10,20,1.5".
        /// </summary>
        public override string ToString()
        {
            return SetName + ","
                + Location.X.ToString() + ","
                + Location.Y.ToString() + ","
                + Zoom.ToString(ci);
        }
    }





    public class SceneModifierConverter : ExpandableObjectConverter
    {
        private static System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");

        #region CanConvert
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            else
                return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(SceneModifier))
                return true;
            else
                return base.CanConvertTo(context, destinationType);
        }
        #endregion CanConvert

        #region Convert
        /// <summary>
        /// Reads X and Y from fields 1 and 2 and Zoom from field 3 in en-US form; field 0 is not
        /// read, so SetName and the other properties keep their constructor defaults. Fewer than
        /// four fields or any unparsable number becomes an ArgumentException wrapping the original
        /// error.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                string[] s = ((string)value).Split(',');
                try
                {
                    return new SceneModifier()
                        {
                            Location = new Point(int.Parse(s[1]), int.Parse(s[2])),
                            Zoom = float.Parse(s[3], ci)
                        };

                }
                catch (Exception ex)
                {
                    throw new ArgumentException("Invalid argument", ex);
                }
            }
            else
            {
                return base.ConvertFrom(context, culture, value);
            }
        }

        /// <summary>
        /// Only SceneModifier-to-string conversion is handled here, through ToString; other pairs
        /// go to the base converter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is SceneModifier)
            {
                return ((SceneModifier)value).ToString();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion Convert
    }
}
