/*
 * Game1 sets up a 1280x720 window and loads the shared texture and font. It reads settings from
 * Settings.xml into the static Option, then initializes the sound, game-state and game managers
 * with the content manager. Each frame, Update and Draw hand off to GameStateManager. Settings go
 * through an XmlSerializer built for OptionManager's runtime type: an existing file replaces
 * Option, and a missing file is created from the current defaults.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Dungeons
{
    public class Game1 : Game
    {
        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;
        private Texture2D texture;
        private SpriteFont textFont;
        private Random rand = new Random();
        private int[][] colorstest = new int[31][];
        private int[][] colorstest2 = new int[31][];

        public static OptionManager Option;
        /// <summary>
        /// Static so other classes can read the size; Shot expires any shot whose position leaves
        /// 0..ScreenWidth by 0..ScreenHeight.
        /// </summary>
        public static int ScreenWidth { get; set; }
        public static int ScreenHeight { get; set; }

        public Game1()
        {
            // Created in the constructor, before Initialize runs, so Initialize can set and apply
            // the back buffer size.
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            // 16:9 height: 1280/16*9 = 80*9 = 720. The division comes first and is integer
            // division.
            ScreenWidth = 1280;
            ScreenHeight = (ScreenWidth/16)*9;
            IsMouseVisible = true;

            graphics.PreferredBackBufferWidth = ScreenWidth;
            graphics.PreferredBackBufferHeight = ScreenHeight;
            // Makes the preferred back buffer size take effect now rather than leaving the values
            // pending.
            graphics.ApplyChanges();

            for (int i = 0; i < colorstest.GetLength(0); i++)
            {
                colorstest[i] = new int[31];
                // On a jagged array, GetLength(0) of a row is that row's length, here 31.
                for (int k = 0; k < colorstest[i].GetLength(0); k++)
                {
                    // Values are multiples of 10 from 0 to 90.
                    colorstest[i][k] = rand.Next(0, 10)*10;
                }
            }

            for (int i = 0; i < colorstest2.GetLength(0); i++)
            {
                colorstest2[i] = new int[31];
                for (int k = 0; k < colorstest2[i].GetLength(0); k++)
                {
                    // rand.Next(1, 2) always returns 1, so every entry is 10.
                    colorstest2[i][k] = rand.Next(1, 2)*10;
                }
            }
            // The base Initialize calls LoadContent, so the screen size is already set when
            // content and managers load.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Asset names resolve under the Content root set in the constructor, so this loads
            // Content/Textures/Base.
            texture = Content.Load<Texture2D>("Textures\\Base");
            textFont = Content.Load<SpriteFont>("Fonts\\square");

            // Option must exist before ReadOptionFile, because the serializer is built from
            // Option.GetType().
            Option = new OptionManager();
            ReadOptionFile();
            // These run after ReadOptionFile, so Option already holds the values read from the
            // file when these managers start.
            SoundManager.Initialize(Content);
            GameStateManager.Initialize(Content);
            GameManager.Initialize(Content);
        }
        protected override void UnloadContent() { }

        protected override void Update(GameTime gameTime)
        {
            // Pressing Back on gamepad one exits before the state update runs for this frame.
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                Exit();
            GameStateManager.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GameStateManager.Draw(spriteBatch);
            base.Draw(gameTime);
        }

        public void ReadOptionFile()
        {
            // With no file the current defaults are written, so the next run reads them back.
            if (File.Exists("Settings.xml"))
            {
                XmlSerializer serializer = new XmlSerializer(Option.GetType());
                using (TextReader read = new StreamReader("Settings.xml"))
                {
                    // Replaces Option with a new instance. Anything holding the previous object keeps
                    // the old values.
                    Option = (OptionManager) serializer.Deserialize(read);
                }
            }
            else
            {
                WriteOptionFile();
            }
        }

        public void WriteOptionFile()
        {
            XmlSerializer serializer = new XmlSerializer(Option.GetType());
            // The relative path resolves against the working directory, and an existing file is
            // overwritten.
            using (TextWriter write = new StreamWriter("Settings.xml"))
            {
                serializer.Serialize(write, Option);
            }
        }
    }
}
