using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dungeons
{
    /// <summary>
    /// Class is used to manage the shots that a GameObject creates.
    /// </summary>
    public class ShotManager
    {
        // Store all the shots in this list.
        public List<Shot> Shots;

        // GameObject's (attackrate) at which they can shoot.
        public float AttackRate { get; set; }

        // The time that elapsed since the object could shot a previous shot.
        float timeSinceLastAttack;

        // The texture that all the shots share.
        public Texture2D Texture { get; set; }

        /// <summary>
        /// atkRate is the minimum seconds between shots; timeSinceLastAttack starts at 0, so the
        /// first shot is possible only after that much time has passed.
        /// </summary>
        public ShotManager(Texture2D texture, float atkRate)
        {
            this.AttackRate = atkRate;
            this.Texture = texture;
            this.Shots = new List<Shot>();
        }

        // Updates the shots and increases timeSinceLastAttack.
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Shots are updated before the attack timer advances, so the timer includes this frame
            // before the next AddShot.
            UpdateProjectiles(gameTime);

            timeSinceLastAttack += elapsed;
        }

        // Draws all shots in the list.
        public void Draw(SpriteBatch spriteBatch)
        {   
            foreach (Shot shot in Shots)
            {
                if (shot.IsExpired == false)
                {
                    shot.Draw(spriteBatch);
                }
            }
        }

        // Adds a shot to the list by creating a new shot.
        public bool AddShot(Vector2 position, Vector2 acceleration, float speed, float maxSpeed, Rectangle textureRect)
        {
            // Can the user create a new shot?
            if (timeSinceLastAttack >= AttackRate)
            {
                // Computes the angle of vector in radians.
                float angle = Tools.VectorToAngle(acceleration);

                // Create new shot with a newly created shot and means an extra shot has been added to the playing board.
                Shots.Add(new Shot(position, 2, 8, Texture, textureRect, speed, 0, 0, true, acceleration, maxSpeed, 20, angle));
                // Reset only on success, so a rejected request never delays the next allowed shot.
                timeSinceLastAttack = 0;
                return true;
            }
            return false;
        }

        // Update all shots that are not expired in the list and remove the ones that area expired.
        public void UpdateProjectiles(GameTime gameTime)
        {
            // Loop all shots.
            for (int i = Shots.Count - 1; i >= 0; i--)
            {
                // Shot has expired when object wents outside rectangle.
                Shots[i].Update(gameTime);

                // Remove shot because its expired.
                if (Shots[i].IsExpired)
                {
                    Shots.RemoveAt(i);
                }
            }
        }      
    }
}
