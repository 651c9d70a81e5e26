/*
 * Holds one output entry read from XML attributes (type, source, number, input number and NDI/SRT
 * flags) as bindable properties. The constructor and later refreshes both go through Update, which
 * reads each attribute with the static helpers below and reports whether any property changed, so
 * one instance can be refreshed from each new state snapshot.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using BRARETEC;

namespace vMixConnector
{
    /// <summary>
    /// Describes the properties of an output (StreamOut, RecordOut, Preview,...)
    /// </summary>
    public class vMixOutput : SimpleBindableBase
    {
        #region Properties

        private int _number;
        public int Number
        {
            get => _number;
            protected set => SetProperty(ref _number, value);
        }

        private string _type;
        public string Type
        {
            get => _type;
            protected set => SetProperty(ref _type, value);
        }

        private string _source;
        public string Source
        {
            get => _source;
            protected set => SetProperty(ref _source, value);
        }

        /// <summary>
        /// Null when the inputNumber attribute is missing or not an integer, whereas Number falls
        /// back to 0 in the same case.
        /// </summary>
        private int? _inputNumber;
        public int? InputNumber
        {
            get => _inputNumber;
            protected set => SetProperty(ref _inputNumber, value);
        }

        private bool _ndi;
        public bool NDI
        {
            get => _ndi;
            protected set => SetProperty(ref _ndi, value);
        }

        private bool _srt;
        public bool SRT
        {
            get => _srt;
            protected set => SetProperty(ref _srt, value);
        }

        #endregion

        #region Init

        public vMixOutput(XElement outputElement)
        {
            Update(outputElement);
        }

        public bool Update(XElement outputElement)
        {
            bool hasChanged = false;

            // A null element leaves every property as it was and reports no change.
            if (outputElement == null) return false;

            // The non-short-circuit |= makes every SetProperty run, so each property is refreshed
            // and notifies even after an earlier one has already reported a change.
            hasChanged |= SetProperty(ref _type, GetAttribute(outputElement, "type"), nameof(Type));
            hasChanged |= SetProperty(ref _source, GetAttribute(outputElement, "source"), nameof(Source));
            hasChanged |= SetProperty(ref _number, GetIntAttribute(outputElement, "number"), nameof(Number));
            hasChanged |= SetProperty(ref _inputNumber, GetNullableIntAttribute(outputElement, "inputNumber"), nameof(InputNumber));
            hasChanged |= SetProperty(ref _ndi, GetBoolAttribute(outputElement, "ndi"), nameof(NDI));
            hasChanged |= SetProperty(ref _srt, GetBoolAttribute(outputElement, "srt"), nameof(SRT));

            return hasChanged;
        }

        /// <summary>
        /// Matches on local name only, so an attribute is found whatever its namespace; the first
        /// match wins and a missing attribute yields null.
        /// </summary>
        private static string GetAttribute(XElement element, string name)
            => element.Attributes().FirstOrDefault(a => a.Name.LocalName == name)?.Value;

        private static int GetIntAttribute(XElement element, string name)
        {
            // TryParse leaves result at 0 on a missing or malformed value, so "abc" gives 0.
            int.TryParse(GetAttribute(element, name), out int result);
            return result;
        }

        private static int? GetNullableIntAttribute(XElement element, string name)
        {
            if (int.TryParse(GetAttribute(element, name), out int result))
                return result;
            return null;
        }

        private static bool GetBoolAttribute(XElement element, string name)
        {
            // Only "true" or "false" in any letter case parse; anything else, such as "1", yields
            // false.
            bool.TryParse(GetAttribute(element, name), out bool result);
            return result;
        }

        #endregion
    }
}
