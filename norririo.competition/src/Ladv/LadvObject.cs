/*
 * Base type for the objects deserialized from the LADV XML. Its default getEntity returns null,
 * and subclasses override it to turn themselves into competition entities.
 * ConvertPerformanceFields turns a performance text into the numeric value the competition stores,
 * using a conversion chosen by the event's type and value format.
 */
using System;
using norririo.resources;
using System.Xml;
using System.Globalization;
using System.Xml.Serialization;

namespace norririo.competition.Ladv
{
    public class LadvObject
    {
        /// <summary>
        /// Kept out of XML serialization because a delegate cannot be serialized.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public resources.Helper.setStatusDelegate setStatus { get; set; }

        [XmlAttribute(DataType = "ID")]
        public string id { get; set; }

        /// <summary>
        /// A number format whose decimal separator is a dot, whatever the current culture.
        /// </summary>
        public static System.Globalization.NumberFormatInfo defaultNfi = new System.Globalization.NumberFormatInfo { NumberDecimalSeparator = "." };

        public LadvObject() { }

        public LadvObject(EntityBase e)
        {

        }

        public virtual EntityBase getEntity(Competition comp, EntityBase eb = null, resources.Helper.setStatusDelegate setStatus = null)
        {
            return null;
        }

        /// <summary>
        /// Timed runs whose format is neither meters nor points go through
        /// TimestringToMilliseconds. Other single events go through TechStringToValue with the
        /// event's ValueFormat. All remaining types are read as points after every dot is removed,
        /// so "7.012" is passed on as "7012".
        /// </summary>
        protected double ConvertPerformanceFields(Event norririoEv, string value)
        {
            if (resources.Helper.EventTypeHelper.isRun(norririoEv.Type)
            && !norririoEv.ValueFormatIsMeterOrPoints)
            {
                return TextHelper.TimestringToMilliseconds(value);
            }
            else if (resources.Helper.EventTypeHelper.isSingleEvent(norririoEv.Type))
            {
                return TextHelper.TechStringToValue(value, norririoEv.ValueFormat);
            }
            else
            {
                return TextHelper.PointsToValue(value.Replace(".", ""));
            }
        }
    }
}
