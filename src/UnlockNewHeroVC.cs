using M4u;

/// <summary>
/// Popup that presents newly gained heroes one at a time (from RecordManager.newUnlockHero), and the
/// one-time hints that a game feature has been unlocked.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class UnlockNewHeroVC : M4uContextMonoBehaviour
{
    /// <summary>The hero page: portrait, name and books of the hero shown.</summary>
    public UnlockHeroVC unlockHero;

    private M4uProperty<string> heroId = new M4uProperty<string>();
    private M4uProperty<bool> isTutor = new M4uProperty<bool>();
    private M4uProperty<int> tutorIndex = new M4uProperty<int>();

    /// <summary>The hero shown; empty while a feature hint is shown.</summary>
    public string HeroId
    {
        get { return heroId.Value; }
        set { heroId.Value = value; }
    }

    /// <summary>True while a feature hint is shown instead of a hero.</summary>
    public bool IsTutor
    {
        get { return isTutor.Value; }
        set { isTutor.Value = value; }
    }

    /// <summary>
    /// The feature hint shown: 1 历练, 2 子嗣, 3 联姻, 4 官职5级, 5 联盟, 6 衙门, 7 寻访.
    /// </summary>
    public int TutorIndex
    {
        get { return tutorIndex.Value; }
        set { tutorIndex.Value = value; }
    }

    /// <summary>
    /// Shows the next queued hero and takes it off the queue. While the popup is already up the
    /// queue waits; closing the popup shows the next one.
    /// </summary>
    public void TryShow()
    {
        if (gameObject.activeSelf)
        {
            return;
        }
        if (RecordManager.Inst.newUnlockHero.Count == 0)
        {
            return;
        }

        string id = RecordManager.Inst.newUnlockHero[0];
        RecordManager.Inst.newUnlockHero.RemoveAt(0);

        gameObject.SetActive(true);
        IsTutor = false;
        TutorIndex = 0;
        HeroId = id;
        unlockHero.SetData(id);
    }

    /// <summary>Shows the hint of an unlocked feature (see TutorIndex).</summary>
    public void TutorDoShow(int _index)
    {
        gameObject.SetActive(true);
        unlockHero.gameObject.SetActive(false);
        HeroId = string.Empty;
        IsTutor = true;
        TutorIndex = _index;
    }

    /// <summary>Closes the popup, then shows the next queued hero if there is one.</summary>
    public void OnClick_Close()
    {
        gameObject.SetActive(false);
        TryShow();
    }
}
