// Stand-in for FlatRedBall's instructions: pausing the engine stops what it moves and the
// recorded instructions set it moving again.
using System;
using System.Collections.Generic;

namespace FlatRedBall.Instructions
{
    public class InstructionList : List<Action>
    {
    }

    public static class InstructionManager
    {
        static List<object> mIgnoredForPausing = new List<object>();
        static InstructionList mUnpauseInstructions = new InstructionList();

        internal static void Reset()
        {
            mIgnoredForPausing = new List<object>();
            mUnpauseInstructions = new InstructionList();
        }

        public static void IgnorePausingFor(object objectToIgnore)
        {
            mIgnoredForPausing.Add(objectToIgnore);
        }

        public static void PauseEngine()
        {
            // Only managed objects' velocities are stopped here. FlatRedBall also pauses
            // acceleration, rotation and instructions.
            foreach (PositionedObject positionedObject in SpriteManager.Managed)
            {
                if (!mIgnoredForPausing.Contains(positionedObject))
                {
                    positionedObject.Pause(mUnpauseInstructions);
                }
            }
        }

        public static void UnpauseEngine()
        {
            foreach (Action instruction in mUnpauseInstructions) instruction();
            mUnpauseInstructions.Clear();
        }
    }
}
