// Stand-in for FlatRedBall's input: four Xbox 360 pads read from MonoGame's GamePad.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace FlatRedBall.Input
{
    public static class InputManager
    {
        public static Xbox360GamePad[] Xbox360GamePads { get; private set; } =
            { new Xbox360GamePad(0), new Xbox360GamePad(1), new Xbox360GamePad(2), new Xbox360GamePad(3) };

        internal static void Update()
        {
            foreach (Xbox360GamePad gamePad in Xbox360GamePads) gamePad.Update();
        }
    }

    public class AnalogStick
    {
        /// <summary>
        /// -1 to 1 on each axis, Y up.
        /// </summary>
        public Vector2 Position { get; internal set; }
    }

    public class Xbox360GamePad
    {
        public enum Button
        {
            A, B, X, Y, Start, Back, LeftShoulder, RightShoulder, LeftTrigger, RightTrigger, LeftStick, RightStick
        }

        readonly int mIndex;
        GamePadState mState;
        GamePadState mLastState;

        public AnalogStick LeftStick { get; } = new AnalogStick();
        public AnalogStick RightStick { get; } = new AnalogStick();

        /// <summary>
        /// While set, this state is read each frame in place of the controller, so a test can
        /// hold buttons and sticks without a window or a pad.
        /// </summary>
        public GamePadState? HeldState { get; set; }

        public Xbox360GamePad(int index)
        {
            mIndex = index;
        }

        public bool IsConnected
        {
            get { return mState.IsConnected; }
        }

        internal void Update()
        {
            mLastState = mState;
            mState = HeldState ?? GamePad.GetState(mIndex);
            LeftStick.Position = mState.ThumbSticks.Left;
            RightStick.Position = mState.ThumbSticks.Right;
        }

        public bool ButtonDown(Button button)
        {
            return IsDown(mState, button);
        }

        /// <summary>
        /// True only on the frame the button goes down.
        /// </summary>
        public bool ButtonPushed(Button button)
        {
            return IsDown(mState, button) && !IsDown(mLastState, button);
        }

        static bool IsDown(GamePadState state, Button button)
        {
            switch (button)
            {
                case Button.LeftTrigger:
                    return state.Triggers.Left > .5f;
                case Button.RightTrigger:
                    return state.Triggers.Right > .5f;
                default:
                    return state.IsButtonDown(System.Enum.Parse<Buttons>(button.ToString()));
            }
        }

        public void SetVibration(float leftMotor, float rightMotor)
        {
            GamePad.SetVibration(mIndex, leftMotor, rightMotor);
        }
    }
}
