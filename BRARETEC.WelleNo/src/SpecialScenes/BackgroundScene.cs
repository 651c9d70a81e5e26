using System.Xml.Serialization;

namespace BRARETEC.WelleNo.SpecialScenes
{
    /// <summary>
    /// the background scene shown when the user display the SpecialScene "Background"
    /// it can be filled with arbitrary elements 
    /// </summary>
    public class BackgroundScene : Scene
    {
        /// <summary>
        /// Uses the scene name "background"; the false flag is passed to the base Scene.
        /// </summary>
        public BackgroundScene(GStudio gstudio) : base(gstudio, "background", false)
        {
        }
    }
}
