/*
 * Displays the player's heads-up display (ammo, score, buy prompt, reload notice, weapon
 * highlight, and health and sprint bars) as a poolable entity. It builds each instance from its
 * own clone of a scene that is loaded once per content manager. Construction loads the static
 * scene, clones it, pulls out the named texts and sprites and sets placeholder values. It then
 * optionally calls AddToManagers, which attaches the clone to this entity and sets starting values
 * through CustomInitialize. The owner writes the public v-prefixed fields. Each Activity copies
 * them into the texts, sprites and bars, then runs ManageAll on the clone.
 */
using System;
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.AI.Pathfinding;
using FlatRedBall.Instructions;
using AnotherZombieGame.Factories;
using AnotherZombieGame.Performance;
using FlatRedBall.Content;
namespace AnotherZombieGame.Entities
{
    public class HUD : PositionedObject, IDestroyable, IPoolable
    {
        // This is made global so that static lazy-loaded content can access it.
        public static string ContentManagerName { get; set; }
        /// <summary>
        /// Shared template scene. Every instance works on its own result of Clone(), so this stays
        /// null until LoadStaticContent runs.
        /// </summary>
        private static FlatRedBall.Scene HUDSceneFile;
        /// <summary>
        /// Set once any load uses the global content manager; any later LoadStaticContent call with
        /// a different manager then throws.
        /// </summary>
        private static bool HasBeenLoadedWithGlobalContentManager = false;
        /// <summary>
        /// Makes the check and set of mHasRegisteredUnload in RegisterStaticUnload a single step
        /// across threads.
        /// </summary>
        private static object mLockObject = new object();
        /// <summary>
        /// True once UnloadStaticContent is registered with the current content manager;
        /// UnloadStaticContent clears it so a later load registers again.
        /// </summary>
        private static bool mHasRegisteredUnload = false;
        /// <summary>
        /// Keeps LoadStaticContent from loading the scene again until UnloadStaticContent resets
        /// this.
        /// </summary>
        private static bool IsStaticContentLoaded = false;
        #region Fields
        private Text CurrentWeaponLoaded;
        private Text CurrentWeaponSpare;
        private Text Score;
        private Text Buying;
        private Text ReloadingText;
        private Scene TheRest;
        private Sprite PistolSelected;
        private Sprite SMGSelected;
        private Sprite ShotgunSelected;
        private Sprite HealthBar;
        private Sprite SprintBar;

protected bool mIsPaused;
        /// <summary>
        /// The v-prefixed fields are the HUD's input: the owner writes them and UpdateTheScene
        /// copies them to the display on every Activity; vHealth is read as a percentage, where 0
        /// to 100 maps to an empty to full bar.
        /// </summary>
        public int vHealth;
        /// <summary>
        /// Left edge (X minus half-width ScaleX) of each bar, captured in CustomInitialize;
        /// UpdateBars recentres the bars on these so they shrink from the right.
        /// </summary>
        private float vHealthBaseX;
        private float vSprintBaseX;
        public int vScore;
        /// <summary>
        /// 1, 2 and 3 show the pistol, SMG and shotgun highlight; any other value leaves the
        /// highlights as they were.
        /// </summary>
        public int vCurrentWeapon;
        public int vCurrentWeaponLoaded;
        public int vCurrentWeaponSpare;
        public int vSprintLeft;
        public int vReloadTimer;
        public bool vHasSprint;
        public bool vIsReloading;
        public bool vCanBuy;
        public string vBuying;
        /// <summary>
        /// Copied onto Position at every Activity, so setting Position directly is overwritten on
        /// the next frame.
        /// </summary>
        public Microsoft.Xna.Framework.Vector3 vPosition;
        /// <summary>
        /// Pool bookkeeping; when Used is true, Destroy hands the instance back to HUDFactory.
        /// </summary>
        private int mIndex;
        private bool mUsed;
        #endregion

        #region Mirrored properties
        /// <summary>
        /// These forward straight to objects from the cloned scene; they throw if used before
        /// InitializeEntity assigns them or if FindByName found no object of that name.
        /// </summary>
        public string CurrentWeaponLoadedDisplayText
        {
            get
            {
                return CurrentWeaponLoaded.DisplayText;
            }
            set
            {
                CurrentWeaponLoaded.DisplayText = value;
            }
        }

        public string CurrentWeaponSpareDisplayText
        {
            get
            {
                return CurrentWeaponSpare.DisplayText;
            }
            set
            {
                CurrentWeaponSpare.DisplayText = value;
            }
        }

        public string ScoreDisplayText
        {
            get
            {
                return Score.DisplayText;
            }
            set
            {
                Score.DisplayText = value;
            }
        }

        public string BuyingDisplayText
        {
            get
            {
                return Buying.DisplayText;
            }
            set
            {
                Buying.DisplayText = value;
            }
        }

        public bool BuyingVisible
        {
            get
            {
                return Buying.Visible;
            }
            set
            {
                Buying.Visible = value;
            }
        }

        public bool ReloadingTextVisible
        {
            get
            {
                return ReloadingText.Visible;
            }
            set
            {
                ReloadingText.Visible = value;
            }
        }
        #endregion

        #region IPoolable

        public int Index
        {
            get { return mIndex; }
            set { mIndex = value; }
        }

        public bool Used
        {
            get { return mUsed; }
            set { mUsed = value; }
        }
        #endregion


        public HUD(string contentManagerName)
            : this(contentManagerName, true)
        {
        }

        /// <summary>
        /// Layer passed to AddToManagers; the one-argument constructor passes null.
        /// </summary>
        protected Layer LayerProvidedByContainer = null;
        public HUD(string contentManagerName, bool addToManagers)
        {
            // ContentManagerName is static, so constructing any HUD changes the name that every
            // instance and the static unload use.
            ContentManagerName = contentManagerName;

            InitializeEntity(addToManagers);
        }
        protected virtual void InitializeEntity(bool addToManagers)
        {
            // Must run before Clone, because HUDSceneFile is null until loaded.
            LoadStaticContent(ContentManagerName);

            TheRest = HUDSceneFile.Clone();
            
            
            for (int i = 0; i < TheRest.Texts.Count; i++)
            {
                TheRest.Texts[i].AdjustPositionForPixelPerfectDrawing = true;
            }

            // These names must match objects in hudscenefile.scnx; a missing one leaves its field
            // null.
            CurrentWeaponLoaded = TheRest.Texts.FindByName("CurrentLoaded");
			CurrentWeaponLoaded.AdjustPositionForPixelPerfectDrawing = true;


            CurrentWeaponSpare = TheRest.Texts.FindByName("CurrentAmmoSpare");
			CurrentWeaponSpare.AdjustPositionForPixelPerfectDrawing = true;


            Score = TheRest.Texts.FindByName("Score");
			Score.AdjustPositionForPixelPerfectDrawing = true;


            Buying = TheRest.Texts.FindByName("Buying");
			Buying.AdjustPositionForPixelPerfectDrawing = true;


            ReloadingText = TheRest.Texts.FindByName("ReloadingText");
			ReloadingText.AdjustPositionForPixelPerfectDrawing = true;


            PistolSelected = TheRest.Sprites.FindByName("selected1");


            SMGSelected = TheRest.Sprites.FindByName("selected2");


            ShotgunSelected = TheRest.Sprites.FindByName("selected3");


            HealthBar = TheRest.Sprites.FindByName("healthbar1");


            SprintBar = TheRest.Sprites.FindByName("sprintbar1");

            // The placeholders set here stay on screen only until the first Activity overwrites
            // them from the v-fields.
            PostInitialize();
            if (addToManagers)
            {
                AddToManagers(null);
            }
        }
        /// <summary>
        /// The entity is registered first so it updates, then the scene objects are added and
        /// attached, and CustomInitialize runs last because it reads the bars' positions.
        /// </summary>
        public virtual void AddToManagers (Layer layerToAddTo)
        {
            LayerProvidedByContainer = layerToAddTo;
            SpriteManager.AddPositionedObject(this);
            AddToManagersBottomUp(layerToAddTo);
            CustomInitialize();
        }
        /// <summary>
        /// CustomActivity runs first so this frame's field changes are applied before the scene is
        /// managed.
        /// </summary>
        public virtual void Activity()
        {
            CustomActivity();


            TheRest.ManageAll();
        }
        public virtual void Destroy()
        {
            SpriteManager.RemovePositionedObject(this);

            // Only instances that the pool marks as Used are returned to HUDFactory.
            if (Used)
            {
                HUDFactory.MakeUnused(this, false);
            }



            if (CurrentWeaponLoaded != null)
            {
                TextManager.RemoveText(CurrentWeaponLoaded);
            }


            if (CurrentWeaponSpare != null)
            {
                TextManager.RemoveText(CurrentWeaponSpare);
            }


            if (Score != null)
            {
                TextManager.RemoveText(Score);
            }


            if (Buying != null)
            {
                TextManager.RemoveText(Buying);
            }


            if (ReloadingText != null)
            {
                TextManager.RemoveText(ReloadingText);
            }


            if (TheRest != null)
            {
                TheRest.RemoveFromManagers(false);
            }


            if (PistolSelected != null)
            {
                SpriteManager.RemoveSprite(PistolSelected);
            }


            if (SMGSelected != null)
            {
                SpriteManager.RemoveSprite(SMGSelected);
            }


            if (ShotgunSelected != null)
            {
                SpriteManager.RemoveSprite(ShotgunSelected);
            }


            if (HealthBar != null)
            {
                SpriteManager.RemoveSprite(HealthBar);
            }


            if (SprintBar != null)
            {
                SpriteManager.RemoveSprite(SprintBar);
            }


            CustomDestroy();
        }
        /// <summary>
        /// Placeholder values; CustomInitialize's starting fields (8 loaded, 72 spare) match the
        /// ammo shown here.
        /// </summary>
        public virtual void PostInitialize()
        {
            CurrentWeaponLoadedDisplayText = "8";
            CurrentWeaponSpareDisplayText = "72";
            ScoreDisplayText = "999999";
            BuyingDisplayText = "'A' to buy Shotgun Ammo";
            BuyingVisible = true;
            ReloadingTextVisible = true;
        }
        /// <summary>
        /// Position and rotation are zeroed so that AttachAllDetachedTo, asked to keep the world
        /// position, stores each object's authored position as its relative offset; for example, a
        /// sprite authored at X 5 stays 5 right of the HUD wherever the HUD is placed. The saved
        /// values are then restored.
        /// </summary>
        public virtual void AddToManagersBottomUp (Layer layerToAddTo)
        {
            float oldRotationX = RotationX;
            float oldRotationY = RotationY;
            float oldRotationZ = RotationZ;
            float oldX = X;
            float oldY = Y;
            float oldZ = Z;
            this.X = 0;
            this.Y = 0;
            this.Z = 0;
            this.RotationX = 0;
            this.RotationY = 0;
            this.RotationZ = 0;
            TheRest.AddToManagers(layerToAddTo);
            TheRest.AttachAllDetachedTo(this, true);
            X = oldX;
            Y = oldY;
            Z = oldZ;
            RotationX = oldRotationX;
            RotationY = oldRotationY;
            RotationZ = oldRotationZ;
        }
        /// <summary>
        /// Dependencies are updated first so the final attached positions are computed before
        /// automatic updating stops.
        /// </summary>
        public virtual void ConvertToManuallyUpdated()
        {
            this.ForceUpdateDependenciesDeep();
            SpriteManager.ConvertToManuallyUpdated(this);
            TheRest.ConvertToManuallyUpdated();
        }
/// <summary>
/// Mixing managers is refused: global first and then non-global throws. Only the first call after
/// an unload actually loads the scene.
/// </summary>
public static void LoadStaticContent (string contentManagerName)
        {
            ContentManagerName = contentManagerName;
            if (contentManagerName == FlatRedBallServices.GlobalContentManager)
            {
                HasBeenLoadedWithGlobalContentManager = true;
            }
            else if (HasBeenLoadedWithGlobalContentManager)
            {
                throw new System.Exception("This type has been loaded with a Global content manager, then loaded with a non-global.  This can lead to a lot of bugs");
            }
			if (!IsStaticContentLoaded)
            {
                IsStaticContentLoaded = true;
                // This registers before the load; the flag checked inside RegisterStaticUnload
                // makes the later call a no-op once this one has registered.
                RegisterStaticUnload();


                // True only when the scene is not yet in this content manager.
                bool registerUnload = !FlatRedBallServices.IsLoaded<Scene>(@"content/entities/hud/hudscenefile.scnx", ContentManagerName);


                HUDSceneFile = FlatRedBallServices.Load<Scene>(@"content/entities/hud/hudscenefile.scnx", ContentManagerName);


                if (registerUnload && ContentManagerName != FlatRedBallServices.GlobalContentManager)
                {
                    RegisterStaticUnload();
                }
                CustomLoadStaticContent(contentManagerName);
            }
        }
        /// <summary>
        /// Never registers for the global manager, and registers at most once until
        /// UnloadStaticContent clears the flag.
        /// </summary>
        private static void RegisterStaticUnload()
        {
            lock (mLockObject)
            {
                if (!mHasRegisteredUnload && ContentManagerName != FlatRedBallServices.GlobalContentManager)
                {
                    FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("HUDStaticUnload", UnloadStaticContent);
                    mHasRegisteredUnload = true;
                }
            }
        }
		/// <summary>
		/// Reset both flags so the next LoadStaticContent reloads and re-registers; the scene's
		/// content is released unless the manager name is "Global".
		/// </summary>
		public static void UnloadStaticContent ()
        {
            IsStaticContentLoaded = false;
            mHasRegisteredUnload = false;
            if (HUDSceneFile != null)
            {
                HUDSceneFile.RemoveFromManagers(ContentManagerName != "Global");
                HUDSceneFile = null;
            }
		}
        /// <summary>
        /// Name lookup for the shared scene; any name other than "HUDSceneFile" returns null.
        /// </summary>
        public static object GetStaticMember (string memberName)
        {
            switch(memberName)
            {
                case  "HUDSceneFile":
                    return HUDSceneFile;
            }
            return null;
        }
        private object GetMember (string memberName)
        {
            switch(memberName)
            {
                case  "HUDSceneFile":
                    return HUDSceneFile;
            }
            return null;
        }
        public override void Pause (InstructionList instructions)
        {
            base.Pause(instructions);
            mIsPaused = true;
        }
        /// <summary>
        /// Registers the entity and every named text, sprite and the cloned scene so that pausing
        /// leaves the HUD running.
        /// </summary>
        public virtual void SetToIgnorePausing()
        {
            InstructionManager.IgnorePausingFor(this);
            InstructionManager.IgnorePausingFor(CurrentWeaponLoaded);
            InstructionManager.IgnorePausingFor(CurrentWeaponSpare);
            InstructionManager.IgnorePausingFor(Score);
            InstructionManager.IgnorePausingFor(Buying);
            InstructionManager.IgnorePausingFor(ReloadingText);
            InstructionManager.IgnorePausingFor(TheRest);
            InstructionManager.IgnorePausingFor(PistolSelected);
            InstructionManager.IgnorePausingFor(SMGSelected);
            InstructionManager.IgnorePausingFor(ShotgunSelected);
            InstructionManager.IgnorePausingFor(HealthBar);
            InstructionManager.IgnorePausingFor(SprintBar);
        }
        /// <summary>
        /// Starting field values; vIsReloading and vCanBuy start true, so the reload notice and buy
        /// prompt show until the owner changes them.
        /// </summary>
        private void CustomInitialize()
        {
			vBuying = "TEXT";
			vHealthBaseX = HealthBar.X - HealthBar.ScaleX;
			vSprintBaseX = SprintBar.X - SprintBar.ScaleX;
			vScore = 0;
			vCurrentWeapon = 1;
			vCurrentWeaponLoaded = 8;
			vCurrentWeaponSpare = 72;
			vSprintLeft = 100;
			vReloadTimer = 100;
			vCanBuy = true;
			vHasSprint = true;
			vIsReloading = true;
        
			// With PixelSize set, a sprite's size follows its texture coordinates, so cropping
			// RightTextureCoordinate later narrows the bar; all coordinates here start at the full
			// texture.
			HealthBar.PixelSize = 0.244f;
			HealthBar.TopTextureCoordinate = 0;
			HealthBar.BottomTextureCoordinate = 1;
			HealthBar.LeftTextureCoordinate = 0;
        
			SprintBar.PixelSize = 0.244f;
			SprintBar.TopTextureCoordinate = 0;
			SprintBar.BottomTextureCoordinate = 1;
			SprintBar.LeftTextureCoordinate = 0;
        }

        private void CustomActivity()
        {
			this.Position = vPosition;
			
			UpdateTheScene();
        }

        private void CustomDestroy()
        {
        }

        private static void CustomLoadStaticContent(string contentManagerName)
        {
        }

        /// <summary>
        /// The buy text is only rewritten while vCanBuy is true, so while hidden it keeps its last
        /// value.
        /// </summary>
        private void UpdateTheScene()
        {
			UpdateWeapon();
			ReloadingTextVisible = vIsReloading;
			ScoreDisplayText = vScore.ToString();
			UpdateBars();
			
			BuyingVisible = vCanBuy;
			if (vCanBuy)
			{
				BuyingDisplayText = vBuying;
			}
        }

        private void UpdateWeapon()
        {
			if (vCurrentWeapon == 1)
			{
				PistolSelected.Visible = true;
				SMGSelected.Visible = false;
				ShotgunSelected.Visible = false;
			}
			else if (vCurrentWeapon == 2)
			{
				PistolSelected.Visible = false;
				SMGSelected.Visible = true;
				ShotgunSelected.Visible = false;
			}
			else if (vCurrentWeapon == 3)
			{
				PistolSelected.Visible = false;
				SMGSelected.Visible = false;
				ShotgunSelected.Visible = true;
			}
			
			CurrentWeaponLoadedDisplayText = vCurrentWeaponLoaded.ToString();
			CurrentWeaponSpareDisplayText = vCurrentWeaponSpare.ToString();
        }

        private void UpdateBars()
        {
			// Float division, so vHealth 50 gives 0.5, which crops the right half. A value of 120
			// gives 1.2, and any negative value is also skipped, so the bar keeps its last fill.
			float tempHealth = (float)vHealth/100;
			if (tempHealth <= 1 && tempHealth >= 0)
			{
				HealthBar.RightTextureCoordinate = tempHealth;
				// The width shrinks with the crop, so the centre moves to base plus half-width;
				// for example, a base of 6 with ScaleX 2 gives RelativeX 8, keeping the left edge
				// at 6.
				HealthBar.RelativeX = vHealthBaseX + HealthBar.ScaleX;
			}
			
			// Visibility follows vHasSprint every frame, even when the fill below is not updated.
			SprintBar.Visible = vHasSprint;
			// Divided by the full sprint length of 150, not 100. vSprintLeft 75 gives 0.5, a half
			// bar, and the starting 100 fills about two thirds. Above 150 the bar stops updating.
			float tempSprint = (float)vSprintLeft/GlobalData.vSprintLength;
			if (tempSprint <= 1 && tempSprint >= 0)
			{
				SprintBar.RightTextureCoordinate = tempSprint;
				SprintBar.RelativeX = vSprintBaseX + SprintBar.ScaleX;
			}
        }
    }
}
