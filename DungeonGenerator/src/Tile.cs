/*
 * A single map cell with a type, a facing, a map position and a position inside its room. The
 * constructor leaves TileType unset, so it starts as NOTHING, the enum's zero value.
 */
namespace DungeonGenerator
{
    public class Tile
    {
        public enum TILE_ORIENTATION
        {
            NORTH,
            EAST,
            SOUTH,
            WEST
        }
        public enum TILE_TYPE
        {
            NOTHING,
            BORDER,
            WALL,
            TILE,
            DOOR,
            OPENEDDOOR,
            SWITCH,
            TREASURE,
            OPENEDTREASURE,
            STAIRSUP,
            STAIRSDOWN,
            START,
            TRAP,
            CREATURE
        }
        public TILE_TYPE TileType { get; set; }
        public TILE_ORIENTATION TileOrientation { get; set; }
        public Pair<int, int> Coordinates { get; set; }
        /// <summary>
        /// This is the position within a room's RoomMap, set by Room.CopyToRoomMap. Until then it
        /// is (0,0).
        /// </summary>
        public Pair<int, int> InnerCoordinates { get; set; }
        /// <summary>
        /// Every new tile starts with this set to true.
        /// </summary>
        public bool isFOW;

        public Tile(int r, int c)
        {
            Coordinates = new Pair<int, int> (r, c);
            InnerCoordinates = new Pair<int, int> (0, 0);
            TileOrientation = TILE_ORIENTATION.NORTH;
            isFOW = true;
        }
    }
}
