/*
 * A projectile that moves at a constant speed along a direction its acceleration can bend, and
 * that stops once CheckExpired finds it inactive, out of frames, off screen, outside the current
 * map, or over one of the listed tile types. Update does nothing for a shot that is already
 * expired.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dungeons
{
    public class Shot : GameObject
    {
        public Vector2 Acceleration { get; set; }
        public float MaxSpeed { get; set; }
        public int InitialDuration { get; set; } // in frame
        public int RemainingDuration { get; set; } // in frame
        public bool IsExpired { get { return CheckExpired(); } }

        public Shot(Vector2 position, int height, int width, Texture2D texture, Rectangle textureRectangle,
                    float speed, int collisionWidthPadding, int collisionHeightPadding, bool isActive,
                    Vector2 acceleration, float maxSpeed, int initDuration, float angle) : base(position, height,
                                                                                                 width, texture,
                                                                                                 textureRectangle, speed,
                                                                                                 collisionWidthPadding,
                                                                                                 collisionHeightPadding,
                                                                                                 isActive, 0f, false)
        {
            Acceleration = acceleration;
            MaxSpeed = maxSpeed;
            InitialDuration = initDuration;
            RemainingDuration = initDuration;
            DrawAngle = angle;
        }

        public override void Update(GameTime gameTime)
        {
            if (!IsExpired)
            {
                // Acceleration is added, then the result is renormalized and rescaled to Speed, so
                // acceleration only turns the shot; e.g. velocity (100, 0) plus (0, 100) becomes
                // about (70.7, 70.7) at Speed 100.
                Velocity += Acceleration;
                Vector2 velocityNormalize = Velocity;
                velocityNormalize.Normalize();
                Velocity = velocityNormalize*Speed;

                Position += Velocity*(float) gameTime.ElapsedGameTime.TotalSeconds;
                // Duration counts calls to Update, while movement scales with elapsed seconds.
                RemainingDuration--;
                // Expiry is checked again after moving, so a shot that has just left the screen or
                // map, or run out of frames, skips the base update.
                if (!IsExpired)
                    base.Update(gameTime);
            }
        }

        public bool CheckExpired()
        {
            if (!IsActive)
                return true;

            if (RemainingDuration <= 0)
                return true;

            if (Position.X < 0 || Position.X > Game1.ScreenWidth || Position.Y < 0 || Position.Y > Game1.ScreenHeight)
                return true;
            DungeonGenerator.Pair<int, int> currentMapCoord = GetCurrentMapCoord();
            // Both coordinates are range-checked before Map is indexed, so a shot outside the grid
            // expires instead of indexing out of range.
            if (currentMapCoord.First < 0 || currentMapCoord.First > DungeonManager.GetCurrentMap.Dungeon.Height - 1 ||
                currentMapCoord.Second < 0 || currentMapCoord.Second > DungeonManager.GetCurrentMap.Dungeon.Width - 1)
                return true;
            // A shot also ends on DOOR, TREASURE, CREATURE or NOTHING tiles, so it keeps flying
            // only over the other tile types.
            if (Tools.Inlist(DungeonManager.GetCurrentMap.Map[currentMapCoord.First, currentMapCoord.Second].Type,
                DungeonGenerator.Tile.TILE_TYPE.DOOR, DungeonGenerator.Tile.TILE_TYPE.TREASURE,
               DungeonGenerator.Tile.TILE_TYPE.CREATURE, DungeonGenerator.Tile.TILE_TYPE.NOTHING))
            {
                return true;
            }

            return false;
        }
    }
}
