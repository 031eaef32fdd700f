/*
 * Holds a corridor's tiles and picks doorway spots along it. Length and LastTile are only stored
 * here. GetPossibleDoorway returns the map coordinates of at most three randomly chosen wall
 * tiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DungeonGenerator
{
    public class Hallway
    {
        public List<Tile> Tiles { get; set; }

        public int Length { get; set; }

        public Tile LastTile { get; set; }

        private Random rand = new Random();

        public Hallway()
        {
            Tiles = new List<Tile>();
            Length = 0;
        }

        public List<Pair<int, int>> GetPossibleDoorway()
        {
            var list = new List<Pair<int, int>>();
            var loc = new List<int>();

            for (int i = 0; i < Tiles.Count; i++)
            {
                loc.Add(i);
            }

            // Each drawn index is removed after its check, so no tile is tested twice. The loop
            // ends at three walls or when every tile is checked. For example, 5 tiles with 2 walls
            // gives both coordinates after all 5 draws.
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
    }
}
