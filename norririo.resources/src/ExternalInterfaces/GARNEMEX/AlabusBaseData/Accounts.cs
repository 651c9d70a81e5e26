/*
 * XML serialization classes for the account part of the Alabus master data export. The adapter
 * reads Accounts.Account and turns each Account into a club, its relay entries into relays, and
 * its svm entries into teams. Lists carry XmlElement rather than XmlArray, so repeated svm or
 * relay elements sit directly inside their svms or relays wrapper element.
 */
using System.Collections.Generic;

namespace norririo.resources.ExternalInterfaces.GARNEMEX.AlabusBaseData
{
    [System.Xml.Serialization.XmlRootAttribute("svm")]
    public class Svm
    {

        [System.Xml.Serialization.XmlElementAttribute("svmName")]
        public string SvmName { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("svmCategory")]
        public string SvmCategory { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("id")]
        public string Id { get; set; }

        /// <summary>
        /// Kept as raw attribute text; no value is interpreted here.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("isAthleticaGenerated")]
        public string IsAthleticaGenerated { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute("svms")]
    public class Svms
    {

        /// <summary>
        /// Stays null when the svms element has no svm children, which is why the adapter checks
        /// Svms?.Svm before looping.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("svm")]
        public List<Svm> Svm { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute("relays")]
    public class Relays
    {

        [System.Xml.Serialization.XmlElementAttribute("relay")]
        public List<Relay> Relay { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute("account")]
    public class Account
    {

        [System.Xml.Serialization.XmlElementAttribute("accountCode")]
        public string AccountCode { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("accountName")]
        public string AccountName { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("accountShort")]
        public string AccountShort { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("accountType")]
        public string AccountType { get; set; }

        /// <summary>
        /// Deserialized but not read by the conversion code in this document.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("lg")]
        public string Lg { get; set; }

        /// <summary>
        /// Both wrappers are optional elements, so either property can be null after
        /// deserialization.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("svms")]
        public Svms Svms { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("relays")]
        public Relays Relays { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute("accounts")]
    public class Accounts
    {

        [System.Xml.Serialization.XmlElementAttribute("account")]
        public List<Account> Account { get; set; }
    }
}
