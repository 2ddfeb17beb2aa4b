/*
 * Ties a handler's lifetime to its channel's list in CommunicateCenter, so PostAll reaches it only
 * between its Awake and OnDestroy, and overrides of either method must call the base one. If the
 * center has no instance at Awake, the handler is not registered.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System.Linq;

namespace RalneDex.Common.Communicate
{
    /// <summary>
    /// 单通道处理器: registers under typeof(TMsg).Name on Awake, in ExecuteOrder, and leaves on
    /// OnDestroy, as MessageHandlerBase_Mutiple does for three channels.
    /// </summary>
    public class MessageHandlerBase<TMsg> : MessageHandlerBase
        where TMsg : IEventSystemHandler
    {
        string msgInterfaceName;

        public virtual void OnDestroy()
        {
            if (CommunicateCenter.Instance != null && CommunicateCenter.Instance.DictMessageHandlers.ContainsKey(msgInterfaceName))
            {
                CommunicateCenter.Instance.DictMessageHandlers[msgInterfaceName].Remove(this);
            }
        }

        public virtual void Awake()
        {
            // Type.Name carries no namespace, so two message interfaces with the same name share
            // one channel.
            msgInterfaceName = typeof(TMsg).Name;
            if (CommunicateCenter.Instance != null)
            {
                if (!CommunicateCenter.Instance.DictMessageHandlers.ContainsKey(msgInterfaceName))
                {
                    CommunicateCenter.Instance.DictMessageHandlers.Add(msgInterfaceName, new List<MessageHandlerBase>() { this });
                }
                else
                {
                    CommunicateCenter.Instance.DictMessageHandlers[msgInterfaceName].Add(this);
                    // OrderBy is stable, so handlers with equal ExecuteOrder keep their arrival
                    // order, and changing ExecuteOrder later re-sorts nothing.
                    CommunicateCenter.Instance.DictMessageHandlers[msgInterfaceName] = CommunicateCenter.Instance.DictMessageHandlers[msgInterfaceName].OrderBy(o => o.ExecuteOrder).ToList();
                }
            }
        }
    }
}
