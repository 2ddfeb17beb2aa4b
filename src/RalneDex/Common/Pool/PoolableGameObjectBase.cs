/*
 * Base component for pooled objects that holds the id and owning pool; Initial, TakeFromPool and
 * BackToPool are hooks the pool calls on creation, take and return. Overrides of TakeFromPool need
 * the base call to keep id and Pool set.
 */
using UnityEngine;

namespace RalneDex.Common.Pool
{
    public class PoolableGameObjectBase : MonoBehaviour, IPoolableGameObject
    {
        int id;
        public int PoolObjectId
        {
            get { return id; }
            set { id = value; }
        }
        [HideInInspector]
        public ObjectPool Pool;

        #region pool operation implement
        public virtual void BackToPool()
        {
        }

        public virtual void Initial()
        {
        }

        public virtual void TakeFromPool(ObjectPool pool, int currentPoolObjectId)
        {
            id = currentPoolObjectId;
            Pool = pool;
        }
        #endregion

    }

}
