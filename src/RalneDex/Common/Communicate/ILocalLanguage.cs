/*
 * Channel interface: PostAll<ILocalLanguage> calls ToCN or ToEN on each listed handler.
 */
using UnityEngine.EventSystems;

namespace RalneDex.Common.Communicate
{
    //语言切换通道
    public interface ILocalLanguage : IEventSystemHandler
    {
        void ToCN();
        void ToEN();
    }
}
