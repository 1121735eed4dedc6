/*
 * Defines a door entity and the static factory that builds it. The door's collision shapes and
 * scene are loaded once and shared by every door. Each instance clones a body polygon, a buy-area
 * polygon and two avoidance rectangles from that shared content and attaches them to itself. Each
 * frame, Activity hides the door's scene while it is opened. For timed doors it also counts
 * elapsed seconds until vTime closes the door again. Doors are meant to be built through
 * DoorFactory.CreateNew, after DoorFactory.Initialize has supplied a content manager name.
 */
using System;
using System.Collections.Generic;
using FlatRedBall;
using FlatRedBall.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using FlatRedBall.Input;
using FlatRedBall.Instructions;
using FlatRedBall.Math;
// Generated Usings
using Microsoft.Xna.Framework.Audio;
using Color = Microsoft.Xna.Framework.Color;


using Microsoft.Xna.Framework.Graphics;
namespace AnotherZombieGame.Entities
{
	/// <summary>
	/// Implements IPoolable, so Index and Used can be tracked by a pool. Destroy hands a door
	/// marked Used back to the factory before tearing down its parts.
	/// </summary>
	public class Door : FlatRedBall.PositionedObject, FlatRedBall.Graphics.IDestroyable, AnotherZombieGame.Performance.IPoolable
	{
		#region Enums
		
		#endregion
		#region Fields
        /// <summary>
        /// Shape collection shared by all doors and used only as a template; each instance clones
        /// the shapes it needs from it.
        /// </summary>
        private static FlatRedBall.Math.Geometry.ShapeCollection Collision;
		/// <summary>
		/// Scene template shared by all doors; each door works on its own clone held in
		/// SpriteObject.
		/// </summary>
		private static FlatRedBall.Scene SceneFile3d1;
		private FlatRedBall.Math.Geometry.Polygon mBody;
		private FlatRedBall.Math.Geometry.Polygon mBuySpace;
		/// <summary>
		/// This door's private clone of the shared scene; CustomActivity hides it while the door is
		/// opened.
		/// </summary>
		private FlatRedBall.Scene SpriteObject;
		private FlatRedBall.Math.Geometry.AxisAlignedRectangle mVerticalAvoid;
		private FlatRedBall.Math.Geometry.AxisAlignedRectangle mHorizontalAvoid;
        protected bool mIsPaused;
		/// <summary>
		/// When true, an opened door closes itself again once vTimer reaches vTime.
		/// </summary>
		public bool vTimed;

		public bool vOpened;

		public int vPrice;

		/// <summary>
		/// Number of seconds an opened timed door stays open. It is compared with the float vTimer,
		/// so a value of 5 closes the door on the first frame at which at least 5 seconds have
		/// accumulated.
		/// </summary>
		public int vTime;

		/// <summary>
		/// Seconds accumulated since a timed door opened; reset to 0 by CustomInitialize and
		/// whenever the door closes.
		/// </summary>
		private float vTimer;

		/// <summary>
		/// Set once door content has been loaded through the global content manager; any later load
		/// with a different manager then throws.
		/// </summary>
		private static bool HasBeenLoadedWithGlobalContentManager = false;
		private static object mLockObject = new object();
		private static bool mHasRegisteredUnload = false;
		/// <summary>
		/// Makes LoadStaticContent load the files only once, until UnloadStaticContent clears this
		/// flag.
		/// </summary>
		private static bool IsStaticContentLoaded = false;

		#endregion
		#region Properties

        /// <summary>
        /// Static, so it is shared by every door; each constructor call and LoadStaticContent
        /// overwrite it with the latest name.
        /// </summary>
        public static string ContentManagerName { get; set; }
		public FlatRedBall.Math.Geometry.Polygon Body
		{
			get
			{
				return mBody;
			}
		}
		public FlatRedBall.Math.Geometry.Polygon BuySpace
		{
			get
			{
				return mBuySpace;
			}
		}
		public FlatRedBall.Math.Geometry.AxisAlignedRectangle VerticalAvoid
		{
			get
			{
				return mVerticalAvoid;
			}
		}
		public FlatRedBall.Math.Geometry.AxisAlignedRectangle HorizontalAvoid
		{
			get
			{
				return mHorizontalAvoid;
			}
		}
		/// <summary>
		/// Write-only; CustomActivity assigns it every frame.
		/// </summary>
		public bool SpriteObjectVisible
		{
			set
			{
				SpriteObject.Visible = value;
			}
		}

		/// <summary>
		/// Pool bookkeeping required by IPoolable; Destroy reads Used to decide whether to return
		/// the door to the factory.
		/// </summary>
		public int Index { get; set; }
		public bool Used { get; set; }
		#endregion
		#region Events
		
		#endregion

		public Door(string contentManagerName) : 
			this(contentManagerName, true)
		{
		}
		protected FlatRedBall.Graphics.Layer LayerProvidedByContainer = null; 
        public  Door(string contentManagerName, bool addToManagers) 
		{
			ContentManagerName = contentManagerName;
			InitializeEntity(addToManagers);
		}
		/// <summary>
		/// The order matters. Static content must be loaded before anything is cloned, and the
		/// clones must exist before PostInitialize hides them and AddToManagers attaches them.
		/// Passing false for addToManagers defers registration so the caller can choose a layer, as
		/// DoorFactory.CreateNew does.
		/// </summary>
		protected virtual void InitializeEntity(bool addToManagers)
		{
			// Generated Initialize
			LoadStaticContent(ContentManagerName);
			SpriteObject = SceneFile3d1.Clone();
			// Marks each text in the cloned scene for pixel-perfect positioning.
			for (int i = 0; i < SpriteObject.Texts.Count; i++)
			{
				SpriteObject.Texts[i].AdjustPositionForPixelPerfectDrawing = true;
			}
			// FindByName returns the shared template shape, and Clone gives this door an
			// independent copy that it can move and remove.
			mBody = Collision.Polygons.FindByName("Polygon1").Clone();
			mBuySpace = Collision.Polygons.FindByName("BuySpace").Clone();
			mVerticalAvoid = Collision.AxisAlignedRectangles.FindByName("AxisAlignedRectangle2").Clone();
			mHorizontalAvoid = Collision.AxisAlignedRectangles.FindByName("AxisAlignedRectangle1").Clone();
			PostInitialize();
			if (addToManagers)
			{
				AddToManagers(null);
			}
		}
		/// <summary>
		/// Records the layer and registers the door for per-frame updates. It then adds and
		/// attaches every part, and only after that does CustomInitialize reset the opened state
		/// and the timer.
		/// </summary>
		public virtual void AddToManagers (FlatRedBall.Graphics.Layer layerToAddTo)
		{
			LayerProvidedByContainer = layerToAddTo;
			FlatRedBall.SpriteManager.AddPositionedObject(this);
			AddToManagersBottomUp(layerToAddTo);
			CustomInitialize();
		}
		/// <summary>
		/// CustomActivity runs first, so this frame's visibility and timer changes are in place
		/// before the scene is managed.
		/// </summary>
		public virtual void Activity()
		{
			// Generated Activity
			CustomActivity();
			SpriteObject.ManageAll();
		}
        /// <summary>
        /// Unregisters the door, returns it to the factory if it is pooled, and then removes each
        /// shape and the scene from their managers. The null checks skip any part that is absent.
        /// </summary>
        public virtual void Destroy()
        {
			// Generated Destroy
			FlatRedBall.SpriteManager.RemovePositionedObject(this);
			if (Used)
			{
				AnotherZombieGame.Factories.DoorFactory.MakeUnused(this, false);
			}
			if (Body != null)
			{
				FlatRedBall.Math.Geometry.ShapeManager.Remove(Body);
			}
			if (BuySpace != null)
			{
				FlatRedBall.Math.Geometry.ShapeManager.Remove(BuySpace);
			}
			if (SpriteObject != null)
			{
				SpriteObject.RemoveFromManagers(false);
			}
			if (VerticalAvoid != null)
			{
				FlatRedBall.Math.Geometry.ShapeManager.Remove(VerticalAvoid);
			}
			if (HorizontalAvoid != null)
			{
				FlatRedBall.Math.Geometry.ShapeManager.Remove(HorizontalAvoid);
			}
			CustomDestroy();
        }
        /// <summary>
        /// Collision and avoidance shapes are hidden, so only the cloned scene is drawn.
        /// </summary>
        public virtual void PostInitialize ()
        {
			// Generated PostInitialize
			Body.Visible = false;
			BuySpace.Visible = false;
			VerticalAvoid.Visible = false;
			HorizontalAvoid.Visible = false;
		}
		/// <summary>
		/// Temporarily zeroes the door's position and rotation. AttachTo with true then stores each
		/// child's offset from the template layout, not from wherever the door currently sits.
		/// Restoring the saved transform afterwards carries all the children along with the door.
		/// </summary>
		public virtual void AddToManagersBottomUp (FlatRedBall.Graphics.Layer layerToAddTo)
		{
			// Generated AddToManagersBottomUp
			float oldrotationx = this.RotationX;
			float oldrotationy = this.RotationY;
			float oldrotationz = this.RotationZ;
			float oldx = X;
			float oldy = Y;
			float oldz = Z;


			X = 0f;
			Y = 0f;
			Z = 0f;
			RotationX = 0f;
			RotationY = 0f;
			RotationZ = 0f;

			FlatRedBall.Math.Geometry.ShapeManager.AddToLayer(mBody, layerToAddTo);
			mBody.Visible = false;
			// Attaches the shape only when it has no parent, so a shape that is already attached
			// keeps its existing parent.
			if (mBody.Parent == null)
			{
				mBody.AttachTo(this, true);
			}
			FlatRedBall.Math.Geometry.ShapeManager.AddToLayer(mBuySpace, layerToAddTo);
			mBuySpace.Visible = false;
			if (mBuySpace.Parent == null)
			{
				mBuySpace.AttachTo(this, true);
			}
			SpriteObject.AddToManagers(layerToAddTo);
			// Attaches every scene object that has no parent yet, keeping its layout offset
			// relative to the door.
			SpriteObject.AttachAllDetachedTo(this, true);
			FlatRedBall.Math.Geometry.ShapeManager.AddToLayer(mVerticalAvoid, layerToAddTo);
			mVerticalAvoid.Visible = false;
			if (mVerticalAvoid.Parent == null)
			{
				mVerticalAvoid.AttachTo(this, true);
			}
			FlatRedBall.Math.Geometry.ShapeManager.AddToLayer(mHorizontalAvoid, layerToAddTo);
			mHorizontalAvoid.Visible = false;
			if (mHorizontalAvoid.Parent == null)
			{
				mHorizontalAvoid.AttachTo(this, true);
			}

			X = oldx;
			Y = oldy;
			Z = oldz;
			RotationX = oldrotationx;
			RotationY = oldrotationy;
			RotationZ = oldrotationz;
		}
		/// <summary>
		/// Updates attached children first, so their final positions are the ones frozen when the
		/// door and its scene stop being updated automatically.
		/// </summary>
		public virtual void ConvertToManuallyUpdated ()
		{
			// Generated ConvertToManuallyUpdated
			ForceUpdateDependenciesDeep();
			FlatRedBall.SpriteManager.ConvertToManuallyUpdated(this);
			SpriteObject.ConvertToManuallyUpdated();
		}
		/// <summary>
		/// Loads the collision shapes and the scene once per load cycle. For a non-global manager
		/// it registers UnloadStaticContent, so unloading that manager resets the door's statics.
		/// Example: loading first with a screen's manager and later with the global one succeeds,
		/// while the reverse order throws.
		/// </summary>
		public static void LoadStaticContent (string contentManagerName)
		{
			ContentManagerName = contentManagerName;
			// Generated LoadStaticContent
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
					// Registers the unload hook at most once until UnloadStaticContent resets the
					// flag; the global manager never gets a hook.
					if (mHasRegisteredUnload == false && ContentManagerName != FlatRedBall.FlatRedBallServices.GlobalContentManager)
					{
						FlatRedBall.FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("DoorStaticUnload", UnloadStaticContent);
						mHasRegisteredUnload = true;
					}
				}
				// Becomes true when at least one of the two files was not already in the manager
				// before this call.
				bool registerUnload = false;
				if (!FlatRedBall.FlatRedBallServices.IsLoaded<FlatRedBall.Math.Geometry.ShapeCollection>(@"content/entities/door/collision.shcx", ContentManagerName))
				{
					registerUnload = true;
				}
				Collision = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Math.Geometry.ShapeCollection>(@"content/entities/door/collision.shcx", ContentManagerName);
				if (!FlatRedBall.FlatRedBallServices.IsLoaded<FlatRedBall.Scene>(@"content/entities/door/scenefile3d1.scnx", ContentManagerName))
				{
					registerUnload = true;
				}
				SceneFile3d1 = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Scene>(@"content/entities/door/scenefile3d1.scnx", ContentManagerName);
				// A second guarded registration; mHasRegisteredUnload turns it into a no-op when
				// the earlier block has already registered.
				if (registerUnload && ContentManagerName != FlatRedBall.FlatRedBallServices.GlobalContentManager)
				{
					lock (mLockObject)
					{
						if (mHasRegisteredUnload == false && ContentManagerName != FlatRedBall.FlatRedBallServices.GlobalContentManager)
						{
							FlatRedBall.FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("DoorStaticUnload", UnloadStaticContent);
							mHasRegisteredUnload = true;
						}
					}
				}
				CustomLoadStaticContent(contentManagerName);
			}
		}
		/// <summary>
		/// Clears both flags so that the next LoadStaticContent reloads the files and registers the
		/// hook again. It then removes and drops the shared templates. RemoveFromManagers receives
		/// true unless ContentManagerName is the literal "Global".
		/// </summary>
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
		/// <summary>
		/// Looks up the two static templates by name and returns null for any other name.
		/// </summary>
		public static object GetStaticMember (string memberName)
		{
			switch(memberName)
			{
				case  "Collision":
					return Collision;
				case  "SceneFile3d1":
					return SceneFile3d1;
			}
			return null;
		}
		/// <summary>
		/// Same lookup as GetStaticMember, but reachable only from inside the class.
		/// </summary>
		private object GetMember (string memberName)
		{
			switch(memberName)
			{
				case  "Collision":
					return Collision;
				case  "SceneFile3d1":
					return SceneFile3d1;
			}
			return null;
		}
		public override void Pause (InstructionList instructions)
		{
			base.Pause(instructions);
			// Records the pause only after the base class has handled the instruction list.
			mIsPaused = true;
		}

        /// <summary>
        /// Exempts the door and each of its five parts from instruction pausing.
        /// </summary>
        public virtual void SetToIgnorePausing()
        {
			InstructionManager.IgnorePausingFor(this);
			InstructionManager.IgnorePausingFor(Body);
			InstructionManager.IgnorePausingFor(BuySpace);
			InstructionManager.IgnorePausingFor(SpriteObject);
			InstructionManager.IgnorePausingFor(VerticalAvoid);
			InstructionManager.IgnorePausingFor(HorizontalAvoid);
        }

        #region Factory Methods
        #endregion
		/// <summary>
		/// Every door starts closed with its timer at zero, and this also happens each time
		/// AddToManagers runs.
		/// </summary>
		private void CustomInitialize()
		{
			vOpened = false;
			vTimer = 0;
		}
		/// <summary>
		/// The scene is visible exactly when the door is closed. Example: with vTime 3 at 60 frames
		/// per second, vTimer grows by about 0.0167 per frame. The door closes on the first frame
		/// that finds vTimer at 3 or more, and vTimer then returns to 0.
		/// </summary>
		private void CustomActivity()
		{
			SpriteObjectVisible = !vOpened;

			if(vTimed == true && vOpened == true)
			{
				if(vTimer >= vTime)
				{
					vOpened = false;
					vTimer = 0;
				}
				else
				{vTimer += TimeManager.SecondDifference;}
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
namespace AnotherZombieGame.Factories
{
	/// <summary>
	/// All of its state is static and shared across the game. Initialize must be called with a
	/// non-empty content manager name before CreateNew, and Destroy clears that state again.
	/// </summary>
	public static class DoorFactory
	{
		
		#region Fields
        public static string mContentManagerName;
		static FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.Door> mScreenListReference;
		/// <summary>
		/// Cleared by Destroy and filled by FactoryInitialize.
		/// </summary>
		static AnotherZombieGame.Performance.PoolList<AnotherZombieGame.Entities.Door> mPool = new AnotherZombieGame.Performance.PoolList<AnotherZombieGame.Entities.Door>();
        #endregion
		#region Events
		/// <summary>
		/// Optional hook called with each door after it has been added to managers and to the
		/// screen list.
		/// </summary>
		public static System.Action<AnotherZombieGame.Entities.Door> EntitySpawned;
		#endregion
        #region Factory Methods
		public static AnotherZombieGame.Entities.Door CreateNew()
		{
			return CreateNew(null);
		}
		/// <summary>
		/// Constructs the door without adding it, then adds it on the given layer. After that it
		/// appends the door to the screen list if one was supplied and raises EntitySpawned.
		/// </summary>
		public static AnotherZombieGame.Entities.Door CreateNew(FlatRedBall.Graphics.Layer layer)
		{
			if(string.IsNullOrEmpty(mContentManagerName))
			{ throw new System.Exception("You must first initialize the factory to use it."); }
			AnotherZombieGame.Entities.Door instance = null;
			instance = new AnotherZombieGame.Entities.Door(mContentManagerName, false);
			instance.AddToManagers(layer);
			if (mScreenListReference != null)
			{
				mScreenListReference.Add(instance);
			}
			if (EntitySpawned != null)
			{
				EntitySpawned(instance);
			}
			return instance;
		}
		/// <summary>
		/// A null list is allowed; new doors are then simply not added to any screen list.
		/// </summary>
		public static void Initialize(FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.Door> listFromScreen, string contentManager)
		{
			mContentManagerName = contentManager;
			mScreenListReference = listFromScreen;
		}
		public static void Destroy()
		{
			mContentManagerName = null;
			mScreenListReference = null;
			mPool.Clear();
			EntitySpawned = null;
		}


        /// <summary>
        /// Prebuilds 20 doors into the pool using the current content manager name, without adding
        /// them to managers.
        /// </summary>
        private static void FactoryInitialize()
        {
            for (int i = 0; i < 20; i++)
            {
                AnotherZombieGame.Entities.Door instance = new AnotherZombieGame.Entities.Door(mContentManagerName, false);
                mPool.AddToPool(instance);
			}
		}

		public static void MakeUnused(AnotherZombieGame.Entities.Door objectToMakeUnused)
		{
		   MakeUnused(objectToMakeUnused, true);
		}
		public static void MakeUnused(AnotherZombieGame.Entities.Door objectToMakeUnused, bool callDestroy)
		{
			objectToMakeUnused.Destroy();
		}
        #endregion
		#region Private Methods


		#endregion
	}
}
