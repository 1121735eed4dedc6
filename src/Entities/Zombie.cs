using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FlatRedBall.AI.Pathfinding;

namespace AnotherZombieGame.Entities
{
    /// <summary>
    /// The enemy. It walks at vClosestHumanPosition: along nZombieNodeNetwork while the player is
    /// nearest another node, and straight at him once both are nearest the same node. vSize (1 to
    /// 3) picks Body1, Body2 or Body3 and how tough and fast it is.
    /// </summary>
    public class Zombie : FlatRedBall.PositionedObject, FlatRedBall.Graphics.IDestroyable, AnotherZombieGame.Performance.IPoolable
    {
        #region Fields

        /// <summary>
        /// Shared by every zombie. Loaded once per load cycle by LoadStaticContent and set back to
        /// null by UnloadStaticContent.
        /// </summary>
        static FlatRedBall.Math.Geometry.ShapeCollection Collision;
        static FlatRedBall.Scene SceneFile3d1;
        FlatRedBall.Math.Geometry.Circle mBody1;
        FlatRedBall.Math.Geometry.Circle mBody2;
        FlatRedBall.Math.Geometry.Circle mBody3;
        /// <summary>
        /// Whichever of the three bodies vSize picked. It is the one pushed out of closed doors.
        /// </summary>
        FlatRedBall.Math.Geometry.Circle mBody;
        FlatRedBall.Scene SpriteObject;

        // This is made static so that static lazy-loaded content can access it.
        public static string ContentManagerName {get; set;}

        /// <summary>
        /// vSize is set after CreateNew, so it is read on the first Activity after AddToManagers.
        /// </summary>
        public int vSize;
        public int vHealth;
        /// <summary>
        /// GameScreen sets this every 10 frames. vLengthOfLOS is the distance to it, worked out
        /// every frame.
        /// </summary>
        public Vector3 vClosestHumanPosition;
        public float vLengthOfLOS;
        public NodeNetwork nZombieNodeNetwork;
        /// <summary>
        /// False until vSize has been applied. CustomInitialize sets it back each time the zombie
        /// is added.
        /// </summary>
        bool vSizeApplied;
        /// <summary>
        /// Units a second. The player walks at 3.
        /// </summary>
        float vSpeed;
        /// <summary>
        /// The node it walks to while following the network. Null until the first one is picked.
        /// </summary>
        PositionedNode nTargetNode;

        #endregion

        #region Properties

        public FlatRedBall.Math.Geometry.Circle Body1
        {
            get
            {
                return mBody1;
            }
        }
        public FlatRedBall.Math.Geometry.Circle Body2
        {
            get
            {
                return mBody2;
            }
        }
        public FlatRedBall.Math.Geometry.Circle Body3
        {
            get
            {
                return mBody3;
            }
        }

        public FlatRedBall.Math.PositionedObjectList<Door> DoorList { get; set; }

        public int Index { get; set; }
        public bool Used { get; set; }

        #endregion

        public Zombie(string contentManagerName, bool addToManagers) 
        {
            ContentManagerName = contentManagerName;
            InitializeEntity(addToManagers);
        }

        protected virtual void InitializeEntity(bool addToManagers) 
        {
            LoadStaticContent(ContentManagerName);
            SpriteObject = SceneFile3d1.Clone();
            mBody1 = Collision.Circles.FindByName("Circle1").Clone();
            mBody2 = Collision.Circles.FindByName("Circle2").Clone();
            mBody3 = Collision.Circles.FindByName("Circle3").Clone();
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
            CustomInitialize();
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
                AnotherZombieGame.Factories.ZombieFactory.MakeUnused(this, false);
            }

            if (Body1 != null) FlatRedBall.Math.Geometry.ShapeManager.Remove(Body1);
            if (Body2 != null) FlatRedBall.Math.Geometry.ShapeManager.Remove(Body2);
            if (Body3 != null) FlatRedBall.Math.Geometry.ShapeManager.Remove(Body3);

            if (SpriteObject != null)
            {
                SpriteObject.RemoveFromManagers(false);
            }
        }
        public virtual void PostInitialize () 
        {
            Body1.Visible = false;
            Body2.Visible = false;
            Body3.Visible = false;
        }
        /// <summary>
        /// Position and rotation are zeroed while attaching so the bodies and scene keep the
        /// offsets from their files instead of offsets relative to wherever the zombie last was.
        /// </summary>
        public virtual void AddToManagersBottomUp (FlatRedBall.Graphics.Layer layerToAddTo) 
        {
            float oldZRotation = RotationZ;
            Vector3 oldPosition = Position;
            Position = Vector3.Zero;
            RotationZ = 0f;

            FlatRedBall.Math.Geometry.ShapeManager.AddToLayer(mBody1, layerToAddTo);
            FlatRedBall.Math.Geometry.ShapeManager.AddToLayer(mBody2, layerToAddTo);
            FlatRedBall.Math.Geometry.ShapeManager.AddToLayer(mBody3, layerToAddTo);
            PostInitialize();
            // Attach only once: a zombie taken from the pool already has its bodies attached.
            if (mBody1.Parent == null)
            {
                mBody1.AttachTo(this, true);
                mBody2.AttachTo(this, true);
                mBody3.AttachTo(this, true);
            }

            SpriteObject.AddToManagers(layerToAddTo);
            SpriteObject.AttachAllDetachedTo(this, true);

            Position = oldPosition;
            RotationZ = oldZRotation;
        }
        public virtual void ConvertToManuallyUpdated () 
        {
            ForceUpdateDependenciesDeep();
            FlatRedBall.SpriteManager.ConvertToManuallyUpdated(this);
            SpriteObject.ConvertToManuallyUpdated();
        }

        static bool HasBeenLoadedWithGlobalContentManager = false;
        static object mLockObject = new object();
        static bool mHasRegisteredUnload = false;
        static bool IsStaticContentLoaded = false;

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
                IsStaticContentLoaded = true;
                lock (mLockObject)
                {
                    if (!mHasRegisteredUnload && ContentManagerName != FlatRedBall.FlatRedBallServices.GlobalContentManager)
                    {
                        FlatRedBall.FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("ZombieStaticUnload", UnloadStaticContent);
                        mHasRegisteredUnload = true;
                    }
                }
                Collision = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Math.Geometry.ShapeCollection>(@"content/entities/zombie/collision.shcx", ContentManagerName);
                SceneFile3d1 = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Scene>(@"content/entities/zombie/scenefile3d1.scnx", ContentManagerName);
            }
        }
        public static void UnloadStaticContent() 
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

        private void CustomInitialize()
        {
            vSizeApplied = false;
            nTargetNode = null;
        }

        private void CustomActivity()
        {
            if (vSizeApplied == false)
            {
                // Bigger zombies are tougher and slower.
                if (vSize == 1)
                {
                    mBody = mBody1;
                    vHealth = 60;
                    vSpeed = 2.5f;
                }
                else if (vSize == 2)
                {
                    mBody = mBody2;
                    vHealth = 100;
                    vSpeed = 2f;
                }
                else
                {
                    mBody = mBody3;
                    vHealth = 150;
                    vSpeed = 1.5f;
                }
                vSizeApplied = true;
            }

            Vector3 position = Position;
            vLengthOfLOS = (vClosestHumanPosition - position).Length();

            // While the player is nearest another node the zombie follows the network. It keeps
            // walking to its target node and, once within 1 unit of it, takes the next node of
            // the path from there, so it only ever walks along the network's links.
            Vector3 target = vClosestHumanPosition;
            PositionedNode nodeNearestPlayer = nZombieNodeNetwork.GetClosestNodeTo(ref vClosestHumanPosition);
            PositionedNode nodeNearestZombie = nZombieNodeNetwork.GetClosestNodeTo(ref position);
            if (nodeNearestZombie != nodeNearestPlayer)
            {
                if (nTargetNode == null)
                {
                    nTargetNode = nodeNearestZombie;
                }
                if ((nTargetNode.Position - position).Length() < 1f)
                {
                    List<PositionedNode> path = nZombieNodeNetwork.GetPath(nTargetNode, nodeNearestPlayer);
                    if (path.Count > 1)
                    {
                        nTargetNode = path[1];
                    }
                }
                target = nTargetNode.Position;
            }
            else
            {
                // Chasing him straight, it picks up the network again from the node nearest it.
                nTargetNode = null;
            }

            // As with Human and Bullet, a heading a is kept as RotationZ = a + PI.
            Vector3 direction = target - position;
            direction.Z = 0;
            if (direction.Length() > 0)
            {
                direction.Normalize();
                RotationZ = (float)(System.Math.Atan2(direction.Y, direction.X) + System.Math.PI);
            }
            XVelocity = direction.X * vSpeed;
            YVelocity = direction.Y * vSpeed;

            // Closed doors stop it. The avoid rectangles don't turn with the door, so a door at
            // RotationZ 0 uses the one lying along X and a turned door the one along Y.
            for (int i = DoorList.Count - 1; i > -1; i--)
            {
                if (DoorList[i].vOpened == false)
                {
                    if (DoorList[i].RotationZ == 0)
                    {
                        mBody.CollideAgainstMove(DoorList[i].HorizontalAvoid, 0f, 1f);
                    }
                    else
                    {
                        mBody.CollideAgainstMove(DoorList[i].VerticalAvoid, 0f, 1f);
                    }
                }
            }
        }
    }
}
