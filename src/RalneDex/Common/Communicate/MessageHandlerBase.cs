using UnityEngine;

namespace RalneDex.Common.Communicate
{
    //所有通道处理器的基类
    public class MessageHandlerBase : MonoBehaviour
    {
        /// <summary>
        /// Handlers of a channel are called in ascending ExecuteOrder.
        /// </summary>
        public int ExecuteOrder;
    }
}
