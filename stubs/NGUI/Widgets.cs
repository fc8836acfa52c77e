// Stand-in for the UI toolkit's widgets: labels, sprites, textures and atlases keep their state
// (text, colour, sprite name, size, depth); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    float _alpha = 1f;

    public virtual float alpha
    {
        get { return _alpha; }
        set { _alpha = value; }
    }

    protected virtual void OnEnable()
    {
        OnInit();
    }

    protected virtual void OnInit()
    {
    }

    protected void Start()
    {
        OnStart();
    }

    protected virtual void OnStart()
    {
    }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public virtual void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    string _text = "";

    public int fontSize = 20;
    public int maxLineCount;

    public string text
    {
        get { return _text; }
        set { _text = value ?? ""; }
    }

    public Vector2 printedSize
    {
        get
        {
            int lines = _text.Split('\n').Length;
            return new Vector2(_text.Length * fontSize * 0.5f, lines * fontSize);
        }
    }

    // Character positions are not laid out: the first character is reported.
    public int GetCharacterIndexAtPosition(Vector3 worldPos, bool precise)
    {
        return _text.Length > 0 ? 0 : -1;
    }

    public void AssumeNaturalSize()
    {
        Vector2 size = printedSize;
        width = (int)size.x;
        height = (int)size.y;
    }
}

public class UIBasicSprite : UIWidget
{
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public string spriteName = "";
    public UIAtlas atlas;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UIAtlas : MonoBehaviour
{
    // A blank atlas holds every sprite that is asked for.
    public object GetSprite(string name)
    {
        return string.IsNullOrEmpty(name) ? null : name;
    }
}
