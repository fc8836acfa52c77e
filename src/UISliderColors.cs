/*
 * Tints a target sprite by mapping a progress value onto the colors array and keeping the sprite's
 * alpha. The value comes from a UIProgressBar on this object if one exists, otherwise from its
 * UIBasicSprite fill amount. Start caches both components and paints once, then Update repaints
 * every frame.
 */
using UnityEngine;

/// <summary>
/// Simple example script that changes the color of the target UISprite based on the progress bar's value.
/// </summary>

[AddComponentMenu("NGUI/Examples/Slider Colors")]
public class UISliderColors : MonoBehaviour
{
    public UISprite sprite;
    public Color[] colors = new Color[] { Color.red, Color.yellow, Color.green };

    UIProgressBar mBar;
    UIBasicSprite mSprite;

    void Start()
    {
        mBar = GetComponent<UIProgressBar>();
        mSprite = GetComponent<UIBasicSprite>();
        Update();
    }

    void Update()
    {
        if (sprite == null || colors.Length == 0) return;

		float val = (mBar != null) ? mBar.value : mSprite.fillAmount;

        // Spreads the value across the color gaps. With three colors, 0.75 becomes 1.5, giving
        // index 1 and a blend of 0.5 between yellow and green.
        val *= colors.Length - 1;

        int index = Mathf.FloorToInt(val);

        Color c = colors[0];

        if (index >= 0)
        {
            if (index + 1 < colors.Length)
            {
                float blendValue = val - index;
                c = Color.Lerp(colors[index], colors[index + 1], blendValue);
            }
            else if (index < colors.Length) c = colors[index];
            else c = colors[colors.Length - 1];
        }

        // Copies the sprite's existing alpha so that only its hue changes.
        c.a = sprite.color.a;
        sprite.color = c;
    }
}
