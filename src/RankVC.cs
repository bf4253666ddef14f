/*
 * Holds the rank screen: opening it shows the main page with the local list and worship panels
 * hidden, and the local button opens the list.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class RankVC : MonoBehaviour
{
    public GameObject main;

    public RankLocalVC localRank;
    public RankMoBaiVC mobai;

    /// <summary>
    /// Resets the subpanels on every open, so a panel left active earlier does not reappear.
    /// </summary>
    void OnEnable()
    {
        main.SetActive(true);
        localRank.gameObject.SetActive(false);
        mobai.gameObject.SetActive(false);
    }

    public void OnClick_Local()
    {
        localRank.gameObject.SetActive(true);
    }
}
