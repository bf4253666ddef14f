/*
 * Serializable battle result: both sides' HP and skins, winner flag, background name.
 */
using System;
using XLua;

[Serializable]
[Hotfix(HotfixFlag.Stateless)]
public class FightAnimState
{
	public long playerHP;
	public long enemyHP;
	public string playerSkin;
	public string enemySkin;
	public bool playerWin;
	public string bgName;
}
