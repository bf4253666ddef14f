using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start replaces any Text assigned in the inspector with the one on this object.
/// </summary>
public class SettingText : MonoBehaviour
{

    public Text text;
    // Use this for initialization
    void Start()
    {
        text = GetComponent<Text>();
        text.text = "游戏QQ群：100000000\n百度贴吧：老子要上天吧";
    }

    // Update is called once per frame
    void Update()
    {

    }
}
