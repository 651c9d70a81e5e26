/*
 * Applies a received cursor to a heat group. The height and the entry are looked up by id in that
 * group and the try number is copied. SetNext is then called with both flags false.
 */
using System.Linq;

namespace norririo.competition.BrivaTo2LinkObjects {
    public class CurrentCursor : BrivaTo2.LinkObjects.CurrentCursor {
        public void TransferCursor(norririo.competition.HeatGroup cursorTarget) {
            if (Height != null) {
                var height = cursorTarget.Heights.FirstOrDefault(h => h.ObjId == Height);
                if (height != null) {
                    cursorTarget.CurrentHeight = height;
                }
            }

            if (Try != null) {
                cursorTarget.CurrentTry = (int) Try;
            }
            // If no entry matches EntryId, the group's current entry stays as it was.
            var serie = cursorTarget.Entries.FirstOrDefault(c => c.ObjId == EntryId);
            if (serie != null) {
                cursorTarget.CurrentEntry = serie;
            }
            cursorTarget.SetNext(false, false);
        }
    }
}
