/*
 * A clickable on-screen control that draws one of four regions of a texture depending on its
 * display state, with a text label placed above, beside, below or over it. Update must run each
 * frame: it reads the mouse, moves DisplayState through a toggle cycle and raises OnClick on each
 * fresh left press inside PositionRectangle, keeping the mouse state for the next frame's edge
 * test. Draw then picks the texture region for the current state and places the label by
 * TextOrientation. The constructors chain so that regions left out fall back to the inactive or
 * mouse-over region.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace Dungeons
{
    public class Control
    {
        public Texture2D Texture { get; set; }
        public SpriteFont Font { get; set; }
        public string Text { get; set; }
        public Color TextColor { get; set; }

        public Rectangle PositionRectangle { get; set; }
        public Rectangle InactiveRectangle { get; set; }
        public Rectangle MouseOverRectangle { get; set; }
        public Rectangle MouseClickRectangle { get; set; }
        public Rectangle ActivatedRectangle { get; set; }

        public CONTROL_DISPLAY_STATE DisplayState;
        public TEXT_ORIENTATION TextOrientation;

        /// <summary>
        /// Mouse state from the previous Update. A press counts only when this was Released and the
        /// current state is Pressed, so holding the button raises OnClick once. It starts as the
        /// default struct, whose LeftButton is Released, so a button already held on the first
        /// Update counts as a press.
        /// </summary>
        MouseState oldMouseState;

        //OnClick Event
        public delegate void OnClickEvent(object sender);
        /// <summary>
        /// The constructor subscribes the virtual Click, so a subclass can override Click instead
        /// of attaching a handler, and OnClick stays non-null unless that handler is removed.
        /// </summary>
        public event OnClickEvent OnClick;

        /// <summary>
        /// Overred is the hover state. Activated is a Clicked control after the cursor has left it,
        /// so a selection persists outside the bounds.
        /// </summary>
        public enum CONTROL_DISPLAY_STATE
        {
            Inactive,
            Overred,
            Clicked,
            Activated
        }

        public enum TEXT_ORIENTATION
        {
            Above,
            Right,
            Under,
            Left,
            Center
        }

        /// <summary>
        /// Single-region form: the one region ends up used for all four states.
        /// </summary>
        public Control(Texture2D texture, SpriteFont font, string text, Color textColor, Control.TEXT_ORIENTATION textOrientation, Rectangle positionRectangle, Rectangle textureRectangle)
        :this(texture, font, text, textColor, textOrientation, positionRectangle, textureRectangle, textureRectangle)
        { }

        /// <summary>
        /// The mouse-over and click regions fall back to the inactive region.
        /// </summary>
        public Control(Texture2D texture, SpriteFont font, string text, Color textColor, Control.TEXT_ORIENTATION textOrientation, Rectangle positionRectangle, Rectangle inactiveRectangle, Rectangle activatedRectangle)
        :this(texture, font, text, textColor, textOrientation, positionRectangle, inactiveRectangle, inactiveRectangle, activatedRectangle)
        { }

        /// <summary>
        /// The click region falls back to the mouse-over region.
        /// </summary>
        public Control(Texture2D texture, SpriteFont font, string text, Color textColor, Control.TEXT_ORIENTATION textOrientation, Rectangle positionRectangle, Rectangle inactiveRectangle, Rectangle mouseOverRectangle, Rectangle activatedRectangle)
        :this(texture, font, text, textColor, textOrientation, positionRectangle, inactiveRectangle, mouseOverRectangle, mouseOverRectangle, activatedRectangle)
        { }

        public Control(Texture2D texture, SpriteFont font, string text, Color textColor, Control.TEXT_ORIENTATION textOrientation, Rectangle positionRectangle, Rectangle inactiveRectangle, Rectangle mouseOverRectangle, Rectangle mouseClickRectangle, Rectangle activatedRectangle)
        {
            DisplayState = CONTROL_DISPLAY_STATE.Inactive;

            //Textures
            this.Texture = texture;

            //Text
            this.Font = font;

            this.Text = text;
            this.TextColor = textColor;
            this.TextOrientation = textOrientation;

            //Rectangles
            this.PositionRectangle = positionRectangle;
            this.InactiveRectangle = inactiveRectangle;
            this.MouseOverRectangle = mouseOverRectangle;
            this.MouseClickRectangle = mouseClickRectangle;
            this.ActivatedRectangle = activatedRectangle;

            //OnClickEvent
            OnClick += Click;
        }
        public void Update(GameTime gameTime)
        {
            MouseState mouse = Mouse.GetState();

            // A zero-size rectangle at the cursor, so Intersects acts as a point-in-rectangle
            // test.
            Rectangle mouseRectangle = new Rectangle(mouse.X, mouse.Y, 0, 0);

            //Control update based on mouse details
            if(PositionRectangle.Intersects(mouseRectangle))
            {
                // Fresh press inside: Inactive or Overred becomes Clicked, while Clicked or
                // Activated drops back to Overred, so each click toggles selection.
                if(mouse.LeftButton == ButtonState.Pressed && oldMouseState.LeftButton == ButtonState.Released)
                {
                    if(DisplayState == CONTROL_DISPLAY_STATE.Inactive || DisplayState == CONTROL_DISPLAY_STATE.Overred)
                    {
                        DisplayState = CONTROL_DISPLAY_STATE.Clicked;
                    }
                    else
                    {
                        DisplayState = CONTROL_DISPLAY_STATE.Overred;
                    }
                }
                else
                {
                    // No fresh press inside: a hovered control shows Overred, and a selected one
                    // shows Clicked again even if it had become Activated.
                    if(DisplayState == CONTROL_DISPLAY_STATE.Inactive || DisplayState == CONTROL_DISPLAY_STATE.Overred)
                    {
                        DisplayState = CONTROL_DISPLAY_STATE.Overred;
                    }
                    else
                    {
                        DisplayState = CONTROL_DISPLAY_STATE.Clicked;
                    }
                }
            }
            else if(DisplayState == CONTROL_DISPLAY_STATE.Clicked || DisplayState == CONTROL_DISPLAY_STATE.Activated)
            {
                // Cursor outside: a selected control (Clicked or Activated) stays selected as
                // Activated, and anything else resets to Inactive.
                DisplayState = CONTROL_DISPLAY_STATE.Activated;
            }
            else
            {
                DisplayState = CONTROL_DISPLAY_STATE.Inactive;
            }
            // DisplayState was already updated above, so OnClick fires on every fresh press inside
            // the bounds, both when the press selects the control and when it deselects it;
            // handlers can read DisplayState to tell which.
            if(PositionRectangle.Intersects(mouseRectangle))
            {
                if(mouse.LeftButton == ButtonState.Pressed && oldMouseState.LeftButton == ButtonState.Released)
                {
                    if(DisplayState == CONTROL_DISPLAY_STATE.Clicked || DisplayState == CONTROL_DISPLAY_STATE.Activated)
                    {
                        if(mouse.LeftButton == ButtonState.Pressed && oldMouseState.LeftButton == ButtonState.Released)
                        {
                            if(OnClick != null)
                            {
                                OnClick(this);
                            }
                        }
                    }
                    else
                    {
                        if(mouse.LeftButton == ButtonState.Pressed && oldMouseState.LeftButton == ButtonState.Released)
                        {
                            if(OnClick != null)
                            {
                                OnClick(this);
                            }
                        }
                    }
                    
                }
            }

            // Stored last, so the next frame's edge test compares against this frame.
            oldMouseState = mouse;
       }

        /// <summary>
        /// Begins and ends its own SpriteBatch passes, so the caller must not have the batch open
        /// when calling it.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            // Point sampling keeps the stretched texture region sharp.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp);

            if(DisplayState == CONTROL_DISPLAY_STATE.Inactive)
            {
                spriteBatch.Draw(Texture, PositionRectangle, InactiveRectangle, Color.White);
            }
            else if (DisplayState == CONTROL_DISPLAY_STATE.Overred)
            {
                spriteBatch.Draw(Texture, PositionRectangle, MouseOverRectangle, Color.White);
            }
            else if (DisplayState == CONTROL_DISPLAY_STATE.Clicked)
            {
                spriteBatch.Draw(Texture, PositionRectangle, MouseClickRectangle, Color.White);
            }
            else if (DisplayState == CONTROL_DISPLAY_STATE.Activated)
            {
                spriteBatch.Draw(Texture, PositionRectangle, ActivatedRectangle, Color.White);
            }
            spriteBatch.End();

            // A second pass with default settings for the label.
            spriteBatch.Begin();

            Vector2 contentSize = Font.MeasureString(Text);
            Vector2 orig = Font.MeasureString(Text);
            
            // orig becomes the text size scaled to length one, so as the draw origin it shifts the
            // label by less than one pixel.
            orig.Normalize();

            if(TextOrientation == TEXT_ORIENTATION.Above)
            {
                // Rotated 270 degrees so the label reads upward, starting two pixels above the top
                // edge and set in from the right edge by the text height.
                spriteBatch.DrawString(Font, Text, new Vector2(PositionRectangle.Right - contentSize.Y, PositionRectangle.Top - 2), TextColor, MathHelper.ToRadians(270f), orig, 1f, SpriteEffects.None, 0);
            }
            else if(TextOrientation == TEXT_ORIENTATION.Right)
            {
                // Example: with PositionRectangle (100, 50, 40, 40) and a text size of (30, 16),
                // the label starts at (142, 54), two pixels right of the control.
                spriteBatch.DrawString(Font, Text, new Vector2(PositionRectangle.Right + 2, PositionRectangle.Top + contentSize.Y / 4), TextColor, 0, orig, 1f, SpriteEffects.None, 0);
            }
            else if(TextOrientation == TEXT_ORIENTATION.Under)
            {
                // Rotated 90 degrees so the label reads downward, starting two pixels below the
                // bottom edge and set in from the left edge by the text height.
                spriteBatch.DrawString(Font, Text, new Vector2(PositionRectangle.Left + contentSize.Y, PositionRectangle.Top + 2 + PositionRectangle.Height), TextColor, MathHelper.ToRadians(90f), orig, 1f, SpriteEffects.None, 0);
            }
            else if(TextOrientation == TEXT_ORIENTATION.Left)
            {
                // Shifted left by the full text width so the label ends two pixels before the left
                // edge.
                spriteBatch.DrawString(Font, Text, new Vector2(PositionRectangle.Left - 2 - Font.MeasureString(Text).X, PositionRectangle.Top + contentSize.Y / 4), TextColor, 0, orig, 1f, SpriteEffects.None, 0);
            }

            else if (TextOrientation == TEXT_ORIENTATION.Center)
            {
                Vector2 position = new Vector2(PositionRectangle.Center.X, PositionRectangle.Center.Y);
                // Same example: the center (120, 70) minus half the size (15, 8) gives (105, 62),
                // which centers the label on the control.
                spriteBatch.DrawString(Font, Text, position - (contentSize / 2), TextColor);
            }

            spriteBatch.End();
        }

        /// <summary>
        /// Empty by default; it runs on every OnClick through the constructor's subscription.
        /// </summary>
        public virtual void Click(object sender)
        {

        }
    }
}
