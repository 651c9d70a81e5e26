/*
 * Turns an ExtraName into the formatted-name model used by the DradeZa interface.
 */
using MoreLinq;
using System.Data.Entity;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Xml.Serialization;
using norririo.competition.ExternalInterfaces.ODF;
using norririo.competition.ExternalInterfaces.DradeZa.Model;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;


namespace norririo.competition
{
    /// <summary>
    /// Only extension class
    /// </summary>
    /// 
    public static class ExtraNamesExtension
    {
        /// <summary>
        /// Copies Name, ShortName and LongName into a new object. A null argument throws when
        /// en.Name is read.
        /// </summary>
        public static BaseFormattedName ToDradeZa(this ExtraName en)
        {
            return new BaseFormattedName() { Name = en.Name, ShortName = en.ShortName, LongName = en.LongName };
        }
    }

}
