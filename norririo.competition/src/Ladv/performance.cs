/*
 * Holds one performance read from XML attributes: value, date, location, wind, discipline code and
 * indoor and hand-timed flags. The individual mapping reads these fields directly to fill an
 * entry's value, personal bests and season bests. All values stay as raw strings; nothing here
 * parses or checks them. Both getEntity overloads return null, so a performance never becomes a
 * competition entity of its own; it only supplies data to the entry that owns it.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using norririo.resources;

namespace norririo.competition.Ladv
{
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class performance : LadvObject
    {

        /// <summary>
        /// Kept as raw text; readers accept it only in the exact yyyy-MM-dd form and otherwise
        /// ignore it.
        /// </summary>
        private string dateField;

        private string locationField;

        /// <summary>
        /// Raw performance text, converted by ConvertPerformanceFields according to the target
        /// event's type.
        /// </summary>
        private string valueField;

        private string windField;

        /// <summary>
        /// Empty or equal to the owning event's code means the best belongs to the entry itself;
        /// any other code is looked up among multi-event children.
        /// </summary>
        private string disciplinecodeField;

        /// <summary>
        /// Chooses the indoor or outdoor environment, both for the entry value and for mapping
        /// discipline codes.
        /// </summary>
        private bool indoorField;

        /// <summary>
        /// Copied onto the entry only for timed runs.
        /// </summary>
        private bool handTimeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string disciplinecode
        {
            get
            {
                return this.disciplinecodeField;
            }
            set
            {
                this.disciplinecodeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string date
        {
            get
            {
                return this.dateField;
            }
            set
            {
                this.dateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool indoor
        {
            get
            {
                return this.indoorField;
            }
            set
            {
                this.indoorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool handTime
        {
            get
            {
                return this.handTimeField;
            }
            set
            {
                this.handTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string location
        {
            get
            {
                return this.locationField;
            }
            set
            {
                this.locationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string wind
        {
            get
            {
                return this.windField;
            }
            set
            {
                this.windField = value;
            }
        }

        /// <summary>
        /// Passes no parent registration, and both overloads return null.
        /// </summary>
        public override EntityBase getEntity(Competition comp, EntityBase eb = null, resources.Helper.setStatusDelegate setStatus = null)
        {
            return getEntity(comp, eb, setStatus, null);
        }

        public EntityBase getEntity(Competition comp, EntityBase eb, resources.Helper.setStatusDelegate setStatus, registration parentRegistration)
        {
            return null;
        }
    }
}
