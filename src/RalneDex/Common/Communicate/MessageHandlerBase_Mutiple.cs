/*
 * Registers one handler in CommunicateCenter under three message interfaces at once, keyed by each
 * interface's type name, and removes it from those three lists when destroyed. Each list stays
 * sorted by ExecuteOrder after every registration. Registration happens only if
 * CommunicateCenter.Instance exists when Awake runs, and removal only if it still exists at
 * OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System.Linq;
namespace RalneDex.Common.Communicate
{

    /// <summary>
    ///  引入继承单通道处理器的类，以便获得通道处理器的通用处理，此类处理多个通道
    /// </summary>
    public class MessageHandlerBase_Mutiple<T1, T2,T3> : MessageHandlerBase
        where T1 : IEventSystemHandler
        where T2 : IEventSystemHandler
        where T3 : IEventSystemHandler
    {
        /// <summary>
        /// Filled in Awake; OnDestroy uses these as the keys to find the lists to leave.
        /// </summary>
        string msgInterfaceName1;
        string msgInterfaceName2;
        string msgInterfaceName3;

        //销毁时首先要注销监听，不然会出现空的情况
        public virtual void OnDestroy()
        {
            // With no center present nothing is removed and destruction goes on.
            if (CommunicateCenter.Instance != null)
            {
                // Remove takes out one occurrence, so if two type arguments are the same
                // interface, the two adds are undone by two removes.
                if (CommunicateCenter.Instance.DictMessageHandlers.ContainsKey(msgInterfaceName1))
                {
                    CommunicateCenter.Instance.DictMessageHandlers[msgInterfaceName1].Remove(this);
                }
                if (CommunicateCenter.Instance.DictMessageHandlers.ContainsKey(msgInterfaceName2))
                {
                    CommunicateCenter.Instance.DictMessageHandlers[msgInterfaceName2].Remove(this);
                }
                if (CommunicateCenter.Instance.DictMessageHandlers.ContainsKey(msgInterfaceName3))
                {
                    CommunicateCenter.Instance.DictMessageHandlers[msgInterfaceName3].Remove(this);
                }
            }
        }

        //注册监听
        public virtual void Awake()
        {
            // Name holds no namespace, so interfaces with the same short name in different
            // namespaces share one list.
            msgInterfaceName1 = typeof(T1).Name;
            msgInterfaceName2 = typeof(T2).Name;
            msgInterfaceName3 = typeof(T3).Name;

            if (CommunicateCenter.Instance != null)
            {
                // Appending and then sorting with OrderBy, which is stable, keeps handlers with
                // equal ExecuteOrder in the order they registered; the list is replaced with a new
                // sorted one. For example, handlers with ExecuteOrder 5 and then 1 end up as 1, 5.
                if (!CommunicateCenter.Instance.DictMessageHandlers.ContainsKey(msgInterfaceName1))
                {
                    // The first handler for a name creates that name's list.
                    CommunicateCenter.Instance.DictMessageHandlers.Add(msgInterfaceName1, new List<MessageHandlerBase>() { this });
                }
                else
                {
                    //其实还可以直接插入在合适的位置
                    CommunicateCenter.Instance.DictMessageHandlers[msgInterfaceName1].Add(this);
                    //按执行级别先后重排序多通道处理器
                    CommunicateCenter.Instance.DictMessageHandlers[msgInterfaceName1] = CommunicateCenter.Instance.DictMessageHandlers[msgInterfaceName1].OrderBy(o => o.ExecuteOrder).ToList();
                }

                // Same create-or-append-and-sort step for the second interface.
                if (!CommunicateCenter.Instance.DictMessageHandlers.ContainsKey(msgInterfaceName2))
                {
                    CommunicateCenter.Instance.DictMessageHandlers.Add(msgInterfaceName2, new List<MessageHandlerBase>() { this });
                }
                else
                {
                    //其实还可以直接插入在合适的位置
                    CommunicateCenter.Instance.DictMessageHandlers[msgInterfaceName2].Add(this);
                    //按执行级别先后重排序多通道处理器
                    CommunicateCenter.Instance.DictMessageHandlers[msgInterfaceName2] = CommunicateCenter.Instance.DictMessageHandlers[msgInterfaceName2].OrderBy(o => o.ExecuteOrder).ToList();
                }


                // And for the third interface.
                if (!CommunicateCenter.Instance.DictMessageHandlers.ContainsKey(msgInterfaceName3))
                {
                    CommunicateCenter.Instance.DictMessageHandlers.Add(msgInterfaceName3, new List<MessageHandlerBase>() { this });
                }
                else
                {
                    //其实还可以直接插入在合适的位置
                    CommunicateCenter.Instance.DictMessageHandlers[msgInterfaceName3].Add(this);
                    //按执行级别先后重排序多通道处理器
                    CommunicateCenter.Instance.DictMessageHandlers[msgInterfaceName3] = CommunicateCenter.Instance.DictMessageHandlers[msgInterfaceName3].OrderBy(o => o.ExecuteOrder).ToList();
                }
            }

        }

    }


}
