/*
 * Plays any prepared insert through one shared scene. Draw stores the insert and continues only if
 * it implements ILorvelioPreparedInsert. In that case Draw points the scene at the insert's file,
 * lets the insert configure the scene, and then draws. OnInitialize and OnShow forward to that
 * insert before running the base handling. They add nothing when the stored insert is not one.
 */
using BRARETEC.WelleNo;
using norririo.competition;
using norririo.resources.Language;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.resources.Helper;
using norririo.liveboard.PreparedInserts;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class UnifiedPreparedInsert : BRARETEC.WelleNo.Scene
    {
        public TvBehaviour Behaviour;

        public ILorvelioPreparedInsert LorvelioPreparedInsert;
        public PreparedInsert PreparedInsert;

        public UnifiedPreparedInsert(GStudio gstudio, TvBehaviour behaviour)
          : base(gstudio, "UnfidiedPreparedInsert.gse", "UnfidiedPreparedInsert", "insert.in", "insert.out")
        {
            this.Behaviour = behaviour;
        }

        /// <summary>
        /// Inserts that do not implement ILorvelioPreparedInsert are ignored and nothing is drawn,
        /// though PreparedInsert is still replaced.
        /// </summary>
        public void Draw(PreparedInsert pi)
        {
            this.PreparedInsert = pi;
            this.LorvelioPreparedInsert = this.PreparedInsert as ILorvelioPreparedInsert;
            if (this.LorvelioPreparedInsert == null)
                return;
            this.SetFilename(this.PreparedInsert?.FileName);
            this.LorvelioPreparedInsert.SetSceneInfos(this);
            base.Draw();
        }

        public override void OnInitialize(Title title)
        {
            this.LorvelioPreparedInsert?.OnInitialize(title);
            base.OnInitialize(title);
        }

        public override void OnShow(Title title)
        {
            this.LorvelioPreparedInsert?.OnShow(title);
            base.OnShow(title);
        }

        public void SetFilename(string setName)
        {
            // For example, FileName "lower_third" gives SetName "lower_third" and Filename
            // "lower_third.gse"; a null name yields Filename ".gse".
            this.SetName = setName;
            this.Filename = setName + ".gse";
        }
    }
}
