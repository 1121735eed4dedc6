/*
 * Hosts the game loop. It sets a 1280x720 back buffer, starts the FlatRedBall engine and global
 * content, and opens the splash screen first. Each Update advances the engine before running the
 * active screen's activity, so screens see this frame's input and time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace AnotherZombieGame
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        private GraphicsDeviceManager graphics;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);

            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            this.Content.RootDirectory = "Content";

            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));
        }

        protected override void Initialize()
        {
            FlatRedBall.Graphics.Renderer.UseRenderTargets = false;

            FlatRedBall.Graphics.GraphicsOptions options = new FlatRedBall.Graphics.GraphicsOptions();
            // Suspending the device reset lets both resolution values be applied together when
            // ResumeDeviceReset is called.
            options.SuspendDeviceReset();
            options.ResolutionWidth = 1280;
            options.ResolutionHeight = 720;
            options.ResumeDeviceReset();

            FlatRedBall.FlatRedBallServices.InitializeFlatRedBall(this, graphics, options);
            // The order is fixed: the engine first, then global content, then the first screen.
            GlobalContent.Initialize();


            // The screen is identified by its full type name, not by a display name.
            Screens.ScreenManager.Start(typeof(Screens.SplashScreen).FullName);

            base.Initialize();
        }

        protected override void Update(GameTime gameTime)
        {
            
            FlatRedBall.FlatRedBallServices.Update(gameTime);
            Screens.ScreenManager.Activity();
            // Only the Back button on the first gamepad exits, regardless of which player index
            // was chosen on the title screen.
            if (FlatRedBall.Input.InputManager.Xbox360GamePads[0].ButtonDown( FlatRedBall.Input.Xbox360GamePad.Button.Back) )
            {
                FlatRedBall.FlatRedBallServices.Game.Exit();
            }


            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            FlatRedBall.FlatRedBallServices.Draw();

            base.Draw(gameTime);
        }
    }
}
