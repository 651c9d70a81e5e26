// Stand-in for ComponentOne C1.WPF.Tile (not served): C1Tile, a content control whose content animation
// a subclass can override (norririo.resources NorririoTile turns it off).
using System.Windows.Controls;

namespace C1.WPF.Tile
{
    public class C1Tile : ContentControl
    {
        /// <summary>Animates the tile's content; this stand-in shows the content as it is.</summary>
        public virtual void AnimateTileContent()
        {
        }
    }
}
