/*
 * Keeps the most recently awakened object of type T in the static Instance; a later one replaces
 * an earlier.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace RalneDex.Common
{
    //单例基类
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance;

        public virtual void Awake()
        {
            Instance = this as T;
        }
    }
}
