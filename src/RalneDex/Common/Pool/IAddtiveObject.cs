/*
 * Declares a check, an Addtive call taking a repeat count, and Reset.
 */
using UnityEngine;

namespace RalneDex.Common.Pool{
    public interface IAddtiveObject{
        void CheckCanAddtive();
        void Addtive(int times);
        void Reset();
    }
}
