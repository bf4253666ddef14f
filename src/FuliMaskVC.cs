/*
 * Cycles through the text objects one at a time. The first appears 0.5 seconds after enable, and
 * every 5 seconds the next replaces the previous, wrapping to the first after the last until the
 * object is disabled.
 */
using UnityEngine;

public class FuliMaskVC : MonoBehaviour 
{
    public GameObject[] text;

    private int i = 0;

    private float starttime = .5f;
    private float time = 5f;

	void Start () 
    {

	}
	
	void Update () 
    {
	
	}
    void OnEnable()
    {
        InvokeRepeating("Speaktext", starttime, time);
    }
    void Speaktext()
    {
        
        if (i==0)
        {
            text[i].gameObject.SetActive(true);
        }
        else
        {
            text[i-1].gameObject.SetActive(false);
            if (i> text.Length-1)
            {
                i = 0;
            }
            text[i].gameObject.SetActive(true);
        }
        i++;
    }
    void OnDisable()
    {
        CancelInvoke("Speaktext");
    }
}
