/*
 * A gamepad-driven player entity for FlatRedBall. Each frame it moves and aims, fires three guns
 * and a knife, spends points on doors and weapon stalls, and copies its state to a HUD. Static
 * content is loaded once per content manager by LoadStaticContent and shared by every instance: a
 * collision shape collection, a scene and several sound effects. Each instance clones the body
 * circle and the scene from that content. The constructor runs InitializeEntity, then
 * PostInitialize, then AddToManagers, which attaches the clones and calls CustomInitialize to
 * reset gameplay state. DoorList, StallList and ThisPlayersHUD must be assigned before the first
 * Activity, because the buying and HUD steps dereference them every frame.
 */
using System;
using FlatRedBall;
using FlatRedBall.Input;
using FlatRedBall.Instructions;
using FlatRedBall.AI.Pathfinding;
using Microsoft.Xna.Framework.Media;
using AnotherZombieGame;
using FlatRedBall.Math;
using FlatRedBall.Math.Geometry;

using Microsoft.Xna.Framework.Audio;

namespace AnotherZombieGame.Entities
{
	/// <summary>
	/// Index and Used are the pooling bookkeeping for IPoolable. Destroy reads Used to hand a
	/// pooled instance back to HumanFactory.
	/// </summary>
	public class Human : FlatRedBall.PositionedObject, FlatRedBall.Graphics.IDestroyable, AnotherZombieGame.Performance.IPoolable
	{
        #region Static Fields

        /// <summary>
        /// Shared by all instances. Each instance clones the circle named "Circle1" from it, so it
        /// must be loaded before InitializeEntity clones that circle.
        /// </summary>
        private static FlatRedBall.Math.Geometry.ShapeCollection Collision;
        private static SoundEffect SMGReload;
        private static SoundEffect PistolReload;
        private static SoundEffect ShotgunReload;
        /// <summary>
        /// This shared scene is never attached itself. Each instance works on its own clone,
        /// DamagedSprite.
        /// </summary>
        private static FlatRedBall.Scene SceneFile3d1;
        private static SoundEffect HumanBuyingSound;
        private static SoundEffect HumanGunEmpty;
        #endregion

        /// <summary>
        /// A per-instance clone of the shared collision circle, so moving one human never moves
        /// another's body.
        /// </summary>
        private FlatRedBall.Math.Geometry.Circle mBody;

        #region Properties

        /// <summary>
        /// This is static, so each constructor call and each LoadStaticContent call overwrites it
        /// for every instance. UnloadStaticContent uses whatever value was set last.
        /// </summary>
        public static string ContentManagerName { get; set; }

        /// <summary>
        /// Activity runs each bullet in this list and Destroy destroys them.
        /// </summary>
        public FlatRedBall.Math.PositionedObjectList<Bullet> lBullet { get; private set; }
		public FlatRedBall.Math.Geometry.Circle Body
		{
			get { return mBody; }
		}
		public FlatRedBall.Math.PositionedObjectList<Knife> lKnife { get; private set; }
		
		/// <summary>
		/// Write-only. It toggles visibility on this instance's cloned scene.
		/// </summary>
		public bool DamagedSpriteVisible
		{
			set { DamagedSprite.Visible = value; } 
		}		
		
		public int Index { get; set; }
		public bool Used { get; set; }
        #endregion

		
        /// <summary>
        /// Cloned from SceneFile3d1 in InitializeEntity. It is attached to this human in
        /// AddToManagersBottomUp and updated by ManageAll in every Activity.
        /// </summary>
        Scene DamagedSprite;

        /// <summary>
        /// Pause sets this to true, and nothing in this class sets it back.
        /// </summary>
        protected bool mIsPaused;

        /// <summary>
        /// Delegates with addToManagers set to true, so the human is registered with the engine as
        /// soon as it is built.
        /// </summary>
        public Human(string contentManagerName) :
			this(contentManagerName, true)
        {
        }

        #region Constructors

        /// <summary>
        /// Assigning the static ContentManagerName here changes it for all existing instances too.
        /// </summary>
        public Human(string contentManagerName, bool addToManagers)
		{
            ContentManagerName = contentManagerName;
			InitializeEntity(addToManagers); 
		}

        /// <summary>
        /// Must be set before the first Activity. HUDActivity and BuyingActivity write to it every
        /// frame without a null check.
        /// </summary>
        public HUD ThisPlayersHUD;
        protected FlatRedBall.Graphics.Layer LayerProvidedByContainer = null;

		#endregion
		
		#region Methods
		
		/// <summary>
		/// Static content is loaded first because both clones below need Collision and
		/// SceneFile3d1. PostInitialize runs after the body is cloned because it hides Body.
		/// </summary>
		protected virtual void InitializeEntity (bool addToManagers)
		{
            LoadStaticContent(ContentManagerName);
            DamagedSprite = SceneFile3d1.Clone();
            

			for (int i = 0; i < DamagedSprite.Texts.Count; i++)
            {
                DamagedSprite.Texts[i].AdjustPositionForPixelPerfectDrawing = true;
            }


            lBullet = new FlatRedBall.Math.PositionedObjectList<Bullet>();

            // Cloning gives this instance its own circle rather than sharing the one inside the
            // static collection.
            mBody = Collision.Circles.FindByName("Circle1").Clone();

            lKnife = new FlatRedBall.Math.PositionedObjectList<Knife>();
            // Sets the same speed values as the field initializers, so any change here must match
            // them or it will override them.
            PostInitialize();
			if (addToManagers)
			{
				// Passing a null layer registers the shapes and scene on the engine's default
				// layer.
				AddToManagers(null);
			}
		}
		
		/// <summary>
		/// Records the layer, registers this object for per-frame updates and attaches its
		/// children. CustomInitialize runs last, so a pooled human that is added again starts with
		/// fresh health, ammo and points.
		/// </summary>
		public virtual void AddToManagers (FlatRedBall.Graphics.Layer layerToAddTo)
		{
			LayerProvidedByContainer = layerToAddTo;
			SpriteManager.AddPositionedObject(this);
			AddToManagersBottomUp(layerToAddTo);
			CustomInitialize();
		}
		
        /// <summary>
        /// Performs per-frame logic for the Human.
        /// This is generated differently than original FRB code because
        /// it this class now has to loop through a list of Bullets and Knifes.
        /// Unfortunately it needs to loop through the list backwards since
        /// any entity could potentially remove itself from the list during
        /// its Activity.
        /// </summary>
		public virtual void Activity ()
		{
            for (int i = lBullet.Count - 1; i > -1; i--)
            {
                // We do the extra if-check because it's possible that the entity has
                // destroyed itself, and there may be custom code that destroys more than
                // one entity at once. Therefore, we can't assume that the loop can continue 
                // with the next lower i value.
                if (i < lBullet.Count)
                {
                    lBullet[i].Activity();
                }
            }


            for (int i = lKnife.Count - 1; i > -1; i--)
            {
                // We do the extra if-check because it's possible that the entity has
                // destroyed itself, and there may be custom code that destroys more than
                // one entity at once. Therefore, we can't assume that the loop can continue 
                // with the next lower i value.
                if (i < lKnife.Count)
                {
                    lKnife[i].Activity();
                }
            }
            // Bullets and knives run before this human's own logic. DamagedSprite.ManageAll then
            // updates the cloned scene after the human has moved this frame.
            CustomActivity();
			DamagedSprite.ManageAll();

		}
		
        /// <summary>
        /// Destroys the human for good!
        /// </summary>
        /// <remarks>
        /// 
        /// If the entity is being used, it is marked unused.  Once the method is called, everything internally that the entity is using
        /// is destroyed using its Destroy method (note that we assume all other entities created have their Destroy methods properly 
        /// removed from the engine).  Finally CustomDestroy is called and everything is removed from FlatRedBall.
        /// </remarks>
		public virtual void Destroy()
		{
			// Removing this object from the sprite manager first stops further engine updates
			// while the rest of the teardown runs.
			SpriteManager.RemovePositionedObject(this);
            if (Used)
            {
                // Returns this instance to the factory's pool. Only pooled instances with Used set
                // to true take this path.
                AnotherZombieGame.Factories.HumanFactory.MakeUnused(this, false);

            }

            // These calls are made on the factory types, not on this human's own bullets and
            // knives; those are destroyed in the loops below.
            AnotherZombieGame.Factories.BulletFactory.Destroy();
            AnotherZombieGame.Factories.KnifeFactory.Destroy();

            // Iterates backwards because each Destroy call may remove its item from lBullet.
            for (int i = lBullet.Count - 1; i > -1; i--)
            {
                lBullet[i].Destroy();
            }

            if (Body != null)
            {
                FlatRedBall.Math.Geometry.ShapeManager.Remove(Body);
            }

            for (int i = lKnife.Count - 1; i > -1; i--)
            {
                lKnife[i].Destroy();
            }

            // Removes the cloned scene from the managers. It does not unload the shared
            // SceneFile3d1.
            if (DamagedSprite != null)
            {
                DamagedSprite.RemoveFromManagers(false);
            }
			CustomDestroy();
		}
		
		/// <summary>
		/// Hides the collision circle so it is used for overlap tests but never drawn.
		/// </summary>
		public virtual void PostInitialize ()
		{
            vMovementSpeed = 3.0f;
            vSprintingSpeed = 8.0f;

            Body.Visible = false;
        }

        /// <summary>
        /// Position and rotation are zeroed while the children are attached with changeRelative set
        /// to true, so their relative offsets equal their positions from the content files. For
        /// example, a circle at (0, 2) in the file stays at offset (0, 2) even if the human stands
        /// at (50, 10). The original transform is restored at the end.
        /// </summary>
        public virtual void AddToManagersBottomUp(FlatRedBall.Graphics.Layer layerToAddTo)
        {
            float oldRotationX = this.RotationX;
            float oldRotationY = this.RotationY;
            float oldRotationZ = this.RotationZ;
            float oldX = this.X;
            float oldY = this.Y;
            float oldZ = this.Z;

            this.X = 0; this.Y = 0; this.Z = 0;
            this.RotationX = 0; this.RotationY = 0; this.RotationZ = 0;

            FlatRedBall.Math.Geometry.ShapeManager.AddToLayer(mBody, layerToAddTo);
            mBody.Visible = false;
            // The parent check avoids attaching the body a second time when a pooled human is
            // added to the managers again.
            if (mBody.Parent == null)
            {
                mBody.AttachTo(this, true);
            }

            DamagedSprite.AddToManagers(layerToAddTo);
            DamagedSprite.AttachAllDetachedTo(this, true);

            this.X = oldX;
            this.Y = oldY;
            this.Z = oldZ;
            this.RotationX = oldRotationX;
            this.RotationY = oldRotationY;
            this.RotationZ = oldRotationZ;

        }

        /// <summary>
        /// Dependencies are forced up to date first, so absolute positions are correct at the
        /// moment the engine stops updating this object and its children.
        /// </summary>
        public virtual void ConvertToManuallyUpdated()
        {
            this.ForceUpdateDependenciesDeep();
            FlatRedBall.SpriteManager.ConvertToManuallyUpdated(this);
            for (int i = 0; i < lBullet.Count; i++)
                lBullet[i].ConvertToManuallyUpdated();
            for (int i = 0; i < lKnife.Count; i++)
                lKnife[i].ConvertToManuallyUpdated();
            DamagedSprite.ConvertToManuallyUpdated();

        }

        /// <summary>
        /// Loads the shared content once; later calls do nothing until UnloadStaticContent clears
        /// IsStaticContentLoaded. The unload hook is registered at most once per load cycle,
        /// guarded by mHasRegisteredUnload under mLockObject.
        /// </summary>
        public static void LoadStaticContent(string contentManagerName)
        {
            ContentManagerName = contentManagerName;
            
            // Example: a first load with the global manager sets the flag, and any later
            // non-global load throws. A non-global load followed by a global one is allowed.
            if (contentManagerName == FlatRedBallServices.GlobalContentManager)
            {
                HasBeenLoadedWithGlobalContentManager = true;
            }
            else if (HasBeenLoadedWithGlobalContentManager)
            {
                throw new Exception("This type has been loaded with a Global content manager, then loaded with a non-global.  This can lead to a lot of bugs");
            }
            if (IsStaticContentLoaded == false)
            {
                // The flag is set before the files load, so a second call made during loading
                // skips the block.
                IsStaticContentLoaded = true;
                lock (mLockObject)
                {
                    if (!mHasRegisteredUnload && ContentManagerName != FlatRedBallServices.GlobalContentManager)
                    {
                        FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("HumanStaticUnload", UnloadStaticContent);
                        mHasRegisteredUnload = true;
                    }
                }
                // registerUnload turns true if the collision file or the scene was not already in
                // this content manager. The sound effects are not checked.
                bool registerUnload = false;
                if (FlatRedBallServices.IsLoaded<FlatRedBall.Math.Geometry.ShapeCollection>(@"content/entities/human/collision.shcx", ContentManagerName) == false)
                {
                    registerUnload = true;
                }
                Collision = FlatRedBallServices.Load<FlatRedBall.Math.Geometry.ShapeCollection>(@"content/entities/human/collision.shcx", ContentManagerName);
                SMGReload = FlatRedBallServices.Load<SoundEffect>(@"content/entities/human/guns/smgreload", ContentManagerName);
                PistolReload = FlatRedBallServices.Load<SoundEffect>(@"content/entities/human/guns/pistolreload", ContentManagerName);
                ShotgunReload = FlatRedBallServices.Load<SoundEffect>(@"content/entities/human/guns/shotgunreload", ContentManagerName);
                if (FlatRedBallServices.IsLoaded<FlatRedBall.Scene>(@"content/entities/human/scenefile3d1.scnx", ContentManagerName) == false)
                {
                    registerUnload = true;
                }
                SceneFile3d1 = FlatRedBallServices.Load<FlatRedBall.Scene>(@"content/entities/human/scenefile3d1.scnx", ContentManagerName);
                HumanBuyingSound = FlatRedBallServices.Load<SoundEffect>(@"content/entities/human/guns/humanbuyingsound", ContentManagerName);
                HumanGunEmpty = FlatRedBallServices.Load<SoundEffect>(@"content/entities/human/guns/humangunempty", ContentManagerName);

                // Repeats the locked check from above, so the hook is registered only if the
                // earlier attempt did not register it.
                if (registerUnload && ContentManagerName != FlatRedBallServices.GlobalContentManager)
                {
                    lock (mLockObject)
                    {
                        if (!mHasRegisteredUnload && ContentManagerName != FlatRedBallServices.GlobalContentManager)
                        {
                            FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("HumanStaticUnload", UnloadStaticContent);
                            mHasRegisteredUnload = true;
                        }
                    }
                }

                // An empty hook in this class.
                CustomLoadStaticContent(contentManagerName);
            }
        }

        /// <summary>
        /// Registered as the content manager's unload hook. Clearing both flags makes the next
        /// LoadStaticContent reload every file and register the hook again.
        /// </summary>
        public static void UnloadStaticContent()
        {
            IsStaticContentLoaded = false;
            mHasRegisteredUnload = false;

            if (Collision != null)
            {
                // The argument is true unless the manager name is the literal "Global".
                Collision.RemoveFromManagers(ContentManagerName != "Global");
                Collision = null;
            }
            if (SMGReload != null)
            {
                SMGReload = null;
            }
            if (PistolReload != null)
            {
                PistolReload = null;
            }
            if (ShotgunReload != null)
            {
                ShotgunReload = null;
            }
            if (SceneFile3d1 != null)
            {
                SceneFile3d1.RemoveFromManagers(ContentManagerName != "Global");
                SceneFile3d1 = null;
            }
            if (HumanBuyingSound != null)
            {
                HumanBuyingSound = null;
            }
            if (HumanGunEmpty != null)
            {
                HumanGunEmpty = null;
            }

        }

        /// <summary>
        /// Maps a member name to the matching static asset, and returns null for any other name.
        /// </summary>
        public static object GetStaticMember(string memberName)
        {
            switch (memberName)
            {
                case "Collision":
                    return Collision;
                case "SMGReload":
                    return SMGReload;
                case "PistolReload":
                    return PistolReload;
                case "ShotgunReload":
                    return ShotgunReload;
                case "SceneFile3d1":
                    return SceneFile3d1;
                case "HumanBuyingSound":
                    return HumanBuyingSound;
                case "HumanGunEmpty":
                    return HumanGunEmpty;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Uses the same table as GetStaticMember, so it returns only static assets and never
        /// instance state.
        /// </summary>
        private object GetMember(string memberName)
        {
            switch (memberName)
            {
                case "Collision":
                    return Collision;
                case "SMGReload":
                    return SMGReload;
                case "PistolReload":
                    return PistolReload;
                case "ShotgunReload":
                    return ShotgunReload;
                case "SceneFile3d1":
                    return SceneFile3d1;
                case "HumanBuyingSound":
                    return HumanBuyingSound;
                case "HumanGunEmpty":
                    return HumanGunEmpty;
                default:
                    return null;
            }
        }

        public override void Pause(InstructionList instructions)
        {
            base.Pause(instructions);

            mIsPaused = true;
        }

        /// <summary>
        /// The body and the damaged scene are also excluded from pausing, so they keep moving
        /// together with this object.
        /// </summary>
        public virtual void SetToIgnorePausing()
        {
            FlatRedBall.Instructions.InstructionManager.IgnorePausingFor(this);
            InstructionManager.IgnorePausingFor(Body);
            FlatRedBall.Instructions.InstructionManager.IgnorePausingFor(DamagedSprite);
        }


        #endregion

        #region Properties


        /// <summary>
        /// Must be set before the first Activity, because BuyingActivity reads its Count on check
        /// frames.
        /// </summary>
        public PositionedObjectList<Door> DoorList { get; set; }

        /// <summary>
        /// Must be set before the first Activity, for the same reason as DoorList.
        /// </summary>
        public PositionedObjectList<WeaponStall> StallList { get; set; }

        /// <summary>
        /// Multiplied by the left stick position to get velocity. At full tilt (1.0) that gives an
        /// XVelocity of 3.
        /// </summary>
        public float vMovementSpeed = 3f;

        public float vSprintingSpeed = 8f;

        #endregion

        /// <summary>
        /// Resets every gameplay field, so a reused human starts clean. The gamepad is read from
        /// GlobalData each time this runs.
        /// </summary>
        private void CustomInitialize()
        {
            mGamePad = GlobalData.mGamePad;

            vCurrentWeapon = 1;
            vPoints = 0;
            v10Ticker = 1;
            vHealth = 100;
            vWantToPause = false;
            vDead = false;
            // The player starts on weapon 1 with full pistol reserve and a full clip loaded. The
            // other two guns start empty.
            vPistolSpare = GlobalData.vPistolMaximumSpareAmmo;
            vPistolLoaded = GlobalData.vPistolClipSize;
            vSMGSpare = 0;
            vSMGLoaded = 0;
            vShotgunSpare = 0;
            vShotgunLoaded = 0;
            vKnifeDelay = 0;
            vReloading = false;
            vRoF = 0;
            vNoSpasmBuy = false;
            vVibrateLimit = 0;
            vHasSprint = false;
            vSprintLeft = GlobalData.vSprintLength;
            vSprintRecharge = 0;
        }

        /// <summary>
        /// Only sets the pause request and never clears it; CustomInitialize is what resets
        /// vWantToPause. The steps run in a fixed order: movement, weapons, buying, HUD, then
        /// vibration.
        /// </summary>
        private void CustomActivity()
        {
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsVisible || mGamePad.ButtonPushed(FlatRedBall.Input.Xbox360GamePad.Button.Start) || !mGamePad.IsConnected)
            {
                vWantToPause = true;
            }

            MovementActivity();
            WeaponActivity();
            BuyingActivity();
            HUDActivity();
            Vibration();

            // Cycles 1 to 10, one step per frame. BuyingActivity acts only on values 2, 5 and 8,
            // which is three times in every ten frames.
            if (v10Ticker == 10)
            {
                v10Ticker = 1;
            }
            else
            {
                v10Ticker++;
            }
        }

        /// <summary>
        /// While vHealth is below 1 the pad vibrates constantly. Otherwise each shot sets
        /// vVibrateLimit to 10, and the motors stop once that many frames have counted down.
        /// </summary>
        private void Vibration()
        {
            if (vHealth < 1)
            {
                mGamePad.SetVibration(0.5f, 0.5f);
            }
            else if (vVibrateLimit > 0)
            {
                vVibrateLimit--;
            }
            else
            {
                mGamePad.SetVibration(0, 0);
            }
        }

        /// <summary>
        /// Only the first door or stall the body overlaps is handled per check, with doors tested
        /// before stalls. vNoSpasmBuy keeps the HUD prompt on between check frames. For example, an
        /// overlap found at tick 2 keeps the prompt on through ticks 3 and 4, until tick 5 checks
        /// again.
        /// </summary>
        private void BuyingActivity()
        {
            bool IsBuying = false;
            if (v10Ticker == 2 || v10Ticker == 5 || v10Ticker == 8)
            {
                vNoSpasmBuy = false;
                for (int i = 0; i < DoorList.Count; i++)
                {
                    // Opened doors are skipped, so holding A over a door charges for it once.
                    if (IsBuying == false && DoorList[i].vOpened == false && Body.CollideAgainst(DoorList[i].BuySpace) == true)
                    {
                        IsBuying = true;
                        vNoSpasmBuy = true;
                        ThisPlayersHUD.vCanBuy = true;
                        ThisPlayersHUD.vBuying = "Open " + DoorList[i].vPrice;
                        if (SuccessfullyBuy(DoorList[i].vPrice))
                        {
                            DoorList[i].vOpened = true;
                            HumanBuyingSound.Play();
                        }
                    }
                }
                for (int i = 0; i < StallList.Count; i++)
                {
                    if (IsBuying == false && Body.CollideAgainst(StallList[i].Body) == true)
                    {
                        IsBuying = true;
                        vNoSpasmBuy = true;
                        BuyStall(StallList[i]);
                    }
                }
            }
            IsBuying = false;
            if (vNoSpasmBuy == false)
            {
                ThisPlayersHUD.vCanBuy = false;
            }
        }

        /// <summary>
        /// In trial mode it returns the result of GlobalData.BuyGame; otherwise it always returns
        /// true. Stall types 2 to 4 depend on it, but type 1 does not.
        /// </summary>
        private bool HasBoughtGame()
        {
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                bool HasBought = GlobalData.BuyGame();

                if (HasBought == false)
                {
                    return false;
                }
                else if (HasBought == true)
                {
                    return true;
                }
            }

            return true;
        }

        private void AttempedBuying()
        {
        }
        /// <summary>
        /// vWeaponForSale 1, 2 and 3 refill pistol, SMG and shotgun spare ammo, and 4 unlocks
        /// sprint; any other value does nothing. The spare count is set to stall.vAmmo rather than
        /// added to. Example: spare 20, vAmmo 60, price 500 and 700 points give 200 points and a
        /// spare count of 60.
        /// </summary>
        private void BuyStall(WeaponStall stall)
        {
            if (stall.vWeaponForSale == 1)
            {
                ThisPlayersHUD.vCanBuy = true;
                ThisPlayersHUD.vBuying = "Laser ammo " + stall.vPrice;
                if (mGamePad.ButtonDown(FlatRedBall.Input.Xbox360GamePad.Button.A))
                {
                    if (vPoints >= stall.vPrice && vPistolSpare < stall.vAmmo)
                    {
                        vPoints -= stall.vPrice;
                        vPistolSpare = stall.vAmmo;
                        HumanBuyingSound.Play();
                    }
                    else if (vPistolSpare >= stall.vAmmo)
                    {
                        ThisPlayersHUD.vCanBuy = true;
                        ThisPlayersHUD.vBuying = "You already have Laser Ammo!";
                    }
                    else
                    {
                        ThisPlayersHUD.vCanBuy = true;
                        ThisPlayersHUD.vBuying = "You don't have enough points!";
                    }
                }
            }
            else if (stall.vWeaponForSale == 2)
            {
                ThisPlayersHUD.vCanBuy = true;
                ThisPlayersHUD.vBuying = "Focus Beam ammo " + stall.vPrice;
                if (mGamePad.ButtonDown(FlatRedBall.Input.Xbox360GamePad.Button.A))
                {
                    // Because && short-circuits, HasBoughtGame runs only when the points and ammo
                    // checks have already passed.
                    if (vPoints >= stall.vPrice && vSMGSpare < stall.vAmmo && HasBoughtGame())
                    {
                        vPoints -= stall.vPrice;
                        vSMGSpare = stall.vAmmo;
                        HumanBuyingSound.Play();
                    }
                    else if (vSMGSpare >= stall.vAmmo)
                    {
                        ThisPlayersHUD.vCanBuy = true;
                        ThisPlayersHUD.vBuying = "You have Focus Beam Ammo!";
                    }
                    else
                    {
                        ThisPlayersHUD.vCanBuy = true;
                        ThisPlayersHUD.vBuying = "You don't have enough points!";
                    }
                }
            }
            else if (stall.vWeaponForSale == 3)
            {
                ThisPlayersHUD.vCanBuy = true;
                ThisPlayersHUD.vBuying = "Cluster Cannon ammo " + stall.vPrice;
                if (mGamePad.ButtonDown(FlatRedBall.Input.Xbox360GamePad.Button.A))
                {
                    if (vPoints >= stall.vPrice && vShotgunSpare < stall.vAmmo && HasBoughtGame())
                    {
                        vPoints -= stall.vPrice;
                        vShotgunSpare = stall.vAmmo;
                        HumanBuyingSound.Play();
                    }
                    else if (vShotgunSpare >= stall.vAmmo)
                    {
                        ThisPlayersHUD.vCanBuy = true;
                        ThisPlayersHUD.vBuying = "You have Cluster Cannon Ammo!";
                    }
                    else
                    {
                        ThisPlayersHUD.vCanBuy = true;
                        ThisPlayersHUD.vBuying = "You don't have enough points!";
                    }
                }
            }
            else if (stall.vWeaponForSale == 4)
            {
                ThisPlayersHUD.vCanBuy = true;
                ThisPlayersHUD.vBuying = "Boost " + stall.vPrice;
                if (mGamePad.ButtonDown(FlatRedBall.Input.Xbox360GamePad.Button.A))
                {
                    // Sprint is a one-time unlock. Once vHasSprint is true, further presses only
                    // show the message.
                    if (vPoints >= stall.vPrice && vHasSprint == false && HasBoughtGame())
                    {
                        vPoints -= stall.vPrice;
                        vHasSprint = true;
                        HumanBuyingSound.Play();
                    }
                    else if (vHasSprint)
                    {
                        ThisPlayersHUD.vCanBuy = true;
                        ThisPlayersHUD.vBuying = "You already have Boost!";
                    }
                    else
                    {
                        ThisPlayersHUD.vCanBuy = true;
                        ThisPlayersHUD.vBuying = "You don't have enough points!";
                    }
                }
            }
        }

        /// <summary>
        /// Points are deducted only while A is held and vPoints covers the price. The return value
        /// is true only when that deduction happens.
        /// </summary>
        private bool SuccessfullyBuy(int price)
        {
            if (mGamePad.ButtonDown(FlatRedBall.Input.Xbox360GamePad.Button.A))
            {
                if (vPoints >= price)
                {
                    vPoints -= price;
                    return true;
                }
                else
                {
                    ThisPlayersHUD.vCanBuy = true;
                    ThisPlayersHUD.vBuying = "You don't have enough points!";
                }
            }
            return false;
        }

        private void CustomDestroy()
        {


        }

        private static void CustomLoadStaticContent(string contentManagerName)
        {


        }

        /// <summary>
        /// The shoulder buttons step through weapons 1 to 3 and wrap around. Only a wrap resets
        /// vRoF. For example, weapon 3 plus RightShoulder gives 4, which becomes 1 with vRoF at 0,
        /// while going from 1 to 2 keeps the cooldown.
        /// </summary>
        private void WeaponActivity()
        {
            if (mGamePad.ButtonPushed(FlatRedBall.Input.Xbox360GamePad.Button.RightShoulder))
            {
                vCurrentWeapon++;

            }

            if (mGamePad.ButtonPushed(FlatRedBall.Input.Xbox360GamePad.Button.LeftShoulder))
            {
                vCurrentWeapon--;
            }

            if (vCurrentWeapon > 3)
            {
                vCurrentWeapon = 1;
                vRoF = 0;
            }
            else if (vCurrentWeapon < 1)
            {
                vCurrentWeapon = 3;
                vRoF = 0;
            }

            // Both cooldowns count down one per frame. A shot sets vRoF and a knife sets
            // vKnifeDelay.
            if (vRoF > 0)
            {
                vRoF--;
            }

            if (vKnifeDelay > 0)
            {
                vKnifeDelay--;
            }

            // Runs before the reload button and shooting, so a reload that finishes this frame
            // already allows a shot this frame.
            ReloadingActivity();

            if (mGamePad.ButtonPushed(FlatRedBall.Input.Xbox360GamePad.Button.X))
            {
                ReloadActivity();
            }
            ShootingActivity();

            if (vKnifeDelay == 0 && mGamePad.ButtonPushed(FlatRedBall.Input.Xbox360GamePad.Button.LeftTrigger))
            {
                KnifingActivity();
            }
        }

        /// <summary>
        /// The knife starts at this human's position. Its rotation is RotationZ minus (270 + width
        /// / 2) degrees converted to radians, and it sweeps through the full width. Example: a
        /// width of 90 starts it 315 degrees (about 5.50 rad) back and sets vToRotate to π/2.
        /// </summary>
        private void KnifingActivity()
        {
            Knife tempKnife;
            tempKnife = AnotherZombieGame.Factories.KnifeFactory.CreateNew();
            tempKnife.vDamage = GlobalData.vKnifeDamage;
            tempKnife.vSpeed = GlobalData.vKnifeSpeed;
            tempKnife.Position = this.Position;
            tempKnife.RotationZ = (float)(RotationZ - (270 + GlobalData.vKnifeWidth / 2) * (Math.PI / 180));
            tempKnife.vToRotate = GlobalData.vKnifeWidth * (Math.PI / 180);
            vKnifeDelay = GlobalData.vKnifeDelay;
        }

        /// <summary>
        /// While not reloading, the timer is kept preloaded with the current weapon's reload time
        /// in frames, counted as seconds × 60. Once ReloadActivity sets vReloading, the timer
        /// counts down each frame and the flag clears on the frame after it reaches 0. Example: 1.5
        /// s gives 90 frames.
        /// </summary>
        private void ReloadingActivity()
        {
            if (vReloading == false)
            {
                if (vCurrentWeapon == 1)
                {
                    vReloadTimer = (int)(GlobalData.vPistolReloadTime * 60);
                }
                else if (vCurrentWeapon == 2)
                {
                    vReloadTimer = (int)(GlobalData.vSMGReloadTime * 60);
                }
                else if (vCurrentWeapon == 3)
                {
                    vReloadTimer = (int)(GlobalData.vShotgunReloadTime * 60);
                }
            }
            else if (vReloadTimer > 0)
            {
                vReloadTimer--;
            }
            else
            {

                vReloading = false;
            }
        }

        /// <summary>
        /// Ammo moves into the clip at once; the timer only blocks shooting afterwards. This
        /// applies only to the current weapon, and nothing happens when the clip is full or there
        /// is no spare ammo. Example: clip 12, loaded 5, spare 4 gives loaded 9 and spare 0. With
        /// spare 30 instead, it gives spare 23 and loaded 12.
        /// </summary>
        private void ReloadActivity()
        {
            if (vCurrentWeapon == 1 && GlobalData.vPistolClipSize != vPistolLoaded && vPistolSpare > 0)
            {
                if (vPistolSpare < GlobalData.vPistolClipSize - vPistolLoaded)
                {
                    vPistolLoaded += vPistolSpare;
                    vPistolSpare = 0;
                }
                else
                {
                    vPistolSpare = vPistolSpare - (GlobalData.vPistolClipSize - vPistolLoaded);
                    vPistolLoaded = GlobalData.vPistolClipSize;
                }
                vReloading = true;
                PistolReload.Play();
            }
            else if (vCurrentWeapon == 2 && GlobalData.vSMGClipSize != vSMGLoaded && vSMGSpare > 0)
            {
                if (vSMGSpare < GlobalData.vSMGClipSize - vSMGLoaded)
                {
                    vSMGLoaded += vSMGSpare;
                    vSMGSpare = 0;
                }
                else
                {
                    vSMGSpare = vSMGSpare - (GlobalData.vSMGClipSize - vSMGLoaded);
                    vSMGLoaded = GlobalData.vSMGClipSize;
                }
                vReloading = true;
                SMGReload.Play();
            }
            else if (vCurrentWeapon == 3 && GlobalData.vShotgunClipSize != vShotgunLoaded && vShotgunSpare > 0)
            {
                if (vShotgunSpare < GlobalData.vShotgunClipSize - vShotgunLoaded)
                {
                    vShotgunLoaded += vShotgunSpare;
                    vShotgunSpare = 0;
                }
                else
                {
                    vShotgunSpare = vShotgunSpare - (GlobalData.vShotgunClipSize - vShotgunLoaded);
                    vShotgunLoaded = GlobalData.vShotgunClipSize;
                }
                vReloading = true;
                ShotgunReload.Play();
            }
        }

        /// <summary>
        /// The SMG (weapon 2) fires every eligible frame while the trigger is held. The pistol and
        /// shotgun fire only on the frame the trigger is pushed. Any shot needs vReloading to be
        /// false and vRoF to be 0. An empty clip with spare ammo starts a reload instead of firing.
        /// </summary>
        private void ShootingActivity()
        {
            System.Random mrandom = new System.Random();


            if (mGamePad.ButtonDown(FlatRedBall.Input.Xbox360GamePad.Button.RightTrigger))
            {
                if (vCurrentWeapon == 2 && vReloading == false && vRoF == 0)
                {
                    if (vSMGLoaded > 0)
                    {
                        // Spray uses integer arithmetic. With accuracy 4, Next(40) gives 0 to 39,
                        // minus 20 gives -20 to 19, and dividing by 10 truncates to -2 to 1. Zero
                        // comes up most often, 19 times out of 40.
                        CreateABullet(2, ((mrandom.Next(GlobalData.vSMGAccuracy * 10) - ((GlobalData.vSMGAccuracy * 10) / 2)) / 10));
                        vRoF = GlobalData.vSMGRof;
                        vSMGLoaded--;
                        mGamePad.SetVibration(0, 0.7f);
                        vVibrateLimit = 10;
                    }
                    else if (vSMGSpare > 0)
                    {
                        ReloadActivity();
                    }
                    else
                    {
                        if (mGamePad.ButtonPushed(FlatRedBall.Input.Xbox360GamePad.Button.RightTrigger))
                        {
                            HumanGunEmpty.Play();
                        }
                    }

                }
                else if (mGamePad.ButtonPushed(FlatRedBall.Input.Xbox360GamePad.Button.RightTrigger))
                {
                    if (vCurrentWeapon == 3 && vReloading == false && vRoF == 0)
                    {
                        if (vShotgunLoaded > 0)
                        {
                            // One shell fires five bullets, each with its own independent spray
                            // value.
                            CreateABullet(3, ((mrandom.Next(GlobalData.vShotgunAccuracy * 10) - ((GlobalData.vShotgunAccuracy * 10) / 2)) / 10));
                            CreateABullet(3, ((mrandom.Next(GlobalData.vShotgunAccuracy * 10) - ((GlobalData.vShotgunAccuracy * 10) / 2)) / 10));
                            CreateABullet(3, ((mrandom.Next(GlobalData.vShotgunAccuracy * 10) - ((GlobalData.vShotgunAccuracy * 10) / 2)) / 10));
                            CreateABullet(3, ((mrandom.Next(GlobalData.vShotgunAccuracy * 10) - ((GlobalData.vShotgunAccuracy * 10) / 2)) / 10));
                            CreateABullet(3, ((mrandom.Next(GlobalData.vShotgunAccuracy * 10) - ((GlobalData.vShotgunAccuracy * 10) / 2)) / 10));
                            vRoF = GlobalData.vShotgunRof;
                            vShotgunLoaded--;
                            mGamePad.SetVibration(0.5f, 0.7f);
                            vVibrateLimit = 10;
                        }
                        else if (vShotgunSpare > 0)
                        {
                            ReloadActivity();
                        }
                        else
                        {
                            HumanGunEmpty.Play();
                        }
                    }
                    else if (vCurrentWeapon == 1 && vReloading == false && vRoF == 0)
                    {
                        if (vPistolLoaded > 0)
                        {
                            CreateABullet(1, ((mrandom.Next(GlobalData.vPistolAccuracy * 10) - ((GlobalData.vPistolAccuracy * 10) / 2)) / 10));
                            vRoF = GlobalData.vPistolRof;
                            vPistolLoaded--;
                            mGamePad.SetVibration(0, 0.5f);
                            vVibrateLimit = 10;
                        }
                        else if (vPistolSpare > 0)
                        {
                            ReloadActivity();
                        }
                        else
                        {
                            HumanGunEmpty.Play();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Weapon 1, 2 or 3 selects damage, speed and sound; any other value leaves damage and
        /// speed at 0 and plays no sound. Only X and Y are copied from this human, and the heading
        /// comes from RotationZ.
        /// </summary>
        private void CreateABullet(int Weapon, float Spray)
        {
            int tempDamage = 0;
            float tempSpeed = 0;
            Bullet tempBullet;
            tempBullet = AnotherZombieGame.Factories.BulletFactory.CreateNew();
            if (Weapon == 1)
            {
                tempDamage = GlobalData.vPistolDamage;
                tempSpeed = GlobalData.vPistolSpeed;
                tempBullet.PlayPistolSound();
            }
            if (Weapon == 2)
            {
                tempDamage = GlobalData.vSMGDamage;
                tempSpeed = GlobalData.vSMGSpeed;
                tempBullet.PlaySMGSound();
            }
            if (Weapon == 3)
            {
                tempDamage = GlobalData.vShotgunDamage;
                tempSpeed = GlobalData.vShotgunSpeed;
                tempBullet.PlayShotgunSound();
            }
            tempBullet.vTargetRotation = RotationZ;
            tempBullet.X = this.X;
            tempBullet.Y = this.Y;
            tempBullet.vSpray = Spray;
            tempBullet.vDamage = tempDamage;
            tempBullet.vSpeed = tempSpeed;
        }

        /// <summary>
        /// Copied every frame. The HUD gets only the loaded and spare ammo of the current weapon.
        /// </summary>
        private void HUDActivity()
        {
            ThisPlayersHUD.vPosition = Position;
            ThisPlayersHUD.vScore = vPoints;
            ThisPlayersHUD.vHealth = vHealth;
            ThisPlayersHUD.vIsReloading = vReloading;
            ThisPlayersHUD.vReloadTimer = vReloadTimer;
            ThisPlayersHUD.vHasSprint = vHasSprint;
            ThisPlayersHUD.vSprintLeft = vSprintLeft;
            ThisPlayersHUD.vCurrentWeapon = vCurrentWeapon;
            if (vCurrentWeapon == 1)
            {
                ThisPlayersHUD.vCurrentWeaponLoaded = vPistolLoaded;
                ThisPlayersHUD.vCurrentWeaponSpare = vPistolSpare;
            }
            else if (vCurrentWeapon == 2)
            {
                ThisPlayersHUD.vCurrentWeaponLoaded = vSMGLoaded;
                ThisPlayersHUD.vCurrentWeaponSpare = vSMGSpare;
            }
            else if (vCurrentWeapon == 3)
            {
                ThisPlayersHUD.vCurrentWeaponLoaded = vShotgunLoaded;
                ThisPlayersHUD.vCurrentWeaponSpare = vShotgunSpare;
            }
        }

        /// <summary>
        /// Without sprint, the normal speed always applies. With sprint, pressing the left stick in
        /// while vSprintLeft is above 0 uses the sprint speed and spends one frame of sprint.
        /// Otherwise vSprintRecharge counts up to GlobalData.vSprintRecharge and then refills
        /// vSprintLeft completely. Example: a recharge of 120 refills on the 121st non-sprint
        /// frame.
        /// </summary>
        private void MovementActivity()
        {
            if (vHasSprint == false)
            {
                ControlPositionedObjectNoDepth(this, vMovementSpeed);
            }
            else
            {
                if (vHasSprint == true && vSprintLeft > 0 && mGamePad.ButtonDown(FlatRedBall.Input.Xbox360GamePad.Button.LeftStick))
                {
                    ControlPositionedObjectNoDepth(this, vSprintingSpeed);
                    vSprintLeft--;
                }
                else
                {
                    ControlPositionedObjectNoDepth(this, vMovementSpeed);
                    if (vSprintRecharge < GlobalData.vSprintRecharge)
                    {
                        vSprintRecharge++;
                    }
                    else
                    {
                        vSprintRecharge = 0;
                        vSprintLeft = GlobalData.vSprintLength;
                    }
                }
            }

            Microsoft.Xna.Framework.Vector2 directionPosition;

            directionPosition.X = mGamePad.RightStick.Position.X;
            directionPosition.Y = mGamePad.RightStick.Position.Y;

            // The right stick sets the facing when either axis is beyond the 0.25 dead zone.
            // Otherwise the left stick is used, and if neither is pushed the facing is kept.
            // Example: stick up (0, 1) gives -π/2, and stick right (1, 0) gives -π.
            if (directionPosition.X > 0.25f || directionPosition.X < -0.25f || directionPosition.Y > 0.25f || directionPosition.Y < -0.25f)
            {
                RotationZ = (float)(-System.Math.Atan2(directionPosition.X, directionPosition.Y)
                    - System.Math.PI / 2.0f);
            }
            else
            {
                directionPosition.X = mGamePad.LeftStick.Position.X;
                directionPosition.Y = mGamePad.LeftStick.Position.Y;
              if (directionPosition.X > 0.25f || directionPosition.X < -0.25f || directionPosition.Y > 0.25f || directionPosition.Y < -0.25f)
                RotationZ = (float) (-System.Math.Atan2(directionPosition.X, directionPosition.Y) 
                    - System.Math.PI / 2.0f);
            }
        }

        /// <summary>
        /// Centres camera 0 on the object, 0.5 below it in Y, then sets velocity to stick position
        /// × speed. The velocity is applied by the engine later, so the camera uses this frame's
        /// position.
        /// </summary>
        public void ControlPositionedObjectNoDepth(
            FlatRedBall.PositionedObject positionedObject, float velocity)
        {
            SpriteManager.Cameras[0].X = positionedObject.X;
            SpriteManager.Cameras[0].Y = (positionedObject.Y - 0.5f);
            positionedObject.XVelocity = mGamePad.LeftStick.Position.X * velocity;
            positionedObject.YVelocity = mGamePad.LeftStick.Position.Y * velocity;
        }


        #region Extra Methods
        /// <summary>
        /// UnloadStaticContent never resets this flag. After one global load, every later
        /// non-global load throws.
        /// </summary>
        private static bool HasBeenLoadedWithGlobalContentManager = false;
        /// <summary>
        /// Guards the unload-hook registration inside LoadStaticContent.
        /// </summary>
        private static object mLockObject = new object();
        private static bool mHasRegisteredUnload = false;
        private static bool IsStaticContentLoaded = false;
        #endregion

        #region Life Cycle Methods

         /// <summary>
         /// 1 is the pistol, 2 the SMG and 3 the shotgun, as WeaponActivity keeps it in that range.
         /// </summary>
         private int vCurrentWeapon;
         /// <summary>
         /// Runs 1 to 10 and is stepped once per frame in CustomActivity.
         /// </summary>
         private int v10Ticker;
        /// <summary>
        /// Spent by door and stall purchases. It is public, so other code can add points.
        /// </summary>
        public int vPoints;
        /// <summary>
        /// Below 1, Vibration keeps the pad shaking.
        /// </summary>
        public int vHealth;
        public bool vWantToPause;
        public bool vDead;
        private int vPistolSpare;
        private int vPistolLoaded;
        private int vSMGSpare;
        private int vSMGLoaded;
        private int vShotgunSpare;
        private int vShotgunLoaded;
        private int vKnifeDelay;
        private bool vReloading;
        private int vReloadTimer;
        /// <summary>
        /// Frames left before the next shot is allowed.
        /// </summary>
        private int vRoF;
        /// <summary>
        /// Keeps the buy prompt visible between BuyingActivity's check frames.
        /// </summary>
        private bool vNoSpasmBuy;
        /// <summary>
        /// Frames left before Vibration stops the motors.
        /// </summary>
        private int vVibrateLimit;
        private bool vHasSprint;
        /// <summary>
        /// Frames of sprint left, refilled to GlobalData.vSprintLength once the recharge is
        /// complete.
        /// </summary>
        private int vSprintLeft;
        private int vSprintRecharge;

        /// <summary>
        /// Taken from GlobalData in CustomInitialize. All input and vibration in this class go
        /// through it.
        /// </summary>
        private Xbox360GamePad mGamePad;

		#endregion
	}
}
