/*
 * Runs a six-card reward pick. SendRequest asks the server for the reward and keeps the returned
 * id. PickCard gives that id to the card the player chose and fills the other five with shuffled
 * ids from the reward table. FlipAnim then reveals the chosen card, then the rest, and finally
 * shows the close button. Closing hides the panel and invokes del.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using M4u;
using DG.Tweening;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class YamenStreakRewardVC : M4uContextMonoBehaviour
{
    public YamenCardVC[] cards;
    public delegate void Delegate();
    public Delegate del;
    public Button closeButton;
    bool inited;

    public M4uProperty<string> rewardText = new M4uProperty<string>();
    string rewardId = string.Empty;

    public string RewardText
    {
        get { return rewardText.Value; }
        set { rewardText.Value = value; }
    }

    /// <summary>
    /// Cards are numbered by their order under this object, and PickCard and FlipAnim use those
    /// numbers as indices.
    /// </summary>
    void TryInit()
    {
        if (!inited)
        {
            inited = true;
            cards = GetComponentsInChildren<YamenCardVC>();
            for (int i = 0; i < cards.Length; i++)
            {
                cards[i].cardId = i;
            }
        }
    }

    void OnEnable()
    {
        // Each opening starts with the cards face down, no reward text and the close button
        // hidden.
        TryInit();
        foreach (YamenCardVC card in cards)
        {
            card.Flip(false);
        }
        RewardText = string.Empty;
        closeButton.gameObject.SetActive(false);
    }

    public void SendRequest()
    {
        if (RecordManager.rec == null)
        {
            return;
        }

        // The hero id comes from the gvg record when the shared yamen view is in KF mode, and from
        // the yamen record otherwise.
        YamenHandler msg = new YamenHandler(YamenHandler.Module.card, CommonObjects.Inst.yamen.Component.kf == YamenKF.KF ? RecordManager.rec.gvgMap.battle.heroid : RecordManager.rec.yamenMap.battle.heroid, string.Empty, string.Empty, string.Empty, (retType, retObj) =>
        {
            if (retType == true)
            {
                YamenHandler.class_RetBody_YamenCard_hx retBody = (YamenHandler.class_RetBody_YamenCard_hx)retObj;
                this.rewardId = retBody.extension;
            }
        });
        msg.func_Send_hx();
    }

    public void PickCard(int cardId)
    {
        // Every table id except the server's reward id is a candidate for the unchosen cards, so
        // the table needs at least five other entries.
        List<string> list = new List<string>();
        foreach (class_Config_YamenRewardTable_hx.Entry o in ConfigManager.Inst.config_YamenRewardTable.array)
        {
            if (o.id != rewardId)
            {
                list.Add(o.id);
            }
        }

        for (int i = 0; i < list.Count; i++)
        {
            int randId = UnityEngine.Random.Range(0, list.Count);
            string tmp = list[i];
            list[i] = list[randId];
            list[randId] = tmp;
        }

        int index = 0;
        // Exactly six cards are filled. With cardId 2, card 2 gets rewardId and cards 0, 1, 3, 4
        // and 5 take list[0] to list[4].
        for (int i = 0; i < 6; i++)
        {
            cards[i].SetInteractable(false);
            if (i == cardId)
            {
                cards[i].SetData(rewardId); 
            }
            else
            {
                cards[i].SetData(list[index]);
                index++;
            }
        }

        StartCoroutine(FlipAnim(cardId));
    }

    IEnumerator FlipAnim(int userPickCardId)
    {
        cards[userPickCardId].Flip(true);
        cards[userPickCardId].SetSelect(true);
        RewardText = cards[userPickCardId].Text;
        yield return new WaitForSeconds(1.0f);

        // The remaining five cards flip 0.2 s apart, so after the 1 s pause the reveal finishes 2
        // s after it began.
        for(int j = 0; j < 6; j++)
        {
            if (j != userPickCardId)
            {
                cards[j].Flip(true);
                yield return new WaitForSeconds(0.2f);
            }
        }
        closeButton.gameObject.SetActive(true);

        CommonObjects.Inst.yamen.Component.battle.RefreshScore();
    }

    public void OnClick_Close()
    {
        gameObject.SetActive(false);
        if (del != null)
        {
            del.Invoke();
        }
    }
}
