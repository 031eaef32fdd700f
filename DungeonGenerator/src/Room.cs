/*
 * Describes one room: its tile list, its size and a local grid of tiles. SetSize picks the
 * dimensions and builds the grid. CopyToRoomMap then fills that grid with tiles taken from a
 * larger map. GetPossibleDoorway draws from the Tiles list the same way Hallway's does.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DungeonGenerator
{
    public class Room
    {
        public List<Tile> Tiles { get; set; }
        public Pair<int, int> Size { get; protected set; }
        public Tile[,] RoomMap { get; set; }
        public bool IsSpawnPoint { get; set; }
        public int NbCreature { get; set; }
        private Random rand = new Random();

        /// <summary>
        /// Sixteen candidate sizes, covering every pair from 2 to 5 in each dimension.
        /// </summary>
        public static Pair<int, int>[] RoomSize = {
            new Pair<int, int> (2 ,2),
            new Pair<int, int> (2 ,3),
            new Pair<int, int> (2 ,4),
            new Pair<int, int> (2 ,5),
            new Pair<int, int> (3 ,2),
            new Pair<int, int> (3 ,3),
            new Pair<int, int> (3 ,4),
            new Pair<int, int> (3 ,5),
            new Pair<int, int> (4 ,2),
            new Pair<int, int> (4 ,3),
            new Pair<int, int> (4 ,4),
            new Pair<int, int> (4 ,5),
            new Pair<int, int> (5 ,2),
            new Pair<int, int> (5 ,3),
            new Pair<int, int> (5 ,4),
            new Pair<int, int> (5 ,5)
        };

        public Room()
        {
            Tiles = new List<Tile>();
            Size = new Pair<int, int>();
            IsSpawnPoint = false;
            NbCreature = 0;
        }

        public List<Pair<int, int>> GetPossibleDoorway()
        {
            var list = new List<Pair<int, int>>();
            var loc = new List<int>();

            for (int i = 0; i < Tiles.Count; i++)
            {
                loc.Add(i);
            }

            while (list.Count < 3 && loc.Count > 0)
            {
                int i = rand.Next(0, loc.Count);
                if (Tiles.ElementAt(loc[i]).TileType == Tile.TILE_TYPE.WALL)
                {
                    list.Add(Tiles.ElementAt(loc[i]).Coordinates);
                }
                loc.RemoveAt(i);
            }

            return list;
        }

        public void InitRoomMap()
        {
            if (RoomSize != null)
            {
                // The grid has two more rows and columns than Size. For example, a size of (3,4)
                // gives a 5 by 6 grid. Each tile's Coordinates are its own row and column in the
                // grid.
                RoomMap = new Tile[Size.First + 2, Size.Second + 2];

                for (int r = 0; r < RoomMap.GetLength(0); r++)
                {
                    for (int c = 0; c < RoomMap.GetLength(1); c++)
                    {
                        RoomMap[r, c] = new Tile (r, c);
                    }
                }
            }
        }

        /// <summary>
        /// This must run before CopyToRoomMap, since RoomMap stays null until InitRoomMap builds
        /// it.
        /// </summary>
        public void SetSize(Pair<int, int> size)
        {
            Size = size;
            InitRoomMap();
        }

        /// <summary>
        /// Both ranges are inclusive and are written starting at RoomMap[0,0]. rTo-rFrom+1 must not
        /// exceed the grid's rows, and likewise for columns, or the index goes out of range. For
        /// example, rows 4 to 8 fill 5 rows, which fits a size of (3,x).
        /// </summary>
        public void CopyToRoomMap(Tile[,] map, int rFrom, int rTo, int cFrom, int cTo)
        {
            int r = 0;
            int c = 0;

            for (int i = rFrom; i <= rTo; i++)
            {
                c = 0;
                for (int j = cFrom; j <= cTo; j++)
                {
                    // The map's own tile object replaces the grid cell, so both arrays share it.
                    // Setting InnerCoordinates on the next line also changes the tile seen through
                    // the map. The tile keeps its map Coordinates.
                    RoomMap[r, c] = map[i, j];
                    RoomMap[r, c].InnerCoordinates = new Pair<int, int> (r, c);
                    c++;
                }
                r++;
            }
        }
    }
}
