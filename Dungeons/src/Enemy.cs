/*
 * A wandering enemy that walks in one random compass direction for about half a second, then picks
 * a new one. Update records the position before moving so that RevertPosition can undo the frame's
 * step after a collision. It then defers to GameObject.Update for the fog flag and shots.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System;
using DungeonGenerator;

namespace Dungeons
{
    public class Enemy : GameObject
    {
        public enum Direction
        {
            North, East, South, West
        }

        /// <summary>
        /// Seconds spent on the current direction, compared against nextMoveDelay each frame.
        /// </summary>
        float nextMovementDelayCounter = 0;
        float nextMoveDelay = .5f;
        Direction currentDirection;
        Vector2 LastPosition { get; set; }

        Random rand = new Random();

        public Enemy(Vector2 position, int height, int width, Texture2D texture, Rectangle textureRectangle, float speed, int collisionWidthPadding, int collisionHeightPadding, bool isActive, float atckSpeed, bool isFowHidden)
            :base(position, height, width, texture, textureRectangle, speed, collisionWidthPadding, collisionHeightPadding, isActive, atckSpeed, isFowHidden)
        {
            ChangeMovingDirection();
            LastPosition = Position;
        }

        public override void Update(GameTime gameTime)
        {
            LastPosition = Position;

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            Vector2 direction = Vector2.Zero;

            Vector2 movementVector = Vector2.Zero;
            //Directions enemy can move
            if (currentDirection == Direction.East)
                movementVector.X += 1;
            if (currentDirection == Direction.South)
                movementVector.Y += 1;
            if (currentDirection == Direction.West)
                movementVector.X -= 1;
            if (currentDirection == Direction.North)
                movementVector.Y -= 1;

            // While the counter is at most 0.5 s the enemy moves. The first frame past that resets
            // the counter and picks a direction without moving, which at 60 frames per second is
            // about every 30 frames. The new direction can repeat the old one, with a chance of 1
            // in 4.
            if(nextMovementDelayCounter <= nextMoveDelay)
            {
                direction += movementVector;

                if(direction != Vector2.Zero)
                {
                    direction.Normalize();
                    // movementVector is already a unit axis vector, so Velocity is Speed pixels
                    // per second along it.
                    Velocity = (direction * Speed);
                    Position = CalculateMovement(elapsed);
                }
            }
            else
            {
                nextMovementDelayCounter = 0;
                ChangeMovingDirection();
            }

            base.Update(gameTime);
            nextMovementDelayCounter += elapsed;
        }

        private Direction GetNextDirection()
        {
            // Next(0, 4) returns 0 to 3, matching the four enum values in the order North, East,
            // South, West.
            int n = rand.Next(0, 4);

            return (Direction)n;
        }

        public void ChangeMovingDirection()
        {
            currentDirection = GetNextDirection();
        }

        //If a collision occured calling this function will move the object back one move
        public void RevertPosition()
        {
            // Only undoes the latest Update, because LastPosition is overwritten at the start of
            // each one.
            this.Position = LastPosition;
        }
        }
}
