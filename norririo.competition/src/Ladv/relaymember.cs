#pragma warning disable 1591

namespace norririo.competition.Ladv {
    using System.Xml.Serialization;
    using norririo.resources;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class relaymember : LadvObject {
        
        private string athleteField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="IDREF")]
        public string athlete {
            get {
                return this.athleteField;
            }
            set {
                this.athleteField = value;
            }
        }
        
        public override EntityBase getEntity(Competition comp, EntityBase eb = null, resources.Helper.setStatusDelegate setStatus = null) {
            return this.getEntity(comp,eb, setStatus,null);
        }

        public EntityBase getEntity(Competition comp, EntityBase eb, resources.Helper.setStatusDelegate setStatus, registration parentRegistration) {
            return null;
        }
    }
}
