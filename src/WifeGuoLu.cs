/*
 * Keeps a drag on a scroll view from also counting as a click on the Button on the same object.
 * Start caches the ScrollRect content, and Update compares its vertical position frame to frame.
 * While the pointer is held, any movement disables the Button, and pointer-up turns it back on
 * after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WifeGuoLu : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {
	private RectTransform content;
    private float oldPosition;
    private float newPosition;
    private bool IsGetDown;

	public void OnPointerUp(PointerEventData eventData)
    {
        IsGetDown = false;
        newPosition = content.position.y;
        oldPosition = content.position.y;
        // The Button stays disabled through the click that Unity sends right after pointer-up, and
        // comes back only 0.1 seconds later.
        StartCoroutine(Wait());
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        IsGetDown = true;
        newPosition = content.position.y;
        oldPosition = content.position.y;
        Debug.LogError(newPosition + "  " + oldPosition);
    }
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.1f);
        this.transform.GetComponent<Button>().enabled = true;

    }
	void Start () {
		content = transform.GetComponent<ScrollRect>().content;
		oldPosition = content.position.y;
	}
	
	void Update () {
		newPosition = content.position.y;
		// Movement of more than 0.1 units in either direction within one frame counts as a drag.
		if(newPosition - oldPosition > 0.1 || newPosition - oldPosition<-0.1)
        {
            if (IsGetDown)
            {
                this.transform.GetComponent<Button>().enabled = false;
            }
        }
		oldPosition = newPosition;
	}
}
