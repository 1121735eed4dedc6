// Stand-in for FlatRedBall's sprites, texts, layers, cameras and scenes. Nothing is drawn: what the
// game sets on them (alpha, visibility, layers, camera position) is kept as state.
using System.Collections.Generic;
using FlatRedBall.Graphics;
using FlatRedBall.Math;
using Microsoft.Xna.Framework;

namespace FlatRedBall
{
    public class Sprite : PositionedObject
    {
        public float Alpha = 1;
        public bool Visible = true;
        public float ScaleX = 1;
        public float ScaleY = 1;
        public float PixelSize;
        public float TopTextureCoordinate;
        public float BottomTextureCoordinate = 1;
        public float LeftTextureCoordinate;
        public float RightTextureCoordinate = 1;
        public Layer Layer;

        public Sprite Clone()
        {
            return CloneBase<Sprite>();
        }
    }

    public class Camera : PositionedObject
    {
    }

    /// <summary>
    /// Engine scenes are not written. A loaded scene starts blank, and each sprite or text looked
    /// up by name is made there as a blank placeholder that stays in the scene.
    /// </summary>
    public class Scene
    {
        public PositionedObjectList<Sprite> Sprites { get; private set; } = new PlaceholderList<Sprite>();
        public PositionedObjectList<Text> Texts { get; private set; } = new PlaceholderList<Text>();

        class PlaceholderList<T> : PositionedObjectList<T> where T : PositionedObject, new()
        {
            /// <summary>
            /// A name that isn't found gives a new blank object, which is added to the list here,
            /// unlike FlatRedBall, where FindByName gives null.
            /// </summary>
            public override T FindByName(string name)
            {
                T found = base.FindByName(name);
                if (found == null)
                {
                    found = new T { Name = name };
                    Add(found);
                }
                return found;
            }
        }

        IEnumerable<PositionedObject> All()
        {
            foreach (Sprite sprite in Sprites) yield return sprite;
            foreach (Text text in Texts) yield return text;
        }

        public Scene Clone()
        {
            Scene clone = new Scene();
            foreach (Sprite sprite in Sprites) clone.Sprites.Add(sprite.Clone());
            foreach (Text text in Texts) clone.Texts.Add(text.Clone());
            return clone;
        }

        public bool Visible
        {
            set
            {
                foreach (Sprite sprite in Sprites) sprite.Visible = value;
                foreach (Text text in Texts) text.Visible = value;
            }
        }

        public void AddToManagers(Layer layer)
        {
            foreach (Sprite sprite in Sprites) sprite.Layer = layer;
            foreach (Text text in Texts) text.Layer = layer;
            SpriteManager.Managed.AddRange(All());
        }

        public void RemoveFromManagers(bool unloadContentManagerWhenDone)
        {
            foreach (PositionedObject item in All()) SpriteManager.Managed.Remove(item);
        }

        public void AttachAllDetachedTo(PositionedObject parent, bool changeRelative)
        {
            foreach (PositionedObject item in All())
            {
                if (item.Parent == null) item.AttachTo(parent, changeRelative);
            }
        }

        public void Shift(Vector3 shiftVector)
        {
            foreach (PositionedObject item in All())
            {
                if (item.Parent == null) item.Position += shiftVector;
            }
        }

        /// <summary>
        /// Animation is not rebuilt, so there is nothing to manage.
        /// </summary>
        public void ManageAll()
        {
        }

        /// <summary>
        /// This is empty here, so the scene's sprites and texts stay in SpriteManager's managed
        /// list and keep moving by their velocity. FlatRedBall takes them out of automatic
        /// updating.
        /// </summary>
        public void ConvertToManuallyUpdated()
        {
        }
    }

    public static class SpriteManager
    {
        public static List<Camera> Cameras { get; private set; } = new List<Camera>();
        internal static List<Layer> Layers = new List<Layer>();
        /// <summary>
        /// Objects whose velocities the engine applies each frame. A plain list, not a two-way one.
        /// </summary>
        internal static List<PositionedObject> Managed = new List<PositionedObject>();

        internal static void Reset()
        {
            Cameras = new List<Camera> { new Camera { Z = 40 } };
            Layers = new List<Layer>();
            Managed = new List<PositionedObject>();
        }

        public static void AddLayer(Layer layer)
        {
            Layers.Add(layer);
        }

        public static void RemoveLayer(Layer layer)
        {
            Layers.Remove(layer);
        }

        public static void AddPositionedObject(PositionedObject positionedObject)
        {
            Managed.Add(positionedObject);
        }

        /// <summary>
        /// Takes the object out of the engine and out of every list that holds it.
        /// </summary>
        public static void RemovePositionedObject(PositionedObject positionedObject)
        {
            Managed.Remove(positionedObject);
            positionedObject.RemoveSelfFromListsBelongingTo();
        }

        public static void RemoveSprite(Sprite sprite)
        {
            RemovePositionedObject(sprite);
        }

        public static void ConvertToManuallyUpdated(PositionedObject positionedObject)
        {
            Managed.Remove(positionedObject);
        }

        internal static void Update(float seconds)
        {
            foreach (PositionedObject positionedObject in Managed.ToArray())
            {
                positionedObject.TimedActivity(seconds);
            }
            foreach (PositionedObject positionedObject in Managed.ToArray())
            {
                if (positionedObject.Parent == null) positionedObject.UpdateChildren();
            }
        }
    }
}

namespace FlatRedBall.Graphics
{
    public interface IDestroyable
    {
        void Destroy();
    }

    public class Text : PositionedObject
    {
        public string DisplayText = "";
        public float Alpha = 1;
        public bool Visible = true;
        public bool AdjustPositionForPixelPerfectDrawing;
        public Layer Layer;

        public Text Clone()
        {
            return CloneBase<Text>();
        }
    }

    public class Layer
    {
        public string Name;
        public bool Visible = true;
        internal bool UsesPixelCoordinates;

        /// <summary>
        /// Only a flag is set here. FlatRedBall also gives the layer its own camera settings in
        /// pixel coordinates.
        /// </summary>
        public void UsePixelCoordinates()
        {
            UsesPixelCoordinates = true;
        }
    }

    public static class TextManager
    {
        public static void RemoveText(Text text)
        {
            SpriteManager.RemovePositionedObject(text);
        }

        public static void AddToLayer(Text text, Layer layer)
        {
            text.Layer = layer;
        }

        public static void ConvertToManuallyUpdated(Text text)
        {
            SpriteManager.ConvertToManuallyUpdated(text);
        }
    }

    public static class Renderer
    {
        public static bool UseRenderTargets { get; set; }
    }

    /// <summary>
    /// Resolution changes between SuspendDeviceReset and ResumeDeviceReset are applied once, when
    /// FlatRedBall is initialized with these options.
    /// </summary>
    public class GraphicsOptions
    {
        public int ResolutionWidth { get; set; }
        public int ResolutionHeight { get; set; }

        public void SuspendDeviceReset()
        {
        }

        public void ResumeDeviceReset()
        {
        }
    }
}
