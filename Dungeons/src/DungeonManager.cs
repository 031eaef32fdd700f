/*
 * Keeps every generated dungeon floor in one static list and exposes the floor at index Floor as
 * the current map, enemy manager, start point and end point. Initialize must run first: it stores
 * the texture, font and border sizes, sets Floor to -1 and builds the first floor, which moves
 * Floor to 0. Update and Draw pass straight through to the current DungeonMap. CreateNewFloor
 * either generates a new floor or moves Floor between floors already built, so a floor the player
 * returns to is the same map object as before.
 */
using System.Collections.Generic;
using System.Linq;
using DungeonGenerator;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Dungeons
{
    public static class DungeonManager
    {
        private static bool isShowGrid = false;
        public static int Floor { get; set; }
        /// <summary>
        /// These accessors all index dungeons[Floor], so they fail until Initialize has added a
        /// floor and Floor is 0 or more.
        /// </summary>
        public static DungeonMap GetCurrentMap { get { return dungeons[Floor]; } }
        public static EnemyManager GetCurrentEnemyManager { get { return dungeons[Floor].EnemyManager; } }
        public static Pair<int, int> StartingPoint { get { return dungeons[Floor].StartingPoint; } }
        public static Pair<int, int> EndingPoint { get { return dungeons[Floor].EndingPoint; } }
        public static MapTile StartingPointTile { get { return dungeons[Floor].Map[StartingPoint.First, StartingPoint.Second]; } }
        public static MapTile EndingPointTile { get { return dungeons[Floor].Map[EndingPoint.First, EndingPoint.Second]; } }

        public static int sideBorderWidth, topBorderHeight;

        private static DungeonGenerator.DungeonGenerator generator;
        private static List<DungeonMap> dungeons;
        private static Texture2D texture;
        private static SpriteFont textFont;
        private static KeyboardState oldKb = Keyboard.GetState();

        public static Rectangle gridRectangle = new Rectangle(12, 12, 1, 1);
        public static Rectangle nothingRectangle = new Rectangle(0, 1, 1, 1);
        public static Rectangle wallRectangle = new Rectangle(22, 2, 1, 1);
        public static Rectangle tileRectangle = new Rectangle(0, 11, 1, 1);
        public static Rectangle doorRectangleNS = new Rectangle(0, 50, 10, 10);
        public static Rectangle doorRectangleWE = new Rectangle(10, 50, 10, 10);
        public static Rectangle stairsUpRectangle = new Rectangle(10*2, 50, 10, 10);
        public static Rectangle stairsDownRectangle = new Rectangle(10*3, 50, 10, 10);
        public static Rectangle trapRectangle = new Rectangle(32, 2, 1, 1);
        public static Rectangle creatureRectangle = new Rectangle(5*10, 5*10, 10, 10);
        public static Rectangle treasureRectangle = new Rectangle(4*10, 5*10, 10, 10);
        public static Rectangle switchRectangle = new Rectangle(42, 2, 1, 1);
        public static Rectangle startRectangle = new Rectangle(0, 70, 11, 11);

        public static void Initialize(Texture2D text, SpriteFont font,int sideBorderW, int topBorderH)
        {      
            texture = text;
            textFont = font;
            sideBorderWidth = sideBorderW;
            topBorderHeight = topBorderH;
            // Starting at -1 lets the Floor++ in CreateNewFloor land on index 0, which matches the
            // first map added to the list.
            Floor = -1;
            generator = new DungeonGenerator.DungeonGenerator();
            dungeons = new List<DungeonMap>();
            CreateNewFloor(true, true, true);
        }

        public static void Update(GameTime gameTime)
        {
            dungeons[Floor].Update(gameTime);
        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            dungeons[Floor].Draw(spriteBatch, isShowGrid);
        }

        /// <summary>
        /// Floors are generated as 31 by 31 maps, and only when the first floor is built or the
        /// player goes down past the last built floor; in every other case only Floor changes.
        /// </summary>
        public static void CreateNewFloor(bool isFirstFloor, bool isDungeonGoingDown, bool isPlayerGoingDown)
        {
            if (isFirstFloor)
            {
                dungeons.Add(new DungeonMap(generator.Generate(31, 31, true, isDungeonGoingDown, 4), texture, sideBorderWidth, topBorderHeight));
                Floor++;
            }
            else
            {
                // Example: with two floors built (Count 2) and Floor 1, going down tests 2 > 1, so
                // a new map is added and Floor becomes 2; from Floor 0 the test is 1 > 1, which is
                // false, so the existing second floor is reused.
                if (isPlayerGoingDown && (Floor + 1 > dungeons.Count - 1))
                {
                    dungeons.Add(new DungeonMap(generator.Generate(31, 31, false, isDungeonGoingDown, 4), texture, sideBorderWidth, topBorderHeight));
                    Floor++;
                }
                else if (isPlayerGoingDown)
                {
                    Floor++;
                }
                else if (!isPlayerGoingDown && (Floor - 1 >= 0))
                {
                    Floor--;
                }
            }
        }

    }
}
