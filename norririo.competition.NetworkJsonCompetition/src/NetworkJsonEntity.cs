using System;
using Newtonsoft.Json;

namespace norririo.competition.NetworkJsonCompetition
{
    /// <summary>
    /// Generic Base class for all the competition Dtos - Deprecated - used only for compatibilty
    /// </summary>
    public class NetworkJsonEntity
    {
        /// <summary>
        /// Shared settings: reference loops are dropped instead of throwing, and no $id/$ref
        /// markers are written, so every object is emitted inline and repeated references are
        /// serialised more than once.
        /// </summary>
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            PreserveReferencesHandling = PreserveReferencesHandling.None
        };

        /// <summary>
        /// ObjId is used as reference within the "as single competitions" concept. Set to new Guid if taking from elsewere
        /// </summary>
        public Guid ObjID { get; set; }

        /// <summary>
        /// used for standalone win (data update)
        /// each DTO should have BradatroId while save to make them legit outside the context of bradatro
        /// </summary>
        public string BradatroId { set; get; }

        /// <summary>
        /// Only for an external app that serializes properties generic for input/output processing - DO NOT TOUCH THIS!
        /// </summary>
        public string GenericJsonStoreContent { set; get; }
    }
}
