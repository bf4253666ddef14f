using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The jail's punish animation: the prisoner is hit, the rewards of the punish rise, and onAnimEnd
/// is called when the hit is over.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class JailHitAnimController : MonoBehaviour
{
    public Animator animator;
    public RewardRiser rewardRiser;

    /// <summary>Called once each played hit is over.</summary>
    public System.Action onAnimEnd;

    /// <summary>Seconds a hit plays.</summary>
    private const float HitTime = 1f;

    /// <summary>
    /// Plays one hit and raises the rewards (item or resource id and amount; none when null). fast
    /// ends the hit at once.
    /// </summary>
    public void Play(bool fast, List<KeyValuePair<string, int>> rewards)
    {
        animator.SetTrigger("hit");
        if (rewards != null)
        {
            rewardRiser.ClearItems();
            foreach (KeyValuePair<string, int> reward in rewards)
            {
                rewardRiser.AddThing(new ThingGroup(reward.Key, reward.Value));
            }
            rewardRiser.Rise();
        }
        StartCoroutine(EndAfter(fast ? 0f : HitTime));
    }

    private IEnumerator EndAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        if (onAnimEnd != null)
        {
            onAnimEnd();
        }
    }
}
