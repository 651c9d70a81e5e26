/*
 * Lets a prepared insert write its properties, and extra playlist properties, onto a display-board
 * layout.
 */
using DisplayBoard.Client;

namespace norririo.liveboard.PreparedInserts
{
    public interface IDradetraDisplayBoardPreparedInsert
    {
        void SetProperties(DisplayBoardClientLayout layout);
        void SetAdditionalPlaylistProperties(DisplayBoardClientLayout layout);
    }
}
