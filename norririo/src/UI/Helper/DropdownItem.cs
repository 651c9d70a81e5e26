/*
 * Pairs a display text with an arbitrary tag for dropdowns, with value equality over both.
 */
using System;

namespace norririo.UI.Helper
{
    public class DropdownItem : IEquatable<DropdownItem>
    {
        public virtual object Tag { get; set; }
        public virtual string Text { get; set; }

        public bool Equals(DropdownItem other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Tag uses its own Equals through object.Equals, so two null tags match. Text compares
            // ordinally.
            return Equals(Tag, other.Tag) && string.Equals(Text, other.Text);
        }

        public override string ToString()
        {
            // Text wins; with Text null and Tag 5 the result is "<5>", and with both null it is
            // empty.
            if (Text != null)
            {
                return Text;
            }
            
            if (Tag != null)
            {
                return "<" + Tag + ">";
            }

            return "";
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Any non-DropdownItem object is unequal.
            if (!(obj is DropdownItem item))
            {
                return false;
            }

            return Equals(Tag, item.Tag) && string.Equals(Text, item.Text);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Null parts hash as 0; unchecked lets the multiply by 397 wrap on overflow
                // instead of throwing.
                return ((Tag != null ? Tag.GetHashCode() : 0) * 397) ^ (Text != null ? Text.GetHashCode() : 0);
            }
        }
    }
}
