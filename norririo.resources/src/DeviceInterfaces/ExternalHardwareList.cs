/*
 * Lets a list of hardware devices of differing concrete types round-trip through XML. Each device
 * is written inside its own IExternalHardware element tagged with its assembly-qualified type
 * name. Reading resolves that name back to a type and builds a serializer for it. The attribute
 * class marks hardware classes with display details and the module they need.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using norririo.torrazo;

namespace norririo.resources.DeviceInterfaces
{
    public class ExternalHardwareList : ObservableList<IExternalHardware>, IXmlSerializable
    {
        #region IXmlSerializable
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Devices read here are appended to whatever the list already holds.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // A self-closed Devices element holds no devices, so only the element itself is consumed.
            if (reader.Name == "Devices" && reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            reader.ReadStartElement("Devices");

            while (reader.IsStartElement(nameof(IExternalHardware)))
            {
                // Types that cannot be resolved, or that do not implement IExternalHardware, fall
                // to the else branch, so one unknown device does not stop the rest from loading.
                var type = Type.GetType(reader.GetAttribute("AssemblyQualifiedName"));
                if (type != null && typeof(IExternalHardware).IsAssignableFrom(type))
                {
                    var serializer = new XmlSerializer(type);
                    reader.ReadStartElement(nameof(IExternalHardware));
                    Add((IExternalHardware)serializer.Deserialize(reader));
                    reader.ReadEndElement();
                }
                else
                {
                    reader.ReadStartElement(nameof(IExternalHardware));
                    // Skips just one child node, so this assumes each wrapper holds a single
                    // serialized device, as WriteXml produces.
                    reader.Skip();
                    reader.ReadEndElement();
                }
            }

            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (var dev in this)
            {
                writer.WriteStartElement(nameof(IExternalHardware));
                writer.WriteAttributeString("AssemblyQualifiedName", dev.GetType().AssemblyQualifiedName);
                var serializer = new XmlSerializer(dev.GetType());
                serializer.Serialize(writer, dev);
                writer.WriteEndElement();
            }
        }
        #endregion
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ExternalHardwareAttribute : Attribute
    {
        public string DisplayName { get; set; }
        public string Version { get; set; }
        public bool ShowInManager { get; set; }

        public NorririoModule NeededModule { get; set; }
    }
}
