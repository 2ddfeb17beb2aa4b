using TMPro;
using UnityEngine;

public class LevelTitleManage : MonoBehaviour
{
    /// <summary>
    /// Shows the difficulty's name.
    /// </summary>
    public TextMeshProUGUI Name;
}
