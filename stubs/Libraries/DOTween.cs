// Stand-in for DOTween's DOTweenAnimation component (DG.Tweening): it keeps its settings and whether it
// is playing forwards or backwards; nothing moves.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public bool autoPlay = true;
        public float duration = 1f;
        public float delay;
        public bool isPlaying { get; private set; }
        public bool isBackwards { get; private set; }

        public void DOPlay() { isPlaying = true; isBackwards = false; }
        public void DOPlayBackwards() { isPlaying = true; isBackwards = true; }
        public void DORestart(bool fromHere = false) { isPlaying = true; isBackwards = false; }
        public void DOPause() { isPlaying = false; }
    }
}
