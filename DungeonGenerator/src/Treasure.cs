/*
 * Wraps a map tile as a treasure. Its coordinate is read live from that tile.
 */
namespace DungeonGenerator
{
    public class Treasure
    {
        public Tile MapTile { get; set; }

        public Pair<int, int> MapCoordinate
        {
            get { return MapTile.Coordinates; }
        }

        public Treasure(Tile tile)
        {
            MapTile = tile;
        }
    }
}
