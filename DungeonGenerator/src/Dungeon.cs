/*
 * Holds a grid dungeon's size, room, hallway and treasure lists, a tile map and start and end
 * points, and turns a flat cell index into a row and column. The constructor fills every map cell
 * with a Tile at its coordinates, so Map is ready once it returns.
 */
using System;
using System.Collections.Generic;

namespace DungeonGenerator
{
    public class Dungeon
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public List<Room> Rooms { get; set; }
        public List<Hallway> Hallways { get; set; }
        public List<Treasure> Treasures { get; set; }
        public Tile[,] Map { get; set; }
        public Pair<int, int> StartingPoint { get; set; }
        public Pair<int, int> EndingPoint { get; set; }

        public Dungeon(int width, int height)
        {
            Width = width;
            Height = height;
            Rooms = new List<Room>();
            Hallways = new List<Hallway>();
            Treasures = new List<Treasure>();  
            StartingPoint = new Pair<int, int>(0, 0);
            EndingPoint = new Pair<int, int>(width - 1, height - 1);
            InitMapArray();
        }

        private void InitMapArray()
        {
            // The first index runs over Width and the second over Height, so each Tile gets (x,
            // y).
            Map = new Tile[Width, Height];
            for (int i = 0; i < Map.GetLength(0); i++)
            {
                for (int j = 0; j < Map.GetLength(1); j++)
                {
                    Map[i, j] = new Tile(i, j);
                }
            }
        }

        public int GetRowFromPosition(int position)
        {
            // Positions count row by row: with Width 10, position 23 gives row 2, and
            // GetColumnFromPosition gives column 3.
            return (int)Math.Floor((decimal)position / Width);
        }

        public int GetColumnFromPosition(int position)
        {
            return position % Width;
        }
    }
}
