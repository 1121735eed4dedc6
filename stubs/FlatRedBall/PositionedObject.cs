// Stand-in for FlatRedBall's positioned objects and two-way lists, written from the game's calls.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Xna.Framework;

namespace FlatRedBall
{
    /// <summary>
    /// Position, velocity and rotation, with children that follow their parent's position and
    /// RotationZ. It knows every two-way list that holds it.
    /// </summary>
    public class PositionedObject
    {
        public string Name { get; set; }
        public Vector3 Position;
        public Vector3 Velocity;
        public Vector3 RelativePosition;
        public float RotationX { get; set; }
        public float RotationY { get; set; }
        public float RotationZ { get; set; }
        public float RelativeRotationZ { get; set; }
        public PositionedObject Parent { get; private set; }
        internal List<PositionedObject> Children = new List<PositionedObject>();
        internal List<IList> ListsBelongingTo = new List<IList>();

        public float X { get { return Position.X; } set { Position.X = value; } }
        public float Y { get { return Position.Y; } set { Position.Y = value; } }
        public float Z { get { return Position.Z; } set { Position.Z = value; } }
        public float XVelocity { get { return Velocity.X; } set { Velocity.X = value; } }
        public float YVelocity { get { return Velocity.Y; } set { Velocity.Y = value; } }
        public float RelativeX { get { return RelativePosition.X; } set { RelativePosition.X = value; } }

        internal PositionedObject TopParent
        {
            get { return Parent == null ? this : Parent.TopParent; }
        }

        /// <summary>
        /// With changeRelative the child stays where it is and its offset from the parent is
        /// worked out; otherwise its current relative values are kept.
        /// </summary>
        public void AttachTo(PositionedObject parent, bool changeRelative)
        {
            if (Parent != null)
            {
                Parent.Children.Remove(this);
            }
            Parent = parent;
            parent.Children.Add(this);
            if (changeRelative)
            {
                RelativePosition = Rotate(Position - parent.Position, -parent.RotationZ);
                RelativeRotationZ = RotationZ - parent.RotationZ;
            }
        }

        public void ForceUpdateDependencies()
        {
            if (Parent != null)
            {
                Parent.ForceUpdateDependencies();
                FollowParent();
            }
        }

        public void ForceUpdateDependenciesDeep()
        {
            ForceUpdateDependencies();
            UpdateChildren();
        }

        void FollowParent()
        {
            Position = Parent.Position + Rotate(RelativePosition, Parent.RotationZ);
            RotationZ = Parent.RotationZ + RelativeRotationZ;
        }

        internal void UpdateChildren()
        {
            foreach (PositionedObject child in Children)
            {
                child.FollowParent();
                child.UpdateChildren();
            }
        }

        /// <summary>
        /// One frame of movement. Children are moved by their parent instead.
        /// </summary>
        internal void TimedActivity(float seconds)
        {
            if (Parent == null)
            {
                Position += Velocity * seconds;
            }
        }

        /// <summary>
        /// Stops the object and records in the list how to set it moving again.
        /// </summary>
        public virtual void Pause(Instructions.InstructionList instructions)
        {
            Vector3 velocity = Velocity;
            instructions.Add(() => Velocity = velocity);
            Velocity = Vector3.Zero;
        }

        public void RemoveSelfFromListsBelongingTo()
        {
            foreach (IList list in ListsBelongingTo.ToArray())
            {
                list.Remove(this);
            }
        }

        /// <summary>
        /// A copy with no parent, no children and in no list.
        /// </summary>
        protected T CloneBase<T>() where T : PositionedObject
        {
            T clone = (T)MemberwiseClone();
            clone.Parent = null;
            clone.Children = new List<PositionedObject>();
            clone.ListsBelongingTo = new List<IList>();
            return clone;
        }

        internal static Vector3 Rotate(Vector3 vector, float angle)
        {
            float cos = (float)System.Math.Cos(angle);
            float sin = (float)System.Math.Sin(angle);
            return new Vector3(vector.X * cos - vector.Y * sin, vector.X * sin + vector.Y * cos, vector.Z);
        }
    }
}

namespace FlatRedBall.Math
{
    /// <summary>
    /// A two-way list: each object added learns that this list holds it.
    /// </summary>
    public class AttachableList<T> : Collection<T> where T : PositionedObject
    {
        public virtual T FindByName(string name)
        {
            return this.FirstOrDefault(item => item.Name == name);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            item.ListsBelongingTo.Add(this);
        }

        protected override void SetItem(int index, T item)
        {
            this[index].ListsBelongingTo.Remove(this);
            base.SetItem(index, item);
            item.ListsBelongingTo.Add(this);
        }

        protected override void RemoveItem(int index)
        {
            this[index].ListsBelongingTo.Remove(this);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (T item in this)
            {
                item.ListsBelongingTo.Remove(this);
            }
            base.ClearItems();
        }
    }

    public class PositionedObjectList<T> : AttachableList<T> where T : PositionedObject
    {
    }
}
