/*
 * A yield instruction that waits on Time.realtimeSinceStartup, which ignores Time.timeScale;
 * Reset(2) at 10.5 seconds keeps waiting until 12.5.
 */
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
    public sealed class WaitForRealtime : CustomYieldInstruction
    {
        private float waitTime;

        public WaitForRealtime(float time)
        {
            Reset(time);
        }

        public sealed override bool keepWaiting
        {
            get
            {
                return Time.realtimeSinceStartup < waitTime;
            }
        }

        public void Reset(float time)
        {
            waitTime = Time.realtimeSinceStartup + time;
        }
    }
}
