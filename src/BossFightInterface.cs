/// <summary>
/// What a boss screen (chapter boss, world boss, union boss) gives the shared BossFightVC: the boss,
/// the heroes that may fight, the fight request, and what happens after the fight animation.
/// </summary>
public interface BossFightInterface
{
    BossFightVC.BossInfo GetBossInfo();

    /// <summary>The hero picked when none is chosen; empty when no hero can fight.</summary>
    string DefaultHero();

    /// <summary>Sends the fight; the screen answers with BossFightVC.handleFightResult.</summary>
    void OnClick_Fight(string heroId);

    /// <summary>Called when the fight animation of the last result has ended.</summary>
    void FightAnimEnd();

    bool checkHeroUsable(string heroId);

    bool checkHeroRestorable(string heroId);

    void restoreHero(string heroId);
}
