/*
 * Handler base that also gives its subclass type a static Instance. Awake stores this object;
 * before any Awake has run, Instance finds a game object named GameObjectName and takes its
 * TMonoBehavior component, logging an error and returning null when none is found. GameObjectName
 * must be set before that lookup.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace RalneDex.Common.Communicate
{
    //需要继承自此类的管理单例的处理器带有以下几个特性：
    //1.有一个可消息处理器接口消息分发的OnDestroy(),Awake()
    //2.游戏物体名字是一个静态字段
    //3.有一个class作为单例处理的唯一入口Instance,调用他就能获得一个单例的处理器，省去拖动操作，对管理用户非常方便
    public class MessageHandlerBaseSingleton<TMonoBehavior, TMsg> : MessageHandlerBase<TMsg>
        where TMonoBehavior : MonoBehaviour
        where TMsg : IEventSystemHandler
    {
        public static string GameObjectName;

        private static TMonoBehavior instance;
        public static TMonoBehavior Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = GameObject.Find(GameObjectName);
                    if (go == null)
                    {
                        Debug.LogError(GameObjectName + " is Null");
                    }
                    else
                    {
                        instance = go.GetComponent<TMonoBehavior>();

                    }

                }
                return instance;
            }
        }

        public override void Awake()
        {
            base.Awake();
            // A later Awake replaces any earlier instance.
            instance = this as TMonoBehavior;
        }
    }
}
