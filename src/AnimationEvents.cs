/*
 * Forwards an animation event's audio clip to the shared UI sound player.
 */
using UnityEngine;
using XLua;

public class AnimationEvents : MonoBehaviour
{
    public void func_PlayAudio_hx(AudioClip _ac)
    {
        UISoundHelper.Inst.PlaySE(_ac);
    }
}
