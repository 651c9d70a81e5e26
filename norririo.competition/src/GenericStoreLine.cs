/*
 * Stores one free-form key/value setting, identified by its own Guid and optionally pointing at
 * another object's Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace norririo.competition
{
    /// <summary>
    /// Key/value row for free-form settings; Value is stored with no length limit.
    /// </summary>
    [System.Serializable]
    [Table("GenericStoreLines")]
    public class GenericStoreLine
    {
        public int Id
        {
            get;
            set;
        }

        public bool AllowNetworkSync { get; set; }

        /// <summary>
        /// Required means the key cannot be null when validated or saved.
        /// </summary>
        [Required]
        public String Key { get; set; }

        [MaxLength]
        public String Value { get; set; }

        public Guid ObjId { get; set; }
        public Guid ReferenceObject { get; set; }

        /// <summary>
        /// Each new line gets a fresh ObjId, and network sync stays off unless enabled.
        /// </summary>
        public GenericStoreLine()
        {
            ObjId = Guid.NewGuid();
            AllowNetworkSync = false;
        }
    }

}
