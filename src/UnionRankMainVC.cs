/*
 * Shows the union ranking list. Each enable outside the login state requests the ranking and, on
 * success, rebuilds the rows. When the player has no union, every row offers joining. Otherwise no
 * row does, and the player's own union is located to fill its name and rank.
 */
using XLua;
using UnityEngine;
using M4u;

[Hotfix(HotfixFlag.Stateless)]
public class UnionRankMainVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;

    M4uProperty<string> name = new M4uProperty<string>();
	public string Name
	{
		get { return name.Value; }
		set { name.Value = value; }
	}
	M4uProperty<string> rank = new M4uProperty<string>();
	public string Rank
	{
		get { return rank.Value; }
		set { rank.Value = value; }
	}

    void OnEnable()
    {
        // Skips the request while the game is still in the login state.
        if (GameStateManager.Inst.curGameStateType == GameStateEnum.Login)
        {
            return;
        }

        Refresh();
    }

	void Refresh()
	{
		UnionHandler handler = new UnionHandler(UnionHandler.Module.rank, null, delegate(bool success, object retBody)
		{
			if (success)
			{
				SetData((UnionHandler.RetBody_Rank)retBody);
			}
		});
		handler.func_Send_hx();
	}

    void SetData(UnionHandler.RetBody_Rank data)
    {
        alloter.ResetAllItems();

        bool _canJoin = false;
        if(RecordManager.rec.LMMap.id == 0)
        {
            _canJoin = true;
        }
        else
        {
            for(int j = 0; j < data.rank.Length; ++j)
            {
                // Response ids are strings, so the local int id is converted for comparison. If no
                // entry matches, Rank and Name keep their previous values.
                if(data.rank[j].id == RecordManager.rec.LMMap.id.ToString())
                {
                    // Stored as text and counted from 1, so entry rank 4 shows "5".
                    Rank = (data.rank[j].rank + 1).ToString();
					Name = data.rank[j].name;
                    break;
                }
            }
            _canJoin = false;
        }

        for (int i = 0; i < data.rank.Length; ++i)
        {
            GameObject go = alloter.MakeNewItem();
            UnionRankItemVC entry = go.GetComponent<UnionRankItemVC>();
            entry.SetData(data.rank[i], _canJoin);
        }
    }
}
