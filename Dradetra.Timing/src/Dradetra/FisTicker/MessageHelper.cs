using System;

using Newtonsoft.Json;


using Dradetra.Timing.Dradetra.FisTicker.Messages;

namespace Dradetra.Timing.Dradetra.FisTicker
{
    /// <summary>
    /// Builds outgoing ticker strings in the form name, 0x02, then JSON.
    /// </summary>
    [Serializable]
    public class MessageHelper
    {
        #region members

        /// <summary>
        /// Not assigned anywhere in the code shown here.
        /// </summary>
        private static string[] SeparatorArray;

        /// <summary>
        /// With TypeNameHandling set to None, no type names are written, so the JSON holds only the
        /// object's own properties.
        /// </summary>
        protected static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings()
        {
            TypeNameHandling = TypeNameHandling.None, 
            Formatting = Formatting.None
        };

        #endregion

        #region methods

        protected static string GetJsonContent(IFisTickerMessage msg)
        {
            return JsonConvert.SerializeObject(msg, JsonSettings);
        }

        /// <summary>
        /// The 0x02 separator must match the split done when a message is received, or the name and
        /// body cannot be told apart.
        /// </summary>
        public static string GetMessageString(IFisTickerMessage msg)
        {
            return GetMessageName(msg) + Definitions.Separator + GetJsonContent(msg);
        }

        public static string GetMessageName(IFisTickerMessage msg)
        {
            return msg.GetMessageID();
        }

        #endregion

    }
}
