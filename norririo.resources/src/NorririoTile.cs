/*
 * Overrides AnimateTileContent with an empty body, without calling the base tile animation.
 */
using C1.WPF.Tile;

namespace norririo.resources
{
    public class NorririoTile : C1Tile
    {
        public override void AnimateTileContent()
        {
        }
    }
}
