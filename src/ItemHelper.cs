/*
 * Shows or hides the renderers of two child arrow objects, finding the children by name on first
 * use and caching them in fields that both setters share.
 */
using UnityEngine;

public class ItemHelper : MonoBehaviour {
    private GameObject leftArrow;
    private GameObject rightArrow;

    public void SetLeftArrowEnabled(bool state) {
        if (leftArrow == null) {
            SearchArrowObjects();
        }
        leftArrow.renderer.enabled = state;
    }

    public void SetRightArrowEnabled(bool state) {
        if (rightArrow == null) {
            SearchArrowObjects();
        }
        rightArrow.renderer.enabled = state;
    }

    /// <summary>
    /// One search fills both fields, so whichever setter runs first also caches the other arrow.
    /// </summary>
    private void SearchArrowObjects() {
        leftArrow = transform.FindChild("Left arrow").gameObject;
        rightArrow = transform.FindChild("Right arrow").gameObject;
    }
}
