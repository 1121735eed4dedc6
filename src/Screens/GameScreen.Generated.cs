/*
 * Loads and tears down the zombie screen's content and drives its frame loop. Initialize loads the
 * collision shapes, three scenes and a sound into ContentManagerName. It also makes an empty list
 * per entity type, looks up the six room rectangles and the camera-blocking sprite, and calls
 * PostInitialize and, when asked, AddToManagers. AddToManagers binds each factory to its list,
 * registers shapes and scenes, and finishes with CustomInitialize. Each frame, Activity updates
 * entities only while unpaused, and Destroy releases factories, content and entities in turn.
 */
#region Using Statements
using System;
using FlatRedBall.Math.Geometry;
using Microsoft.Xna.Framework.Graphics;
using FlatRedBall;
using Color = Microsoft.Xna.Framework.Color;
using Vector4 = Microsoft.Xna.Framework.Vector4;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using Vector3 = Microsoft.Xna.Framework.Vector3;
using AnotherZombieGame.Entities;
using FlatRedBall.Input;
using FlatRedBall.Graphics;
using AnotherZombieGame.Factories;
using AnotherZombieGame.Performance;
#endregion

namespace AnotherZombieGame.Screens
{
    public partial class GameScreen : Screen
    {
        /// <summary>
        /// Set once this screen's static content has loaded through the global content manager;
        /// after that, LoadStaticContent throws on any non-global load.
        /// </summary>
        static bool HasBeenLoadedWithGlobalContentManager = false;

        #region Fields
        
        /// <summary>
        /// Level collision that zombies are pushed out of in CollisionActivity.
        /// </summary>
        private FlatRedBall.Math.Geometry.ShapeCollection AllCollisionShape;
        
        /// <summary>
        /// Collision that humans are pushed out of; kept separate from the shapes zombies collide
        /// with.
        /// </summary>
        private FlatRedBall.Math.Geometry.ShapeCollection HumanCollisionShape;
        
        /// <summary>
        /// Holds the six room rectangles that Initialize finds by name.
        /// </summary>
        private FlatRedBall.Math.Geometry.ShapeCollection RoomCollision;
        private FlatRedBall.Scene SceneFile3d1;
        private FlatRedBall.Scene SceneFile3d2;
        private FlatRedBall.Scene SceneFile3d3;
        
        /// <summary>
        /// Played on each zombie kill.
        /// </summary>
        private Microsoft.Xna.Framework.Audio.SoundEffect Space_Explosion_sfx;
        /// <summary>
        /// Each entity list is bound to its factory in AddToManagers, so CreateNew fills it;
        /// Activity and the custom game logic read these same lists.
        /// </summary>
        private FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.Human> lHuman;
        private FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.Zombie> lZombie;
        private FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.Bullet> lBullet;
        private FlatRedBall.Math.Geometry.AxisAlignedRectangle Room1;
        private FlatRedBall.Math.Geometry.AxisAlignedRectangle Room2;
        private FlatRedBall.Math.Geometry.AxisAlignedRectangle Room3;
        private FlatRedBall.Math.Geometry.AxisAlignedRectangle Room4;
        private FlatRedBall.Math.Geometry.AxisAlignedRectangle Room5;
        private FlatRedBall.Math.Geometry.AxisAlignedRectangle Room6;
        private FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.Door> lDoor;
        private FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.WeaponStall> lStalls;
        /// <summary>
        /// Created here and switched to pixel coordinates in AddToManagers; the player's HUD is
        /// created on this layer.
        /// </summary>
        private FlatRedBall.Graphics.Layer HUDLayer;
        private FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.HUD> lHUD;
        private FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.Knife> lKnife;
        private FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.Explosion> lExplosion;
        /// <summary>
        /// Sprite from SceneFile3d3 used as a cover over the view for fading; its alpha is set
        /// through CameraBlockAlpha.
        /// </summary>
        private FlatRedBall.Sprite CameraBlock;
        /// <summary>
        /// Number of zombies waiting to be spawned. It starts at 4 and PostInitialize resets it to
        /// 4.
        /// </summary>
        public int vZombieSpawnPool = 4;
        #endregion


        #region Properties

        /// <summary>
        /// Reads and writes CameraBlock.Alpha directly, so CameraBlock must be assigned before this
        /// is used; Initialize finds the sprite before PostInitialize sets the value.
        /// </summary>
        public float CameraBlockAlpha
        {
            // This is a 'default' property, meaning that
            // it may be modified in CustomPropertySetters to 
            // calculate a value.
            get
            {
                return CameraBlock.Alpha;
            }
            set
            {
                CameraBlock.Alpha = value;
            }
        }

        #endregion

        public GameScreen()
            : base("GameScreen")
        {
        }

        /// <summary>
        /// Loads content first, creates the lists second and then does the by-name lookups that
        /// need the loaded files. PostInitialize applies defaults after that, and AddToManagers
        /// runs last, only when addToManagers is true.
        /// </summary>
        public override void Initialize(bool addToManagers)
        {
            // Throws if this type was earlier loaded with the global content manager and this call
            // uses another manager.
            LoadStaticContent(ContentManagerName);
            if (!FlatRedBallServices.IsLoaded<FlatRedBall.Math.Geometry.ShapeCollection>(@"content/screens/gamescreen/allcollisionshape.shcx", ContentManagerName))
            {
            }
            AllCollisionShape = FlatRedBallServices.Load<FlatRedBall.Math.Geometry.ShapeCollection>(@"content/screens/gamescreen/allcollisionshape.shcx", ContentManagerName);
            if (!FlatRedBallServices.IsLoaded<FlatRedBall.Math.Geometry.ShapeCollection>(@"content/screens/gamescreen/humancollisionshape.shcx", ContentManagerName))
            {
            }
            HumanCollisionShape = FlatRedBallServices.Load<FlatRedBall.Math.Geometry.ShapeCollection>(@"content/screens/gamescreen/humancollisionshape.shcx", ContentManagerName);
            if (!FlatRedBallServices.IsLoaded<FlatRedBall.Math.Geometry.ShapeCollection>(@"content/screens/gamescreen/roomcollision.shcx", ContentManagerName))
            {
            }
            RoomCollision = FlatRedBallServices.Load<FlatRedBall.Math.Geometry.ShapeCollection>(@"content/screens/gamescreen/roomcollision.shcx", ContentManagerName);
            if (!FlatRedBallServices.IsLoaded<FlatRedBall.Scene>(@"content/screens/gamescreen/scenefile3d1.scnx", ContentManagerName))
            {
            }
            SceneFile3d1 = FlatRedBallServices.Load<FlatRedBall.Scene>(@"content/screens/gamescreen/scenefile3d1.scnx", ContentManagerName);
            if (!FlatRedBallServices.IsLoaded<FlatRedBall.Scene>(@"content/screens/gamescreen/scenefile3d2.scnx", ContentManagerName))
            {
            }
            SceneFile3d2 = FlatRedBallServices.Load<FlatRedBall.Scene>(@"content/screens/gamescreen/scenefile3d2.scnx", ContentManagerName);
            if (!FlatRedBallServices.IsLoaded<FlatRedBall.Scene>(@"content/screens/gamescreen/scenefile3d3.scnx", ContentManagerName))
            {
            }
            SceneFile3d3 = FlatRedBallServices.Load<FlatRedBall.Scene>(@"content/screens/gamescreen/scenefile3d3.scnx", ContentManagerName);
            Space_Explosion_sfx = FlatRedBallServices.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(@"content/screens/gamescreen/space_explosion_sfx", ContentManagerName);
            lHuman = new FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.Human>();
            lZombie = new FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.Zombie>();
            lBullet = new FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.Bullet>();
            // FindByName searches the loaded RoomCollision, so these lookups must follow its load.
            Room1 = RoomCollision.AxisAlignedRectangles.FindByName("Room1");
            Room2 = RoomCollision.AxisAlignedRectangles.FindByName("Room2");
            Room3 = RoomCollision.AxisAlignedRectangles.FindByName("Room3");
            Room4 = RoomCollision.AxisAlignedRectangles.FindByName("Room4");
            Room5 = RoomCollision.AxisAlignedRectangles.FindByName("Room5");
            Room6 = RoomCollision.AxisAlignedRectangles.FindByName("Room6");
            lDoor = new FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.Door>();
            lStalls = new FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.WeaponStall>();
            HUDLayer = new FlatRedBall.Graphics.Layer();
            HUDLayer.Name = "HUDLayer";
            lHUD = new FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.HUD>();
            lKnife = new FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.Knife>();
            lExplosion = new FlatRedBall.Math.PositionedObjectList<AnotherZombieGame.Entities.Explosion>();
            
            // Must come before PostInitialize, which writes CameraBlockAlpha through this sprite.
            CameraBlock = SceneFile3d3.Sprites.FindByName("camerablock1");
            
            PostInitialize();
            base.Initialize(addToManagers);
            if (addToManagers)
            {
                AddToManagers();
            }

        }

        /// <summary>
        /// Factories are bound to their lists before CustomInitialize runs, because
        /// CustomInitialize creates the doors, player, HUD and stalls through them.
        /// </summary>
        public override void AddToManagers()
        {
            FlatRedBall.SpriteManager.AddLayer(HUDLayer);
            // Positions on the HUD layer are in pixels rather than world units.
            HUDLayer.UsePixelCoordinates();
            AnotherZombieGame.Factories.HumanFactory.Initialize(this.lHuman, ContentManagerName);
            AnotherZombieGame.Factories.ZombieFactory.Initialize(this.lZombie, ContentManagerName);
            AnotherZombieGame.Factories.BulletFactory.Initialize(this.lBullet, ContentManagerName);
            AnotherZombieGame.Factories.DoorFactory.Initialize(this.lDoor, ContentManagerName);
            AnotherZombieGame.Factories.WeaponStallFactory.Initialize(this.lStalls, ContentManagerName);
            AnotherZombieGame.Factories.HUDFactory.Initialize(this.lHUD, ContentManagerName);
            AnotherZombieGame.Factories.KnifeFactory.Initialize(this.lKnife, ContentManagerName);
            AnotherZombieGame.Factories.ExplosionFactory.Initialize(this.lExplosion, ContentManagerName);
            // Shapes and scenes go onto mLayer before CustomInitialize places entities.
            AddToManagersBottomUp();
            CustomInitialize();
        }


        /// <summary>
        /// Entity lists are updated back to front, and only while the screen is not paused.
        /// base.Activity and CustomActivity still run while paused, which lets CustomActivity read
        /// the unpause buttons.
        /// </summary>
        public override void Activity(bool firstTimeCalled)
        {
            if (!IsPaused)
            {
                
                for (int i = this.lHuman.Count - 1; i > -1; i--)
                {
                    // If an earlier Activity call in this pass shrank the list, any index now past
                    // the end is skipped instead of read.
                    if (i < lHuman.Count)
                    {
                        // If a Child Type has it's Activity Custom Function checked off then 
                        // this for loop will be generated.  Also, if this Entity is inherited by other
                        // Entities, those Entities will also call their parent's Activity in addition 
                        // to their own.
                        lHuman[i].Activity();
                    }
                }

                for (int i = this.lZombie.Count - 1; i > -1; i--)
                {
                    if (i < lZombie.Count)
                    {
                        // If a Child Type has it's Activity Custom Function checked off then 
                        // this for loop will be generated.  Also, if this Entity is inherited by other
                        // Entities, those Entities will also call their parent's Activity in addition 
                        // to their own.
                        lZombie[i].Activity();
                    }
                }

                for (int i = this.lBullet.Count - 1; i > -1; i--)
                {
                    if (i < lBullet.Count)
                    {
                        // If a Child Type has it's Activity Custom Function checked off then 
                        // this for loop will be generated.  Also, if this Entity is inherited by other
                        // Entities, those Entities will also call their parent's Activity in addition 
                        // to their own.
                        lBullet[i].Activity();
                    }
                }

                for (int i = this.lDoor.Count - 1; i > -1; i--)
                {
                    if (i < lDoor.Count)
                    {
                        // If a Child Type has it's Activity Custom Function checked off then 
                        // this for loop will be generated.  Also, if this Entity is inherited by other
                        // Entities, those Entities will also call their parent's Activity in addition 
                        // to their own.
                        lDoor[i].Activity();
                    }
                }

                for (int i = this.lStalls.Count - 1; i > -1; i--)
                {
                    if (i < lStalls.Count)
                    {
                        // If a Child Type has it's Activity Custom Function checked off then 
                        // this for loop will be generated.  Also, if this Entity is inherited by other
                        // Entities, those Entities will also call their parent's Activity in addition 
                        // to their own.
                        lStalls[i].Activity();
                    }
                }

                for (int i = this.lHUD.Count - 1; i > -1; i--)
                {
                    if (i < lHUD.Count)
                    {
                        // If a Child Type has it's Activity Custom Function checked off then 
                        // this for loop will be generated.  Also, if this Entity is inherited by other
                        // Entities, those Entities will also call their parent's Activity in addition 
                        // to their own.
                        lHUD[i].Activity();
                    }
                }

                for (int i = this.lKnife.Count - 1; i > -1; i--)
                {
                    if (i < lKnife.Count)
                    {
                        // If a Child Type has it's Activity Custom Function checked off then 
                        // this for loop will be generated.  Also, if this Entity is inherited by other
                        // Entities, those Entities will also call their parent's Activity in addition 
                        // to their own.
                        lKnife[i].Activity();
                    }
                }

                for (int i = this.lExplosion.Count - 1; i > -1; i--)
                {
                    if (i < lExplosion.Count)
                    {
                        // If a Child Type has it's Activity Custom Function checked off then 
                        // this for loop will be generated.  Also, if this Entity is inherited by other
                        // Entities, those Entities will also call their parent's Activity in addition 
                        // to their own.
                        lExplosion[i].Activity();
                    }
                }
            }
            else
            {
            }
            
            base.Activity(firstTimeCalled);
            // Once the screen is marked finished, the game rules stop running for its remaining
            // frames.
            if (!IsActivityFinished)
            {
                CustomActivity(firstTimeCalled);
            }


            {
                // ManageAll sits outside the pause check, so the scenes keep updating while the
                // screen is paused.
                SceneFile3d1.ManageAll();
                
                SceneFile3d2.ManageAll();
                
                SceneFile3d3.ManageAll();
            }
        }

        /// <summary>
        /// Releases the factories first, then the loaded content, then every entity from the end of
        /// each list, the HUD layer and CameraBlock. The base screen and CustomDestroy come last.
        /// </summary>
        public override void Destroy()
        {
            AnotherZombieGame.Factories.HumanFactory.Destroy();
            AnotherZombieGame.Factories.ZombieFactory.Destroy();
            AnotherZombieGame.Factories.BulletFactory.Destroy();
            AnotherZombieGame.Factories.DoorFactory.Destroy();
            AnotherZombieGame.Factories.WeaponStallFactory.Destroy();
            AnotherZombieGame.Factories.HUDFactory.Destroy();
            AnotherZombieGame.Factories.KnifeFactory.Destroy();
            AnotherZombieGame.Factories.ExplosionFactory.Destroy();


            if (this.UnloadsContentManagerWhenDestroyed)
            {
                // The content manager is unloaded only when the screen unloads on destroy and its
                // manager is not the global one; otherwise the shapes leave the managers but their
                // content stays loaded.
                AllCollisionShape.RemoveFromManagers(ContentManagerName != FlatRedBallServices.GlobalContentManager);
            }
            else
            {
                AllCollisionShape.RemoveFromManagers(unloadContentManagerWhenDone: false);
            }

            if (this.UnloadsContentManagerWhenDestroyed)
            {
                HumanCollisionShape.RemoveFromManagers(ContentManagerName != FlatRedBallServices.GlobalContentManager);
            }
            else
            {
                HumanCollisionShape.RemoveFromManagers(unloadContentManagerWhenDone: false);
            }

            if (this.UnloadsContentManagerWhenDestroyed)
            {
                RoomCollision.RemoveFromManagers(ContentManagerName != FlatRedBallServices.GlobalContentManager);
            }
            else
            {
                RoomCollision.RemoveFromManagers(unloadContentManagerWhenDone: false);
            }

            if (this.UnloadsContentManagerWhenDestroyed)
            {
                SceneFile3d1.RemoveFromManagers(ContentManagerName != FlatRedBallServices.GlobalContentManager);
            }
            else
            {
                SceneFile3d1.RemoveFromManagers(unloadContentManagerWhenDone: false);
            }

            if (this.UnloadsContentManagerWhenDestroyed)
            {
                SceneFile3d2.RemoveFromManagers(ContentManagerName != FlatRedBallServices.GlobalContentManager);
            }
            else
            {
                SceneFile3d2.RemoveFromManagers(unloadContentManagerWhenDone: false);
            }

            if (this.UnloadsContentManagerWhenDestroyed)
            {
                SceneFile3d3.RemoveFromManagers(ContentManagerName != FlatRedBallServices.GlobalContentManager);
            }
            else
            {
                SceneFile3d3.RemoveFromManagers(unloadContentManagerWhenDone: false);
            }
            // The sound is disposed under the same rule, so a sound held by the global manager is
            // kept.
            if (this.UnloadsContentManagerWhenDestroyed && ContentManagerName != FlatRedBallServices.GlobalContentManager) { Space_Explosion_sfx.Dispose(); }
            // Destroying from the end keeps the remaining indexes valid as each entity leaves its
            // list.
            for (int i = this.lHuman.Count - 1; i > -1; i--)
            {
                lHuman[i].Destroy();
            }

            for (int i = this.lZombie.Count - 1; i > -1; i--)
            {
                lZombie[i].Destroy();
            }

            for (int i = this.lBullet.Count - 1; i > -1; i--)
            {
                lBullet[i].Destroy();
            }

            for (int i = this.lDoor.Count - 1; i > -1; i--)
            {
                lDoor[i].Destroy();
            }

            for (int i = this.lStalls.Count - 1; i > -1; i--)
            {
                lStalls[i].Destroy();
            }
            
            
            if (HUDLayer != null) { FlatRedBall.SpriteManager.RemoveLayer(HUDLayer); }
            for (int i = this.lHUD.Count - 1; i > -1; i--)
            {
                lHUD[i].Destroy();
            }

            for (int i = this.lKnife.Count - 1; i > -1; i--)
            {
                lKnife[i].Destroy();
            }

            for (int i = this.lExplosion.Count - 1; i > -1; i--)
            {
                lExplosion[i].Destroy();
            }
            
            if (CameraBlock != null)
            {
                FlatRedBall.SpriteManager.RemoveSprite(CameraBlock);
            }
            
            base.Destroy();
			
			

            CustomDestroy();

        }


        /// <summary>
        /// Applies default values. Initialize calls this before AddToManagers, so CustomInitialize
        /// sees these values.
        /// </summary>
        public virtual void PostInitialize()
        {
            vZombieSpawnPool = 4;
            CameraBlockAlpha = 1f;
        }
        /// <summary>
        /// Adds every shape collection and scene to mLayer.
        /// </summary>
        public virtual void AddToManagersBottomUp()
        {
            AllCollisionShape.AddToManagers(mLayer);
            HumanCollisionShape.AddToManagers(mLayer);
            RoomCollision.AddToManagers(mLayer);
            
            SceneFile3d1.AddToManagers(mLayer);
            SceneFile3d2.AddToManagers(mLayer);
            SceneFile3d3.AddToManagers(mLayer);
        }
        /// <summary>
        /// Switches the scenes, every entity in each list and CameraBlock to manual updating. The
        /// lists are walked front to back because nothing is removed here.
        /// </summary>
        public virtual void ConvertToManuallyUpdated()
        {
            
            SceneFile3d1.ConvertToManuallyUpdated();
            
            SceneFile3d2.ConvertToManuallyUpdated();
            
            SceneFile3d3.ConvertToManuallyUpdated();
            for (int i = 0; i < this.lHuman.Count; i++)
            {
                lHuman[i].ConvertToManuallyUpdated();
            }
            for (int i = 0; i < this.lZombie.Count; i++)
            {
                lZombie[i].ConvertToManuallyUpdated();
            }
            for (int i = 0; i < this.lBullet.Count; i++)
            {
                lBullet[i].ConvertToManuallyUpdated();
            }
            for (int i = 0; i < this.lDoor.Count; i++)
            {
                lDoor[i].ConvertToManuallyUpdated();
            }
            for (int i = 0; i < this.lStalls.Count; i++)
            {
                lStalls[i].ConvertToManuallyUpdated();
            }
            for (int i = 0; i < this.lHUD.Count; i++)
            {
                lHUD[i].ConvertToManuallyUpdated();
            }
            for (int i = 0; i < this.lKnife.Count; i++)
            {
                lKnife[i].ConvertToManuallyUpdated();
            }
            for (int i = 0; i < this.lExplosion.Count; i++)
            {
                lExplosion[i].ConvertToManuallyUpdated();
            }
            FlatRedBall.SpriteManager.ConvertToManuallyUpdated(CameraBlock);
        }
        /// <summary>
        /// A load through the global manager sets the flag, and a later load through any other
        /// manager throws before CustomLoadStaticContent runs.
        /// </summary>
        public static void LoadStaticContent(string contentManagerName)
        {
            if (contentManagerName == FlatRedBallServices.GlobalContentManager)
            {
                HasBeenLoadedWithGlobalContentManager = true;
            }
            else if (HasBeenLoadedWithGlobalContentManager)
            {
                throw new Exception("This type has been loaded with a Global content manager, then loaded with a non-global.  This can lead to a lot of bugs");
            }
            CustomLoadStaticContent(contentManagerName);
        }
        /// <summary>
        /// Maps each of the seven content member names to its object; any other name, including the
        /// entity lists, returns null.
        /// </summary>
        private object GetMember(string memberName)
        {
            switch (memberName)
            {
                case  "AllCollisionShape":
                    return AllCollisionShape;
                case  "HumanCollisionShape":
                    return HumanCollisionShape;
                case  "RoomCollision":
                    return RoomCollision;
                case  "SceneFile3d1":
                    return SceneFile3d1;
                case  "SceneFile3d2":
                    return SceneFile3d2;
                case  "SceneFile3d3":
                    return SceneFile3d3;
                case  "Space_Explosion_sfx":
                    return Space_Explosion_sfx;
            }
            return null;
        }
    }
}
