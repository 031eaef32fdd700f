using System.Collections.Generic;
using System.Linq;
using DungeonGenerator;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dungeons.Tests
{
    public class DungeonGeneratorTests
    {
        private static IEnumerable<Tile> Cells(Dungeon dungeon)
        {
            return dungeon.Map.Cast<Tile>();
        }

        [Fact]
        public void FirstFloorHasStartExitBorderAndContent()
        {
            Dungeon dungeon = new DungeonGenerator.DungeonGenerator().Generate(31, 31, true, true, 4);
            Tile[,] map = dungeon.Map;

            Assert.Equal(3, dungeon.StartingPoint.First);
            Assert.Equal(3, dungeon.StartingPoint.Second);
            Assert.Equal(Tile.TILE_TYPE.START, map[3, 3].TileType);
            Assert.Equal(Tile.TILE_TYPE.STAIRSUP, map[dungeon.EndingPoint.First, dungeon.EndingPoint.Second].TileType);
            Assert.All(Cells(dungeon).Where(t => t.Coordinates.First % 30 == 0 || t.Coordinates.Second % 30 == 0),
                t => Assert.Equal(Tile.TILE_TYPE.BORDER, t.TileType));
            Assert.InRange(Cells(dungeon).Count(t => t.TileType == Tile.TILE_TYPE.TREASURE), 0, 4);
            Assert.Contains(Cells(dungeon), t => t.TileType == Tile.TILE_TYPE.CREATURE);
        }
    }
}
