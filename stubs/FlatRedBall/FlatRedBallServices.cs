// Stand-in for FlatRedBall's services, content managers and time, written from the game's calls.
// Rendering is not rebuilt: Draw only clears the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using FlatRedBall.Graphics;
using FlatRedBall.Math.Geometry;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace FlatRedBall
{
    public static class FlatRedBallServices
    {
        static Dictionary<string, Content.ContentManager> mContentManagers = new Dictionary<string, Content.ContentManager>();

        public static Game Game { get; private set; }

        public static string GlobalContentManager
        {
            get { return "Global"; }
        }

        public static void InitializeFlatRedBall(Game game, GraphicsDeviceManager graphics, GraphicsOptions options)
        {
            Game = game;
            graphics.PreferredBackBufferWidth = options.ResolutionWidth;
            graphics.PreferredBackBufferHeight = options.ResolutionHeight;
            graphics.ApplyChanges();
            mContentManagers = new Dictionary<string, Content.ContentManager>();
            SpriteManager.Reset();
            ShapeManager.Shapes = new List<Shape>();
            Instructions.InstructionManager.Reset();
        }

        public static void Update(GameTime gameTime)
        {
            TimeManager.Update(gameTime);
            Input.InputManager.Update();
            SpriteManager.Update(TimeManager.SecondDifference);
        }

        /// <summary>
        /// This stub only clears to black, while FlatRedBall's Draw also renders the managed
        /// sprites, shapes and text. So nothing the game adds is drawn here.
        /// </summary>
        public static void Draw()
        {
            Game.GraphicsDevice.Clear(Color.Black);
        }

        public static Content.ContentManager GetContentManagerByName(string contentManagerName)
        {
            if (!mContentManagers.TryGetValue(contentManagerName, out Content.ContentManager contentManager))
            {
                contentManager = new Content.ContentManager();
                mContentManagers[contentManagerName] = contentManager;
            }
            return contentManager;
        }

        public static bool IsLoaded<T>(string assetName, string contentManagerName)
        {
            return GetContentManagerByName(contentManagerName).Assets.ContainsKey(FilePath(assetName) + typeof(T).Name);
        }

        /// <summary>
        /// Loads once per content manager; later loads give the same object until it is unloaded.
        /// </summary>
        public static T Load<T>(string assetName, string contentManagerName)
        {
            Dictionary<string, object> assets = GetContentManagerByName(contentManagerName).Assets;
            string path = FilePath(assetName);
            if (!assets.TryGetValue(path + typeof(T).Name, out object asset))
            {
                asset = LoadFromFile(typeof(T), path);
                assets[path + typeof(T).Name] = asset;
            }
            return (T)asset;
        }

        static object LoadFromFile(Type type, string path)
        {
            // A Scene comes back empty without its .scnx file being read, unlike FlatRedBall,
            // which fills the scene from the file. Any type other than these four throws, whereas
            // FlatRedBall also loads textures and fonts.
            if (type == typeof(Scene)) return new Scene();
            if (type == typeof(ShapeCollection)) return ShapeCollection.FromFile(path);
            if (type == typeof(SoundEffect)) return SoundEffect.FromFile(path + ".wav");
            if (type == typeof(Song)) return Song.FromUri(Path.GetFileName(path), new Uri(path + ".ogg"));
            throw new NotSupportedException(type.Name);
        }

        /// <summary>
        /// Runs the manager's unload methods and forgets what it loaded.
        /// </summary>
        public static void Unload(string contentManagerName)
        {
            Content.ContentManager contentManager = GetContentManagerByName(contentManagerName);
            mContentManagers.Remove(contentManagerName);
            foreach (Action unloadMethod in contentManager.UnloadMethods.Values) unloadMethod();
        }

        /// <summary>
        /// Content names are case-insensitive and may hold doubled slashes; the files are stored
        /// lower-case beside the program.
        /// </summary>
        internal static string FilePath(string assetName)
        {
            string name = Regex.Replace(assetName.Replace('\\', '/').ToLowerInvariant(), "/+", "/");
            return Path.Combine(AppContext.BaseDirectory, name);
        }
    }

    public static class TimeManager
    {
        public static float SecondDifference { get; private set; }

        internal static void Update(GameTime gameTime)
        {
            SecondDifference = (float)gameTime.ElapsedGameTime.TotalSeconds;
        }
    }
}

namespace FlatRedBall.Content
{
    public class ContentManager
    {
        internal Dictionary<string, object> Assets = new Dictionary<string, object>();
        internal Dictionary<string, Action> UnloadMethods = new Dictionary<string, Action>();

        public void AddUnloadMethod(string uniqueId, Action unloadMethod)
        {
            UnloadMethods[uniqueId] = unloadMethod;
        }
    }
}
