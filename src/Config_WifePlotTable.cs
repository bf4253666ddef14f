/*
 * Wife plot rows are dialogue rows with an id added. Parsing each row builds its dialogue list
 * through Config_Dialogues.
 */
using System;

[System.Serializable]
[XLua.Hotfix]
public class class_Config_WifePlotTable_hx
{
    [System.Serializable]
    [XLua.Hotfix]
    public class Entry : Config_Dialogues
    {
        public string id;

        /// <summary>
        /// Adds nothing beyond the base parse.
        /// </summary>
        public override void func_Parse_hx()
        {
            base.func_Parse_hx();
        }
	}

	public Entry[] array;

    public void func_Parse_hx()
    {
        foreach(var e in array)
        {
            e.func_Parse_hx();
        }
    }
}
