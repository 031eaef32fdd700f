using System;
using System.Linq;
using DungeonGenerator;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Dungeons
{
    public static class GameManager
    {
        private static Texture2D Texture, NicCageWickerman;
        private static SpriteFont SmallTextFont, GeneralFont, ScoreFont;
        
        private static KeyboardState oldKb = Keyboard.GetState();
        /// <summary>
        /// Cleared after taking stairs and set again only after the player steps off every stair
        /// tile.
        /// </summary>
        private static bool isCanUseStairs = true;
        private static int score = 0;
        private static bool isLoading = false;
        private static float loadDelay = 1.0f, loadDelayCounter = 1.0f;
        
        public static void Initialize(ContentManager content)
        {
            Texture = content.Load<Texture2D>("Textures\\Base");
            SmallTextFont = content.Load<SpriteFont>("Fonts\\square");
            GeneralFont = content.Load<SpriteFont>("Fonts\\GeneralText");
            ScoreFont = content.Load<SpriteFont>("Fonts\\Score");
            NicCageWickerman = content.Load<Texture2D>("Textures\\ncwm");
        }

        public static void StartNewGame()
        {
            // Loading starts with the counter at 0, so a new game opens on the loading screen for
            // loadDelay.
            isLoading = true;
            loadDelayCounter = 0;
            score = 0;
            // map de taille 5x5
            DungeonManager.Initialize(Texture, SmallTextFont, 5, 5);
            // joueur de 18 de largeur et de hauteur
            Player.Initialize(new Vector2(DungeonManager.StartingPoint.First * DungeonMap.MAP_TILE_WIDTH + DungeonManager.sideBorderWidth, DungeonManager.StartingPoint.Second * DungeonMap.MAP_TILE_HEIGHT + DungeonManager.topBorderHeight), 18, 18, Texture, new Rectangle(12, 71, 9, 9), 100.0f, 2, 2);
            SoundManager.PlayJalranoMusic();
        }

        public static void Update(GameTime gameTime)
        {
            // on check si le joueur a appuyé sur 'r'
            if (Keyboard.GetState().IsKeyDown(Keys.R) && oldKb.IsKeyUp(Keys.R)) {
                oldKb = Keyboard.GetState();
                // Return so nothing else runs against the state that was just reset.
                StartNewGame();
                return;
            }
            
            // on check si on arrete le loading screen
            if (isLoading && loadDelayCounter >= loadDelay) {
                isLoading = false;
            }

            // on ne peut pas bouger pendant un chargement
            // OU si on est mort
            if (!isLoading && Player.IsAlive) {
            
                // on check si l'utilisateur appuie sur 'q' ou 'p'
                // 'q' ==> change l'etage et met le joueur dans le donjon
                // 'p' ==> devoile toute la carte
                if (Keyboard.GetState().IsKeyDown(Keys.Q) && oldKb.IsKeyUp(Keys.Q)) {
                    oldKb = Keyboard.GetState();
                    isLoading = true;
                    loadDelayCounter = 0;
                    CreateNewFloor(false, true, true);
                    // As with the stairs, the player arrives on the new floor's start stair and
                    // must step off it before any stair is taken.
                    isCanUseStairs = false;
                    // CreateNewFloor already resets the loading timer, so no update or collision
                    // runs on the new floor in this frame.
                    return;
                }
                else if (Keyboard.GetState().IsKeyDown(Keys.P) && oldKb.IsKeyUp(Keys.P)) {
                    ChangeAllFogOfWar(true);
                }
                // Edge detection for R, Q and P compares against this snapshot, so a held key
                // fires only once. The snapshot is taken here while the player is alive and not
                // loading, and when R or Q fires, so that one held through the loading does not
                // fire again.
                oldKb = Keyboard.GetState();
                
                #region Mise a jour
                
                // mise a jour des objets du jeu (player, dungeon)
                Player.Update(gameTime);
                DungeonManager.Update(gameTime);
            
                #endregion
                
                // collisions de collision
                CheckCollisionPlayerTiles();
                
                // pas besoin de faire de la collision pendant le chargement
                if (isLoading) return;
                
                CheckCollisionEnemiesTiles();
                CheckCollisionEnemiesEnemies();
                
                // FOW
                UncoverFogOfWar();
                
                // verifie a chaque frame si le joueur peut utiliser des escaliers
                // en s'eloignant des escaliers suffisament (pas a la meme frame)
                if (!isCanUseStairs) {
                    // Stairs are re-armed only once the player touches neither stair tile, because
                    // arriving on a floor puts the player on the opposite stairs, which would
                    // otherwise send them straight back.
                    if (!Player.player.CollisionRectangle.Intersects(DungeonManager.StartingPointTile.CollisionBox) &&
                        !Player.player.CollisionRectangle.Intersects(DungeonManager.EndingPointTile.CollisionBox)) {
                        isCanUseStairs = true;
                    }
                }
                
                // verifie la collision entre les balles du joueur et les ennemis
                CheckPlayerShotsCollision();
                
                // verifie la collision entre les balles des ennemis et le joueur
                CheckEnemiesShotsCollision();
            }

            // The counter advances every frame, even while loading or dead. Every reset to 0 leads
            // to a black screen of at least loadDelay (1 s), since the end check runs at the top
            // of the next Update.
            loadDelayCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;
        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.GraphicsDevice.Clear(Color.DimGray);
            
            // PointClamp keeps the sprite-sheet pixels sharp when scaled. NonPremultiplied matches
            // straight-alpha textures.
            spriteBatch.Begin(SpriteSortMode.Deferred,
                BlendState.NonPremultiplied,
                SamplerState.PointClamp, null, null);
            
            // dessine l'objet du jeu (player, dungeon)
            DungeonManager.Draw(spriteBatch);
            Player.Draw(spriteBatch);

            // dessine les pv du joueur
            var heartX = 800;
            // Whole hearts come from the integer part of Lives. They start at x 800, each 30 px
            // wide with a 3 px step of 33.
            for (var i = 0; i < Math.Floor(Player.Lives); ++i) {
                spriteBatch.Draw(Texture,
                    new Rectangle(heartX, 150, 30, 27),
                    new Rectangle(0, 101, 10, 9),
                    Color.White);
                heartX += 33;
            }
            // For 2.5 lives the remainder is 0.5, so a half heart follows two whole ones. A float
            // modulo by zero gives NaN, so NaN is excluded, and 0.5 is tested on its own so it
            // still shows a half heart.
            if (!(Player.Lives % Player.Lives.ToInt()).Inlist(0, float.NaN) || Player.Lives == 0.5f) {
                spriteBatch.Draw(Texture,
                    new Rectangle(heartX, 150, 30, 27),
                    new Rectangle(10, 101, 10, 9),
                    Color.White);
            }
            
            // si on est en loading, tout devient noir
            if (isLoading) spriteBatch.Draw(Texture,
                new Rectangle(0, 0, spriteBatch.GraphicsDevice.Viewport.Width, spriteBatch.GraphicsDevice.Viewport.Height),
                new Rectangle(111, 11, 1, 1),
                Color.White);
            
            spriteBatch.End();
            
            // A second batch with default states draws the text after End(), so it appears above
            // the black overlay.
            spriteBatch.Begin();
            
            // dessine l'etage
            spriteBatch.DrawString(GeneralFont, "Floor ", new Vector2(800, 15), Color.White);
            // Floor is zero-based, so the first floor shows as 1.
            spriteBatch.DrawString(GeneralFont, (DungeonManager.Floor + 1).ToString(), new Vector2(900, 15), Color.White);
            
            // dessine le score
            spriteBatch.DrawString(GeneralFont, "Score: ", new Vector2(800, 50), Color.White);
            spriteBatch.DrawString(ScoreFont, score.ToString(), new Vector2(900, 57), Color.White);
            
            // dessine "chargement..." quand il y a un chargement
            if (isLoading) {
                var txt = "Chargement...";
                // The origin is half the measured text size, which centres the string on (356,
                // 356).
                spriteBatch.DrawString(GeneralFont, txt,
                    new Vector2(356, 356), Color.Orange, 0,
                    GeneralFont.MeasureString(txt) * 0.5f,
                    1, SpriteEffects.None, 0);
            }
            // si le joueur est mort, on dessine "joueur mort! :("
            if (!isLoading && !Player.IsAlive) {
                // The overlay covers the map area at twice the 23 px tile size, e.g. a 20-wide map
                // gives 920 px.
                var xMax = DungeonManager.GetCurrentMap.Dungeon.Width * DungeonMap.MAP_TILE_WIDTH * 2;
                var yMax = DungeonManager.GetCurrentMap.Dungeon.Height * DungeonMap.MAP_TILE_HEIGHT * 2;
                spriteBatch.Draw(Texture, new Rectangle(0, 0, xMax, yMax), new Rectangle(111, 11, 1, 1), Color.White);
                if (Game1.Option.IsSolvaVia) spriteBatch.Draw(NicCageWickerman, new Rectangle(40, 200, NicCageWickerman.Width, NicCageWickerman.Height), Color.White);
                
                var txt = "Vous etes mort! :(";
                spriteBatch.DrawString(GeneralFont, txt,
                    new Vector2(356, 356), Color.Orange, 0,
                    GeneralFont.MeasureString(txt) * 0.5f,
                    1, SpriteEffects.None, 0);
                
                txt = "Appuyez sur 'R' pour commencer une nouvelle partie.";
                spriteBatch.DrawString(GeneralFont, txt,
                    new Vector2(356, 391), Color.Orange, 0,
                    GeneralFont.MeasureString(txt) * 0.5f,
                    1, SpriteEffects.None, 0);
            }
            
            spriteBatch.End();
        }

        /// <summary>
        /// Every tile is checked against the player each frame, so the cost grows with rows times
        /// columns.
        /// </summary>
        public static void CheckCollisionPlayerTiles()
        {
            var map = DungeonManager.GetCurrentMap.Map;
            
            // pour chaque cellules dans la map
            for (var i = 0; i < map.GetLength(0); ++i)
                for (var j = 0; j < map.GetLength(1); ++j) {
                    // si la cellule de la map = un mur
                    if (map[i, j].CollisionBox.Intersects(Player.CollisionRectangle)) {
                        
                        // Only the four tiles orthogonally next to the player's own cell push the
                        // player out. A blocking tile that is touched diagonally is not corrected
                        // here.
                        if (map[i, j].Type.Inlist(Tile.TILE_TYPE.WALL, Tile.TILE_TYPE.NOTHING, Tile.TILE_TYPE.BORDER)) {
                            var currentCoord = GetPlayerMapCoord();
                            
                            // on deplace la position du joueur pour pas qu'il soit dans le mur
                            // on le fait selon de quel cote il est par rapport au mur
                            if (currentCoord.First - 1 == i && currentCoord.Second == j)
                                Player.player.Position =
                                    new Vector2(Player.player.Position.X,
                                        Player.player.Position.Y + (map[i, j].CollisionBox.Height - (Player.CollisionRectangle.Y - map[i, j].CollisionBox.Y)));

                            if (currentCoord.First == i && currentCoord.Second + 1 == j)
                                Player.player.Position = new Vector2(Player.player.Position.X - (Player.CollisionRectangle.Width - (map[i, j].CollisionBox.X - Player.CollisionRectangle.X)), Player.player.Position.Y);

                            if (currentCoord.First + 1 == i && currentCoord.Second == j)
                                Player.player.Position =
                                    new Vector2(Player.player.Position.X,
                                        Player.player.Position.Y - (Player.CollisionRectangle.Height - (map[i, j].CollisionBox.Y - Player.CollisionRectangle.Y)));
                                
                            if (currentCoord.First == i && currentCoord.Second - 1 == j)
                                Player.player.Position = new Vector2(Player.player.Position.X + (map[i, j].CollisionBox.Width - (Player.CollisionRectangle.X - map[i, j].CollisionBox.X)), Player.player.Position.Y);
                        }
                        
                        // The player opens a door just by touching it.
                        // Doors, closed or open, block enemies but not the player.
                        if (map[i, j].Type == Tile.TILE_TYPE.DOOR) {
                            map[i, j].ChangeType(Tile.TILE_TYPE.OPENEDDOOR);
                        }
                        
                        // check si le joueur veut descendre en appuyant sur n'importe quel touche (les escaliers sont comme des piance de pression)
                        if (map[i, j].Type == Tile.TILE_TYPE.STAIRSUP && isCanUseStairs) {
                            // Going down puts the player at the new floor's StartingPoint (see
                            // CreateNewFloor). isCanUseStairs is cleared so the arrival tile does
                            // not trigger again.
                            CreateNewFloor(false, true, true);
                            isCanUseStairs = false;
                        }
                        // check si le joueur veut monter en appuyant sur n'importe quel touche (les escaliers sont comme des piance de pression)
                        if (map[i, j].Type == Tile.TILE_TYPE.STAIRSDOWN && isCanUseStairs) {
                            // Going up puts the player at the EndingPoint of the floor above,
                            // beside the stairs that lead back down.
                            CreateNewFloor(false, true, false);
                            isCanUseStairs = false;
                        }
                        
                        // The type changes to OPENEDTREASURE right away, so each chest scores its 1000
                        // points once even though the player overlaps it for many frames.
                        if (map[i, j].Type == Tile.TILE_TYPE.TREASURE) {
                            map[i, j].ChangeType(Tile.TILE_TYPE.OPENEDTREASURE);
                            score += 1000;
                            SoundManager.PlayOpenChest();
                        }
                    }
                }
        }
        
        /// <summary>
        /// Costs enemies times tiles per frame.
        /// </summary>
        public static void CheckCollisionEnemiesTiles()
        {
            var map = DungeonManager.GetCurrentMap.Map;
            
            // pour chaque ennemi
            foreach (var enemy in DungeonManager.GetCurrentEnemyManager.Enemies) {
                // pour chaque cellules dans la map
                for (var i = 0; i < map.GetLength(0); ++i)
                    for (var j = 0; j < map.GetLength(1); ++j) {
                        // si la cellule de la map est cassable
                        if (map[i, j].CollisionBox.Intersects(enemy.CollisionRectangle) && map[i, j].Type.Inlist(Tile.TILE_TYPE.WALL, Tile.TILE_TYPE.NOTHING, Tile.TILE_TYPE.BORDER, Tile.TILE_TYPE.DOOR, Tile.TILE_TYPE.OPENEDDOOR)) {
                            var currentCoord = enemy.GetCurrentMapCoord();
                            
                            var wasPushed = false;
                            
                            // The else-if chain applies at most one push per tile. The moving
                            // direction changes only when a push happened.
                            if (currentCoord.First - 1 == i && currentCoord.Second == j) {
                                enemy.Position = new Vector2(enemy.Position.X, enemy.Position.Y + (map[i, j].CollisionBox.Height - (enemy.CollisionRectangle.Y - map[i, j].CollisionBox.Y)));
                                wasPushed = true;
                            } else
                            if (currentCoord.First == i && currentCoord.Second + 1 == j) {
                                enemy.Position = new Vector2(enemy.Position.X - (enemy.CollisionRectangle.Width - (map[i, j].CollisionBox.X - enemy.CollisionRectangle.X)), enemy.Position.Y);
                                wasPushed = true;
                            } else
                            if (currentCoord.First + 1 == i && currentCoord.Second == j) {
                                enemy.Position = new Vector2(enemy.Position.X, enemy.Position.Y - (enemy.CollisionRectangle.Height - (map[i, j].CollisionBox.Y - enemy.CollisionRectangle.Y)));
                                wasPushed = true;
                            } else
                            if (currentCoord.First == i && currentCoord.Second - 1 == j) {
                                enemy.Position = new Vector2(enemy.Position.X + (map[i, j].CollisionBox.Width - (enemy.CollisionRectangle.X - map[i, j].CollisionBox.X)), enemy.Position.Y);
                                wasPushed = true;
                            }

                            if (wasPushed) {
                                enemy.ChangeMovingDirection();
                            }
                        }
                    }
            }
        }
        
        public static void CheckCollisionEnemiesEnemies()
        {
            // pour chaque ennemi
            foreach (var enemy1 in DungeonManager.GetCurrentEnemyManager.Enemies) {
                // pour chaque ennemi
                foreach (var enemy2 in DungeonManager.GetCurrentEnemyManager.Enemies) {
                    // si on ne check pas les memes ennemis
                    if (enemy1 != enemy2) {
                        // si les ennemis se touchent
                        if (enemy1.CollisionRectangle.Intersects(enemy2.CollisionRectangle)) {
                            // on revient a la position precedente
                            enemy1.RevertPosition();
                        }
                    }
                }
            }
        }

        public static void CheckPlayerShotsCollision()
        {
            // pour chaque projectiles du joueur
            foreach (var shot in Player.player.ShotManager.Shots) {
                // pour chaque sens de l'index de chaque ennemi (reverse)
                for (var i = DungeonManager.GetCurrentEnemyManager.Enemies.Count - 1; i >= 0; --i) {
                    // on obtient l'ennemi en fonction de l'index
                    var enemy = DungeonManager.GetCurrentEnemyManager.Enemies.ElementAt(i);
                    
                    // si l'ennemi touche le projectile du joueur
                    if (shot.CollisionRectangle.Intersects(enemy.CollisionRectangle)) {
                        // on desactive le projectile et l'ennemi
                        shot.IsActive = false;
                        enemy.IsActive = false;
                        DungeonManager.GetCurrentEnemyManager.Enemies.RemoveAt(i);
                        score += 100;
                        SoundManager.PlayEnemyDies();
                    }
                }
            }
        }
        
        public static void CheckEnemiesShotsCollision()
        {
            // pour chaque ennemi ET qui est actif)
            foreach (var enemy in DungeonManager.GetCurrentEnemyManager.Enemies.Where(k => k.IsActive)) {
                // pour chaque projectiles de l'ennemi
                foreach (var shot in enemy.ShotManager.Shots) {

                    // si le projectile de l'ennemi touche le joueur
                    if (shot.CollisionRectangle.Intersects(Player.CollisionRectangle)) {
                        // on desactive le projectile et on perd une vie pour le joueur
                        shot.IsActive = false;
                        Player.GotHit();
                    }
                }
            }
        }

        private static void CreateNewFloor(bool isFirst, bool isDungeonGoingDown, bool isPlayerGoingDown)
        {
            isLoading = true;
            loadDelayCounter = 0;
            
            // cacule le nouvel etage avec la classe manager du donjon
            DungeonManager.CreateNewFloor(isFirst, isDungeonGoingDown, isPlayerGoingDown);
            
            // obtient la position de spawn du joueur et met le joueur la
            var spawnPoint = isPlayerGoingDown ? DungeonManager.StartingPoint : DungeonManager.EndingPoint;
            // Tile coordinates become pixels at 23 px per tile plus the border offset. For example
            // Second = 3 gives X = 69 + topBorderHeight.
            Player.player.Position = new Vector2(
                spawnPoint.Second * DungeonMap.MAP_TILE_WIDTH + DungeonManager.topBorderHeight,
                spawnPoint.First * DungeonMap.MAP_TILE_HEIGHT + DungeonManager.sideBorderWidth);
            // PreviousPosition is set to the spawn point so a later revert cannot move the player
            // back to where they stood on the previous floor.
            Player.player.PreviousPosition = Player.player.Position;
        }

        // change la visibilite des cases que le joueur peut voir
        private static void UncoverFogOfWar()
        {
            var currentCoord = GetPlayerMapCoord();
            
            var map = DungeonManager.GetCurrentMap.Map;
            var fow = DungeonManager.GetCurrentMap.FOWMap;
            
            var colCount = fow.GetLength(1);
            var rowCount = fow.GetLength(0);
            
            // Cells are uncovered in a diamond of Manhattan radius 3 around the player: 25 cells,
            // 7 wide at the centre row. The bounds use > 0, so row 0 and column 0 are never
            // uncovered by this method.
            if (currentCoord.First-3 > 0 && currentCoord.First-3 < rowCount && currentCoord.Second > 0 && currentCoord.Second < colCount) {
                map[currentCoord.First-3, currentCoord.Second].IsFOW = false;
                fow[currentCoord.First-3, currentCoord.Second] = false;
            }
            if (currentCoord.First-2 > 0 && currentCoord.First-2 < rowCount && currentCoord.Second-1 > 0 && currentCoord.Second-1 < colCount) {
                map[currentCoord.First-2, currentCoord.Second-1].IsFOW = false;
                fow[currentCoord.First-2, currentCoord.Second-1] = false;
            }
            if (currentCoord.First-2 > 0 && currentCoord.First-2 < rowCount && currentCoord.Second > 0 && currentCoord.Second < colCount) {
                map[currentCoord.First-2, currentCoord.Second].IsFOW = false;
                fow[currentCoord.First-2, currentCoord.Second] = false;
            }
            if (currentCoord.First-2 > 0 && currentCoord.First-2 < rowCount && currentCoord.Second+1 > 0 && currentCoord.Second+1 < colCount) {
                map[currentCoord.First-2, currentCoord.Second+1].IsFOW = false;
                fow[currentCoord.First-2, currentCoord.Second+1] = false;
            }
            if (currentCoord.First-1 > 0 && currentCoord.First-1 < rowCount && currentCoord.Second-2 > 0 && currentCoord.Second-2 < colCount) {
                map[currentCoord.First-1, currentCoord.Second-2].IsFOW = false;
                fow[currentCoord.First-1, currentCoord.Second-2] = false;
            }
            if (currentCoord.First-1 > 0 && currentCoord.First-1 < rowCount && currentCoord.Second-1 > 0 && currentCoord.Second-1 < colCount) {
                map[currentCoord.First-1, currentCoord.Second-1].IsFOW = false;
                fow[currentCoord.First-1, currentCoord.Second-1] = false;
            }
            if (currentCoord.First-1 > 0 && currentCoord.First-1 < rowCount && currentCoord.Second > 0 && currentCoord.Second < colCount) {
                map[currentCoord.First-1, currentCoord.Second].IsFOW = false;
                fow[currentCoord.First-1, currentCoord.Second] = false;
            }
            if (currentCoord.First-1 > 0 && currentCoord.First-1 < rowCount && currentCoord.Second+1 > 0 && currentCoord.Second+1 < colCount) {
                map[currentCoord.First-1, currentCoord.Second+1].IsFOW = false;
                fow[currentCoord.First-1, currentCoord.Second+1] = false;
            }
            if (currentCoord.First-1 > 0 && currentCoord.First-1 < rowCount && currentCoord.Second+2 > 0 && currentCoord.Second+2 < colCount) {
                map[currentCoord.First-1, currentCoord.Second+2].IsFOW = false;
                fow[currentCoord.First-1, currentCoord.Second+2] = false;
            }
            
            if (currentCoord.First > 0 && currentCoord.First < rowCount && currentCoord.Second-3 > 0 && currentCoord.Second-3 < colCount) {
                map[currentCoord.First, currentCoord.Second-3].IsFOW = false;
                fow[currentCoord.First, currentCoord.Second-3] = false;
            }
            if (currentCoord.First > 0 && currentCoord.First < rowCount && currentCoord.Second-2 > 0 && currentCoord.Second-2 < colCount) {
                map[currentCoord.First, currentCoord.Second-2].IsFOW = false;
                fow[currentCoord.First, currentCoord.Second-2] = false;
            }
            if (currentCoord.First > 0 && currentCoord.First < rowCount && currentCoord.Second-1 > 0 && currentCoord.Second-1 < colCount) {
                map[currentCoord.First, currentCoord.Second-1].IsFOW = false;
                fow[currentCoord.First, currentCoord.Second-1] = false;
            }
            if (currentCoord.First > 0 && currentCoord.First < rowCount && currentCoord.Second > 0 && currentCoord.Second < colCount) {
                map[currentCoord.First, currentCoord.Second].IsFOW = false;
                fow[currentCoord.First, currentCoord.Second] = false;
            }
            if (currentCoord.First > 0 && currentCoord.First < rowCount && currentCoord.Second+1 > 0 && currentCoord.Second+1 < colCount) {
                map[currentCoord.First, currentCoord.Second+1].IsFOW = false;
                fow[currentCoord.First, currentCoord.Second+1] = false;
            }
            if (currentCoord.First > 0 && currentCoord.First < rowCount && currentCoord.Second+2 > 0 && currentCoord.Second+2 < colCount) {
                map[currentCoord.First, currentCoord.Second+2].IsFOW = false;
                fow[currentCoord.First, currentCoord.Second+2] = false;
            }
            if (currentCoord.First > 0 && currentCoord.First < rowCount && currentCoord.Second+3 > 0 && currentCoord.Second+3 < colCount) {
                map[currentCoord.First, currentCoord.Second+3].IsFOW = false;
                fow[currentCoord.First, currentCoord.Second+3] = false;
            }
            
            if (currentCoord.First+1 > 0 && currentCoord.First+1 < rowCount && currentCoord.Second-2 > 0 && currentCoord.Second-2 < colCount) {
                map[currentCoord.First+1, currentCoord.Second-2].IsFOW = false;
                fow[currentCoord.First+1, currentCoord.Second-2] = false;
            }
            if (currentCoord.First+1 > 0 && currentCoord.First+1 < rowCount && currentCoord.Second-1 > 0 && currentCoord.Second-1 < colCount) {
                map[currentCoord.First+1, currentCoord.Second-1].IsFOW = false;
                fow[currentCoord.First+1, currentCoord.Second-1] = false;
            }
            if (currentCoord.First+1 > 0 && currentCoord.First+1 < rowCount && currentCoord.Second > 0 && currentCoord.Second < colCount) {
                map[currentCoord.First+1, currentCoord.Second].IsFOW = false;
                fow[currentCoord.First+1, currentCoord.Second] = false;
            }
            if (currentCoord.First+1 > 0 && currentCoord.First+1 < rowCount && currentCoord.Second+1 > 0 && currentCoord.Second+1 < colCount) {
                map[currentCoord.First+1, currentCoord.Second+1].IsFOW = false;
                fow[currentCoord.First+1, currentCoord.Second+1] = false;
            }
            if (currentCoord.First+1 > 0 && currentCoord.First+1 < rowCount && currentCoord.Second+2 > 0 && currentCoord.Second+2 < colCount) {
                map[currentCoord.First+1, currentCoord.Second+2].IsFOW = false;
                fow[currentCoord.First+1, currentCoord.Second+2] = false;
            }
            if (currentCoord.First+2 > 0 && currentCoord.First+2 < rowCount && currentCoord.Second-1 > 0 && currentCoord.Second-1 < colCount) {
                map[currentCoord.First+2, currentCoord.Second-1].IsFOW = false;
                fow[currentCoord.First+2, currentCoord.Second-1] = false;
            }
            if (currentCoord.First+2 > 0 && currentCoord.First+2 < rowCount && currentCoord.Second > 0 && currentCoord.Second < colCount) {
                map[currentCoord.First+2, currentCoord.Second].IsFOW = false;
                fow[currentCoord.First+2, currentCoord.Second] = false;
            }
            if (currentCoord.First+2 > 0 && currentCoord.First+2 < rowCount && currentCoord.Second+1 > 0 && currentCoord.Second+1 < colCount) {
                map[currentCoord.First+2, currentCoord.Second+1].IsFOW = false;
                fow[currentCoord.First+2, currentCoord.Second+1] = false;
            }
            if (currentCoord.First+3 > 0 && currentCoord.First+3 < rowCount && currentCoord.Second > 0 && currentCoord.Second < colCount) {
                map[currentCoord.First+3, currentCoord.Second].IsFOW = false;
                fow[currentCoord.First+3, currentCoord.Second] = false;
            }
        }
        
        private static void ChangeAllFogOfWar(bool uncover) {
            var map = DungeonManager.GetCurrentMap.Map;
            var fow = DungeonManager.GetCurrentMap.FOWMap;
            
            for (var i = 0; i < map.GetLength(0); ++i)
                for (var j = 0; j < map.GetLength(1); ++j) {
                    // Tile.IsFOW and FOWMap hold the same flag and are always written together.
                    map[i, j].IsFOW = !uncover;
                    fow[i, j] = !uncover;
                }
        }

        private static Pair<int, int> GetPlayerMapCoord()
        {
            return Player.player.GetCurrentMapCoord();
        }
    }
}
