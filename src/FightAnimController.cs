using System.Collections;
using UnityEngine;

/// <summary>
/// The campaign fight played on the fight stage (CommonObjects.fightStage). FightVC fills animState,
/// calls InitAnim and then sets the stage's Animator: "playerWin", and "start" to begin. The fight
/// clip's events then reach FightVC: four hits (decreaseHP 0 to 3), then ShowWin or ShowLose. The
/// engine's Animator plays no clip, so this controller runs the clip's timeline and raises its events.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class FightAnimController : MonoBehaviour
{
    /// <summary>Seconds between the clip's hits.</summary>
    const float hitInterval = 0.4f;
    /// <summary>Seconds from the last hit, whose bars run for one second, to the end panel.</summary>
    const float endDelay = 1.2f;

    public FightAnimState animState = new FightAnimState();

    private Animator animator;
    private bool playing = false;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Back to the start of the clip: a fight in play is dropped, and the next "start" plays anew.
    /// </summary>
    public void InitAnim()
    {
        StopAllCoroutines();
        playing = false;
    }

    private void Update()
    {
        if (!playing && animator.GetBool("start"))
        {
            playing = true;
            StartCoroutine(PlayFight());
        }
    }

    private IEnumerator PlayFight()
    {
        for (int hit = 0; hit < 4; hit++)
        {
            yield return new WaitForSeconds(hitInterval);
            OnHit(hit);
        }

        yield return new WaitForSeconds(endDelay);
        if (animator.GetBool("playerWin"))
        {
            OnWin();
        }
        else
        {
            OnLose();
        }
    }

    #region animation events
    public void OnHit(int id)
    {
        CommonObjects.Inst.fightVC.Component.decreaseHP(id);
    }

    public void OnWin()
    {
        CommonObjects.Inst.fightVC.Component.ShowWin();
    }

    public void OnLose()
    {
        CommonObjects.Inst.fightVC.Component.ShowLose();
    }
    #endregion
}
