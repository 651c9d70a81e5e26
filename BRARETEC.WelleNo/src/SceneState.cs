namespace BRARETEC.WelleNo
{
    /// <summary>
    /// states of a scene
    /// </summary>
    public enum SceneState
    {
        Empty = 0, // the scene ist just empty
        Drawn = 1, // the scene is drawn
        OnAir = 2, // the scene is onair
        /// <summary>
        /// Edits made while on air set this state until they are applied.
        /// </summary>
        OnAirButChanged = 3 // the scene has been changed while onair, but the state has not been applied
    }
}
