// Stand-in for the UI toolkit's controls: buttons run their onClick delegates when the OnClick
// message reaches them (a click), toggles, inputs, progress bars and popup lists keep their values
// and run their onChange delegates when the value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled
    }

    public State state;

    public void SetState(State state, bool instant)
    {
        this.state = state;
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    bool _isEnabled = true;

    public bool isEnabled
    {
        // This stub keeps the enabled flag on its own. NGUI reads and sets the button's collider
        // instead, so there a button without an enabled collider counts as disabled.
        get { return enabled && _isEnabled; }
        set
        {
            _isEnabled = value;
            state = value ? State.Normal : State.Disabled;
        }
    }

    // This copy's form: enables or disables the button.
    public void SetState(bool isEnable)
    {
        isEnabled = isEnable;
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }
}

public class UIToggle : UIWidgetContainer
{
    public static UIToggle current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public int group;
    public bool startsActive;
    bool _value;
    bool _initialized;

    public bool value
    {
        get { return _initialized ? _value : startsActive; }
        set { Set(value); }
    }

    public void Set(bool state)
    {
        // This stub never reads group, so turning a toggle on leaves the other toggles of its
        // group on. NGUI turns them off.
        if (_initialized && _value == state) return;
        _initialized = true;
        _value = state;
        UIToggle previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onChange);
        }
        finally
        {
            current = previous;
        }
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }
}

public class UIInput : UIWidgetContainer
{
    public static UIInput current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public string defaultText = "";
    public bool isSelected;
    // The label that shows what is typed.
    public UILabel label;
    string _value = "";

    public string value
    {
        get { return _value; }
        set
        {
            if (_value == (value ?? "")) return;
            _value = value ?? "";
            if (label != null) label.text = _value;
            UIInput previous = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = previous;
            }
        }
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public UIWidget foregroundWidget;
    float _value = 1f;

    public float value
    {
        get { return _value; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (_value == v) return;
            // This stub leaves foregroundWidget untouched. NGUI resizes or fills it to show the
            // new value.
            _value = v;
            UIProgressBar previous = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = previous;
            }
        }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIPopupList : UIWidgetContainer
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<object> itemData = new List<object>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string _value;
    object _data;

    public string value
    {
        get { return _value; }
        set
        {
            int index = items.IndexOf(value);
            _value = value;
            _data = index >= 0 && index < itemData.Count ? itemData[index] : null;
            UIPopupList previous = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = previous;
            }
        }
    }

    public object data
    {
        get { return _data; }
    }

    // This copy's member: the selected entry's index into items and itemData.
    public int CurIndex
    {
        get { return _value == null ? 0 : System.Math.Max(0, items.IndexOf(_value)); }
        set
        {
            if (value >= 0 && value < items.Count) this.value = items[value];
        }
    }

    public void AddItem(string text, object data)
    {
        items.Add(text);
        itemData.Add(data);
    }

    public void Clear()
    {
        items.Clear();
        itemData.Clear();
    }
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragStarted;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }
}

public class UICamera : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public enum ClickNotification
    {
        None,
        Always,
        BasedOnDelta
    }

    public class MouseOrTouch
    {
        public ClickNotification clickNotification = ClickNotification.Always;
    }

    public static GameObject hoveredObject;
    public static Vector3 lastWorldPosition;
    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static BoolDelegate onPress;
    public static VectorDelegate onDrag;

    // The UI object under a screen point: the last active one under the UI root whose collider's
    // box holds the point, in UI units with the screen's centre at 0.
    public static bool Raycast(Vector3 inPos)
    {
        hoveredObject = null;
        UIRoot root = Object.FindObjectOfType<UIRoot>();
        if (root == null) return false;
        Vector3 point = new Vector3(inPos.x - Screen.width / 2f, inPos.y - Screen.height / 2f, 0f);
        foreach (Collider c in root.GetComponentsInChildren<Collider>())
        {
            Bounds box = c.bounds;
            // Widget depth plays no part in this stub. NGUI raycasts through its UI cameras and
            // picks the hit widget with the greatest depth.
            if (c.enabled && c.gameObject.activeInHierarchy && point.x >= box.min.x && point.x <= box.max.x && point.y >= box.min.y && point.y <= box.max.y)
                hoveredObject = c.gameObject;
        }
        return hoveredObject != null;
    }
}
