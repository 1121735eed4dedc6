/*
 * Defines a pooled bullet that owns a collision polygon and a cloned scene, and picks its own
 * direction, lifetime and shot sounds. A shape collection, nine sound effects and a scene are
 * loaded once per load cycle as static content. Each bullet clones the polygon and scene from that
 * content, and AddToManagers attaches them and resets the flight state. On its first Activity the
 * bullet turns its rotation, spray and speed into a fixed velocity. It destroys itself after five
 * seconds of frame time, and Destroy hands a bullet marked Used back to BulletFactory before
 * removing its parts from the managers.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using FlatRedBall.Graphics;
using FlatRedBall.Input;
using FlatRedBall.Instructions;
using Microsoft.Xna.Framework.Media;
using FlatRedBall.Math;

namespace AnotherZombieGame.Entities
{
    public class Bullet : FlatRedBall.PositionedObject, FlatRedBall.Graphics.IDestroyable, AnotherZombieGame.Performance.IPoolable
    {
        #region Enums

        #endregion
        #region Fields

        /// <summary>
        /// Static content shared by every Bullet. LoadStaticContent fills these fields and
        /// UnloadStaticContent nulls them, so instance code that reads them after an unload sees
        /// null.
        /// </summary>
        static FlatRedBall.Math.Geometry.ShapeCollection Collision;
        static SoundEffect Pistol1;
        static SoundEffect Pistol2;
        static SoundEffect Pistol3;
        static SoundEffect SMG1;
        static SoundEffect SMG2;
        static SoundEffect SMG3;
        static SoundEffect Shotgun1;
        static SoundEffect Shotgun2;
        static SoundEffect Shotgun3;
        static FlatRedBall.Scene SceneFile3d1;
        /// <summary>
        /// Per-instance clone of the polygon named Polygon1 from Collision. It is exposed as Body
        /// and stays hidden once PostInitialize runs.
        /// </summary>
        FlatRedBall.Math.Geometry.Polygon mBody;
        /// <summary>
        /// Per-instance clone of SceneFile3d1. It is attached to the bullet and updated every frame
        /// by Activity.
        /// </summary>
        FlatRedBall.Scene SpriteObject;
        
        // This is made static so that static lazy-loaded content can access it.
        public static string ContentManagerName {get; set;}
        protected bool mIsPaused;

        /// <summary>
        /// Base direction in radians. CustomInitialize resets it to zero, so it must be set after
        /// AddToManagers and before the first Activity, or the shot uses angle zero.
        /// </summary>
        public float vTargetRotation;
        /// <summary>
        /// Stays true until the first CustomActivity after initialization turns rotation, spray and
        /// speed into a velocity. Changes to those fields after that frame do not alter the
        /// bullet's motion.
        /// </summary>
        bool directionPending;
        /// <summary>
        /// Seconds of life left, reduced by each frame's duration. CustomInitialize starts it at
        /// 5.0.
        /// </summary>
        double amountOfTimeLeft;
        /// <summary>
        /// Spray offset in degrees, converted to radians and added to vTargetRotation.
        /// </summary>
        public float vSpray;
        /// <summary>
        /// Magnitude of the velocity set on the first frame.
        /// </summary>
        public float vSpeed;
        public int vDamage;
        
        #endregion

        #region Properties

        public FlatRedBall.Math.Geometry.Polygon Body
        {
            get
            {
                return mBody;
            }
        }

        /// <summary>
        /// Pool bookkeeping required by IPoolable. Destroy checks Used to decide whether to hand
        /// the bullet back to BulletFactory.
        /// </summary>
        public int Index { get; set; }
        public bool Used { get; set; }

        #endregion

        #region Events

        #endregion

        // This is needed for when a base type adds itself to a layer
        // When using a factory, we don't want the base type to add
        // itself to a layer because the child type will do so itself.
        protected FlatRedBall.Graphics.Layer LayerProvidedByContainer = null;
        /// <summary>
        /// Unnegated velocity components from the direction calculation. The velocity actually
        /// applied is their negation.
        /// </summary>
        float XVelo = 0f;
        float YVelo = 0f;
        /// <summary>
        /// Per-instance generator, used only to pick one of three shot sounds.
        /// </summary>
        Random rand = new Random();

        public Bullet(string contentManagerName) : 
            this(contentManagerName, true)
        {

        }

        /// <summary>
        /// Sets the shared static ContentManagerName, so the most recent construction decides which
        /// content manager later static loads use.
        /// </summary>
        public Bullet(string contentManagerName, bool addToManagers) 
        {
            ContentManagerName = contentManagerName;
            InitializeEntity(addToManagers);
        }

        /// <summary>
        /// The order matters. Static content must be loaded before the scene and polygon can be
        /// cloned from it. With addToManagers false, as factories pass it, the bullet stays out of
        /// every manager until AddToManagers is called.
        /// </summary>
        protected virtual void InitializeEntity(bool addToManagers) 
        {
            LoadStaticContent(ContentManagerName);


            SpriteObject = SceneFile3d1.Clone();
            // Marks each Text in the cloned scene for pixel-perfect placement.
            for (int i = 0; i < SpriteObject.Texts.Count; i++)
            {
                SpriteObject.Texts[i].AdjustPositionForPixelPerfectDrawing = true;
            }
            mBody = Collision.Polygons.FindByName("Polygon1").Clone();
            PostInitialize();
            if (addToManagers)
            {
                AddToManagers(null);
            }
        }
        /// <summary>
        /// This is also the reset point for a reused bullet. CustomInitialize at the end restores
        /// zero rotation, the pending direction and the five-second lifetime on every call.
        /// Registering with SpriteManager makes the engine update this object's position every
        /// frame.
        /// </summary>
        public virtual void AddToManagers (FlatRedBall.Graphics.Layer layerToAddTo) 
        {
            PostInitialize();
            LayerProvidedByContainer = layerToAddTo;
            FlatRedBall.SpriteManager.AddPositionedObject(this);
            AddToManagersBottomUp(layerToAddTo);
            CustomInitialize();
        }
        /// <summary>
        /// CustomActivity runs before SpriteObject.ManageAll, so a bullet whose lifetime runs out
        /// is destroyed within the same call.
        /// </summary>
        public virtual void Activity() 
        {
            CustomActivity();
            
            // Generated Activity code
            SpriteObject.ManageAll();
            // End Generated Activity code
        }
        /// <summary>
        /// Teardown order: stop automatic updates, return the bullet to BulletFactory if it is
        /// marked Used, remove the polygon from ShapeManager, then remove the cloned scene.
        /// MakeUnused receives false as its second argument.
        /// </summary>
        public virtual void Destroy() 
        {
            FlatRedBall.SpriteManager.RemovePositionedObject(this);
            
            // Generated Destroy code
            if (Used)
            {
                AnotherZombieGame.Factories.BulletFactory.MakeUnused(this, false);
            }

            if (Body != null) FlatRedBall.Math.Geometry.ShapeManager.Remove(Body);
            
            if (SpriteObject != null)
            {
                SpriteObject.RemoveFromManagers(false);
            }
            // End Generated Destroy code
            
            
            CustomDestroy();
        }
        /// <summary>
        /// Hides the collision polygon. It runs from both InitializeEntity and AddToManagers.
        /// </summary>
        public virtual void PostInitialize () 
        {
            Body.Visible = false;
        }
        /// <summary>
        /// Moves the bullet to the origin with no rotation while the polygon and scene are attached
        /// with relative positioning, so their current coordinates become their offsets. The saved
        /// position and rotation are restored afterwards. For example, a bullet at X 100 would
        /// otherwise give a polygon at X 0 an offset of -100.
        /// </summary>
        public virtual void AddToManagersBottomUp (FlatRedBall.Graphics.Layer layerToAddTo) 
        {
            float oldXRotation = RotationX;
            float oldYRotation = RotationY;
            float oldZRotation = RotationZ;
            float oldXPosition = this.X;
            float oldYPosition = this.Y;
            float oldZPosition = this.Z;
            
            this.X = 0f;
            this.Y = 0f;
            this.Z = 0f;
            this.RotationX = 0f;
            this.RotationY = 0f;
            this.RotationZ = 0f;

            FlatRedBall.Math.Geometry.ShapeManager.AddToLayer(mBody, layerToAddTo);
            mBody.Visible = false;
            // A reused pooled bullet keeps its earlier attachment, so only a detached polygon is
            // attached again.
            if (mBody.Parent == null)
            {
                mBody.AttachTo(this, true);
            }

            SpriteObject.AddToManagers(layerToAddTo);
            // Attaches the scene's objects that have no parent, keeping their current positions as
            // offsets from the bullet.
            SpriteObject.AttachAllDetachedTo(this, true);
            

            this.X = oldXPosition;
            this.Y = oldYPosition;
            this.Z = oldZPosition;
            this.RotationX = oldXRotation;
            this.RotationY = oldYRotation;
            this.RotationZ = oldZRotation;
        }

        /// <summary>
        /// Brings attached objects' positions up to date before SpriteManager and the scene stop
        /// updating them automatically, so they freeze where they currently belong.
        /// </summary>
        public virtual void ConvertToManuallyUpdated () 
        {
            ForceUpdateDependenciesDeep();
            FlatRedBall.SpriteManager.ConvertToManuallyUpdated(this);
            SpriteObject.ConvertToManuallyUpdated();
        }


        /// <summary>
        /// Static load state shared by all bullets. mLockObject guards registration of the unload
        /// callback, and mHasRegisteredUnload limits it to once per load cycle.
        /// IsStaticContentLoaded makes repeat loads do nothing until UnloadStaticContent clears it.
        /// </summary>
        static bool HasBeenLoadedWithGlobalContentManager = false;
        static object mLockObject = new object();
        static bool mHasRegisteredUnload = false;
        static bool IsStaticContentLoaded = false;

        /// <summary>
        /// Loads the shape collection, sound effects and scene once into the named content manager.
        /// After a load with the global manager, any later call that names a different manager
        /// throws.
        /// </summary>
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
            if (!IsStaticContentLoaded)
            {
                // The flag is set before loading begins, so any later call skips this whole block.
                IsStaticContentLoaded = true;
                lock (mLockObject)
                {
                    // The global manager never gets an unload callback. Any other manager gets
                    // UnloadStaticContent registered under the key BulletStaticUnload at most once
                    // per load cycle.
                    if (!mHasRegisteredUnload && ContentManagerName != FlatRedBall.FlatRedBallServices.GlobalContentManager)
                    {
                        FlatRedBall.FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("BulletStaticUnload", UnloadStaticContent);
                        mHasRegisteredUnload = true;
                    }
                }
                // Set when either the collision file or the scene was not yet present in the named
                // manager before this call.
                bool registerUnload = false;
                if (!FlatRedBall.FlatRedBallServices.IsLoaded<FlatRedBall.Math.Geometry.ShapeCollection>(@"content/entities/bullet/collision.shcx", ContentManagerName))
                {
                    registerUnload = true;
                }

                Collision = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Math.Geometry.ShapeCollection>(@"content/entities/bullet/collision.shcx", ContentManagerName);

                Pistol1 = FlatRedBall.FlatRedBallServices.Load<SoundEffect>(@"content/entities/bullet/pistol/pistol1", ContentManagerName);

                Pistol2 = FlatRedBall.FlatRedBallServices.Load<SoundEffect>(@"content/entities/bullet/pistol/pistol2", ContentManagerName);

                Pistol3 = FlatRedBall.FlatRedBallServices.Load<SoundEffect>(@"content/entities/bullet/pistol/pistol3", ContentManagerName);

                SMG1 = FlatRedBall.FlatRedBallServices.Load<SoundEffect>(@"content/entities/bullet/smg/smg1", ContentManagerName);

                SMG2 = FlatRedBall.FlatRedBallServices.Load<SoundEffect>(@"content/entities/bullet/smg/smg2", ContentManagerName);

                SMG3 = FlatRedBall.FlatRedBallServices.Load<SoundEffect>(@"content/entities/bullet/smg/smg3", ContentManagerName);

                Shotgun1 = FlatRedBall.FlatRedBallServices.Load<SoundEffect>(@"content/entities/bullet/shotgun/shotgun1", ContentManagerName);

                Shotgun2 = FlatRedBall.FlatRedBallServices.Load<SoundEffect>(@"content/entities/bullet/shotgun/shotgun2", ContentManagerName);

                Shotgun3 = FlatRedBall.FlatRedBallServices.Load<SoundEffect>(@"content/entities/bullet/shotgun/shotgun3", ContentManagerName);
                if (!FlatRedBall.FlatRedBallServices.IsLoaded<FlatRedBall.Scene>(@"content/entities/bullet/scenefile3d1.scnx", ContentManagerName))
                {
                    registerUnload = true;
                }
                SceneFile3d1 = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Scene>(@"content/entities/bullet/scenefile3d1.scnx", ContentManagerName);
                // Registers the unload callback when a file was newly loaded and no callback is
                // registered yet for this load cycle.
                if (registerUnload && ContentManagerName != FlatRedBall.FlatRedBallServices.GlobalContentManager)
                {
                    lock (mLockObject)
                    {
                        if (!mHasRegisteredUnload && ContentManagerName != FlatRedBall.FlatRedBallServices.GlobalContentManager)
                        {
                            FlatRedBall.FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("BulletStaticUnload", UnloadStaticContent);
                            mHasRegisteredUnload = true;
                        }
                    }
                }
                
                
                CustomLoadStaticContent(contentManagerName);
            }
        }
        /// <summary>
        /// Clears both flags first, so the next LoadStaticContent reloads the content and registers
        /// the callback again. Collision and the scene are removed from the managers, passing true
        /// unless the stored name is Global; the sound effects are only dropped.
        /// </summary>
        public static void UnloadStaticContent() 
        {
            IsStaticContentLoaded = false;
            mHasRegisteredUnload = false;

            if (Collision != null)
            {
                Collision.RemoveFromManagers(ContentManagerName != "Global");
                Collision = null;
            }
            if (Pistol1 != null)
            {
                Pistol1 = null;
            }
            if (Pistol2 != null)
            {
                Pistol2 = null;
            }
            if (Pistol3 != null)
            {
                Pistol3 = null;
            }
            if (SMG1 != null)
            {
                SMG1 = null;
            }
            if (SMG2 != null)
            {
                SMG2 = null;
            }
            if (SMG3 != null)
            {
                SMG3 = null;
            }
            if (Shotgun1 != null)
            {
                Shotgun1 = null;
            }
            if (Shotgun2 != null)
            {
                Shotgun2 = null;
            }
            if (Shotgun3 != null)
            {
                Shotgun3 = null;
            }
            if (SceneFile3d1 != null)
            {
                SceneFile3d1.RemoveFromManagers(ContentManagerName != "Global");
                SceneFile3d1 = null;
            }
        }
        /// <summary>
        /// Returns static content by its field name, or null for any other name. Every value is
        /// null before loading and after an unload.
        /// </summary>
        public static object GetStaticMember(string memberName)
        {
            switch(memberName)
            {
                case  "Collision":
                    return Collision;
                case  "Pistol1":
                    return Pistol1;
                case  "Pistol2":
                    return Pistol2;
                case  "Pistol3":
                    return Pistol3;
                case  "SMG1":
                    return SMG1;
                case  "SMG2":
                    return SMG2;
                case  "SMG3":
                    return SMG3;
                case  "Shotgun1":
                    return Shotgun1;
                case  "Shotgun2":
                    return Shotgun2;
                case  "Shotgun3":
                    return Shotgun3;
                case  "SceneFile3d1":
                    return SceneFile3d1;
            }
            return null;
        }
        /// <summary>
        /// Instance form of GetStaticMember, with the same names and results.
        /// </summary>
        private object GetMember(string memberName)
        {
            switch(memberName)
            {
                case  "Collision":
                    return Collision;
                case  "Pistol1":
                    return Pistol1;
                case  "Pistol2":
                    return Pistol2;
                case  "Pistol3":
                    return Pistol3;
                case  "SMG1":
                    return SMG1;
                case  "SMG2":
                    return SMG2;
                case  "SMG3":
                    return SMG3;
                case  "Shotgun1":
                    return Shotgun1;
                case  "Shotgun2":
                    return Shotgun2;
                case  "Shotgun3":
                    return Shotgun3;
                case  "SceneFile3d1":
                    return SceneFile3d1;
            }
            return null;
        }

        /// <summary>
        /// Records the paused state after the base class has paused with the given instruction
        /// list.
        /// </summary>
        public override void Pause (FlatRedBall.Instructions.InstructionList instructions)
        {
            base.Pause(instructions);
            mIsPaused = true;
        }
        /// <summary>
        /// Exempts the bullet, its polygon and its cloned scene from instruction pausing. Body and
        /// SpriteObject exist once construction finishes.
        /// </summary>
        public virtual void SetToIgnorePausing ()
        {
            FlatRedBall.Instructions.InstructionManager.IgnorePausingFor(this);
            FlatRedBall.Instructions.InstructionManager.IgnorePausingFor(Body);
            FlatRedBall.Instructions.InstructionManager.IgnorePausingFor(SpriteObject);
        }

        private void CustomInitialize()
        {
            vTargetRotation = 0f;
            directionPending = true;
            amountOfTimeLeft = 5.0;
        }

        /// <summary>
        /// On the first frame after initialization the direction is fixed. The spray is converted
        /// to radians and added to vTargetRotation, the bullet faces that angle, and the velocity
        /// becomes the negated cosine and sine times vSpeed. Example: rotation 0, spray 10 and
        /// speed 15 give an angle of 0.1745, XVelo 14.77 and YVelo 2.60, so XVelocity is -14.77 and
        /// YVelocity is -2.60.
        /// </summary>
        private void CustomActivity()
        {
            if (directionPending)
            {
                double sprayInRadians = vSpray * (System.Math.PI / 180.0);
                double angle = vTargetRotation + sprayInRadians;
                RotationZ = (float)angle;
                XVelo = (float)System.Math.Cos(angle) * vSpeed;
                YVelo = (float)System.Math.Sin(angle) * vSpeed;
                directionPending = false;
                XVelocity = -XVelo;
                YVelocity = -YVelo;
            }

            // With 1/60 s frames, the 5.0 seconds run out on about the 300th frame, give or take
            // floating-point rounding.
            amountOfTimeLeft -= FlatRedBall.TimeManager.SecondDifference;
            if (amountOfTimeLeft <= 0)
            {
                Destroy();
            }
        }

        private void CustomDestroy()
        {
        }

        private static void CustomLoadStaticContent(string contentManagerName)
        {
        }

        /// <summary>
        /// Plays one of three pistol sounds. Next(3) yields 0, 1 or 2 and each branch matches
        /// exactly one value, so exactly one sound plays. Static content must be loaded first, or
        /// the chosen sound is null.
        /// </summary>
        public void PlayPistolSound()
        {
            int soundNumber = rand.Next(3);
            if (soundNumber == 0)
            {
                Pistol1.Play();
            }
            if (soundNumber == 1)
            {
                Pistol2.Play();
            }
            if (soundNumber == 2)
            {
                Pistol3.Play();
            }
        }

        /// <summary>
        /// Uses the same selection as PlayPistolSound, over the SMG sounds.
        /// </summary>
        public void PlaySMGSound()
        {
            int soundNumber = rand.Next(3);
            if (soundNumber == 0)
            {
                SMG1.Play();
            }
            if (soundNumber == 1)
            {
                SMG2.Play();
            }
            if (soundNumber == 2)
            {
                SMG3.Play();
            }
        }

        /// <summary>
        /// Uses the same selection as PlayPistolSound, over the shotgun sounds.
        /// </summary>
        public void PlayShotgunSound()
        {
            int soundNumber = rand.Next(3);
            if (soundNumber == 0)
            {
                Shotgun1.Play();
            }
            if (soundNumber == 1)
            {
                Shotgun2.Play();
            }
            if (soundNumber == 2)
            {
                Shotgun3.Play();
            }
        }
    }
}
