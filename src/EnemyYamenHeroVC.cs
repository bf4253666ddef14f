/*
 * Shows one enemy hero with a view model that is created once, on first use. It can play a hit
 * effect that hides the hero's body after a delay. TryInit is called from OnEnable and from both
 * SetData overloads, so data can be assigned before the object is ever enabled. OnEnable resets
 * the effect and shows the body again.
 */
using System.Collections;
using M4u;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class EnemyYamenHeroVC : M4uContextMonoBehaviour
{
    public GameObject hitVFX;
    public float hideHeroDelay = 1.0f;
    
    public GameObject heroBody;
    public YamenHeroVM YamenHero { get; set; }

    private bool inited;

    public void TryInit()
    {
        if (!inited)
        {
            inited = true;
            YamenHero = new YamenHeroVM();
            hitVFX.SetActive(false);
        }
    }

    public void OnEnable()
    {
        TryInit();
        hitVFX.SetActive(false);
        heroBody.gameObject.SetActive(true);
    }

    public void SetData(string _heroId, class_Record_YamenMap_hx.class_YamenHero_hx rec)
    {
        TryInit();
        YamenHero.SetData(_heroId, rec);
    }

    public void SetData(string _heroId, class_Record_gvgYamenMap_hx.class_YamenHero_hx rec)
    {
        TryInit();
        YamenHero.SetData(_heroId, rec);
    }

    [ContextMenu("ShowHitVFX")]
    public void ShowHitVFX()
    {
        // Turning the effect off and then on restarts it even if it is still active from an
        // earlier hit.
        hitVFX.gameObject.SetActive(false);
        hitVFX.gameObject.SetActive(true);
        StartCoroutine(DelayHideHero());
    }

    IEnumerator DelayHideHero()
    {
        // hideHeroDelay is in seconds, and the coroutine stops if this component's object is
        // disabled.
        yield return new WaitForSeconds(hideHeroDelay);
        heroBody.gameObject.SetActive(false);
    }
}
