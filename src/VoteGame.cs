/*
 * Opens the Android store page for the given package id.
 */
using UnityEngine;

public class VoteGame : MonoBehaviour {

    public string package = "com.example.sodoku";

    public void OpenStore()
    {
        Application.OpenURL("market://details?id=" + package);
    }
}
