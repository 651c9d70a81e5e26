/*
 * Plain data object for one competition: its id, the SerieId it belongs to, its start and end
 * dates, its town and nation, its name, password and default language.
 */
using System;

namespace BrivaTo2.LinkObjects
{
    public class Competition
    {
        public Guid Id { get; set; }
        public Guid SerieId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Town { get; set; }
        public string Nation { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public string DefaultLanguage { get; set; }

        public Competition()
        {
        }
    }
}
