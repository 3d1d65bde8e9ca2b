using UnityEngine;

/// <summary>
/// Make an UI always display as aspect ratio
/// BIG NOTE: On Screen Aspect Script, camera Rect MUST be (x=0, y=0, w=1, h=1)
/// </summary>
public class ScreenAspect : MonoBehaviour
{
    /// <summary>
    /// Ratio of design pixels to screen pixels vertically; 1 until Start runs. At 640x1136 on a
    /// 640x960 design, height 1136 gives 1136/1136 = 1.
    /// </summary>
    public float ResScrRatio = 1.0f;

    private float resXPixel = 640;
    private float resYPixel = 960;

    // Use this for initialization
    void Start()
    {
        // Height over width, so a larger value means a narrower screen. 640x1136 gives 1.775
        // against the design 1.5.
        float scrRatio = (float)Screen.height / Screen.width;
        float resRatio = resYPixel / resXPixel;

        // Equal ratios take this branch too and set manualHeight to 960 exactly.
        if (scrRatio >= resRatio)
        {
            //Screen is too narrow
            //we calculate a height for which the game will fit horizontally and still have
            //proper aspect on the screen, and then we set the manualHeight to that
            float height = resXPixel * scrRatio;
            // Ceil keeps the full design width visible when the product has a fraction.
            base.gameObject.GetComponent<UIRoot>().manualHeight =
                (int)Mathf.Ceil(height);
            //this line makes it so that our 2d world will be consistent with the pixels on the screen
            //because it fits them horizontally; and will pretend it fits vertically
            //the camera makes the rest of the screen look blank,
            //but the area it's using will be consistent with what all the numbers say

            ResScrRatio = height / Screen.height;
        }
        else
        {
            //dont change manualHeight as it already works (the screen is not too narrow)
            //our 2d world consistent height is already how many pixels are on the screen
            //so we just set it to resolution height
            ResScrRatio = resYPixel / Screen.height;
        }


        //Selecting the Anchor
        var anchor = transform.FindChild("Camera/Anchor");
        //setting the z, depth, value to affect how close to camera in component UIAnchor.
        anchor.localPosition = new Vector3(
            anchor.localPosition.x,
            anchor.localPosition.y,
            base.gameObject.GetComponent<UIRoot>().manualHeight);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
