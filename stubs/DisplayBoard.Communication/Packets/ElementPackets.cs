// Stand-in for the element packets of the display-board packet library
// (DisplayBoard.Communication.Packets): set a property of, or call a method on, an element of a
// loaded layout.
using System;
using System.Xml.Serialization;

namespace DisplayBoard.Communication.Packets
{
    [XmlInclude(typeof(ListData)), XmlInclude(typeof(TransitionTypes)), XmlInclude(typeof(System.Windows.TextAlignment))]
    public class SetProperty
    {
        public int Channel { get; set; }
        public string LayoutName { get; set; }
        public string ElementName { get; set; }
        public string PropertyName { get; set; }

        [XmlIgnore]
        public object Value { get; set; }

        /// <summary>
        /// The value as XML. XmlSerializer writes no TimeSpan content, so a TimeSpan goes as its
        /// invariant text ("00:00:05"), which the element property converts back.
        /// </summary>
        [XmlElement(nameof(Value))]
        public object XmlValue
        {
            get { return Value is TimeSpan span ? span.ToString() : Value; }
            set { Value = value; }
        }
    }

    [XmlInclude(typeof(ListData)), XmlInclude(typeof(TransitionTypes))]
    public class CallMethod
    {
        public int Channel { get; set; }
        public string LayoutName { get; set; }
        public string ElementName { get; set; }
        public string MethodName { get; set; }
        public object[] Values { get; set; }
    }
}
