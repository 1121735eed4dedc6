/*
 * Runs the title screen: it loads a scene and a shape collection, fades in the title and buttons,
 * and turns gamepad input into menu actions. Initialize loads the content, finds the named sprites
 * and rectangles, applies defaults in PostInitialize, and then AddToManagers adds a hidden layer,
 * places the rectangles on it and runs CustomInitialize. CustomInitialize starts the music and
 * zeroes every alpha for the fade. Each Activity calls CustomActivity, which raises the alphas and
 * polls the shared gamepad from GlobalData. B and the four stick directions with A either pick a
 * target screen for LoadingScreen, exit the game, or start a purchase in trial mode.
 */
using System;
using FlatRedBall;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FlatRedBall.Input;
using FlatRedBall.Instructions;
using FlatRedBall.Graphics;
using FlatRedBall.Math.Geometry;
using Microsoft.Xna.Framework.Media;
namespace AnotherZombieGame.Screens
{
    public class MainMenu : Screen
    {
        /// <summary>
        /// Set when loaded with the global content manager; any later non-global load then throws
        /// in LoadStaticContent.
        /// </summary>
        private static bool HasBeenLoadedWithGlobalContentManager = false;
        #region Fields
        private Scene MainSceneFile;
        /// <summary>
        /// Shape collection whose rectangles AddToManagersBottomUp moves onto HiddenLayer, which is
        /// kept invisible.
        /// </summary>
        private ShapeCollection Collsion;
        private Sprite ImagesScene;
        private Sprite QuitButton;
        private Sprite PlayButton1;
        private Sprite PlayButton2;
        private Sprite CreditsButton;
        private Layer HiddenLayer;
        private AxisAlignedRectangle QuitCollision;
        private AxisAlignedRectangle PlayCollision1;
        private AxisAlignedRectangle BuyCollision;
        private AxisAlignedRectangle CreditsCollision;
        private Sprite SelectedPlay1;
        private Sprite SelectedPlay2;
        private Sprite SelectedQuit;
        private Sprite SelectedCredits;
        /// <summary>
        /// Taken from GlobalData in CustomInitialize; it stays null until AddToManagers has run,
        /// and CustomActivity reads it on every frame.
        /// </summary>
        private Xbox360GamePad mGamePad;    
        #endregion
        #region Mirrored properties
        /// <summary>
        /// These forward to objects found in Initialize and throw if they are used before then or
        /// if a name was not found.
        /// </summary>
        public bool HiddenLayerVisible
        {
            get
            {
                return HiddenLayer.Visible;
            }
            set
            {
                HiddenLayer.Visible = value;
            }
        }

        public float QuitButtonAlpha
        {
            get
            {
                return QuitButton.Alpha;
            }
            set
            {
                QuitButton.Alpha = value;
            }
        }

        public float PlayButton1Alpha
        {
            get
            {
                return PlayButton1.Alpha;
            }
            set
            {
                PlayButton1.Alpha = value;
            }
        }

        public float PlayButton2Alpha
        {
            get
            {
                return PlayButton2.Alpha;
            }
            set
            {
                PlayButton2.Alpha = value;
            }
        }

        public float CreditsButtonAlpha
        {
            get
            {
                return CreditsButton.Alpha;
            }
            set
            {
                CreditsButton.Alpha = value;
            }
        }

        public bool SelectedPlay1Visible
        {
            get
            {
                return SelectedPlay1.Visible;
            }
            set
            {
                SelectedPlay1.Visible = value;
            }
        }

        public bool SelectedPlay2Visible
        {
            get
            {
                return SelectedPlay2.Visible;
            }
            set
            {
                SelectedPlay2.Visible = value;
            }
        }

        public bool SelectedQuitVisible
        {
            get
            {
                return SelectedQuit.Visible;
            }
            set
            {
                SelectedQuit.Visible = value;
            }
        }

        public float ImagesSceneAlpha
        {
            get
            {
                return ImagesScene.Alpha;
            }
            set
            {
                ImagesScene.Alpha = value;
            }
        }
        #endregion
        public bool SelectedCreditsVisible
        {
            get
            {
                return SelectedCredits.Visible;
            }
            set
            {
                SelectedCredits.Visible = value;
            }
        }
        public MainMenu()
            : base("MainMenu")
        {
        }
        /// <summary>
        /// Content is loaded and named objects are looked up before PostInitialize touches them,
        /// and AddToManagers comes last because it relies on all of them.
        /// </summary>
        public override void Initialize(bool addToManagers)
        {
            LoadStaticContent(ContentManagerName);
            MainSceneFile = FlatRedBallServices.Load<Scene>(@"content/screens/mainmenu/mainscenefile.scnx", ContentManagerName);
            Collsion = FlatRedBallServices.Load<ShapeCollection>(@"content/screens/mainmenu/collsion.shcx", ContentManagerName);
            ImagesScene = MainSceneFile.Sprites.FindByName("titlewithbackground1");
            QuitButton = MainSceneFile.Sprites.FindByName("button_quit1");
            PlayButton1 = MainSceneFile.Sprites.FindByName("button_play1");
            PlayButton2 = MainSceneFile.Sprites.FindByName("button_buy1");
            CreditsButton = MainSceneFile.Sprites.FindByName("button_credits1");
            // Created here but only added to SpriteManager in AddToManagers.
            HiddenLayer = new Layer();
            HiddenLayer.Name = "HiddenLayer";
            QuitCollision = Collsion.AxisAlignedRectangles.FindByName("QuitCollision1");
            PlayCollision1 = Collsion.AxisAlignedRectangles.FindByName("PlayCollision1");
            // PlayButton2 is the buy button, and this rectangle pairs with it.
            BuyCollision = Collsion.AxisAlignedRectangles.FindByName("BuyCollision2");
            CreditsCollision = Collsion.AxisAlignedRectangles.FindByName("CreditsCollision");
            SelectedPlay1 = MainSceneFile.Sprites.FindByName("selected1");
            SelectedPlay2 = MainSceneFile.Sprites.FindByName("selected2");
            SelectedQuit = MainSceneFile.Sprites.FindByName("selected3");
            SelectedCredits = MainSceneFile.Sprites.FindByName("selected4");
            PostInitialize();
            base.Initialize(addToManagers);
            if (addToManagers)
            {
                AddToManagers();
            }
        }
        /// <summary>
        /// The layer must be added before AddToManagersBottomUp puts rectangles on it.
        /// </summary>
        public override void AddToManagers()
        {
            SpriteManager.AddLayer(HiddenLayer);
            HiddenLayerVisible = false;
            AddToManagersBottomUp();
            CustomInitialize();
        }
        /// <summary>
        /// CustomActivity is skipped once IsActivityFinished is set, as after MoveToScreen, so no
        /// second transition is requested; the scene is still managed.
        /// </summary>
        public override void Activity(bool firstTimeCalled)
        {
            base.Activity(firstTimeCalled);
            if (!IsActivityFinished)
            {
                CustomActivity(firstTimeCalled);
            }
            MainSceneFile.ManageAll();
        }
        /// <summary>
        /// Content is released only when the screen unloads its content manager and that manager is
        /// not named "Global".
        /// </summary>
        public override void Destroy()
        {
            if (UnloadsContentManagerWhenDestroyed)
            {
                MainSceneFile.RemoveFromManagers(ContentManagerName != "Global");
            }
            else
            {
                MainSceneFile.RemoveFromManagers(false);
            }
            if (UnloadsContentManagerWhenDestroyed)
            {
                Collsion.RemoveFromManagers(ContentManagerName != "Global");
            }
            else
            {
                Collsion.RemoveFromManagers(false);
            }
            if (CreditsButton != null)
            {
                SpriteManager.RemoveSprite(CreditsButton);
            }
            if (HiddenLayer != null)
            {
                SpriteManager.RemoveLayer(HiddenLayer);
            }
            if (SelectedPlay1 != null)
            {
                SpriteManager.RemoveSprite(SelectedPlay1);
            }
            if (SelectedQuit != null)
            {
                SpriteManager.RemoveSprite(SelectedQuit);
            }
            if (SelectedCredits != null)
            {
                SpriteManager.RemoveSprite(SelectedCredits);
            }
            base.Destroy();
            CustomDestroy();
        }
        /// <summary>
        /// Defaults that CustomInitialize then overrides with zero alphas and every highlight
        /// hidden.
        /// </summary>
        public virtual void PostInitialize()
        {
            HiddenLayerVisible = false;
            QuitButtonAlpha = 1f;
            PlayButton1Alpha = 1f;
            PlayButton2Alpha = 1f;
            CreditsButtonAlpha = 1f;
            SelectedPlay1Visible = false;
            SelectedPlay2Visible = false;
            SelectedQuitVisible = false;
            ImagesSceneAlpha = 1f;
            SelectedCreditsVisible = true;
        }
        /// <summary>
        /// The scene and shapes go on the screen's layer, then the four rectangles are moved onto
        /// HiddenLayer so they are not shown.
        /// </summary>
        public virtual void AddToManagersBottomUp()
        {
            MainSceneFile.AddToManagers(mLayer);
            Collsion.AddToManagers(mLayer);
            ShapeManager.AddToLayer(QuitCollision, HiddenLayer);
            ShapeManager.AddToLayer(PlayCollision1, HiddenLayer);
            ShapeManager.AddToLayer(BuyCollision, HiddenLayer);
            ShapeManager.AddToLayer(CreditsCollision, HiddenLayer);
        }
        public virtual void ConvertToManuallyUpdated()
        {
            MainSceneFile.ConvertToManuallyUpdated();
            SpriteManager.ConvertToManuallyUpdated(CreditsButton);
            SpriteManager.ConvertToManuallyUpdated(SelectedPlay1);
            SpriteManager.ConvertToManuallyUpdated(SelectedQuit);
            SpriteManager.ConvertToManuallyUpdated(SelectedCredits);
        }
        /// <summary>
        /// Only enforces the global/non-global rule; no content is loaded here.
        /// </summary>
        public static void LoadStaticContent(string contentManagerName)
        {
            if (contentManagerName == FlatRedBallServices.GlobalContentManager)
            {
                HasBeenLoadedWithGlobalContentManager = true;
            }
            else if (HasBeenLoadedWithGlobalContentManager)
            {
                throw new System.Exception("This type has been loaded with a Global content manager, then loaded with a non-global.  This can lead to a lot of bugs");
            }
            CustomLoadStaticContent(contentManagerName);
        }
        /// <summary>
        /// Name lookup for the loaded content; any other name returns null.
        /// </summary>
        private object GetMember(string memberName)
        {
            switch (memberName)
            {
                case "MainSceneFile":
                    return MainSceneFile;
                case "Collsion":
                    return Collsion;
            }
            return null;
        }
        /// <summary>
        /// Music starts only when no song is active and the game controls the media player, and it
        /// then repeats. All alphas are set to 0 to start the fade.
        /// </summary>
        private void CustomInitialize()
        {
            mGamePad = GlobalData.mGamePad;
            if (MediaPlayer.Queue.ActiveSong == null && MediaPlayer.GameHasControl)
            {
                MediaPlayer.Play(GlobalData.BackgroundMusic1);
                MediaPlayer.IsRepeating = true;
            }
            PlayButton1Alpha = 0;
            PlayButton2Alpha = 0;
            QuitButtonAlpha = 0;
            CreditsButtonAlpha = 0;
            ImagesSceneAlpha = 0;
            SelectedPlay1Visible = false;
            SelectedPlay2Visible = false;
            SelectedQuitVisible = false;
            SelectedCreditsVisible = false;
        }
        /// <summary>
        /// The fade adds 0.006 per frame while PlayButton1Alpha is below 1.5; starting from 0 that
        /// takes 250 frames. The buy button fades in only in trial mode, otherwise it stays at 0.
        /// </summary>
        private void CustomActivity(bool firstTimeCalled)
        {
            if (PlayButton1Alpha < 1.5)
            {
                PlayButton1Alpha += 0.006f;
                if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                {
                    PlayButton2Alpha += 0.006f;
                }
                QuitButtonAlpha += 0.006f;
                ImagesSceneAlpha += 0.006f;
                CreditsButtonAlpha += 0.006f;
            }
            // B is checked before the stick, so it wins even while a direction is held;
            // LoadingScreen is told to load PlayerIndexScreen.
            if (mGamePad.ButtonPushed(Xbox360GamePad.Button.B))
            {
                GlobalData.SetScreenToBeLoaded("PlayerIndexScreen");
                this.MoveToScreen(typeof(AnotherZombieGame.Screens.LoadingScreen).FullName);
            }
            else if (mGamePad.LeftStick.Position.X < -.5)
            {
                SelectedPlay1Visible = true;
                SelectedPlay2Visible = false;
                SelectedQuitVisible = false;
                SelectedCreditsVisible = false;
                if (mGamePad.ButtonPushed(Xbox360GamePad.Button.A))
                {
                    GlobalData.SetScreenToBeLoaded("GameScreen");
                    this.MoveToScreen(typeof(AnotherZombieGame.Screens.LoadingScreen).FullName);
                }
            }
            else if (mGamePad.LeftStick.Position.X > .5)
            {
                // Outside trial mode, pushing right changes nothing, so the highlight from the
                // previous frame stays.
                if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                {
                    SelectedPlay1Visible = false;
                    SelectedPlay2Visible = true;
                    SelectedQuitVisible = false;
                    SelectedCreditsVisible = false;
                    if (mGamePad.ButtonPushed(Xbox360GamePad.Button.A))
                    {
                        GlobalData.BuyGame();
                    }
                }
            }
            else if (mGamePad.LeftStick.Position.Y < -.5)
            {
                SelectedPlay1Visible = false;
                SelectedPlay2Visible = false;
                SelectedQuitVisible = true;
                SelectedCreditsVisible = false;
                if (mGamePad.ButtonPushed(Xbox360GamePad.Button.A))
                {
                    FlatRedBallServices.Game.Exit();
                }
            }
            else if (mGamePad.LeftStick.Position.Y > .5)
            {
                SelectedPlay1Visible = false;
                SelectedPlay2Visible = false;
                SelectedQuitVisible = false;
                SelectedCreditsVisible = true;
                if (mGamePad.ButtonPushed(Xbox360GamePad.Button.A))
                {
                    GlobalData.SetScreenToBeLoaded("CreditsScreen");
                    this.MoveToScreen(typeof(AnotherZombieGame.Screens.LoadingScreen).FullName);
                }
            }
            else
            {
                // A centred stick clears every highlight, so A does nothing here.
                SelectedPlay1Visible = false;
                SelectedPlay2Visible = false;
                SelectedQuitVisible = false;
                SelectedCreditsVisible = false;
            }
        }
        private void CustomDestroy()
        {
        }
        private static void CustomLoadStaticContent(string contentManagerName)
        {
        }
    }
}
