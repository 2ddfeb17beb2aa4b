/*
 * Object pool that also records, per pooled object id, the real time at which it was last taken.
 * InitialPool creates the record before the base fills the pool, and DisposePool clears it; Take
 * and Back add nothing to the base pool.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RalneDex.Common.Pool
{
    public class AddtiveObjectPool : ObjectPool
    {
        Dictionary<int, float> UsedTakeTime;
        public override void InitialPool()
        {
            UsedTakeTime = new Dictionary<int, float>(InitialCapacity);
            base.InitialPool();
        }



        public override void WhenTake(PoolableGameObjectBase poolable)
        {
            // Ids are kept across takes, so an existing entry is overwritten rather than added
            // again.
            if (UsedTakeTime.ContainsKey(poolable.PoolObjectId))
            {
                UsedTakeTime[poolable.PoolObjectId] = Time.realtimeSinceStartup;
            }
            else
            {
                UsedTakeTime.Add(poolable.PoolObjectId, Time.realtimeSinceStartup);
            }
            // The time is recorded before the base hook and before the object learns it was taken.
            base.WhenTake(poolable);
        }
        //try to create a new block for this pool
		public override GameObject Take ()
		{
			return base.Take ();
		}

        public override void Back(GameObject go)
        {
            base.Back(go);
        }
        public override void DisposePool()
        {
            UsedTakeTime.Clear();
            base.DisposePool();
        }
    }
}
