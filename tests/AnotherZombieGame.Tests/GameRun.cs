using System;
using System.Reflection;
using AnotherZombieGame;
using AnotherZombieGame.Screens;
using FlatRedBall.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AnotherZombieGame.Tests
{
    /// <summary>
    /// The real game, started as Program.Main starts it (Initialize and a first frame), then
    /// stepped one fixed 1/60 s frame at a time with the pads held by the test.
    /// </summary>
    public class GameRun : Game1
    {
        static readonly TimeSpan Frame = TimeSpan.FromSeconds(1 / 60.0);
        TimeSpan mTotal;

        public GameRun()
        {
            foreach (Xbox360GamePad pad in InputManager.Xbox360GamePads)
            {
                pad.HeldState = null;
            }
            Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode = true;
            RunOneFrame();
        }

        public static Screen Current
        {
            get { return ScreenManager.CurrentScreen; }
        }

        public void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                mTotal += Frame;
                Update(new GameTime(mTotal, Frame));
            }
        }

        public void StepUntil(Func<bool> condition, int maximumFrames = 1200)
        {
            for (int i = 0; i < maximumFrames && !condition(); i++)
            {
                Step();
            }
            Assert.True(condition(), "condition not reached in " + maximumFrames + " frames");
        }

        /// <summary>
        /// Holds a connected pad with these sticks and buttons until the next Hold.
        /// </summary>
        public static void Hold(int pad, Vector2 leftStick = default, Vector2 rightStick = default, float leftTrigger = 0, float rightTrigger = 0, params Buttons[] buttons)
        {
            InputManager.Xbox360GamePads[pad].HeldState = new GamePadState(leftStick, rightStick, leftTrigger, rightTrigger, buttons);
        }

        /// <summary>
        /// One frame with the button down and the stick held, then one with the stick alone.
        /// </summary>
        public void Push(int pad, Buttons button, Vector2 leftStick = default)
        {
            Hold(pad, leftStick, leftTrigger: button == Buttons.LeftTrigger ? 1 : 0, rightTrigger: button == Buttons.RightTrigger ? 1 : 0, buttons: button);
            Step();
            Hold(pad, leftStick);
            Step();
        }

        /// <summary>
        /// From the program's start to the given screen: past the splash, pad 0 claimed, and on
        /// the menu the stick held toward the option while A is pushed.
        /// </summary>
        public void ToMainMenu()
        {
            Hold(0);
            StepUntil(() => Current is PlayerIndexScreen);
            Push(0, Buttons.A);
            StepUntil(() => Current is MainMenu);
        }

        public GameScreen ToGameScreen()
        {
            ToMainMenu();
            Push(0, Buttons.A, new Vector2(-1, 0));
            StepUntil(() => Current is GameScreen);
            Hold(0);
            Step();
            return (GameScreen)Current;
        }

        public static FlatRedBall.Math.PositionedObjectList<T> List<T>(GameScreen screen, string name) where T : FlatRedBall.PositionedObject
        {
            return Get<FlatRedBall.Math.PositionedObjectList<T>>(screen, name);
        }

        public static Entities.Human Player(GameScreen screen)
        {
            return List<Entities.Human>(screen, "lHuman")[0];
        }

        public static T Get<T>(object target, string name)
        {
            return (T)Field(target, name).GetValue(target);
        }

        public static void Set(object target, string name, object value)
        {
            Field(target, name).SetValue(target, value);
        }

        static FieldInfo Field(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null) return field;
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }
    }
}
