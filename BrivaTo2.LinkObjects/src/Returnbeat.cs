/*
 * Reports whether something is alive and when its last heartbeat was.
 */
using System;

namespace BrivaTo2.LinkObjects
{
    public class Returnbeat
    {
        public bool IsAlive { get; set; }
        public DateTime LastHeartbeat { get; set; }
    }
}
