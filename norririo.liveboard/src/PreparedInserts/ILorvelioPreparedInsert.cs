using BRARETEC.WelleNo;
using norririo.liveboard.LorvelioGS2;
using norririo.liveboard.LorvelioGS2.Scenes;

namespace norririo.liveboard.PreparedInserts
{
    /// <summary>
    /// Prepared inserts that the LorvelioGS2 scene can play; the scene calls SetSceneInfos before
    /// drawing, then OnInitialize and OnShow.
    /// </summary>
    public interface ILorvelioPreparedInsert
    {
        void SetSceneInfos(norririo.liveboard.LorvelioGS2.Scenes.UnifiedPreparedInsert piScene);
        void OnInitialize(Title title);
        void OnShow(Title title);
    }
}
