/*
 * A yield instruction that holds a coroutine until Time.frameCount reaches a target frame; for
 * example, Reset(3) at frame 100 keeps waiting through frame 102 and releases at 103.
 */
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    public sealed class WaitForFrames : CustomYieldInstruction
    {
        private int _waitFrame = 0;

        public WaitForFrames(int framesToWait = 1)
        {
            Reset(framesToWait);
        }

        public override bool keepWaiting
        {
            get
            {
                return Time.frameCount < _waitFrame;
            }
        }

        public void Reset(int framesToWait)
        {
            _waitFrame = Time.frameCount + framesToWait;
        }
    }
}
