/*
 * Builds the drawable map for a generated Dungeon: one MapTile per generator cell, an enemy for
 * each CREATURE cell, and a fog-of-war grid that starts fully covered. The constructor copies the
 * start and end points and calls InitMapArray, which fills Map, EnemyManager and FOWMap together.
 * Update only advances the enemies. Draw paints tiles, then enemies, then fog and optional grid
 * lines into a SpriteBatch the caller has already begun.
 */
using DungeonGenerator;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Dungeons
{
    public class DungeonMap
    {
        /// <summary>
        /// Tile size in pixels. GameObject uses the same constants to turn positions back into grid
        /// coordinates.
        /// </summary>
        public const int MAP_TILE_WIDTH = 23;
        public const int MAP_TILE_HEIGHT = 23;

        public Dungeon Dungeon { get; set; }
        public MapTile[,] Map { get; set; }
        public bool[,] FOWMap { get; set; }
        public int XMapOffSet { get; set; }
        public int YMapOffSet { get; set; }

        public EnemyManager EnemyManager { get; set; }

        public Texture2D Texture { get; set; }
        /// <summary>
        /// A one-pixel source region that is stretched into grid lines.
        /// </summary>
        Rectangle gridRectangle = new Rectangle(12, 12, 1, 1);

        public Pair<int, int> StartingPoint { get; set; }
        public Pair<int, int> EndingPoint { get; set; }

        public DungeonMap(Dungeon dungeon, Texture2D texture, int xMapOffSet, int yMapOffSet)
        {
            this.Dungeon = dungeon;
            this.XMapOffSet = xMapOffSet;
            this.YMapOffSet = yMapOffSet;

            this.Texture = texture;

            StartingPoint = new Pair<int, int>(Dungeon.StartingPoint);
            EndingPoint = new Pair<int, int>(Dungeon.EndingPoint);

            this.EnemyManager = new EnemyManager(texture);

            InitMapArray(dungeon);
        }

        public void Update(GameTime gameTime)
        {
            EnemyManager.Update(gameTime);
        }
        public void Draw(SpriteBatch spriteBatch, bool isShowGrid)
        {
            // Layer order matters: fog is drawn after enemies so covered cells hide them, and grid
            // lines come after fog so they stay visible over it.
            for (int r = 0; r < Map.GetLength(0); r++)
            {
                for (int c = 0; c < Map.GetLength(1); c++)
                {
                    Map[r, c].Draw(spriteBatch);
                }
            }
            EnemyManager.Draw(spriteBatch);

            //Draw FOW
            for (int r = 0; r < FOWMap.GetLength(0); r++)
            {
                for (int c = 0; c < FOWMap.GetLength(1); c++)
                {
                    if(FOWMap[r ,c])
                    {
                        // Fog cell position: row r sits at r * 23 + topBorderHeight and column c
                        // at c * 23 + sideBorderWidth, so r = 2, c = 3 gives (69 +
                        // sideBorderWidth, 46 + topBorderHeight).
                        spriteBatch.Draw(Texture, new Rectangle(c * MAP_TILE_WIDTH + DungeonManager.sideBorderWidth, r * MAP_TILE_HEIGHT + DungeonManager.topBorderHeight, MAP_TILE_WIDTH, MAP_TILE_HEIGHT), MapTile.nothingRectangle, Color.White);
                    }
                    Rectangle r1 = Map[r, c].DestinationRectangle;
                    int width = 1;

                    // Four one-pixel strips run along the inner edges of each tile whose type is
                    // not NOTHING.
                    if (isShowGrid && Map[r, c].Type != Tile.TILE_TYPE.NOTHING)
                    {
                        spriteBatch.Draw(Texture, new Rectangle(r1.Left, r1.Top, width, r1.Height), gridRectangle, Color.White);
                        spriteBatch.Draw(Texture, new Rectangle(r1.Right - width, r1.Top, width, r1.Height), gridRectangle, Color.White);

                        spriteBatch.Draw(Texture, new Rectangle(r1.Left, r1.Top, r1.Width, width), gridRectangle, Color.White);
                        spriteBatch.Draw(Texture, new Rectangle(r1.Left, r1.Bottom - width, r1.Width, width), gridRectangle, Color.White);
                    }
                }
            }
        }

        private void InitMapArray(Dungeon dungeon)
        {
            // A fresh EnemyManager, so the enemies come only from this dungeon's CREATURE cells.
            EnemyManager = new EnemyManager(Texture);

            int i = 0;

            // The outer index r runs over dungeon.Width and the inner c over dungeon.Height.
            // MapTile receives them as (c, r), so c sets the x position and r the y position.
            Map = new MapTile[dungeon.Width, dungeon.Height];
            for (int r = 0; r < dungeon.Width; r++)
            {
                for (int c = 0; c < dungeon.Height; c++)
                {
                    int collisionWidthPadding = 0;
                    int collisionHeightPadding = 0;

                    //Collisions
                    if (dungeon.Map[r, c].TileType == Tile.TILE_TYPE.DOOR)
                    {
                        // Doors facing EAST or WEST get a 2-pixel inset on left and right, and
                        // NORTH or SOUTH doors on top and bottom. This makes their collision box
                        // 19 pixels across that axis.
                        if (Tools.Inlist(dungeon.Map[r, c].TileOrientation, Tile.TILE_ORIENTATION.EAST, Tile.TILE_ORIENTATION.WEST))
                        {
                            collisionWidthPadding = 2;
                            collisionHeightPadding = 0;
                        }
                        else if (Tools.Inlist(dungeon.Map[r, c].TileOrientation, Tile.TILE_ORIENTATION.NORTH, Tile.TILE_ORIENTATION.SOUTH))
                        {
                            collisionWidthPadding = 0;
                            collisionHeightPadding = 2;
                        }
                    }

                    Map[r, c] = new MapTile(Texture, XMapOffSet, YMapOffSet, MAP_TILE_WIDTH, MAP_TILE_HEIGHT, c, r, dungeon.Map[r, c].TileType, dungeon.Map[r, c].TileOrientation, collisionWidthPadding,
                        collisionHeightPadding);

                    if (dungeon.Map[r, c].TileType == Tile.TILE_TYPE.CREATURE)
                    {
                        // The enemy location is given as (column, row).
                        EnemyManager.AddEnemy(new Pair<int, int>(c, r));
                    }

                    // Index counts cells in loop order, so it equals r * dungeon.Height + c.
                    Map[r, c].Index = i;

                    i += 1;
                }
            }

            FOWMap = new bool[dungeon.Width, dungeon.Height];
            for(int r = 0; r < dungeon.Width; r++)
                for(int c = 0; c < dungeon.Height; c++)
                {
                    // Every cell starts hidden; a cell is revealed only when some code sets its
                    // entry to false.
                    FOWMap[r, c] = true;
                }
        }
    }
}
