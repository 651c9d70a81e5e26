/*
 * Converts a local height into a link-object height, lowering Order by one; TransferHeightsAsync
 * adds the one back.
 */
using BrivaTo2.LinkObjects;

namespace norririo.competition.BrivaTo2LinkObjects
{
    public class Height : BrivaTo2.LinkObjects.Height
    {
        public static BrivaTo2.LinkObjects.Height FromHeight(norririo.competition.Height height)
        {
            var retVal = new Height
            {
                Id = height.ObjId,
                Order = height.Order - 1,
                Value = height.Value,
                JumpOff = height.IsJumpOff,
            };

            return retVal;
        }
    }
}
