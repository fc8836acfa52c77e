// Stand-in for the UI toolkit's layout pieces: the root, panels (depth, alpha, clipping offset),
// grids that place their active children in rows, and the follow-target add-on.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1280;
    public int manualHeight = 720;

    public int activeHeight
    {
        // This stub returns manualHeight whatever the screen size or scaling style. NGUI derives
        // the active height from both.
        get { return manualHeight; }
    }
}

public class UIPanel : UIRect
{
    public int depth;
    public Vector2 clipOffset;
}

public class UIGrid : UIWidgetContainer
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;
    public bool hideInactive = true;
    public int repositionCount;

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (hideInactive && !child.gameObject.activeSelf) continue;
            int x = maxPerLine > 0 ? i % maxPerLine : i;
            int y = maxPerLine > 0 ? i / maxPerLine : 0;
            child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, 0f);
            i++;
        }
        repositionCount++;
    }
}

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public float height;

    // This copy's member: follow target at the given height above it.
    public void Init(Transform target, float height)
    {
        this.target = target;
        this.height = height;
    }

    void LateUpdate()
    {
        if (target != null) transform.position = target.position + new Vector3(0f, height, 0f);
    }
}

public static class NGUIMath
{
    // Bounds of the widgets under the transform, relative to it.
    public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
    {
        UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>(considerInactive);
        if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
        Vector3 origin = trans.position;
        float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
        foreach (UIWidget w in widgets)
        {
            // Each widget is taken as a box centred on its position, with rotation and scale
            // ignored. NGUI uses the widgets' corners, pivot included, in the transform's local
            // space.
            Vector3 p = w.transform.position - origin;
            minX = Mathf.Min(minX, p.x - w.width / 2f);
            maxX = Mathf.Max(maxX, p.x + w.width / 2f);
            minY = Mathf.Min(minY, p.y - w.height / 2f);
            maxY = Mathf.Max(maxY, p.y + w.height / 2f);
        }
        return new Bounds(new Vector3((minX + maxX) / 2f, (minY + maxY) / 2f, 0f), new Vector3(maxX - minX, maxY - minY, 0f));
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, true);
    }
}

public static class NGUITools
{
    public static Vector2 screenSize
    {
        get { return new Vector2(Screen.width, Screen.height); }
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    public static int RandomRange(int min, int max)
    {
        return min == max ? min : Random.Range(min, max + 1);
    }

    public static Camera FindCameraForLayer(int layer)
    {
        foreach (GameObject root in EngineLoop.Roots)
        {
            foreach (Camera cam in root.GetComponentsInChildren<Camera>())
            {
                // This stub compares the camera's own layer. NGUI looks for a camera whose culling
                // mask includes the layer.
                if (cam.gameObject.layer == layer) return cam;
            }
        }
        return Camera.main;
    }

    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject("GameObject");
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.layer = parent.layer;
        }
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab, parent != null ? parent.transform : null);
        if (parent != null) go.layer = parent.layer;
        return go;
    }
}

public static class RealTime
{
    public static float time
    {
        get { return Time.realtimeSinceStartup; }
    }

    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}
