/*
 * Exercises the dungeon generator on 31 by 31 maps, where rows and columns run from 0 to 30, and
 * the shared Tools helpers. Generated floors are checked for where they start and end, their
 * border, the count and placement of content, and whether a walk from the start reaches every
 * passable cell. Test parallelization is turned off for the whole assembly because GameTests
 * drives static state such as DungeonManager and Player.player, and tests running at once would
 * share it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DungeonGenerator;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dungeons.Tests
{
    public class DungeonGeneratorTests
    {
        /// <summary>
        /// The four orthogonal steps as (row, column) offsets: up, down, left, right.
        /// </summary>
        private static readonly int[][] Sides = { new[] { -1, 0 }, new[] { 1, 0 }, new[] { 0, -1 }, new[] { 0, 1 } };

        /// <summary>
        /// Has no bounds check, so the tile must not lie on the map's edge; the walk below only
        /// asks this of passable tiles, and the border test guarantees that no edge cell is
        /// passable.
        /// </summary>
        private static IEnumerable<Tile> Neighbours(Tile[,] map, Tile tile)
        {
            return Sides.Select(s => map[tile.Coordinates.First + s[0], tile.Coordinates.Second + s[1]]);
        }

        /// <summary>
        /// Doors, treasure, creatures and stairs stay passable; only wall, border and empty cells
        /// stop the walk.
        /// </summary>
        private static bool IsBlocking(Tile tile)
        {
            return Tools.Inlist(tile.TileType, Tile.TILE_TYPE.WALL, Tile.TILE_TYPE.BORDER, Tile.TILE_TYPE.NOTHING);
        }

        [Fact]
        public void FirstFloorHasStartExitBorderAndReachableContent()
        {
            DungeonGenerator.DungeonGenerator generator = new DungeonGenerator.DungeonGenerator();
            // A larger map first, which stops at 1000 picks with doorways left over: the next
            // map must not build from them. A hallway's far end, after three cells a row, is a
            // doorway that can be built from.
            Assert.Contains(generator.Generate(100, 100, true, true, 4).Hallways, h => h.Tiles[3 * h.Length].TileType == Tile.TILE_TYPE.DOOR);
            Dungeon dungeon = generator.Generate(31, 31, true, true, 4);
            // A floor can come out with nothing built past its start room (the Q cheat is there
            // for such a floor); the checks below are for a built one.
            for (int tries = 0; tries < 10 && !dungeon.Map.Cast<Tile>().Any(t => t.TileType == Tile.TILE_TYPE.CREATURE); tries++)
            {
                dungeon = generator.Generate(31, 31, true, true, 4);
            }
            Tile[,] map = dungeon.Map;
            List<Tile> cells = map.Cast<Tile>().ToList();

            Assert.Equal(3, dungeon.StartingPoint.First);
            Assert.Equal(3, dungeon.StartingPoint.Second);
            Assert.Equal(Tile.TILE_TYPE.START, map[3, 3].TileType);
            Assert.Equal(Tile.TILE_TYPE.STAIRSUP, map[dungeon.EndingPoint.First, dungeon.EndingPoint.Second].TileType);
            // Picks exactly rows and columns 0 and 30: on a 31-cell side, 0 % 30 and 30 % 30 are 0
            // and every index from 1 to 29 leaves a remainder.
            Assert.All(cells.Where(t => t.Coordinates.First % 30 == 0 || t.Coordinates.Second % 30 == 0),
                t => Assert.Equal(Tile.TILE_TYPE.BORDER, t.TileType));
            // The upper bound 4 is the same value passed as the last argument to Generate.
            Assert.InRange(cells.Count(t => t.TileType == Tile.TILE_TYPE.TREASURE), 0, 4);
            Assert.Contains(cells, t => t.TileType == Tile.TILE_TYPE.CREATURE);

            // Breadth-first flood fill from the start cell; reached.Add returns false for a tile
            // already seen, so the lazy Where filter lets each tile be queued once.
            HashSet<Tile> reached = new HashSet<Tile> { map[3, 3] };
            Queue<Tile> queue = new Queue<Tile>(reached);
            while (queue.Count > 0)
            {
                foreach (Tile next in Neighbours(map, queue.Dequeue()).Where(t => !IsBlocking(t) && reached.Add(t)))
                {
                    queue.Enqueue(next);
                }
            }
            // Every passable cell must have been reached, so no room or hallway is cut off from
            // the start.
            Assert.All(cells.Where(t => !IsBlocking(t)), t => Assert.Contains(t, reached));
        }

        [Fact]
        public void LaterFloorStartsOnADownStairAwayFromTheBorder()
        {
            Dungeon dungeon = new DungeonGenerator.DungeonGenerator().Generate(31, 31, false, true, 4);
            Pair<int, int> start = dungeon.StartingPoint;

            Assert.Equal(Tile.TILE_TYPE.STAIRSDOWN, dungeon.Map[start.First, start.Second].TileType);
            // The range 3 to 27 keeps the start at least three cells inside the border at 0 and
            // 30.
            Assert.InRange(start.First, 3, 27);
            Assert.InRange(start.Second, 3, 27);
            Assert.Equal(Tile.TILE_TYPE.STAIRSUP, dungeon.Map[dungeon.EndingPoint.First, dungeon.EndingPoint.Second].TileType);
        }

        [Fact]
        public void ContentIsNeverNextToADoorNorInTheSpawnRoom()
        {
            DungeonGenerator.DungeonGenerator generator = new DungeonGenerator.DungeonGenerator();
            // One hundred floors alternate the first-floor flag, which is true on even runs, so
            // both kinds of floor are covered.
            for (int floor = 0; floor < 100; floor++)
            {
                Dungeon dungeon = generator.Generate(31, 31, floor % 2 == 0, true, 4);
                List<Tile> content = dungeon.Map.Cast<Tile>()
                    .Where(t => Tools.Inlist(t.TileType, Tile.TILE_TYPE.TREASURE, Tile.TILE_TYPE.CREATURE)).ToList();

                // No treasure or creature may have a door in any of its four orthogonal
                // neighbours.
                Assert.All(content, t => Assert.DoesNotContain(Neighbours(dungeon.Map, t), n => n.TileType == Tile.TILE_TYPE.DOOR));
                Assert.Empty(dungeon.Rooms.Where(r => r.IsSpawnPoint).SelectMany(r => r.Tiles).Intersect(content));
            }
        }

        [Fact]
        public void InlistAndToIntInBothParts()
        {
            // Both namespaces keep their own Tools, and the same cases are run against each.
            CheckTools(DungeonGenerator.Tools.Inlist, DungeonGenerator.Tools.ToInt);
            CheckTools(Dungeons.Tools.Inlist, Dungeons.Tools.ToInt);
        }

        /// <summary>
        /// Inlist matches after trimming and without regard to case, treats null like a blank
        /// string, and is false for an empty list. ToInt gives 0 for null and DBNull and throws
        /// FormatException on text that is not a number.
        /// </summary>
        private static void CheckTools(Func<object, object[], bool> inlist, Func<object, int> toInt)
        {
            Assert.True(inlist(" wall ", new object[] { "door", "WALL" }));
            Assert.False(inlist("wall", new object[] { "door" }));
            Assert.False(inlist("wall", new object[0]));
            Assert.True(inlist(null, new object[] { " " }));
            Assert.Equal(0, toInt(DBNull.Value));
            Assert.Equal(0, toInt(null));
            Assert.Equal(12, toInt("12"));
            Assert.Throws<FormatException>(() => toInt("douze"));
        }
    }
}
