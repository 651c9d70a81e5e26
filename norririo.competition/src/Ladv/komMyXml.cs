using System;
using System.Xml.Serialization;
using norririo.resources;
using norririo.competition;

namespace norririo.competition.Ladv
{
    #region kom
    /// <remarks/>
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class kila
    {

        private participant[] participantField;

        private comment[] commentField;

        private string idField;

        private string nameField;

        private string clubField;

        private string eventField;

        private bool lateregistrationField;

        private bool lateregistrationFieldSpecified;

        private bool notrankedField;

        private bool notrankedFieldSpecified;

        private string propertyField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("participant", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public participant[] participant
        {
            get
            {
                return this.participantField;
            }
            set
            {
                this.participantField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("comment", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public comment[] comment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
        public string id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="IDREF")]
        public string club
        {
            get
            {
                return this.clubField;
            }
            set
            {
                this.clubField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="IDREF")]
        public string @event
        {
            get
            {
                return this.eventField;
            }
            set
            {
                this.eventField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool lateregistration
        {
            get
            {
                return this.lateregistrationField;
            }
            set
            {
                this.lateregistrationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool lateregistrationSpecified
        {
            get
            {
                return this.lateregistrationFieldSpecified;
            }
            set
            {
                this.lateregistrationFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool notranked
        {
            get
            {
                return this.notrankedField;
            }
            set
            {
                this.notrankedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool notrankedSpecified
        {
            get
            {
                return this.notrankedFieldSpecified;
            }
            set
            {
                this.notrankedFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string property
        {
            get
            {
                return this.propertyField;
            }
            set
            {
                this.propertyField = value;
            }
        }

    }
    #endregion

    #region individual
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public partial class individual : LadvObject
    {

        private comment[] commentField;

        private performance performanceField;

        private performance[] yearbestField;

        private performance[] personalbestField;

        private string allianceField;

        private string athleteField;

        private string eventField;

        private string idField;

        private bool lateregistrationField;

        private bool notrankedField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("comment", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public comment[] comment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
            }
        }

        /// <remarks/>
        public performance performance
        {
            get
            {
                return this.performanceField;
            }
            set
            {
                this.performanceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("yearbest", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public performance[] yearbest
        {
            get
            {
                return this.yearbestField;
            }
            set
            {
                this.yearbestField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("personalbest", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public performance[] personalbest
        {
            get
            {
                return this.personalbestField;
            }
            set
            {
                this.personalbestField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="IDREF")]
        public string alliance
        {
            get
            {
                return this.allianceField;
            }
            set
            {
                this.allianceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="IDREF")]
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

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="IDREF")]
        public string @event
        {
            get
            {
                return this.eventField;
            }
            set
            {
                this.eventField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool lateregistration
        {
            get
            {
                return this.lateregistrationField;
            }
            set
            {
                this.lateregistrationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool notranked
        {
            get
            {
                return this.notrankedField;
            }
            set
            {
                this.notrankedField = value;
            }
        }
    }
    #endregion

}
