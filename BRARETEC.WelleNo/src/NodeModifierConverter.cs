/*
 * Defines a node/property/value triple and a converter that turns it to and from a comma-separated
 * string, for use by property grids. ConvertFrom splits the text on commas and ToString joins the
 * parts with commas, so a part containing a comma does not round-trip.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;

namespace BRARETEC.WelleNo
{
    [Serializable()]
    [TypeConverter(typeof(NodeModifierConverter))]
    public class NodeModifier
    {
        /// <summary>
        /// These placeholder values remain for any part that a parsed string leaves out.
        /// </summary>
        public NodeModifier()
        {
            Node = "node";
            Property = "property";
            Value = "value";
        }

        public override string ToString()
        {
            return Node+ "," + Property + "," + Value;
        }

        public string Node { get; set; }

        public string Property { get; set; }

        public string Value { get; set; }
        static private CultureInfo ci = new CultureInfo("en-US");
    }

    public class NodeModifierConverter : ExpandableObjectConverter
    {
        static private CultureInfo _ci = new CultureInfo("en-US");
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(NodeModifier))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Split always yields at least one element, so v[0] exists. "n,p" gives Node n,
                // Property p and the placeholder Value; in "a,b,c,d" the part "d" is dropped.
                string[] v = ((string)value).Split(',');
                try
                {
                    NodeModifier node = new NodeModifier() { Node = v[0] };
                    if (v.Length > 1)
                        node.Property = v[1];
                    if (v.Length > 2)
                        node.Value = v[2];
                        return node;
                }
                catch (Exception ex)
                {
                    // Any failure while building the object is reported as an ArgumentException
                    // that wraps the cause.
                    throw new ArgumentException("Invalid argument", ex);
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only a NodeModifier being converted to string is handled here; everything else goes
            // to the base converter.
            if (destinationType == typeof(string) && value is NodeModifier)
            {
                return (value as NodeModifier).ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
