/*
 * Handles the Android back and menu keys. On back, the first active window in FirstHideWindows is
 * closed and nothing else happens. If none is open and there is no Tips object, the game saves and
 * returns to the menu scene. Otherwise a first press shows Tips and a second press quits. After
 * waitDoubleKeyTimeOut seconds the press is forgotten and Tips is hidden. The menu key fires the
 * "switch" trigger on MenuBtnShowGameObject's Animator.
 */
using UnityEngine;
using RalneDex.Common;

public class MenuBtnListener : MonoBehaviour
{
    public GameObject MenuBtnShowGameObject;
    public GameObject Tips;
    bool pressedEscape = false;
    float pressTime;
    public float waitDoubleKeyTimeOut = 3;

    public GameObject[] FirstHideWindows;
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android
            && Input.GetKeyDown(KeyCode.Escape))
        {
            RenderChangingDetecter.Instance.RenderingChange(0);
            // if current window is win , escape to back
            foreach (var g in FirstHideWindows)
            {
                if (g.activeSelf)
                {
                    g.SetActive(false);
                    return;
                }

            }
            if (Tips == null)
            {
                Singleton<UserInputManage>.Instance.SaveAndBackToMenu("menu");
                return;
            }

            // With the default timeout of 3, a second back press within 3 real-time seconds of the
            // first quits the app.
            if (pressedEscape)
            {
                Application.Quit();
            }
            else
            {
                Tips.SetActive(true);
                pressedEscape = true;
                pressTime = Time.realtimeSinceStartup;
            }
        }

        if (Application.platform == RuntimePlatform.Android
            && Input.GetKeyDown(KeyCode.Menu))
        {
            if (MenuBtnShowGameObject != null)
            {
                Animator ani = MenuBtnShowGameObject.GetComponent<Animator>();
                ani.SetTrigger("switch");
            }
        }
        if (Application.platform == RuntimePlatform.Android
            && Input.GetKeyDown(KeyCode.Home))
        {
        }


        // pressedEscape is only ever set on the branch that has a non-null Tips, so hiding Tips
        // here cannot reach a null Tips.
        if (pressedEscape
        && (Time.realtimeSinceStartup - pressTime) > waitDoubleKeyTimeOut)
        {
            pressedEscape = false;
            Tips.SetActive(false);
        }
    }

}
