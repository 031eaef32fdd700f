/*
 * Runs the game's top-level screen state machine. Update reads the keyboard once per call, treats
 * a key as pressed only when it was up on the previous call and is down now, and moves GameState
 * between the menu, options, in-game, pause, instruction and credits screens. Draw then renders
 * whichever screen GameState names, hands gameplay to GameManager, and lays the pause screen over
 * the game world. Initialize must run before either of them, because it loads the shared texture
 * sheet and fonts that every draw method reads and builds the option checkboxes from the current
 * Game1.Option values. Leaving the options screen writes those values to Settings.xml.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Dungeons {
    /// <summary>
    /// Every member is static, so the whole program has a single screen state, and any code can
    /// read or set GameState directly.
    /// </summary>
    public static class GameStateManager {
        public enum GAME_STATE {
            Menu,
            Options,
            InGame,
            Pause,
            Instruction,
            Credits
        }
        /// <summary>
        /// Starts on the menu. Update and Draw both branch on this value, so setting it from
        /// outside takes effect on the next call to either.
        /// </summary>
        public static GAME_STATE GameState = GAME_STATE.Menu;
        /// <summary>
        /// Records the screen that was left on the last transition. Only the Instruction branch
        /// reads it, to decide whether Escape returns to the menu or to the pause screen.
        /// </summary>
        public static GAME_STATE PreviousGameState = GAME_STATE.Menu;
        static ContentManager Content;
        /// <summary>
        /// Holds the keyboard snapshot from the end of the previous Update. It starts as the
        /// default state with no keys down, so a key already held on the first frame counts as a
        /// fresh press.
        /// </summary>
        static KeyboardState oldKeyboard;
        static MouseState oldMouseState;
        /// <summary>
        /// A sprite sheet. Each draw call picks a region from it with a source rectangle instead of
        /// loading a separate image.
        /// </summary>
        static Texture2D Texture;
        static SpriteFont GeneralText;
        static SpriteFont RegularText;
        static SpriteFont TitleText;
        static SpriteFont ControlsText;
        /// <summary>
        /// Filled once by InitializeOptionsScreen. It is only updated and drawn while the options
        /// screen is showing.
        /// </summary>
        static List<Control> OptionsScreenControls;
        /// <summary>
        /// Asset names are relative to the content manager's root directory, and a missing asset
        /// makes Load throw before any state is set up.
        /// </summary>
        public static void Initialize(ContentManager content) {
            Content = content;
            Texture = content.Load<Texture2D>("Textures\\Base");

            GeneralText = content.Load<SpriteFont>("Fonts\\GeneralText");
            RegularText = content.Load<SpriteFont>("Fonts\\Text");
            TitleText = content.Load<SpriteFont>("Fonts\\TitleText");
            ControlsText = content.Load<SpriteFont>("Fonts\\ControlsText");

            // Has to come after the loads above, because each checkbox is built with Texture and
            // ControlsText and would get null if it ran first.
            InitializeOptionsScreen();
        }
        /// <summary>
        /// Only one screen branch runs per call, chosen by GameState as it stood on entry. A state
        /// changed here is first drawn and updated on the following frame.
        /// </summary>
        public static void Update(GameTime gameTime) {
            KeyboardState newState = Keyboard.GetState();
            MouseState newMouseState = Mouse.GetState();
            // These four checks are separate ifs, not else-ifs, so a later one still runs after an
            // earlier one has changed GameState. If O and Space go down on the same frame, the
            // result is InGame with PreviousGameState set to Options.
            if (GameState == GAME_STATE.Menu) {
                if(oldKeyboard.IsKeyUp(Keys.O) && newState.IsKeyDown(Keys.O)) {
                    PreviousGameState = GameState;
                    GameState = GAME_STATE.Options;
                }
                if (oldKeyboard.IsKeyUp(Keys.Space) && newState.IsKeyDown(Keys.Space)) {
                    PreviousGameState = GameState;
                    GameState = GAME_STATE.InGame;

                    // A new game is started each time the menu is left with Space. Returning to
                    // the menu from pause and pressing Space again therefore begins a fresh game
                    // instead of resuming.
                    GameManager.StartNewGame();
                }
                if (oldKeyboard.IsKeyUp(Keys.I) && newState.IsKeyDown(Keys.I)) {
                    PreviousGameState = GameState;
                    GameState = GAME_STATE.Instruction;
                }
                if (oldKeyboard.IsKeyUp(Keys.C) && newState.IsKeyDown(Keys.C)) {
                    PreviousGameState = GameState;
                    GameState = GAME_STATE.Credits;
                }
            }
            else if(GameState == GAME_STATE.Options) {
                // Checkbox clicks are handled before the Escape check. A click on the same frame
                // as Escape still changes the option before it is saved.
                UpdateOptionsControls(gameTime);

                if (oldKeyboard.IsKeyUp(Keys.Escape) && newState.IsKeyDown(Keys.Escape)) {
                    PreviousGameState = GameState;
                    GameState = GAME_STATE.Menu;

                    // The serializer is built from the runtime type of Game1.Option, so a derived
                    // settings object is saved with all its public fields.
                    XmlSerializer serializer = new XmlSerializer(Game1.Option.GetType());
                    // The relative path resolves against the process working directory.
                    // StreamWriter overwrites any existing file, and disposing it at the end of
                    // the using block flushes the XML to disk.
                    using (TextWriter textWriter = new StreamWriter("Settings.xml")) {
                        serializer.Serialize(textWriter, Game1.Option);
                    }
                }
            }
            else if(GameState == GAME_STATE.InGame) {
                // Pausing skips the else branch, so GameManager.Update does not run on the frame
                // Escape is pressed. The game stays frozen until the pause branch switches back.
                if(oldKeyboard.IsKeyUp(Keys.Escape) && newState.IsKeyDown(Keys.Escape)) {
                    PreviousGameState = GameState;
                    GameState = GAME_STATE.Pause;
                    SoundManager.PauseJalranoMusic();
                }
                else {
                    // Gameplay advances only here, on frames in the InGame state without a fresh
                    // Escape. Pause, Instruction and the other screens never call
                    // GameManager.Update.
                    GameManager.Update(gameTime);
                }
            }
            else if (GameState == GAME_STATE.Pause) {
                // These three checks are independent ifs. Escape and Backspace on the same frame
                // first resume the music and set InGame, then stop it and land on the menu.
                if (oldKeyboard.IsKeyUp(Keys.Escape) && newState.IsKeyDown(Keys.Escape)) {
                    PreviousGameState = GameState;
                    GameState = GAME_STATE.InGame;
                    SoundManager.ResumeJalranoMusic();
                }
                // Backspace quits to the menu and stops the music instead of pausing it. The next
                // start from the menu goes through GameManager.StartNewGame again.
                if(oldKeyboard.IsKeyUp(Keys.Back) && newState.IsKeyDown(Keys.Back)) {
                    PreviousGameState = GameState;
                    GameState = GAME_STATE.Menu;
                    SoundManager.StopJalranoMusic();
                }

                if (oldKeyboard.IsKeyUp(Keys.I) && newState.IsKeyDown(Keys.I)) {
                    PreviousGameState = GameState;
                    GameState = GAME_STATE.Instruction;
                }
            }
            else if (GameState == GAME_STATE.Instruction) {
                // Escape returns to whichever screen opened the instructions. Menu and Pause are
                // the only states that can enter Instruction, so PreviousGameState is one of them
                // here. Any other value would leave Escape with no effect.
                if (oldKeyboard.IsKeyUp(Keys.Escape) && newState.IsKeyDown(Keys.Escape)) {
                    if(PreviousGameState == GAME_STATE.Menu) {
                        // PreviousGameState is set to Instruction rather than to the current
                        // state. Overwriting it before the return is harmless because the return
                        // target has already been chosen.
                        PreviousGameState = GAME_STATE.Instruction;
                        GameState = GAME_STATE.Menu;
                    }
                    else if(PreviousGameState == GAME_STATE.Pause) {
                        PreviousGameState = GAME_STATE.Instruction;
                        GameState = GAME_STATE.Pause;
                    }
                }
            }
            else if (GameState == GAME_STATE.Credits) {
                if (oldKeyboard.IsKeyUp(Keys.Escape) && newState.IsKeyDown(Keys.Escape)) {
                    PreviousGameState = GameState;
                    GameState = GAME_STATE.Menu;
                }
            }


            // Saving the snapshots only after all branches have run makes every IsKeyUp test above
            // compare against the previous frame. Without this, a held key would fire a transition
            // on every frame.
            oldKeyboard = newState;
            oldMouseState = newMouseState;
        }

        /// <summary>
        /// Screens that fill the view clear or cover the back buffer themselves. InGame and Pause
        /// leave that to GameManager.Draw.
        /// </summary>
        public static void Draw(SpriteBatch spriteBatch) {
            if(GameState == GAME_STATE.Menu)
                DrawMenuState(spriteBatch);
            if (GameState == GAME_STATE.Options)
                DrawOptionsState(spriteBatch);
            // Pause shares the gameplay draw, so the frozen world stays visible. DrawPauseState
            // runs after it and lays its tint and text on top.
            if(GameState == GAME_STATE.InGame || GameState == GAME_STATE.Pause) {
                GameManager.Draw(spriteBatch);
            }
            if (GameState == GAME_STATE.Pause)
                DrawPauseState(spriteBatch);
            if (GameState == GAME_STATE.Instruction)
                DrawInstructionState(spriteBatch);
            if (GameState == GAME_STATE.Credits)
                DrawCreditsState(spriteBatch);
        }

        #region PAUSE STATE
        /// <summary>
        /// Does not clear the screen, so it depends on GameManager.Draw having run just before it
        /// in the same frame.
        /// </summary>
        public static void DrawPauseState(SpriteBatch spriteBatch) {
            spriteBatch.Begin();

            // Stretches one 1x1 texel of the sheet over the whole viewport as a backdrop behind
            // the pause text.
            spriteBatch.Draw(Texture, new Rectangle(0, 0, spriteBatch.GraphicsDevice.Viewport.Width, spriteBatch.GraphicsDevice.Viewport.Height), new Rectangle(111,11,1,1), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);

            int width = spriteBatch.GraphicsDevice.Viewport.Width;

            string text = "PAUSE";
            Vector2 textSize = TitleText.MeasureString(text);
            Vector2 textPosition = new Vector2(width / 2, 150);
            // Subtracting half the measured size centres the string on the given point. The title
            // is centred horizontally at y = 150.
            spriteBatch.DrawString(TitleText, text, textPosition - textSize / 2, Color.DarkOrange);

            text = "Appuyer sur 'I' pour voir les instructions";
            textSize = RegularText.MeasureString(text);
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 2, spriteBatch.GraphicsDevice.Viewport.Height - 450);
            spriteBatch.DrawString(RegularText, text, textPosition - textSize / 2, Color.Orange);

            text = "Appuyer sur 'RETOUR' pour QUITTER la partie";
            textSize = RegularText.MeasureString(text);
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 2, spriteBatch.GraphicsDevice.Viewport.Height - 400);
            spriteBatch.DrawString(RegularText, text, textPosition - textSize / 2, Color.Orange);

            // This footer is left-aligned, starting at two-thirds of the viewport width and 25
            // pixels above the bottom. The size measured with TitleText is not used for its
            // placement, and the string is drawn with RegularText.
            text = "Appuyez sur 'ESCAPE' pour continuer";
            textSize = TitleText.MeasureString(text);
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 3 * 2, spriteBatch.GraphicsDevice.Viewport.Height - 25);
            spriteBatch.DrawString(RegularText, text, textPosition, Color.Orange);

            spriteBatch.End();
        }
        #endregion

        #region MENU STATE
        /// <summary>
        /// Clears to DimGray first, so the menu fully replaces whatever the previous frame showed.
        /// </summary>
        public static void DrawMenuState(SpriteBatch spriteBatch) {
            spriteBatch.GraphicsDevice.Clear(Color.DimGray);

            #region Background Texture
            // Uses a separate batch with point sampling, so the small sheet regions scale up
            // without blurring. Non-premultiplied blending matches how the sheet's transparency is
            // then treated.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp);

            // The 9x9 source region is scaled to 315x315, 35 times per texel. The next image
            // scales a 10x10 region to 387x387, 38.7 times. Both x positions are fixed pixel
            // values and do not depend on the viewport width.
            spriteBatch.Draw(Texture, new Rectangle(60, spriteBatch.GraphicsDevice.Viewport.Height / 3, 315, 315), new Rectangle(12, 71, 9, 9), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
            spriteBatch.Draw(Texture, new Rectangle(915, spriteBatch.GraphicsDevice.Viewport.Height / 3 - 25, 387, 387), new Rectangle(0, 90, 10, 10), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);

            spriteBatch.End();
            #endregion

            // A second batch with default settings draws the text, which keeps the filtered font
            // rendering apart from the point-sampled images.
            spriteBatch.Begin();

            string text = "Dungeons";
            Vector2 textSize = TitleText.MeasureString(text);
            // The title is centred at y = 140, and the key hints below it are centred 300, 250,
            // 200 and 150 pixels above the bottom edge.
            Vector2 textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 2, 140);
            spriteBatch.DrawString(TitleText, text, textPosition - textSize / 2, Color.DarkOrange);

            text = "Appuyez sur 'ESPACE' pour commencer";
            textSize = GeneralText.MeasureString(text);
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 2, spriteBatch.GraphicsDevice.Viewport.Height - 300);
            spriteBatch.DrawString(GeneralText, text, textPosition - textSize / 2, Color.Orange);

            text = "Appuyez sur 'I' pour voir les instructions";
            textSize = GeneralText.MeasureString(text);
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 2, spriteBatch.GraphicsDevice.Viewport.Height - 250);
            spriteBatch.DrawString(GeneralText, text, textPosition - textSize / 2, Color.Orange);

            text = "Appuyez sur 'O' pour voir les options";
            textSize = GeneralText.MeasureString(text);
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 2, spriteBatch.GraphicsDevice.Viewport.Height - 200);
            spriteBatch.DrawString(GeneralText, text, textPosition - textSize / 2, Color.Orange);

            text = "Appuyez sur 'C' pour voir les credits";
            textSize = GeneralText.MeasureString(text);
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 2, spriteBatch.GraphicsDevice.Viewport.Height - 150);
            spriteBatch.DrawString(GeneralText, text, textPosition - textSize / 2, Color.Orange);

            text = "Par Jean Dupuis";
            textSize = RegularText.MeasureString(text);
            // The signature line is centred at three-quarters of the viewport width, 10 pixels
            // above the bottom edge.
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 4 * 3, spriteBatch.GraphicsDevice.Viewport.Height - 10);
            spriteBatch.DrawString(RegularText, text, textPosition - textSize / 2, Color.Orange);

            spriteBatch.End();
        }
        #endregion

        #region OPTIONS STATE
        /// <summary>
        /// Each checkbox is placed at x = 500, 20x20 pixels, at y = 300, 375 and 450. All three
        /// take the same four 10x10 regions from row y = 110 of the sheet, in the same constructor
        /// order.
        /// </summary>
        static void InitializeOptionsScreen() {
            OptionsScreenControls = new List<Control>();

            Control control;
            // The handler subscribed on the next line toggles IsSolvaVia, the flag the next line
            // but one reads for this checkbox's initial state.
            control = new Control(Texture, ControlsText, "Activer le mode Paul Lambert", Color.Orange, Control.TEXT_ORIENTATION.Right, new Rectangle(500, 300, 20, 20), new Rectangle(0, 110, 10, 10), new Rectangle(10, 110, 10, 10), new Rectangle(30, 110, 10, 10), new Rectangle(20, 110, 10, 10));
            control.OnClick += IsChristianDoucet_Click;
            // The starting look comes from the loaded settings: Clicked when the flag is true,
            // otherwise Inactive. The screen therefore reflects Settings.xml values read before
            // Initialize.
            control.DisplayState = Game1.Option.IsSolvaVia ? Control.CONTROL_DISPLAY_STATE.Clicked : Control.CONTROL_DISPLAY_STATE.Inactive;
            OptionsScreenControls.Add(control);

            control = new Control(Texture, ControlsText, "Fermer tout les sons", Color.Orange, Control.TEXT_ORIENTATION.Right, new Rectangle(500, 375, 20, 20), new Rectangle(0, 110, 10, 10), new Rectangle(10, 110, 10, 10), new Rectangle(30, 110, 10, 10), new Rectangle(20, 110, 10, 10));
            control.OnClick += IsMuteAll_Click;
            control.DisplayState = Game1.Option.IsMuteAll ? Control.CONTROL_DISPLAY_STATE.Clicked : Control.CONTROL_DISPLAY_STATE.Inactive;
            OptionsScreenControls.Add(control);

            control = new Control(Texture, ControlsText, "Activer mode hardcore", Color.Orange, Control.TEXT_ORIENTATION.Right, new Rectangle(500, 450, 20, 20), new Rectangle(0, 110, 10, 10), new Rectangle(10, 110, 10, 10), new Rectangle(30, 110, 10, 10), new Rectangle(20, 110, 10, 10));
            control.OnClick += IsHardcore_Click;
            control.DisplayState = Game1.Option.IsHardcore ? Control.CONTROL_DISPLAY_STATE.Clicked : Control.CONTROL_DISPLAY_STATE.Inactive;
            OptionsScreenControls.Add(control);
        }
        #region Click Events
        /// <summary>
        /// Each handler only inverts its flag and ignores the sender. The new value is persisted
        /// only when Escape leaves the options screen.
        /// </summary>
        static void IsChristianDoucet_Click(object sender) {
            Game1.Option.IsSolvaVia = !Game1.Option.IsSolvaVia;
        }
        static void IsMuteAll_Click(object sender) {
            Game1.Option.IsMuteAll = !Game1.Option.IsMuteAll;
        }
        static void IsHardcore_Click(object sender) {
            Game1.Option.IsHardcore = !Game1.Option.IsHardcore;
        }
        #endregion
        /// <summary>
        /// Called from Update only while in the Options state, so the checkboxes ignore the mouse
        /// on every other screen.
        /// </summary>
        static void UpdateOptionsControls(GameTime gameTime) {
            foreach(Control c in OptionsScreenControls) {
                c.Update(gameTime);
            }
        }
        /// <summary>
        /// Draws the controls in list order, the same order as their layout from top to bottom.
        /// </summary>
        static void DrawOptionsControls(SpriteBatch spriteBatch) {
            foreach(Control c in OptionsScreenControls) {
                c.Draw(spriteBatch);
            }
        }
        /// <summary>
        /// Clears to DimGray before anything else, since the options screen fully replaces the
        /// previous frame.
        /// </summary>
        public static void DrawOptionsState(SpriteBatch spriteBatch) {
            spriteBatch.GraphicsDevice.Clear(Color.DimGray);
            // Runs before this method's Begin, so the controls are drawn outside its batch and
            // come before the title and footer text.
            DrawOptionsControls(spriteBatch);

            spriteBatch.Begin();

            string text = "Options";
            Vector2 textSize = TitleText.MeasureString(text);
            Vector2 textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 2, 150);
            spriteBatch.DrawString(TitleText, text, textPosition - textSize / 2, Color.DarkOrange);

            text = "Appuyez sur 'ESCAPE' pour retourner au menu";
            textSize = TitleText.MeasureString(text);
            // Same footer placement as on the pause screen: left-aligned at two-thirds of the
            // width and 25 pixels above the bottom, drawn with RegularText.
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 3 * 2, spriteBatch.GraphicsDevice.Viewport.Height - 25);
            spriteBatch.DrawString(RegularText, text, textPosition, Color.Orange);

            spriteBatch.End();
        }
        #endregion

        #region INSTRUCTION STATE
        /// <summary>
        /// The DimGray clear is then covered by the full-screen texel stretch below, so that texel
        /// sets the visible background.
        /// </summary>
        public static void DrawInstructionState(SpriteBatch spriteBatch) {
            spriteBatch.GraphicsDevice.Clear(Color.DimGray);

            spriteBatch.Begin();

            spriteBatch.Draw(Texture, new Rectangle(0, 0, spriteBatch.GraphicsDevice.Viewport.Width, spriteBatch.GraphicsDevice.Viewport.Height), new Rectangle(111, 11, 1, 1), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);

            int width = spriteBatch.GraphicsDevice.Viewport.Width;
            // Counts down from 500, and each line is drawn at Height − startOffset, so every
            // subtraction moves the next line down. The traced values are 500, 475, 400, 350, 300,
            // 250, 175, 125, 75 and 25. The larger 75-pixel steps open gaps before the Controls
            // and Cheats headings.
            int startOffset = 500;

            string text = "Instructions";
            Vector2 textSize = TitleText.MeasureString(text);
            Vector2 textPosition = new Vector2(width / 2, 150);
            spriteBatch.DrawString(TitleText, text, textPosition - textSize / 2, Color.DarkOrange);

            text = "Le but est de faire le plus de point possible avant de mourrir en ouvrant les tresors et tuant les ennemies.";
            textSize = RegularText.MeasureString(text);
            // Text here is left-aligned at x = 100. The measured textSize does not affect where
            // any of these lines go.
            textPosition = new Vector2(100, spriteBatch.GraphicsDevice.Viewport.Height - startOffset);
            spriteBatch.DrawString(RegularText, text, textPosition, Color.Orange);

            startOffset -= 25;
            text = "Il y a 4 tresors par niveau et un nombre infini de niveau.";
            textSize = RegularText.MeasureString(text);
            textPosition = new Vector2(100, spriteBatch.GraphicsDevice.Viewport.Height - startOffset);
            spriteBatch.DrawString(RegularText, text, textPosition, Color.Orange);

            startOffset -= 75;
            text = "Controls";
            textSize = GeneralText.MeasureString(text);
            textPosition = new Vector2(100, spriteBatch.GraphicsDevice.Viewport.Height - startOffset);
            spriteBatch.DrawString(GeneralText, text, textPosition, Color.Orange);

            startOffset -= 50;
            text = "Fleche: Pour bouger";
            textSize = RegularText.MeasureString(text);
            textPosition = new Vector2(100, spriteBatch.GraphicsDevice.Viewport.Height - startOffset);
            spriteBatch.DrawString(RegularText, text, textPosition, Color.Orange);

            startOffset -= 50;
            text = "Z: pour attaquer";
            textSize = RegularText.MeasureString(text);
            textPosition = new Vector2(100, spriteBatch.GraphicsDevice.Viewport.Height - startOffset);
            spriteBatch.DrawString(RegularText, text, textPosition, Color.Orange);

            startOffset -= 50;
            text = "R: pour recommencer la partie";
            textSize = RegularText.MeasureString(text);
            textPosition = new Vector2(100, spriteBatch.GraphicsDevice.Viewport.Height - startOffset);
            spriteBatch.DrawString(RegularText, text, textPosition, Color.Orange);

            startOffset -= 75;
            text = "Cheats";
            textSize = GeneralText.MeasureString(text);
            textPosition = new Vector2(100, spriteBatch.GraphicsDevice.Viewport.Height - startOffset);
            spriteBatch.DrawString(GeneralText, text, textPosition, Color.Orange);

            startOffset -= 50;
            text = "P: Reveler le niveau";
            textSize = RegularText.MeasureString(text);
            textPosition = new Vector2(100, spriteBatch.GraphicsDevice.Viewport.Height - startOffset);
            spriteBatch.DrawString(RegularText, text, textPosition, Color.Orange);

            startOffset -= 50;
            text = "Q: Aller au prochain niveau (utile si le niveau est bugge)";
            textSize = RegularText.MeasureString(text);
            textPosition = new Vector2(100, spriteBatch.GraphicsDevice.Viewport.Height - startOffset);
            spriteBatch.DrawString(RegularText, text, textPosition, Color.Orange);

            startOffset -= 50;
            text = "Appuyez sur 'ESCAPE' pour revenir en arriere";
            textSize = RegularText.MeasureString(text);
            // By this point startOffset has reached 25, so this footer sits at the same height as
            // the other screens' footers, at two-thirds of the width.
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 3 * 2, spriteBatch.GraphicsDevice.Viewport.Height - startOffset);
            spriteBatch.DrawString(RegularText, text, textPosition, Color.Orange);

            spriteBatch.End();
        }
        #endregion

        #region CREDITS
        /// <summary>
        /// Clears and then covers the screen with the same stretched texel as the instruction
        /// screen, so both screens share one background.
        /// </summary>
        public static void DrawCreditsState(SpriteBatch spriteBatch) {
            spriteBatch.GraphicsDevice.Clear(Color.DimGray);

            spriteBatch.Begin();

            spriteBatch.Draw(Texture, new Rectangle(0, 0, spriteBatch.GraphicsDevice.Viewport.Width, spriteBatch.GraphicsDevice.Viewport.Height), new Rectangle(111, 11, 1, 1), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);

            int width = spriteBatch.GraphicsDevice.Viewport.Width;

            string text = "Credits";
            Vector2 textSize = TitleText.MeasureString(text);
            Vector2 textPosition = new Vector2(width / 2, 150);
            spriteBatch.DrawString(TitleText, text, textPosition - textSize / 2, Color.DarkOrange);

            // Starts 525 pixels above the bottom and grows by 50 after each entry and by 75 before
            // each new heading. Headings and lines are centred at Height − 525, −475, −425, −350,
            // −300, −225, −175, −100 and −50.
            int baseOffset = spriteBatch.GraphicsDevice.Viewport.Height - 525;
            text = "Sons";
            textSize = GeneralText.MeasureString(text);
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 2, baseOffset);
            spriteBatch.DrawString(GeneralText, text, textPosition - textSize / 2, Color.Orange);

            baseOffset += 50;
            text = "- Effets sonores ont ete genere a l'aide de sfxr disponible a l'adresse http://www.drpetter.se/project_sfxr.html";
            textSize = RegularText.MeasureString(text);
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 2, baseOffset);
            spriteBatch.DrawString(RegularText, text, textPosition - textSize / 2, Color.Orange);

            baseOffset += 50;
            text = "- 'Shooting Gallery' de The Legend of Zelda: Original Sound Track par Koji Kondo";
            textSize = RegularText.MeasureString(text);
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 2, baseOffset);
            spriteBatch.DrawString(RegularText, text, textPosition - textSize / 2, Color.Orange);

            baseOffset += 75;
            text = "Image";
            textSize = GeneralText.MeasureString(text);
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 2, baseOffset);
            spriteBatch.DrawString(GeneralText, text, textPosition - textSize / 2, Color.Orange);

            baseOffset += 50;
            text = "- Image de Nicolas Cage provient du film The Wickerman";
            textSize = RegularText.MeasureString(text);
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 2, baseOffset);
            spriteBatch.DrawString(RegularText, text, textPosition - textSize / 2, Color.Orange);

            baseOffset += 75;
            text = "Testeur/Conseiller";
            textSize = GeneralText.MeasureString(text);
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 2, baseOffset);
            spriteBatch.DrawString(GeneralText, text, textPosition - textSize / 2, Color.Orange);

            baseOffset += 50;
            text = "Luc Gagnon, Paul Tremblay, Equipe Delta @ Societe Exemple, Marc Roy";
            textSize = RegularText.MeasureString(text);
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 2, baseOffset);
            spriteBatch.DrawString(RegularText, text, textPosition - textSize / 2, Color.Orange);

            baseOffset += 75;
            text = "Le reste";
            textSize = GeneralText.MeasureString(text);
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 2, baseOffset);
            spriteBatch.DrawString(GeneralText, text, textPosition - textSize / 2, Color.Orange);

            baseOffset += 50;
            text = "Jean Dupuis";
            textSize = RegularText.MeasureString(text);
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 2, baseOffset);
            spriteBatch.DrawString(RegularText, text, textPosition - textSize / 2, Color.Orange);

            baseOffset += 50;
            text = "Appuyez sur 'ESCAPE' pour revenir en arriere";
            textSize = TitleText.MeasureString(text);
            // The footer uses a fixed Height − 25 instead of baseOffset. The last increment above,
            // which takes baseOffset to the full height, therefore does not move it.
            textPosition = new Vector2(spriteBatch.GraphicsDevice.Viewport.Width / 3 * 2, spriteBatch.GraphicsDevice.Viewport.Height - 25);
            spriteBatch.DrawString(RegularText, text, textPosition, Color.Orange);

            spriteBatch.End();
        }
        #endregion
    }
}
