/*
 * A single grid cell of the drawn dungeon. It turns a generator tile type and orientation into a
 * region of a shared texture, and computes its on-screen and collision rectangles from its grid
 * coordinates, size and offsets. The static rectangles are the lookup table GetTextureRect chooses
 * from. The constructor and ChangeType both go through it, so a tile's look follows its current
 * Type. Draw stretches the chosen region over DestinationRectangle, inside a batch the caller has
 * begun.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DungeonGenerator;
using System;
using System.Linq;

namespace Dungeons

{
    public class MapTile
    {
        /// <summary>
        /// Source regions in the shared texture. Rectangle is a struct, so each tile stores a copy,
        /// and changing one of these fields later affects only tiles created or retyped afterwards.
        /// </summary>
        public static Rectangle nothingRectangle = new Rectangle(0, 1, 1, 1);
        public static Rectangle wallRectangle = new Rectangle(22, 2, 1, 1);
        public static Rectangle tileRectangle = new Rectangle(0, 11, 1, 1);
        public static Rectangle doorRectangleNS = new Rectangle(0, 50, 10, 10);
        public static Rectangle doorRectangleWE = new Rectangle(10, 50, 10, 10);
        public static Rectangle openDoorRectangleNS = new Rectangle(60, 50, 10, 10);
        public static Rectangle openDoorRectangleWE = new Rectangle(70, 50, 10, 10);
        public static Rectangle stairsUpRectangle = new Rectangle(20, 50, 10, 10);
        public static Rectangle stairsDownRectangle = new Rectangle(30, 50, 10, 10);
        public static Rectangle trapRectangle = new Rectangle(32, 2, 1, 1);
        public static Rectangle creatureRectangle = new Rectangle(50, 50, 10, 10);
        public static Rectangle treasureRectangle = new Rectangle(40, 50, 10, 10);
        public static Rectangle openTreasureRectangle = new Rectangle(80, 50, 10, 10);
        public static Rectangle switchRectangle = new Rectangle(42, 2, 1, 1);
        /// <summary>
        /// Same region as tileRectangle, so the start cell looks like floor.
        /// </summary>
        public static Rectangle startRectangle = new Rectangle(0, 11, 1, 1);

        public Texture2D Texture { get; set; }
        public Rectangle TextureRectangle { get; set; }

        public int Width { get; set; }
        public int Height { get; set; }

        public Tile.TILE_TYPE Type { get; set; }
        public Tile.TILE_ORIENTATION Orientation { get; set; }

        /// <summary>
        /// WorldLocation takes x from First and y from Second; DungeonMap passes the column as
        /// First and the row as Second.
        /// </summary>
        public Pair<int, int> ArrayCoordinates { get; set; }
        public int XPositionOffSet { get; set; }
        public int YPositionOffSet { get; set; }

        public bool IsFOW { get; set; }

        public int CollisionWidthPadding { get; set; }
        public int CollisionHeightPadding { get; set; }

        public int Index { get; set; }

        public Rectangle DestinationRectangle
        {
            get
            {
                // Recomputed on each access from the current coordinates and offsets.
                Pair<int, int> worldLocation = WorldLocation;
                return new Rectangle(worldLocation.First, worldLocation.Second, Width, Height);
            }
        }
        public RectangleF CollisionBox
        {
            get
            {
                Pair<int, int> worldLocation = WorldLocation;
                // An example of the inset: a door with width padding 2 on a 23-pixel tile collides
                // over 19 pixels, starting 2 pixels in.
                return new RectangleF(worldLocation.First + CollisionWidthPadding, worldLocation.Second + CollisionHeightPadding, Width - (CollisionWidthPadding * 2), Height - (CollisionHeightPadding * 2));
            }
        }
        public Pair<int, int> WorldLocation
        {
            // Example: First 3, Second 2, a size of 23 and offsets (10, 40) give (79, 86).
            get { return new Pair<int, int>(((ArrayCoordinates.First * Width) + XPositionOffSet), (ArrayCoordinates.Second * Height) + YPositionOffSet); }
        }

        public MapTile(Texture2D texture, int xPositionOffSet, int yPositionOffSet, int width, int height, int r, int c, Tile.TILE_TYPE type, Tile.TILE_ORIENTATION orientation, int collisionWidthPadding, int collisionHeightPadding)
        {
            this.Texture = texture;
            // Set here and changed afterwards only by ChangeType.
            this.TextureRectangle = GetTextureRect(type, orientation);

            this.XPositionOffSet = xPositionOffSet;
            this.YPositionOffSet = yPositionOffSet;

            this.Width = width;
            this.Height = height;

            this.ArrayCoordinates = new Pair<int, int>(r, c);
            Type = type;
            Orientation = orientation;

            IsFOW = true;

            this.CollisionWidthPadding = collisionWidthPadding;
            this.CollisionHeightPadding = collisionHeightPadding;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Texture, DestinationRectangle, TextureRectangle, Color.White);
        }

        /// <summary>
        /// The orientation is kept, so a DOOR changed to OPENEDDOOR keeps its NS or WE look.
        /// </summary>
        public void ChangeType(Tile.TILE_TYPE newType)
        {
            Type = newType;
            // Collision padding is not recomputed, so the tile keeps the insets it was built with.
            this.TextureRectangle = GetTextureRect(newType, this.Orientation);
        }

        private Rectangle GetTextureRect(Tile.TILE_TYPE type, Tile.TILE_ORIENTATION orientation)
        {
            // BORDER and NOTHING share the empty region.
            if (type == Tile.TILE_TYPE.BORDER)
            {
                return nothingRectangle;
            }
            else if (type == Tile.TILE_TYPE.NOTHING)
            {
                return nothingRectangle;
            }
            else if (type == Tile.TILE_TYPE.WALL)
            {
                return wallRectangle;
            }
            else if (type == Tile.TILE_TYPE.TILE)
            {
                return tileRectangle;
            }
            else if (type == Tile.TILE_TYPE.DOOR)
            {
                // NORTH and SOUTH use the NS door. Every other orientation, not only EAST and
                // WEST, falls through to the WE door.
                switch (orientation)
                {
                    case Tile.TILE_ORIENTATION.NORTH:
                    case Tile.TILE_ORIENTATION.SOUTH:
                        return doorRectangleNS;
                    default:
                        return doorRectangleWE;
                }
            }
            else if (type == Tile.TILE_TYPE.OPENEDDOOR)
            {
                switch (orientation)
                {
                    case Tile.TILE_ORIENTATION.NORTH:
                    case Tile.TILE_ORIENTATION.SOUTH:
                        return openDoorRectangleNS;
                    default:
                        return openDoorRectangleWE;
                }
            }
            else if (type == Tile.TILE_TYPE.STAIRSUP)
            {
                return stairsUpRectangle;
            }
            else if (type == Tile.TILE_TYPE.STAIRSDOWN)
            {
                return stairsDownRectangle;
            }
            else if (type == Tile.TILE_TYPE.TRAP)
            {
                return trapRectangle;
            }
            else if (type == Tile.TILE_TYPE.TREASURE)
            {
                return treasureRectangle;
            }
            else if (type == Tile.TILE_TYPE.OPENEDTREASURE)
            {
                return openTreasureRectangle;
            }
            else if (type == Tile.TILE_TYPE.SWITCH)
            {
                return switchRectangle;
            }
            else if (type == Tile.TILE_TYPE.START)
            {
                return startRectangle;
            }
            else if (type == Tile.TILE_TYPE.CREATURE)
            {
                // CREATURE cells draw as floor; DungeonMap gives each of them an enemy in its
                // EnemyManager, which draws it.
                return tileRectangle;
            }
            else
            {
                // Any other type gets a one-pixel region at the texture origin.
                return new Rectangle(0, 0, 1, 1);
            }
        }
    }
}
