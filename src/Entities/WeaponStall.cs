namespace AnotherZombieGame.Entities
{
	/// <summary>
	/// A stall the player buys from while his body touches Body. vWeaponForSale picks what it
	/// sells (1 Laser ammo, 2 Focus Beam ammo, 3 Cluster Cannon ammo, 4 Boost) and vPlanet which
	/// of the four planet sprites it shows.
	/// </summary>
	public class WeaponStall : FlatRedBall.PositionedObject, FlatRedBall.Graphics.IDestroyable, AnotherZombieGame.Performance.IPoolable
	{
		#region Fields
		/// <summary>
		/// These statics are shared templates for all stalls. Each instance clones its own shape
		/// and scene from them.
		/// </summary>
		private static FlatRedBall.Math.Geometry.ShapeCollection Collision;
		private static FlatRedBall.Scene SceneFile3d1;
		private FlatRedBall.Math.Geometry.Circle mBody;
		private FlatRedBall.Scene SpriteObject;

		public int vWeaponForSale;

		public int vPlanet;

		/// <summary>
		/// These follow vWeaponForSale from GlobalData's tuning. Boost has no ammo, so its vAmmo
		/// is 0.
		/// </summary>
		public int vPrice;

		public int vAmmo;

		private static bool HasBeenLoadedWithGlobalContentManager = false;
		private static object mLockObject = new object();
		private static bool mHasRegisteredUnload = false;
		private static bool IsStaticContentLoaded = false;

		#endregion
		#region Properties

		public static string ContentManagerName { get; set; }
		public FlatRedBall.Math.Geometry.Circle Body
		{
			get
			{
				return mBody;
			}
		}

		public int Index { get; set; }
		public bool Used { get; set; }
		#endregion

		public WeaponStall(string contentManagerName, bool addToManagers)
		{
			ContentManagerName = contentManagerName;
			InitializeEntity(addToManagers);
		}
		protected virtual void InitializeEntity(bool addToManagers)
		{
			LoadStaticContent(ContentManagerName);
			SpriteObject = SceneFile3d1.Clone();
			mBody = Collision.Circles.FindByName("Circle1").Clone();
			PostInitialize();
			if (addToManagers)
			{
				AddToManagers(null);
			}
		}
		public virtual void AddToManagers (FlatRedBall.Graphics.Layer layerToAddTo)
		{
			FlatRedBall.SpriteManager.AddPositionedObject(this);
			AddToManagersBottomUp(layerToAddTo);
		}
		public virtual void Activity()
		{
			CustomActivity();
			SpriteObject.ManageAll();
		}
		public virtual void Destroy()
		{
			FlatRedBall.SpriteManager.RemovePositionedObject(this);
			if (Used)
			{
				AnotherZombieGame.Factories.WeaponStallFactory.MakeUnused(this, false);
			}
			if (Body != null)
			{
				FlatRedBall.Math.Geometry.ShapeManager.Remove(Body);
			}
			if (SpriteObject != null)
			{
				SpriteObject.RemoveFromManagers(false);
			}
		}
		public virtual void PostInitialize ()
		{
			Body.Visible = false;
		}
		public virtual void AddToManagersBottomUp (FlatRedBall.Graphics.Layer layerToAddTo)
		{
			// Stalls are always built new at the origin, so the body and scene keep the offsets
			// from their files.
			FlatRedBall.Math.Geometry.ShapeManager.AddToLayer(mBody, layerToAddTo);
			mBody.Visible = false;
			mBody.AttachTo(this, true);
			SpriteObject.AddToManagers(layerToAddTo);
			SpriteObject.AttachAllDetachedTo(this, true);
		}
		public virtual void ConvertToManuallyUpdated ()
		{
			ForceUpdateDependenciesDeep();
			FlatRedBall.SpriteManager.ConvertToManuallyUpdated(this);
			SpriteObject.ConvertToManuallyUpdated();
		}
		public static void LoadStaticContent (string contentManagerName)
		{
			ContentManagerName = contentManagerName;
			if (contentManagerName == FlatRedBall.FlatRedBallServices.GlobalContentManager)
			{
				HasBeenLoadedWithGlobalContentManager = true;
			}
			else if (HasBeenLoadedWithGlobalContentManager)
			{
				throw new System.Exception("This type has been loaded with a Global content manager, then loaded with a non-global.  This can lead to a lot of bugs");
			}
			if(!IsStaticContentLoaded)
			{
				IsStaticContentLoaded = true;
				lock (mLockObject)
				{
					if (mHasRegisteredUnload == false && ContentManagerName != FlatRedBall.FlatRedBallServices.GlobalContentManager)
					{
						FlatRedBall.FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("WeaponStallStaticUnload", UnloadStaticContent);
						mHasRegisteredUnload = true;
					}
				}
				Collision = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Math.Geometry.ShapeCollection>(@"content/entities/weaponstall/collision.shcx", ContentManagerName);
				SceneFile3d1 = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Scene>(@"content/entities/weaponstall/scenefile3d1.scnx", ContentManagerName);
			}
		}
		public static void UnloadStaticContent ()
		{
			IsStaticContentLoaded = false;
			mHasRegisteredUnload = false;

			if (Collision != null)
			{
				Collision.RemoveFromManagers(ContentManagerName != "Global");
				Collision = null;
			}
			if (SceneFile3d1 != null)
			{
				SceneFile3d1.RemoveFromManagers(ContentManagerName != "Global");
				SceneFile3d1 = null;
			}
		}

		private void CustomActivity()
		{
			// GameScreen sets vWeaponForSale and vPlanet after CreateNew, so the price, the amount
			// and the planet shown are brought in line every frame.
			if (vWeaponForSale == 1)
			{
				vPrice = GlobalData.vPistolAmmoPrice;
				vAmmo = GlobalData.vPistolMaximumSpareAmmo;
			}
			else if (vWeaponForSale == 2)
			{
				vPrice = GlobalData.vSMGAmmoPrice;
				vAmmo = GlobalData.vSMGMaximumSpareAmmo;
			}
			else if (vWeaponForSale == 3)
			{
				vPrice = GlobalData.vShotgunAmmoPrice;
				vAmmo = GlobalData.vShotgunMaximumSpareAmmo;
			}
			else if (vWeaponForSale == 4)
			{
				vPrice = GlobalData.vSprintPrice;
				vAmmo = 0;
			}

			for (int i = 1; i < 5; i++)
			{
				SpriteObject.Sprites.FindByName("planet" + i).Visible = (i == vPlanet);
			}
		}
	}
}
