/*
 * Shows a heat's photo-finish image as an insert. Draw stores the heat group and path, and only
 * draws when the heat reports a photo-finish image and the path names an existing file.
 * OnInitialize repeats those checks before giving the file to the title.
 */
using System;
using norririo.competition;
using norririo.resources;
using BRARETEC;
using BRARETEC.WelleNo;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class PhotoFinishImage : Scene
    {
        public TvBehaviour Behaviour;
        public HeatGroup HG;
        public String ImagePath;

        public PhotoFinishImage(GStudio gstudio, TvBehaviour behaviour) : base(gstudio, "photo_finish_image.gse", "PhotoFinishImage", "insert.in", "insert.out")
        {
            this.Behaviour = behaviour;
        }

        public void Draw(HeatGroup hg, String imagePath)
        {
            HG = hg;
            ImagePath = imagePath;

            if (hg == null || !HG.HasPhotoFinishImage
                || String.IsNullOrWhiteSpace(ImagePath) || !FileSystemHelper.FileExists(ImagePath))
                return;

            base.Draw();
        }

        public override void OnInitialize(Title title)
        {
            // If the checks fail here, the title is still initialised through the base call, only
            // without an image.
            if (HG != null && HG.HasPhotoFinishImage
                && !string.IsNullOrWhiteSpace(ImagePath) && FileSystemHelper.FileExists(ImagePath))
            {
                title.SetFileName("image", ImagePath);
            }
            
            base.OnInitialize(title);
        }
    }
}
