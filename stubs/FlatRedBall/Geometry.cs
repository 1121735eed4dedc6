// Stand-in for FlatRedBall's shapes and collision, written from the game's calls. Collision is
// real: a move pushes the shapes' top parents apart in the ratio of their masses.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using FlatRedBall.Graphics;
using Microsoft.Xna.Framework;

namespace FlatRedBall.Math.Geometry
{
    public abstract class Shape : PositionedObject
    {
        /// <summary>
        /// Visible is only stored, because nothing in this stub draws shapes. FlatRedBall renders
        /// visible shapes that are added to its ShapeManager.
        /// </summary>
        public bool Visible = true;
        public Layer Layer;

        /// <summary>
        /// How far a circle at center with this radius must move to stop touching this shape,
        /// or null when they do not touch.
        /// </summary>
        internal abstract Vector2? PushOut(Vector2 center, float radius);
    }

    public class Circle : Shape
    {
        public float Radius = 1;

        public Circle Clone()
        {
            return CloneBase<Circle>();
        }

        internal override Vector2? PushOut(Vector2 center, float radius)
        {
            Vector2 away = center - new Vector2(X, Y);
            float overlap = Radius + radius - away.Length();
            if (overlap <= 0) return null;
            return (away == Vector2.Zero ? Vector2.UnitX : Vector2.Normalize(away)) * overlap;
        }

        public bool CollideAgainst(Shape shape)
        {
            return Push(shape) != null;
        }

        public bool CollideAgainst(ShapeCollection shapeCollection)
        {
            return shapeCollection.All().Any(CollideAgainst);
        }

        public bool CollideAgainstMove(Shape shape, float thisMass, float otherMass)
        {
            Vector2? push = Push(shape);
            if (push == null) return false;
            float total = thisMass + otherMass;
            Move(this, push.Value * (total == 0 ? .5f : otherMass / total));
            Move(shape, -push.Value * (total == 0 ? .5f : thisMass / total));
            return true;
        }

        public bool CollideAgainstMove(ShapeCollection shapeCollection, float thisMass, float otherMass)
        {
            bool collided = false;
            foreach (Shape shape in shapeCollection.All())
            {
                collided |= CollideAgainstMove(shape, thisMass, otherMass);
            }
            return collided;
        }

        Vector2? Push(Shape shape)
        {
            ForceUpdateDependencies();
            shape.ForceUpdateDependencies();
            return shape.PushOut(new Vector2(X, Y), Radius);
        }

        static void Move(Shape shape, Vector2 offset)
        {
            if (offset == Vector2.Zero) return;
            PositionedObject top = shape.TopParent;
            top.Position += new Vector3(offset, 0);
            top.UpdateChildren();
        }
    }

    public class AxisAlignedRectangle : Shape
    {
        public float ScaleX = 1;
        public float ScaleY = 1;

        public AxisAlignedRectangle Clone()
        {
            return CloneBase<AxisAlignedRectangle>();
        }

        public bool IsPointOnOrInside(float x, float y)
        {
            return System.Math.Abs(x - X) <= ScaleX && System.Math.Abs(y - Y) <= ScaleY;
        }

        internal override Vector2? PushOut(Vector2 center, float radius)
        {
            Vector2 offset = center - new Vector2(X, Y);
            if (System.Math.Abs(offset.X) < ScaleX && System.Math.Abs(offset.Y) < ScaleY)
            {
                // The centre is inside: leave through the nearest side.
                float outX = ScaleX - System.Math.Abs(offset.X) + radius;
                float outY = ScaleY - System.Math.Abs(offset.Y) + radius;
                return outX < outY
                    ? new Vector2(offset.X < 0 ? -outX : outX, 0)
                    : new Vector2(0, offset.Y < 0 ? -outY : outY);
            }
            Vector2 closest = new Vector2(X + MathHelper.Clamp(offset.X, -ScaleX, ScaleX), Y + MathHelper.Clamp(offset.Y, -ScaleY, ScaleY));
            return Polygon.PushFromPoint(center, radius, closest);
        }
    }

    /// <summary>
    /// Points are relative to the polygon's position and turn with its RotationZ.
    /// </summary>
    public class Polygon : Shape
    {
        public Vector2[] Points = new Vector2[0];

        public Polygon Clone()
        {
            return CloneBase<Polygon>();
        }

        Vector2[] Vertices()
        {
            return Points.Select(point => new Vector2(X, Y) + Rotate(point, RotationZ)).ToArray();
        }

        static Vector2 Rotate(Vector2 point, float angle)
        {
            Vector3 turned = PositionedObject.Rotate(new Vector3(point, 0), angle);
            return new Vector2(turned.X, turned.Y);
        }

        internal override Vector2? PushOut(Vector2 center, float radius)
        {
            Vector2[] vertices = Vertices();
            Vector2 closest = center;
            float closestDistance = float.MaxValue;
            bool inside = false;
            for (int i = 0, j = vertices.Length - 1; i < vertices.Length; j = i++)
            {
                Vector2 a = vertices[j], b = vertices[i];
                if ((a.Y > center.Y) != (b.Y > center.Y) && center.X < a.X + (center.Y - a.Y) * (b.X - a.X) / (b.Y - a.Y))
                {
                    inside = !inside;
                }
                Vector2 edge = b - a;
                float along = edge == Vector2.Zero ? 0 : MathHelper.Clamp(Vector2.Dot(center - a, edge) / edge.LengthSquared(), 0, 1);
                Vector2 onEdge = a + edge * along;
                float distance = Vector2.Distance(center, onEdge);
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closest = onEdge;
                }
            }
            if (inside)
            {
                // Out through the nearest edge, then clear of it by the radius.
                Vector2 toEdge = closest - center;
                return toEdge == Vector2.Zero ? Vector2.UnitX * radius : toEdge + Vector2.Normalize(toEdge) * radius;
            }
            return PushFromPoint(center, radius, closest);
        }

        internal static Vector2? PushFromPoint(Vector2 center, float radius, Vector2 closest)
        {
            Vector2 away = center - closest;
            float distance = away.Length();
            if (distance >= radius) return null;
            return distance == 0 ? Vector2.UnitX * radius : away / distance * (radius - distance);
        }
    }

    public class ShapeCollection
    {
        public PositionedObjectList<Circle> Circles { get; private set; } = new PositionedObjectList<Circle>();
        public PositionedObjectList<Polygon> Polygons { get; private set; } = new PositionedObjectList<Polygon>();
        public PositionedObjectList<AxisAlignedRectangle> AxisAlignedRectangles { get; private set; } = new PositionedObjectList<AxisAlignedRectangle>();

        internal IEnumerable<Shape> All()
        {
            return Circles.Cast<Shape>().Concat(Polygons).Concat(AxisAlignedRectangles);
        }

        public bool Visible
        {
            set
            {
                foreach (Shape shape in All()) shape.Visible = value;
            }
        }

        public void AddToManagers(Layer layer)
        {
            foreach (Shape shape in All()) ShapeManager.AddToLayer(shape, layer);
        }

        /// <summary>
        /// The argument is ignored, and the shapes stay in this collection. FlatRedBall's version
        /// clears the collection when the argument is true.
        /// </summary>
        public void RemoveFromManagers(bool unloadContentManagerWhenDone)
        {
            foreach (Shape shape in All()) ShapeManager.Shapes.Remove(shape);
        }

        public void Shift(Vector3 shiftVector)
        {
            foreach (Shape shape in All())
            {
                if (shape.Parent == null) shape.Position += shiftVector;
            }
        }

        /// <summary>
        /// Reads a .shcx file: rectangles, circles and polygons with their names and positions.
        /// </summary>
        internal static ShapeCollection FromFile(string fileName)
        {
            // Only rectangles, circles and polygons are read, with name, position, scale, radius,
            // rotation and points. FlatRedBall's loader also reads other shape kinds, such as
            // spheres and capsules, and properties such as colour, which this stub drops.
            XElement root = XElement.Load(fileName);
            ShapeCollection collection = new ShapeCollection();
            foreach (XElement save in root.Descendants("AxisAlignedRectangleSave"))
            {
                collection.AxisAlignedRectangles.Add(Read(save, new AxisAlignedRectangle { ScaleX = Number(save, "ScaleX"), ScaleY = Number(save, "ScaleY") }));
            }
            foreach (XElement save in root.Descendants("CircleSave"))
            {
                collection.Circles.Add(Read(save, new Circle { Radius = Number(save, "Radius") }));
            }
            foreach (XElement save in root.Descendants("PolygonSave"))
            {
                Polygon polygon = Read(save, new Polygon { RotationZ = Number(save, "RotationZ") });
                polygon.Points = save.Element("Points").Elements().Select(point => new Vector2(Number(point, "X"), Number(point, "Y"))).ToArray();
                collection.Polygons.Add(polygon);
            }
            return collection;
        }

        static T Read<T>(XElement save, T shape) where T : Shape
        {
            shape.Name = (string)save.Element("Name");
            shape.Position = new Vector3(Number(save, "X"), Number(save, "Y"), Number(save, "Z"));
            return shape;
        }

        static float Number(XElement save, string name)
        {
            return (float?)save.Element(name) ?? 0;
        }
    }

    public static class ShapeManager
    {
        internal static List<Shape> Shapes = new List<Shape>();

        public static void AddToLayer(Shape shape, Layer layer)
        {
            shape.Layer = layer;
            if (!Shapes.Contains(shape)) Shapes.Add(shape);
        }

        /// <summary>
        /// Takes the shape out of the engine and out of every list that holds it.
        /// </summary>
        public static void Remove(Shape shape)
        {
            Shapes.Remove(shape);
            shape.RemoveSelfFromListsBelongingTo();
        }
    }
}
