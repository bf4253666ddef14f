/*
 * Holds up to twenty role/text column pairs from a dialogue row and turns them into a list of
 * DialogueEntry through CommonFunctions.ParseDialogueEntries. The parse is virtual, so row types
 * that extend this class, such as wife plot entries, run it through their own parse.
 */
using System.Collections.Generic;

[XLua.Hotfix]
public class Config_Dialogues
{
    public string role1;
    public string role2;
    public string role3;
    public string role4;
    public string role5;
    public string role6;
    public string role7;
    public string role8;
    public string role9;
    public string role10;
    public string role11;
    public string role12;
    public string role13;
    public string role14;
    public string role15;
    public string role16;
    public string role17;
    public string role18;
    public string role19;
    public string role20;
    public string text1;
    public string text2;
    public string text3;
    public string text4;
    public string text5;
    public string text6;
    public string text7;
    public string text8;
    public string text9;
    public string text10;
    public string text11;
    public string text12;
    public string text13;
    public string text14;
    public string text15;
    public string text16;
    public string text17;
    public string text18;
    public string text19;
    public string text20;

    /// <summary>
    /// Null until func_Parse_hx runs, and replaced with a new list on each call.
    /// </summary>
    public List<DialogueEntry> dialogues;

    /// <summary>
    /// Hands this whole object to the helper and stores whatever list it returns.
    /// </summary>
    public virtual void func_Parse_hx()
    {
        dialogues = CommonFunctions.ParseDialogueEntries(this);
    }
}
