/*
 * Defines a fullscreen image insert whose only setting is a file path, shown through the
 * "fullscreen_image" template. Info mirrors Path. OnInitialize passes the path to the title's
 * "image" element. CanFixedDuration is false for this insert.
 */
using DisplayBoard.Client;
using System;
using norririo.UI.Helper;

namespace norririo.liveboard.PreparedInserts.Inserts
{
    [Serializable]
    public class Image : PreparedInsert, ILorvelioPreparedInsert
    {
        private string _Path;


        public Image()
        {
            CanFixedDuration = false;
            Name = "Image";
            FileName = "fullscreen_image";
            // The default is a bare relative file name. It is assigned through the setter, so Info
            // starts as that same name.
            Path = "MyImage.png";
        }

        public string Path { get => _Path; set { _Path = value;  SetInfo(); OnPropertyChanged(); } }

        private void SetInfo()
        {
            Info = Path;
        }

        public override PreparedInsert Clone()
        {
            var ins = new Image()
            {
                Path = this.Path
            };
            ins.CopyFrom(this);
            return ins;
        }

        public void SetSceneInfos(LorvelioGS2.Scenes.UnifiedPreparedInsert piScene)
        {
        }

        public void OnInitialize(BRARETEC.WelleNo.Title title)
        {
            // The path goes through SetFileName rather than SetText, because this element takes a
            // file instead of text.
            title.SetFileName("image", Path);
        }

        public void OnShow(BRARETEC.WelleNo.Title title)
        {
        }
    }
}
