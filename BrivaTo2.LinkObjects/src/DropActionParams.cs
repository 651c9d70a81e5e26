/*
 * Parameters for a drop action on one heat: the try, the number of places, whether classes are
 * split, and the action type.
 */
using System;

namespace BrivaTo2.LinkObjects
{
    public class DropActionParams
    {
        public Guid HeatGuid { get; set; }
        public int Try { get; set; }
        public int Places { get; set; }
        public bool SplitClasses { get; set; }
        public DropActionType DropActionType { get; set; }

        public DropActionParams()
        {
        }
    }

    /// <summary>
    /// Explicit int values 0 to 2 fix each action's number.
    /// </summary>
    public enum DropActionType : int
    {
        Normal = 0,
        OriginalOrder = 1,
        Reset = 2
    }
}
