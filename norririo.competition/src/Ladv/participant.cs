using System.Xml.Serialization;
using norririo.resources;

namespace norririo.competition.Ladv
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class participant : LadvObject
    {

        private string athleteField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "IDREF")]
        public string athlete
        {
            get
            {
                return this.athleteField;
            }
            set
            {
                this.athleteField = value;
            }
        }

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
