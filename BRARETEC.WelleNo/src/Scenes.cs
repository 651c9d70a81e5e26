using System.Collections.Generic;
using System.Windows.Forms;

namespace BRARETEC.WelleNo
{
    public class Scenes
    {
        protected GStudio gstudio;
        /// <summary>
        /// Contains all registered scenes.
        /// </summary>
        public List<Scene> SceneList = new List<Scene>();

        /// <summary>
        /// When you create a scene circumventing the RegisterScene function, it is added here.
        /// </summary>
        public List<Scene> UnregisteredSceneList = new List<Scene>();
        
        /// <summary>
        /// Scenes listed here get titles for every connected manager when RegisterScenes runs.
        /// </summary>
        public List<Scene> DirectLoadSceneList = new List<Scene>();

		public Scenes(GStudio gstudio)
        {
            this.gstudio = gstudio;
        }

		/// <summary>
		/// This function can be called by the programmer to manually load the playlist.
		/// </summary>
		public virtual void RegisterScenes()
		{
   foreach (Scene directLoadScene in this.DirectLoadSceneList)
   directLoadScene.CreateDirectLoadTitlesIfNecessary();
		}
		
	}
}
