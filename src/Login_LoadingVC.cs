/*
 * Instantiates each loader object not yet created, one per frame, while moving two sliders.
 */
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class Login_LoadingVC : MonoBehaviour
{
	public Slider slider;
    public Slider PeoPleslider;
	public GameStateEnum nextState = GameStateEnum.None;

	void OnEnable()
	{
		StartCoroutine(DoLoad());
	}

	IEnumerator DoLoad()
	{
		// isLoading is cleared in the same step that requests nextState.
		GameManager.Inst.isLoading = true;
		// 加载资源
		var objs = ObjectLoaderBase.objs;
			slider.maxValue = objs.Count;
        PeoPleslider.maxValue = objs.Count;
        // The switch to nextState is requested from the first index at or above 20% of the count;
        // with 10 objects that is index 2.
        double threshold = objs.Count * 0.2;
        for (int i = 0; i < objs.Count; ++i)
			{
				// 如果之前没有加载过，则进行一次初始化
				if (objs[i].instance == null)
					objs[i].Instantiate();

				slider.value = 5 * i + 1;
            PeoPleslider.value = 5 * i + 1;
            yield return new WaitForEndOfFrame();
                if(i >= threshold)
                {
                    GameStateManager.Inst.ToState(nextState);
                    GameManager.Inst.isLoading = false;
                }
             
            }

        }
}
