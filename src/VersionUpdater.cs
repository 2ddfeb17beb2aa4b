/*
 * Attaches as a MonoBehaviour whose Start body is empty.
 */
using RalneDex.Common;
using UnityEngine;
using UnityEngine.UI;

public class VersionUpdater : MonoBehaviour
{

    void Start()
    {
    }

}
