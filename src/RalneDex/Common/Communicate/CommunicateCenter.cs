using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace RalneDex.Common.Communicate
{
    /// <summary>
    /// 消息中心: the handlers of each channel (a message interface's name), in ExecuteOrder. It must
    /// awake before the handlers, which register in their Awake.
    /// </summary>
    public class CommunicateCenter : Singleton<CommunicateCenter>
    {
        public Dictionary<string, List<MessageHandlerBase>> DictMessageHandlers = new Dictionary<string, List<MessageHandlerBase>>();

        public static void PostAll<T>(Action<T> action) where T : IEventSystemHandler
        {
            List<MessageHandlerBase> handlers;
            if (Instance == null || !Instance.DictMessageHandlers.TryGetValue(typeof(T).Name, out handlers))
            {
                return;
            }
            // A copy, so a handler may register or leave while the message goes round.
            foreach (var handler in handlers.ToArray())
            {
                if (handler is T msg)
                {
                    action(msg);
                }
            }
        }
    }
}
