/*
 * Reuses instances of Prefab: Start pre-creates InitialCapacity copies into an idle queue, Take
 * hands out an idle one or makes a new one when the queue is empty, and Back returns it. Taken
 * objects are tracked in a dictionary by an id each instance gets once when created. Every object
 * handed out gets WhenTake, a hook for subclasses, and then TakeFromPool on its
 * PoolableGameObjectBase. Both counts are written to text fields each physics step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.UI;

namespace RalneDex.Common.Pool
{
    //objcet pool with dynamic add
    public class ObjectPool : MonoBehaviour
    {
        #region UI and GUI

        public Text UnUseCountTxt;
        public Text UsedCountTxt;

        int id;

        /// <summary>
        /// Each read increments and returns the counter atomically, so ids start at 1 and no two
        /// reads give the same value.
        /// </summary>
        int Id
        {
            //increment for id safty
            get { return Interlocked.Increment(ref id); }

        }

        #endregion
        /// <summary>
        /// Static, so every pool locks on the same object.
        /// </summary>
        public static object syncObj = new object();

        /// <summary>
        /// Idle objects, handed out first in, first out.
        /// </summary>
        Queue<GameObject> UnUse;

        /// <summary>
        /// Objects currently taken, keyed by their pool id.
        /// </summary>
        Dictionary<int, GameObject> Used;

        #region UnUse Operation

        void EnQueue(GameObject go)
        {
            lock (syncObj)
            {
                UnUse.Enqueue(go);
            }
        }

        GameObject DeQueue()
        {
            lock (syncObj)
            {
                return UnUse.Dequeue();
            }
        }
        #endregion

        #region Used Operation

        void AddDict(int key, GameObject go)
        {
            lock (syncObj)
            {
                Used.Add(key, go);
            }
        }

        void DelDict(int key)
        {
            lock (syncObj)
            {
                Used.Remove(key);
            }
        }
        #endregion

        public GameObject Prefab;
        public int InitialCapacity = 0;

        public virtual void InitialPool()
        {
            UnUse = new Queue<GameObject>(InitialCapacity);
            Used = new Dictionary<int, GameObject>(InitialCapacity);

            for (int i = 0; i < InitialCapacity; i++)
            {
                // Prefab must carry a PoolableGameObjectBase, since the component found here is
                // used without a check.
                GameObject go = Instantiate(Prefab);
                var poolableGO = go.GetComponent<PoolableGameObjectBase>();
                poolableGO.Initial();
                poolableGO.PoolObjectId = Id;
                UnUse.Enqueue(go);
            }
        }

        /// <summary>
        /// The queue and dictionary exist only after InitialPool, so Take, Back and FixedUpdate
        /// need Start to have run.
        /// </summary>
        void Start()
        {
            InitialPool();
        }

        public virtual void WhenTake(PoolableGameObjectBase go)
        {

        }

        public virtual GameObject Take()
        {
            PoolableGameObjectBase poolableGO;
            GameObject go;
            if (UnUse.Count > 0)
            {
                go = UnUse.Dequeue();
                poolableGO = go.GetComponent<PoolableGameObjectBase>();
                // An id already present is not added again; the object is still handed out.
                if (!Used.ContainsKey(poolableGO.PoolObjectId))
                {
                    AddDict(poolableGO.PoolObjectId, go);
                }
                else
                {
                    //if this exception is reached , 
                    //the Back request should be executed first
                }

            }
            else
            {
                go = Instantiate(Prefab);
                poolableGO = go.GetComponent<PoolableGameObjectBase>();
                poolableGO.Initial();
                poolableGO.PoolObjectId = Id;

                AddDict(poolableGO.PoolObjectId, go);

            }

            WhenTake(poolableGO);

            // The object's own id is passed back, so it keeps the id it got at creation.
            poolableGO.TakeFromPool(this, poolableGO.PoolObjectId);

            return go;
        }


        public virtual void Back(GameObject go)
        {
            var poolableGO = go.GetComponent<PoolableGameObjectBase>();
            //remove it from used dictoinary
            DelDict(poolableGO.PoolObjectId);

            // The object's return hook runs before it rejoins the idle queue.
            poolableGO.BackToPool();

            UnUse.Enqueue(go);

        }

        //when use this during run time, must take care of live block 
        //which is used cause crash problem 
        public virtual void DisposePool()
        {
            // Idle objects are copied to an array and destroyed before the queue is cleared.
            GameObject[] gos = UnUse.ToArray();

            for (int i = 0; i < gos.Length; i++)
            {
                Destroy(gos[i].gameObject);
            }
            UnUse.Clear();
            // Taken objects are destroyed as well, so nothing handed out stays usable afterward.
            foreach (var item in Used.Values)
            {
                Destroy(item.gameObject);
            }
            Used.Clear();
        }

        void FixedUpdate()
        {
            // Both text fields must be assigned, as they are written every physics step.
            UsedCountTxt.text = Used.Count.ToString();
            UnUseCountTxt.text = UnUse.Count.ToString();
        }
    }
}
