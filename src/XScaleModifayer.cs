/*
 * Scales an object uniformly so that its width, as reported by PreviewScreenUtil.getObjectBounds,
 * becomes XMaxSize percent of the screen width. This happens in Awake and then on every physics
 * step unless calulateStartOnly is set.
 */
using UnityEngine;

public class XScaleModifayer : MonoBehaviour {

    public bool scaleDownOnly = false;
    public bool calulateStartOnly = false;
    public float XMaxSize = 10;

	void Awake () {
        Calculate();
	}

    void FixedUpdate()
    {
        if (!calulateStartOnly)
        { 
            Calculate();
        }
    }

    public void Calculate()
    {
        Rect bounds = PreviewScreenUtil.getObjectBounds(gameObject);

        var MaxWidth = Screen.width / 100f * XMaxSize;

        // With scaleDownOnly, an object already narrower than the limit keeps its size.
        if (bounds.width < MaxWidth && scaleDownOnly) return;
    
        float ratio = MaxWidth / bounds.width;

        transform.localScale = transform.localScale * ratio;
    }
}
