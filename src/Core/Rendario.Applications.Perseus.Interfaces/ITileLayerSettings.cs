/*
 * Exposes read-write settings for how tile layers are shown: transparency of the center and
 * neighbor tiles, their selection colors as strings, and three lock flags.
 */
namespace Rendario.Applications.Perseus.Interfaces
{
    /// <summary>
    /// Settings of the display of tile layers.
    /// </summary>
    public interface ITileLayerSettings
    {
        bool UseTransparencyCenterTile { get; set; }

        bool UseTransparencyNeighborTiles { get; set; }

        string CenterTileSelectedColor { get; set; }

        string NeighborTilesSelectedColor { get; set; }

        bool TilesXYLocked { get; set; }

        bool TileHFWLocked { get; set; }

        bool TotalHFWLocked { get; set; }
    }
}
