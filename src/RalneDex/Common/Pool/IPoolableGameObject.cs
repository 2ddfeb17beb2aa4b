/*
 * Pooled objects implement initialisation, return, and retrieval that receives the owning
 * ObjectPool and an id.
 */
using UnityEngine;

namespace RalneDex.Common.Pool{
    public interface IPoolableGameObject {
        void Initial();
        void BackToPool();
        void TakeFromPool(ObjectPool pool,int currentPoolObjectId);
    }
}
