/*
 * Holds one floor's enemies and drives them each frame: AddEnemy places an enemy at a tile
 * position, Update advances the active enemies and then lets them shoot at the player, and Draw
 * renders the active ones. Inactive enemies stay in the list but are skipped by all three.
 */
using System.Collections.Generic;
using System.Linq;
using DungeonGenerator;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dungeons
{
    public class EnemyManager
    {
        public List<Enemy> Enemies { get { return enemies; } }
        public Texture2D Texture { get; set; }

        private List<Enemy> enemies = new List<Enemy>();
        private readonly System.Random rand = new System.Random();

        public EnemyManager(Texture2D texture)
        {
            enemies = new List<Enemy>();
            Texture = texture;
        }

        /// <summary>
        /// Replaces the list rather than clearing it, so a reference taken earlier from Enemies
        /// still holds the old enemies.
        /// </summary>
        public void ReInitialize()
        {
            enemies = new List<Enemy>();
        }

        public void AddEnemy(Pair<int, int> position)
        {
            // Tile coordinates become pixels by scaling with the map tile size and adding the
            // borders, e.g. tile (2, 3) lands at (2 * MAP_TILE_WIDTH + sideBorderWidth, 3 *
            // MAP_TILE_HEIGHT + topBorderHeight).
            Enemies.Add(new Enemy(new Vector2((position.First * DungeonMap.MAP_TILE_WIDTH) + DungeonManager.sideBorderWidth, (position.Second * DungeonMap.MAP_TILE_HEIGHT) + DungeonManager.topBorderHeight), 20, 20,
                                  Texture, new Rectangle(0, 9 * 10, 10, 10), 100, 4, 2, true, 3, true));
        }

        public void Update(GameTime gameTime)
        {
            foreach (GameObject enemy in Enemies)
            {
                if (enemy.IsActive)
                    enemy.Update(gameTime);
            }

            TriggerShooting();
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (GameObject enemy in Enemies)
            {
                if (enemy.IsActive)
                    enemy.Draw(spriteBatch);
            }
        }

        public void TriggerShooting()
        {
            foreach (Enemy enemy in Enemies.Where(k => k.IsActive))
            {
                // Each active enemy fires with chance 0.05 per call; the double cast keeps 1/20
                // from being integer division, which would give 0.
                if (rand.NextDouble() < (double) 1/20)
                {
                    Vector2 targetVector = (Player.player.WorldCenter - enemy.WorldCenter);

                    targetVector.Normalize();
                    enemy.ShotManager.AddShot(enemy.WorldCenter, targetVector, 100, 100, new Rectangle(7*10, 0, 1, 1));
                }
            }
        }
    }
}
