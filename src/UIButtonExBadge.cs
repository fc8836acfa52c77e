/*
 * A UIButton that shows a text label and, after the base click handling, runs a stored callback
 * with a stored object. It can also show a badge, loaded on first use, at a corner of its
 * collider. SetBadge(-1) recycles the badge; any other count creates or reuses it and places it
 * again on each call.
 */
using UnityEngine;

[RequireComponent(typeof(PlayAudioClip))]
public class UIButtonExBadge : UIButton
{
    public UILabel ButtonText;
    private UIBadge _badge;
    private object _obj;
    private DelegateObject _onButtonDel;

    public UIButtonExBadge()
    {
    }

    public string Text
    {
        set
        {
            // Text reads and writes the ButtonText label directly, so ButtonText must be assigned
            // before it is used.
            this.ButtonText.text = value;
        }

        get
        {
            return this.ButtonText.text;
        }
    }

    public void Init(DelegateObject onBtnDel, object obj = null)
    {
        this._onButtonDel = onBtnDel;
        this._obj = obj;
    }

    /// <summary>
    /// Returns false only when the resource manager gives no badge; the placement step is then
    /// skipped.
    /// </summary>
    private bool createBadge(bool rightAlign)
    {
        // 컴포넌트 지연 생성
        if (_badge == null)
        {
            _badge = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadUIBadge();
            if (_badge == null)
            {
                Debug.Log("##[Info]### Not Exist UIBadge");
                return false;
            }

            _badge.transform.parent = gameObject.transform;
            _badge.transform.localScale = Vector3.one;
        }

        // 버튼의 사이즈에 따라서 Badge의 위치 동기 (버튼의 사이즈 변경하면 BoxCollider도 변경한다는 가정)
        BoxCollider d = gameObject.GetComponent<BoxCollider>();
        if (d != null)
        {
            // Half the collider size gives a corner in local space: a size of (200, 80, 0) puts
            // the badge at (100, 40, 0) when right aligned, or at (-100, 40, 0) otherwise.
            Vector3 v = d.size * 0.5f;
            v.x *= rightAlign ? 1 : -1;
            _badge.transform.localPosition = v;
        }

        return true;
    }

    public void SetBadge(int count, bool rightAlign = true, float x = 0, float y = 0, float z = 0)
    {
        if (count == -1)
        {
            if(_badge != null)
            {
                _badge.gameObject.Recycle();
                _badge = null;
            }
            return;
        }

        if (createBadge(rightAlign) == false)
        {
            return;
        }

        // The offset is added after createBadge resets the corner position, so on a button with a
        // collider it does not pile up across calls.
        _badge.transform.localPosition += new Vector3(x, y, z);
        _badge.SetCount(count);
    }

    protected override void OnClick()
    {
        base.OnClick();

        if (_onButtonDel != null)
            _onButtonDel(_obj);
    }

    void OnDestroy()
    {
        _obj = null;
        _onButtonDel = null;
    }
}
