using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Dungeons
{
    /// <summary>
    /// This class represents the main character in the game.
    /// </summary>
    public static class Player
    {
        public static GameObject player;

        static KeyboardState oldKeyboard;          // Last keyboard state.
        static float movementDelay = 0.07f;     // Delay between char movement in seconds.
        static float movementDelayCounter = 0f;

        static float takingDamageDelay = 1; // Delay between taking hits in seconds.
        static float takingDamageDelayCounter = 1;

        public static float Lives;       // Health amount of the player.

        public static RectangleF CollisionRectangle { get { return player.CollisionRectangle; } }

        public static Vector2 LastDirection { get; set; }

        public static bool IsAlive { get { return player.IsActive; } }

        // Setup global Player variable.
        public static void Initialize(Vector2 position, int height, int width, Texture2D texture, Rectangle textureRectangle, float speed, 
            int collisionWidthPadding, int collisionHeightPadding)
        {
            // Hardcore starts with a single life; normal mode starts with 3, and since hits cost
            // 0.5 there, that allows 6 hits.
            Lives = Game1.Option.IsHardcore == true ? 1 : 3;
            // Create a new player object.
            player = new GameObject(position, height, width, texture, textureRectangle, speed,
                collisionWidthPadding, collisionHeightPadding, true, 0.25f, false);

            LastDirection = new Vector2(1, 0); // Default direction is to the right.
        }

        // Update player velocity & position. Also updates the shotmanager on key input.
        public static void Update(GameTime gameTime)
        {
            KeyboardState keyboard = Keyboard.GetState();
            // Saved before any movement so RevertPosition can undo this frame's step when the new
            // location is not allowed.
            player.PreviousPosition = player.Position;
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Empty vector to work with.
            Vector2 moving = Vector2.Zero;
            Vector2 directionMoving = Vector2.Zero;
            /*
               Key input commands;
               This works by having keyboard state.IsKeyDown, and storing the direction in directionMoving; because this is the movement the player
               wants to make. After the input commands have been handled; it will store moving (which is a vector added by direction moving);
               if movingis not a Vector2.Zero then the moving speed can be added onto it, velocity be updated based on moving times the speed
               and position is updated according to calculatemovement based on velocity times elapsed; this makes it independent of framerate.
            */
            if (keyboard.IsKeyDown(Keys.Right))
            {
                directionMoving.X += 1.0f;
            }
            if (keyboard.IsKeyDown(Keys.Down))
            {
                directionMoving.Y += 1.0f;
            }
            if (keyboard.IsKeyDown(Keys.Left))
            {
                directionMoving.X -= 1.0f;
            }
            if (keyboard.IsKeyDown(Keys.Up))
            {
                directionMoving.Y -= 1.0f;
            }

            // When no input direction is being pressed; reset the movementdelaycalculator.
            if (oldKeyboard.IsKeyUp(Keys.Right) && oldKeyboard.IsKeyUp(Keys.Down) && oldKeyboard.IsKeyUp(Keys.Left) && oldKeyboard.IsKeyUp(Keys.Up))
            {
                movementDelayCounter = 0;
            }

            /*
               Delay for relieving hold-on-movement so character goes only one tile at a time.
               Here, we manually put in a delay for movement.
            */
            if (movementDelayCounter >= movementDelay)
            {
                moving += directionMoving;
                if (moving != Vector2.Zero)
                {
                    // Normalizing keeps diagonal speed equal to straight speed; opposite keys
                    // cancel to zero and skip movement entirely.
                    moving.Normalize();
                    player.Velocity = moving * player.Speed;
                    // Speed times elapsed makes the step frame-rate independent.
                    player.Position = player.CalculateMovement(elapsed);
                }
            }

            // Kept unnormalized, so a diagonal aim is (1,1); shots still fire along its angle.
            if (directionMoving != Vector2.Zero)
            {
                LastDirection = directionMoving;
            }
            if (LastDirection == Vector2.Zero)
            {
                LastDirection = new Vector2(1, 0);
            }
            
            if (keyboard.IsKeyDown(Keys.Z))
            {
                // The second argument reduces to LastDirection, which ShotManager uses as the shot
                // direction and to compute its angle.
                if (player.ShotManager.AddShot(player.WorldCenter, player.WorldCenter + LastDirection - player.WorldCenter, 250, 250,
                new Rectangle(10, 0, 1, 1)))
                {
                    SoundManager.PlayPlayerShot();
                }
            }
            // Stored so the next frame can check whether all arrow keys were up.
            oldKeyboard = keyboard;
            player.Update(gameTime);
            // Counters advance after input is handled, so a reset in this frame still yields at
            // most one frame of elapsed time.
            movementDelayCounter += elapsed;
            takingDamageDelayCounter += elapsed;
        }

        // Calls gameObject's draw method.
        public static void Draw(SpriteBatch spriteBatch)
        {
            player.Draw(spriteBatch);
        }

        // Updates the player's position.
        static Vector2 CalculateMovement(float elapsed)
        {
            return player.Position + player.Velocity * elapsed;
        }

        // method that reverts player back to previous location is the player is not allowed to enter that new location.
        public static void RevertPosition()
        {
            player.Position = player.PreviousPosition;
        }

        // Player got hit, remove lives from the player.
        public static void GotHit()
        {
            // Player may not take damage so often; so we check if the delay is over yet.
            if (takingDamageDelayCounter >= takingDamageDelay)
            {
                // Normal mode: 3 lives at 0.5 per hit means the 6th hit reaches 0.
                Lives -= Game1.Option.IsHardcore == true ? 1 : 0.5f;
                takingDamageDelayCounter = 0;

                SoundManager.PlayPlayerGotHit();
            }

            // Player has no lives anymore, set activeness to false. This means that level_Classic will see his to end the game.
            if (Lives <= 0)
            {
                player.IsActive = false;
                SoundManager.StopJalranoMusic();
            }

        }
    }
}
