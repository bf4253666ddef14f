/*
 * Holds four strings describing an enemy: name, image, bark text and sprite skin.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class FightEnemy  {
	public string name;
	public string image;
	public string bark;
	public string spriteSkin;

	public FightEnemy() { }
}
