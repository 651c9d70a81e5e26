/*
 * One bar height: Order gives its place in sequence, and JumpOff flags a jump-off height.
 */
using System;

namespace BrivaTo2.LinkObjects
{
    public class Height
    {
        public Guid Id { get; set; }
        public int Order { get; set; }
        public decimal Value { get; set; }
        public bool JumpOff { get; set; }
    }
}
