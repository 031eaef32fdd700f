/*
 * Drives the game's static managers (Game1, GameManager, DungeonManager, GameStateManager, Player)
 * directly, with no window, by building GameTime values and calling update and collision methods.
 * The tests cover stairs between floors, chests and doors opening, walls pushing the player back,
 * shots and lives, fog of war, the options file, keyboard-driven state changes, music and cheats.
 * Because this state is static and carries over from test to test, each test calls StartGame or
 * DungeonManager.Initialize first, and some move the player off the stairs before running updates.
 * Keyboard input is faked through MonoGame's internal Keyboard.SetKeys, reached by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DungeonGenerator;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Dungeons.Tests
{
    public class GameTests
    {
        /// <summary>
        /// Total time stays zero; only the elapsed span carries the given seconds.
        /// </summary>
        private static GameTime Elapsed(double seconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
        }

        /// <summary>
        /// Options and screen size are set before StartNewGame so that the new game is built with
        /// them. Hardcore mode starts the player on one life, as EnemyShotsCostLives checks.
        /// </summary>
        private static void StartGame(bool isHardcore = false)
        {
            Game1.Option = new OptionManager { IsHardcore = isHardcore };
            Game1.ScreenWidth = 1280;
            Game1.ScreenHeight = 720;
            GameManager.StartNewGame();
            // A floor can come out with nothing built past its start room (the Q cheat is there
            // for such a floor), so the tests start again until one has an enemy.
            for (int tries = 0; tries < 10 && !DungeonManager.GetCurrentEnemyManager.Enemies.Any(); tries++)
            {
                GameManager.StartNewGame();
            }
        }

        /// <summary>
        /// Two updates: the first ends the loading delay, the second runs the game.
        /// </summary>
        private static void RunAfterLoading()
        {
            GameManager.Update(Elapsed(2));
            GameManager.Update(Elapsed(0.01));
        }

        /// <summary>
        /// Converts a (row, column) cell to the screen position of its top-left corner: the column
        /// sets x, the row sets y, and each is shifted by the border margin that DungeonManager
        /// draws around the map.
        /// </summary>
        private static Vector2 TileCorner(int row, int column)
        {
            return new Vector2(column * DungeonMap.MAP_TILE_WIDTH + DungeonManager.sideBorderWidth, row * DungeonMap.MAP_TILE_HEIGHT + DungeonManager.topBorderHeight);
        }

        /// <summary>
        /// Map is indexed [row, column] here, the same order TileCorner takes, so the returned tile
        /// is the one the player now stands on.
        /// </summary>
        private static MapTile PutPlayerOn(Pair<int, int> cell)
        {
            Player.player.Position = TileCorner(cell.First, cell.Second);
            return DungeonManager.GetCurrentMap.Map[cell.First, cell.Second];
        }

        /// <summary>
        /// Compares the cells as tuples so that a failure shows both coordinates together.
        /// </summary>
        private static void AssertPlayerOn(Pair<int, int> cell)
        {
            Pair<int, int> playerCell = Player.player.GetCurrentMapCoord();
            Assert.Equal((cell.First, cell.Second), (playerCell.First, playerCell.Second));
        }

        /// <summary>
        /// Cast enumerates the two-dimensional map row by row, so this finds the first match in
        /// reading order; First throws if the floor has no tile of that type.
        /// </summary>
        private static MapTile FirstTile(Tile.TILE_TYPE type)
        {
            return DungeonManager.GetCurrentMap.Map.Cast<MapTile>().First(t => t.Type == type);
        }

        private static Pair<int, int> CellOf(MapTile tile)
        {
            // MapTile keeps (column, row).
            return new Pair<int, int>(tile.ArrayCoordinates.Second, tile.ArrayCoordinates.First);
        }

        [Fact]
        public void ExitStairsLeadDownAndTheStartStairLeadsBackUp()
        {
            StartGame();
            // Off the stairs, so that they can be taken whatever an earlier test left.
            PutPlayerOn(new Pair<int, int>(0, 0));
            RunAfterLoading();
            DungeonMap firstFloor = DungeonManager.GetCurrentMap;
            // Kept so the test can later check that coming back up puts the player on this same
            // exit.
            Pair<int, int> exit = DungeonManager.EndingPoint;

            PutPlayerOn(exit);
            // Standing on the up stairs and checking collisions moves the game to the next floor
            // and places the player on that floor's start.
            GameManager.CheckCollisionPlayerTiles();

            Assert.Equal(1, DungeonManager.Floor);
            AssertPlayerOn(DungeonManager.StartingPoint);

            // Step off the stairs so that they can be taken again.
            PutPlayerOn(new Pair<int, int>(0, 0));
            RunAfterLoading();
            PutPlayerOn(DungeonManager.StartingPoint);
            GameManager.CheckCollisionPlayerTiles();

            Assert.Equal(0, DungeonManager.Floor);
            // Going back up returns the very map object built earlier, not a regenerated one.
            Assert.Same(firstFloor, DungeonManager.GetCurrentMap);
            AssertPlayerOn(exit);
        }

        [Fact]
        public void TouchingAChestOpensIt()
        {
            StartGame();
            // A plain floor tile is turned into a chest, so the test does not depend on the
            // generator having placed one.
            MapTile chest = FirstTile(Tile.TILE_TYPE.TILE);
            chest.ChangeType(Tile.TILE_TYPE.TREASURE);

            PutPlayerOn(CellOf(chest));
            GameManager.CheckCollisionPlayerTiles();
            GameManager.CheckCollisionPlayerTiles();

            Assert.Equal(Tile.TILE_TYPE.OPENEDTREASURE, chest.Type);
        }

        [Fact]
        public void TouchingADoorOpensIt()
        {
            StartGame();
            MapTile door = FirstTile(Tile.TILE_TYPE.DOOR);

            PutPlayerOn(CellOf(door));
            GameManager.CheckCollisionPlayerTiles();

            Assert.Equal(Tile.TILE_TYPE.OPENEDDOOR, door.Type);
        }

        [Fact]
        public void WallsPushThePlayerBack()
        {
            StartGame();
            // (2, 4) is a corner floor cell of the 3x3 start room around (3, 3); (2, 5) is its
            // east wall.
            MapTile wall = DungeonManager.GetCurrentMap.Map[2, 5];
            Assert.Equal(Tile.TILE_TYPE.WALL, wall.Type);
            // Eleven pixels right and two down from the corner cell's origin puts the player's
            // collision rectangle into the east wall, as the next line confirms.
            Player.player.Position = TileCorner(2, 4) + new Vector2(11, 2);
            Assert.True(Player.CollisionRectangle.Intersects(wall.CollisionBox));

            GameManager.CheckCollisionPlayerTiles();

            Assert.False(Player.CollisionRectangle.Intersects(wall.CollisionBox));
            // The push-back only separates the rectangles; the player still maps to the same floor
            // cell.
            AssertPlayerOn(new Pair<int, int>(2, 4));
        }

        [Fact]
        public void PlayerShotKillsAnEnemy()
        {
            StartGame();
            Enemy enemy = DungeonManager.GetCurrentEnemyManager.Enemies.First();
            // One second lets the player's shot delay run out so that AddShot is allowed to fire.
            Player.player.ShotManager.Update(Elapsed(1));
            // The shot starts at the enemy's centre, so the very next collision check hits it.
            Assert.True(Player.player.ShotManager.AddShot(enemy.WorldCenter, Vector2.UnitX, 250, 250, new Rectangle(10, 0, 1, 1)));

            GameManager.CheckPlayerShotsCollision();

            Assert.False(enemy.IsActive);
            Assert.DoesNotContain(enemy, DungeonManager.GetCurrentEnemyManager.Enemies);
        }

        private static void HitPlayerWithEnemyShot()
        {
            // Lets the player's delay between hits pass.
            Player.Update(Elapsed(1));
            Enemy enemy = DungeonManager.GetCurrentEnemyManager.Enemies.First();
            // Advancing by exactly the enemy's AttackSpeed lets it fire once.
            enemy.ShotManager.Update(Elapsed(enemy.AttackSpeed));
            Assert.True(enemy.ShotManager.AddShot(Player.player.WorldCenter, Vector2.UnitX, 100, 100, new Rectangle(70, 0, 1, 1)));
            GameManager.CheckEnemiesShotsCollision();
        }

        [Fact]
        public void EnemyShotsCostLives()
        {
            StartGame();
            HitPlayerWithEnemyShot();
            Assert.Equal(2.5f, Player.Lives);
            Assert.True(Player.IsAlive);

            // A fresh hardcore game resets lives, which is why the count reads 1 before the second
            // hit.
            StartGame(true);
            Assert.Equal(1f, Player.Lives);
            HitPlayerWithEnemyShot();
            Assert.Equal(0f, Player.Lives);
            Assert.False(Player.IsAlive);
        }

        [Fact]
        public void FogIsLiftedAroundThePlayerOnly()
        {
            StartGame();
            // The array is kept and read again after the updates, so the checks rely on the map
            // clearing fog in this same array.
            bool[,] fog = DungeonManager.GetCurrentMap.FOWMap;
            Assert.True(fog[3, 3]);

            RunAfterLoading();

            // Around the player at (3, 3) the fog lifts three columns away at (3, 6) and two rows
            // up at (1, 2), but not four columns away at (3, 7) nor far off at (20, 20).
            Assert.False(fog[3, 3]);
            Assert.False(fog[3, 6]);
            Assert.False(fog[1, 2]);
            Assert.True(fog[3, 7]);
            Assert.True(fog[20, 20]);
        }

        [Fact]
        public void OptionsAreWrittenAndReadBack()
        {
            string previous = Directory.GetCurrentDirectory();
            // Settings.xml is resolved against the current directory, so a new temporary one keeps
            // the test away from any real settings; the finally block restores the old directory.
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
            try
            {
                using (Game1 game = new Game1())
                {
                    Game1.Option = new OptionManager();
                    // With no file present, reading writes one holding the defaults, which the
                    // next line checks.
                    game.ReadOptionFile();
                    Assert.Contains("<IsHardcore>false</IsHardcore>", File.ReadAllText("Settings.xml"));

                    Game1.Option = new OptionManager { IsSolvaVia = true, IsMuteAll = true, IsHardcore = true };
                    game.WriteOptionFile();
                    Game1.Option = new OptionManager();
                    game.ReadOptionFile();

                    Assert.True(Game1.Option.IsSolvaVia);
                    Assert.True(Game1.Option.IsMuteAll);
                    Assert.True(Game1.Option.IsHardcore);
                }
            }
            finally
            {
                Directory.SetCurrentDirectory(previous);
            }
        }

        [Fact]
        public void ShotsExpireOffTheMapOnBlockingTilesAndAfterTheirFrames()
        {
            StartGame();
            MapTile floor = DungeonManager.GetCurrentMap.Map[2, 2];
            Func<Vector2, Shot> shotAt = position => new Shot(position, 2, 8, null, new Rectangle(10, 0, 1, 1), 250, 0, 0, true, Vector2.UnitX, 250, 20, 0);
            Vector2 onFloor = TileCorner(2, 2) + new Vector2(5, 5);

            Assert.False(shotAt(onFloor).IsExpired);
            // A position left of the map and one far to its right each count as off the map and
            // expire at once.
            Assert.True(shotAt(new Vector2(-10, 100)).IsExpired);
            Assert.True(shotAt(new Vector2(1000, 100)).IsExpired);
            Shot spent = shotAt(onFloor);
            // A shot whose remaining duration reaches zero expires even on open floor.
            spent.RemainingDuration = 0;
            Assert.True(spent.IsExpired);
            foreach (Tile.TILE_TYPE type in new[] { Tile.TILE_TYPE.DOOR, Tile.TILE_TYPE.TREASURE, Tile.TILE_TYPE.CREATURE, Tile.TILE_TYPE.NOTHING })
            {
                floor.ChangeType(type);
                // The type name becomes the failure message, showing which tile type failed to
                // stop the shot.
                Assert.True(shotAt(onFloor).IsExpired, type.ToString());
            }
        }

        [Fact]
        public void ShotsWaitForTheAttackRate()
        {
            // An attack rate of 0.5 seconds, with no time yet elapsed.
            ShotManager shotManager = new ShotManager(null, 0.5f);
            Func<bool> fire = () => shotManager.AddShot(Vector2.Zero, Vector2.UnitX, 250, 250, new Rectangle(10, 0, 1, 1));

            Assert.False(fire());
            shotManager.Update(Elapsed(0.5));
            Assert.True(fire());
            // Firing resets the wait, so a second shot in the same instant is refused until
            // another 0.5 s passes.
            Assert.False(fire());
        }

        /// <summary>
        /// Stands in for the keyboard: MonoGame's internal Keyboard.SetKeys sets the keys it
        /// reports, then one frame of about 1/60 s runs, as Game1 runs it.
        /// </summary>
        private static void Frame(params Keys[] held)
        {
            // Replaces the whole set of keys reported as held; an empty list releases them all.
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new List<Keys>(held) });
            GameStateManager.Update(Elapsed(0.016));
        }

        /// <summary>
        /// Holds the key for one frame and releases it on the next, so the following Press starts
        /// from no keys held.
        /// </summary>
        private static void Press(Keys key, GameStateManager.GAME_STATE expected)
        {
            Frame(key);
            Frame();
            Assert.Equal(expected, GameStateManager.GameState);
        }

        /// <summary>
        /// Forces the menu state and runs one frame with no keys held, so no key from earlier
        /// carries into the first Press.
        /// </summary>
        private static void OpenMenu()
        {
            StartGame();
            GameStateManager.GameState = GameStateManager.GAME_STATE.Menu;
            Frame();
        }

        [Fact]
        public void KeysMoveBetweenTheMenuThePauseAndTheirScreens()
        {
            OpenMenu();
            Press(Keys.I, GameStateManager.GAME_STATE.Instruction);
            Press(Keys.Escape, GameStateManager.GAME_STATE.Menu);
            Press(Keys.C, GameStateManager.GAME_STATE.Credits);
            Press(Keys.Escape, GameStateManager.GAME_STATE.Menu);
            // Space must start a new game, back on floor 0.
            DungeonManager.CreateNewFloor(false, true, true);
            Press(Keys.Space, GameStateManager.GAME_STATE.InGame);
            Assert.Equal(0, DungeonManager.Floor);

            Press(Keys.Escape, GameStateManager.GAME_STATE.Pause);
            Press(Keys.I, GameStateManager.GAME_STATE.Instruction);
            Press(Keys.Escape, GameStateManager.GAME_STATE.Pause);
            Press(Keys.Escape, GameStateManager.GAME_STATE.InGame);
            Press(Keys.Escape, GameStateManager.GAME_STATE.Pause);
            Press(Keys.Back, GameStateManager.GAME_STATE.Menu);
        }

        [Fact]
        public void MusicPlaysInGameAndStopsWhenTheGameIsLeft()
        {
            OpenMenu();
            Game1.Option.IsSolvaVia = true;
            // Music is loaded from the Content folder; IsSolvaVia is set just before this.
            SoundManager.Initialize(new ContentManager(new GameServiceContainer(), "Content"));
            Press(Keys.Space, GameStateManager.GAME_STATE.InGame);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);

            Press(Keys.Escape, GameStateManager.GAME_STATE.Pause);
            // Music that was started stops even if the options have changed since.
            Game1.Option.IsMuteAll = true;
            Press(Keys.Back, GameStateManager.GAME_STATE.Menu);
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
        }

        [Fact]
        public void CheatsRevealTheFloorAndGoToTheNextOne()
        {
            OpenMenu();
            Press(Keys.Space, GameStateManager.GAME_STATE.InGame);
            // Eighty frames of 0.016 s, about 1.28 s of game time, run before the cheat keys are
            // sent.
            for (int i = 0; i < 80; i++)
            {
                Frame();
            }

            Frame(Keys.P);
            // P clears the fog from every cell of the current floor.
            Assert.DoesNotContain(true, DungeonManager.GetCurrentMap.FOWMap.Cast<bool>());

            // An empty frame releases P before Q is held.
            Frame();
            Frame(Keys.Q);
            Assert.Equal(1, DungeonManager.Floor);
            for (int i = 0; i < 80; i++)
            {
                Frame();
            }
            // After another eighty frames the floor is still 1, so a single Q moved exactly one
            // floor.
            Assert.Equal(1, DungeonManager.Floor);
        }

        [Fact]
        public void FloorsAreKeptAndReused()
        {
            DungeonManager.Initialize(null, null, 5, 5);
            DungeonMap first = DungeonManager.GetCurrentMap;

            // Traced from floor 0, a false last argument leaves the floor and its map as they are;
            // true builds floor 1 with a new map; then false and true from floor 1 end on floor 1
            // with that same map, so built floors are stored and reused.
            DungeonManager.CreateNewFloor(false, true, false);
            Assert.Equal(0, DungeonManager.Floor);
            Assert.Same(first, DungeonManager.GetCurrentMap);

            DungeonManager.CreateNewFloor(false, true, true);
            DungeonMap second = DungeonManager.GetCurrentMap;
            Assert.Equal(1, DungeonManager.Floor);
            Assert.NotSame(first, second);

            DungeonManager.CreateNewFloor(false, true, false);
            DungeonManager.CreateNewFloor(false, true, true);
            Assert.Equal(1, DungeonManager.Floor);
            Assert.Same(second, DungeonManager.GetCurrentMap);
        }
    }
}
