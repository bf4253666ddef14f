using M4u;
using UnityEngine;

/// <summary>
/// The panel after a chapter boss falls: the prisoner the win unlocks (sent to the jail), shown with
/// the boss's picture. Closing it goes back to the campaign, which opens the next chapter's story.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CampaignUnlockPrisonerVC : M4uContextMonoBehaviour
{
    private M4uProperty<string> prisonerName = new M4uProperty<string>();
    private M4uProperty<string> describe = new M4uProperty<string>();
    private M4uProperty<Sprite> texture = new M4uProperty<Sprite>();

    public string PrisonerName
    {
        get { return prisonerName.Value; }
        set { prisonerName.Value = value; }
    }

    public string Describe
    {
        get { return describe.Value; }
        set { describe.Value = value; }
    }

    public Sprite Texture
    {
        get { return texture.Value; }
        set { texture.Value = value; }
    }

    /// <summary>
    /// An id missing from the prisoner table shows no name or description.
    /// </summary>
    public void SetData(string prisonerId, Sprite _texture)
    {
        var cfg = ConfigManager.Inst.FindPrisoner(prisonerId);
        PrisonerName = cfg != null ? cfg.name : string.Empty;
        Describe = cfg != null ? cfg.des : string.Empty;
        Texture = _texture;
    }

    public void OnClick_Close()
    {
        gameObject.SetActive(false);
        GameStateManager.Inst.ToState(GameStateEnum.Campaign);
        CommonObjects.Inst.campaignVC.Component.ShowChapterStory();
    }
}
