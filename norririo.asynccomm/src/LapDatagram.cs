using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;

namespace norririo.asynccomm
{
    /// <summary>
    /// Datagram that can handle serie scoped entities with licensing feature
    /// </summary>
    [Serializable]
    public class LapDatagram : NorririoDatagram
    {
        /// <summary>
        /// Series shared by every carried entity; the constructors leave it unset, so the caller
        /// must assign it.
        /// </summary>
        public Guid SerieObjId { get; set; }

        public string LicenceHash { get; set; }

        /// <summary>
        /// Version of the uploading module.
        /// </summary>
        public ModuleVersion UploaderVersion { get; set; }

        /// <summary>
        /// Create a new LapDatagram. 
        /// </summary>
        /// <param name="entities">entities of same type and same series to put into datagram</param>
        public LapDatagram(IEnumerable<EntityBase> entities) : base(entities)
        {
        }

        /// <summary>
        /// Create a new LapDatagram from single object
        /// </summary>
        /// <param name="entity">entity to send</param>
        public LapDatagram(EntityBase entity) : base(entity)
        {
        }

        /// <summary>
        /// Post constructor for special cases
        /// </summary>
        public LapDatagram()
        {
            // Starts with an empty entity list, since this constructor receives no entities to
            // hand to the base.
            sourceEntities = new List<EntityBase>();
        }
    }
}
