/*
 * Base for moving, drawable objects on the dungeon map: it holds position, size, a texture region,
 * velocity and a per-object ShotManager. Update, when the object is active, looks up the object's
 * map cell from its center, copies that cell's fog flag from the current map and then updates
 * shots. Draw skips the sprite while it is fogged but always draws shots. CalculateMovement only
 * returns a proposed position, leaving subclasses to assign it.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using DungeonGenerator;

namespace Dungeons
{
    public class GameObject
    {
        public Vector2 Position { get; set; }
        public Vector2 PreviousPosition { get; set; }

        public Texture2D Texture { get; set; }
        public Rectangle TextureRectangle { get; set; }
        public RectangleF CollisionRectangle 
        {
            get
            {
                // The box is inset by the padding on every side, so Width 23 with padding 2 gives
                // a box starting at X + 2 that is 19 wide.
                return new RectangleF(Position.X + CollisionWidthPadding, Position.Y + CollisionHeightPadding, (Width - (CollisionWidthPadding * 2)), (Height - (CollisionHeightPadding * 2)));
            }
        }

        public int CollisionWidthPadding { get; set; }
        public int CollisionHeightPadding { get; set; }

        public int Height { get; set; }
        public int Width { get; set; }

        public Vector2 Velocity { get; set; }
        public float Speed { get; set; }

        public bool IsActive { get; set; }

        public float DrawAngle { get; set; }
        public float ZBuffer { get; set; }

        public Vector2 RelativeCenter
        {
            // Integer division: a width of 23 gives 11.
            get { return new Vector2(Width / 2, Height / 2); }
        }
        public Vector2 WorldCenter
        {
            get { return Position + RelativeCenter; }
        }

        public float AttackSpeed { get; set; }
        public ShotManager ShotManager { get; set; }

        public bool IsFOWHidden { get; set; }

        public GameObject(Vector2 position, int height, int width, Texture2D texture, Rectangle textureRectangle, float speed, int collisionWidthPadding, int collisionHeightPadding, bool isActive, float atckSpeed, bool isFowHidden)
        {
            this.Position = position;
            this.PreviousPosition = position;
            this.Width = width;
            this.Height = height;

            this.Texture = texture;
            this.TextureRectangle = textureRectangle;

            this.Speed = speed;

            this.CollisionWidthPadding = collisionWidthPadding;
            this.CollisionHeightPadding = collisionHeightPadding;

            this.IsActive = isActive;

            this.DrawAngle = 0;
            this.ZBuffer = 0;

            this.AttackSpeed = atckSpeed;
            ShotManager = new ShotManager(texture, atckSpeed);

            IsFOWHidden = isFowHidden;
        }

        public virtual void Update(GameTime gameTime)
        {
            if (IsActive) 
            {
                Pair<int, int> currentMapCoord = GetCurrentMapCoord();
                // Active objects must keep their center inside the map grid, because the
                // coordinate indexes FOWMap directly. Inactive objects keep their last fog flag.
                IsFOWHidden = DungeonManager.GetCurrentMap.FOWMap[currentMapCoord.First, currentMapCoord.Second];

                ShotManager.Update(gameTime);
            }
        }
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            if(!IsFOWHidden)
            {
                // The rotation uses origin Vector2.Zero, so DrawAngle turns the sprite about its
                // top-left corner.
                spriteBatch.Draw(Texture, new Rectangle(Tools.ToInt(Position.X), Tools.ToInt(Position.Y), this.Width, this.Height), TextureRectangle, Color.White, DrawAngle, Vector2.Zero,
                SpriteEffects.None, ZBuffer);
            }

            ShotManager.Draw(spriteBatch);
        }

        public Pair<int, int> GetCurrentMapCoord()
        {
            // Floor puts positions above or left of the border at -1 rather than rounding them
            // toward 0. Example: a center Y of topBorderHeight + 50 gives row floor(50 / 23) = 2.
            int rowIndex = (int)Math.Floor((this.WorldCenter.Y - DungeonManager.topBorderHeight) / DungeonMap.MAP_TILE_HEIGHT);
            int colIndex = (int)Math.Floor((this.WorldCenter.X - DungeonManager.sideBorderWidth) / DungeonMap.MAP_TILE_WIDTH);

            // Returned as (row, column), the order in which FOWMap is indexed.
            return new Pair<int, int>(rowIndex, colIndex);
        }

        public Vector2 CalculateMovement(float elapsed)
        {
            // Example: a Velocity of (60, 0) and an elapsed time of 0.5 give a step of (30, 0).
            Vector2 deltaPosition = (this.Velocity * elapsed);
            return this.Position + deltaPosition;
        }
    }
}
