/*
 * Entity for the BradaTroLicences table: an int key, a licence holder's organisation, name and
 * e-mail, two nullable timestamps, five boolean module flags, a free-text AdditionalModules field
 * and a hash.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;

namespace norririo.resources.BradaTro
{
    [Table("BradaTroLicences")]
    public class BradaTroLicence
    {
        [Key]
        public int id { get; set; }

        public string Organisation { get; set; }

        public string Name { get; set; }

        public string eMail { get; set; }

        public DateTime? updated_at { get; set; }

        public DateTime? LizenzEnde { get; set; }
        
        public bool NORRIRIO { get; set; }
        public bool RUN { get; set; }
        public bool STAT { get; set; }
        public bool REG { get; set; }
        public bool IMP { get; set; }
        public string AdditionalModules { get; set; }

        /// <summary>
        /// Hash is indexed in the database and limited to 48 characters, so lookups by hash can use
        /// the index.
        /// </summary>
        [Index]
        [StringLength(48)]
        public string Hash { get; set; }
    }
}
