/*
 * Shows picked-up items as icons that slide from the last slot's position into their own slots.
 * After a quiet period with no sliding, all shown icons shrink toward this object's position and
 * are hidden, and the label is set to the item manager's pickup count. Init must run before
 * AddItem, since it records each slot's position and sizes the per-slot arrays. Update moves
 * through three phases in order: slide, wait, then gather, and a coroutine ends the gather and
 * resets the index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIEffectPickupItem : MonoBehaviour
{
    [SerializeField]
    private UIGameItemIconInfo[] _itemIcon = null;

    [SerializeField]
    private UILabel _lblAcquiredItemCount = null;

    private Vector3[] _defaultItemIconPos = null;
    private Vector3[] _currentVelocity = null;
    private Vector3[] _currentScaleVelocity = null;
    private bool[] _slideAnim = null;

    private Vector3 _startPos = Vector3.zero;
    /// <summary>
    /// Index of the newest shown icon; -1 means none are shown, and Update then does nothing.
    /// </summary>
    private int _curIndex = -1;
    private float _animDuration = 0.3f;

    private bool _acquireAnim = false;
    private float _elapsedTime = 0.0f;
    /// <summary>
    /// Seconds with no sliding before the gather starts; AddItem resets the counter.
    /// </summary>
    private float _waitTimeForAddItem = 2.0f;

    private Transform _transform;

    public void Start()
    {
        for (int ii = 0; ii < _itemIcon.Length; ++ii)
        {
            _itemIcon[ii].gameObject.SetActive(false);
        }
    }

    public void Init()
    {
        _curIndex = -1;

        _transform = transform;

        _defaultItemIconPos = new Vector3[_itemIcon.Length];
        _currentVelocity = new Vector3[_itemIcon.Length];
        _currentScaleVelocity = new Vector3[_itemIcon.Length];
        _slideAnim = new bool[_itemIcon.Length];

        for (int ii = 0; ii < _itemIcon.Length; ++ii)
        {
            _defaultItemIconPos[ii] = _itemIcon[ii].transform.position;
            _itemIcon[ii].gameObject.SetActive(false);

            _slideAnim[ii] = false;
        }

        // New icons start at the last slot's saved position and slide to their own slots.
        _startPos = _defaultItemIconPos[_defaultItemIconPos.Length - 1];
    }

    void Update()
    {
        if (_curIndex < 0)
            return;

        if (_acquireAnim == true)
        {
            // Gather phase: each shown icon moves toward this object and shrinks toward zero scale
            // until waitAcquireItem ends the phase.
            for (int ii = 0; ii < _curIndex + 1; ++ii)
            {
                _itemIcon[ii].transform.position = Vector3.SmoothDamp(_itemIcon[ii].transform.position, _transform.position, ref _currentVelocity[ii], _animDuration);
                _itemIcon[ii].transform.localScale = Vector3.SmoothDamp(_itemIcon[ii].transform.localScale, Vector3.zero, ref _currentScaleVelocity[ii], _animDuration);
            }
            return;
        }

        bool checkSlideAnim = false;
        for (int ii = 0; ii <= _curIndex; ii++)
        {
            if (_slideAnim[ii] == true)
            {
                checkSlideAnim = true;
                _itemIcon[ii].transform.position = Vector3.SmoothDamp(_itemIcon[ii].transform.position, _defaultItemIconPos[ii], ref _currentVelocity[ii], _animDuration);

                // A slide ends only when the position equals the saved slot position exactly.
                if (_itemIcon[ii].transform.position == _defaultItemIconPos[ii])
                {
                    _slideAnim[ii] = false;
                }
            }
        }

        // While any icon is still sliding, the wait timer does not advance.
        if (checkSlideAnim == true)
            return;

        if (_elapsedTime < _waitTimeForAddItem)
        {
            _elapsedTime += Time.deltaTime;
            return;
        }

        _acquireAnim = true;
        // _acquireAnim is set first, so later frames take the gather branch and this coroutine
        // starts once per gather.
        StartCoroutine(waitAcquireItem(_animDuration));
    }

    public void AddItem(int itemID)
    {
        // When all slots are full, the index stays on the last slot and the new item gets no icon;
        // with 4 slots, a fifth AddItem leaves _curIndex at 3.
        _curIndex += 1;

        if (_curIndex >= _itemIcon.Length)
        {
            _curIndex = _itemIcon.Length - 1;
            return;
        }

        _itemIcon[_curIndex].gameObject.SetActive(true);
        _itemIcon[_curIndex].transform.position = _startPos;
        _itemIcon[_curIndex].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        _itemIcon[_curIndex].InitByDataID(this.gameObject, itemID);
        _slideAnim[_curIndex] = true;

        // Each new item restarts the wait, so the gather begins 2 seconds after the latest slide
        // has finished.
        _elapsedTime = 0.0f;
    }

    IEnumerator waitAcquireItem(float duration)
    {
        // Gives the shrink twice the smoothing time before the icons are hidden.
        yield return new WaitForSeconds(duration * 2.0f);

        _acquireAnim = false;
        _curIndex = -1;

        for (int ii = 0; ii < _itemIcon.Length; ii++)
        {
            _itemIcon[ii].gameObject.SetActive(false);
        }

		onFinishedEffectPickupAnim();
	}

	private void onFinishedEffectPickupAnim()
	{
		_lblAcquiredItemCount.text = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetPickupItemCount().ToString();
	}
}
