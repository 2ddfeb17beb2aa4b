/*
 * Abstract pooled object that subclasses must give add, check and reset behavior.
 */
using UnityEngine;

namespace RalneDex.Common.Pool
{
    public abstract class AddtiveGameObjectBase : PoolableGameObjectBase, IAddtiveObject
    {
        public abstract void Addtive(int times);
        public abstract void CheckCanAddtive();
        public abstract void Reset();
    }
}
