/*
 * Keeps a fixed pool of HP bar widgets that follow characters on screen, handing callers a slot
 * index for later updates. AddBar takes the first empty or free slot, creating the bar on first
 * use and reusing it afterwards. Each new or reused bar starts hidden. UpdateBar writes the value
 * and reveals the bar once it is partly filled. DelBar hides the bar and frees the slot but keeps
 * its widget for the next AddBar.
 */
using UnityEngine;

public class HPBarMgr : MonoBehaviourSingleton<HPBarMgr>
{
    /// <summary>
    /// One pool slot: IsUsed marks it as taken, and SprBar stays allocated after the slot is freed.
    /// </summary>
    protected class BarInfo
    {
        public bool IsUsed = false;
        public UIProgressBar SprBar = null;
        public CommonChar Target = null;
    }

    [SerializeField]
    int _bufferSize = 30;

    /// <summary>
    /// Slots are null until first used, so the array fills from low indexes upward.
    /// </summary>
    BarInfo[] _usedBarInfoList = null;
    /// <summary>
    /// This holds only the most recent target passed to AddBar. UpdateBar checks the HIDE
    /// status of the target stored with each slot.
    /// </summary>
    CommonChar _target = null;

    public override void InitInAwake()
    {
        _usedBarInfoList = new BarInfo[_bufferSize];
    }

    /// <summary>
    /// Returns the slot index to pass to UpdateBar, DelBar and ShowBar, or -1 for a null, inactive
    /// or dead target or a full pool.
    /// </summary>
    public int AddBar(float value, CommonChar target = null)
    {
        if (target == null || !target.gameObject.activeInHierarchy || target.IsDead())
            return -1;

        _target = target;

        if (_usedBarInfoList == null)
            _usedBarInfoList = new BarInfo[_bufferSize];

        BoxCollider bc = target.GetComponent<BoxCollider>();
        // The collider height is passed to UIFollowTarget.Init along with the target transform.
        float height = bc.size.y;
        
        int rtn = -1;
        for (int i = 0; i < _bufferSize; ++i)
        {
            // The scan stops at the lowest index that is either empty or free.
            if (_usedBarInfoList[i] == null)
            {
                _usedBarInfoList[i] = new BarInfo();
                _usedBarInfoList[i].SprBar = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadHPBar();
                _usedBarInfoList[i].SprBar.transform.parent = transform;
                _usedBarInfoList[i].SprBar.transform.localScale = Vector3.one;
                _usedBarInfoList[i].IsUsed = true;

                MonoBehaviourSingleton<InGameUIHandler>.Inst.SetParentDefaultIngameUI(_usedBarInfoList[i].SprBar.transform, Vector3.one, Vector3.zero, Quaternion.identity);

                UIFollowTarget ft = _usedBarInfoList[i].SprBar.gameObject.GetComponent<UIFollowTarget>();
                if (ft != null)
                {
                    ft.Init(target.transform, height);
                }

				// Only a newly created bar gets the NPC type icon; a reused slot skips this block.
				if (target != null && target.CharProp.CharClass == CharacterClass.NPC)
				{
					UISprite[] sprites = _usedBarInfoList[i].SprBar.gameObject.GetComponentsInChildren<UISprite>();
					for (int j = 0; j < sprites.Length; ++j)
					{
						if (sprites[j].gameObject.name.Contains("Type"))
						{
							sprites[j].enabled = true;
							if (target.CharProp.GetNPCData().MonsterType == MonsterType.Giant)
							{
								sprites[j].spriteName = "m_g";
							}
							else if (target.CharProp.GetNPCData().MonsterType == MonsterType.Human)
							{
								sprites[j].spriteName = "m_h";
							}
							else
							{
								sprites[j].enabled = false;
							}
						}
					}
				}
                rtn = i;
                break;
            }
            else if (_usedBarInfoList[i].IsUsed == false)
            {
                _usedBarInfoList[i].IsUsed = true;
                MonoBehaviourSingleton<InGameUIHandler>.Inst.SetParentDefaultIngameUI(_usedBarInfoList[i].SprBar.transform, Vector3.one, Vector3.zero, Quaternion.identity);

                UIFollowTarget ft = _usedBarInfoList[i].SprBar.gameObject.GetComponent<UIFollowTarget>();
                if (ft != null)
                {
                    ft.Init(target.transform, height);
                }

                rtn = i;
                
                break;
            }
        }
		
        if (rtn == -1)
            return rtn;

 		// Bars start hidden; UpdateBar shows them later.
 		NGUITools.SetActive(_usedBarInfoList[rtn].SprBar.gameObject, false);

        _usedBarInfoList[rtn].Target = target;
        _usedBarInfoList[rtn].SprBar.value = value;

        return rtn;
    }

    public void UpdateBar(int index, float value)
    {
        // Out-of-range indexes, including the -1 from a failed AddBar, are ignored.
        if (index < 0 || index >= _usedBarInfoList.Length)
            return;

        _usedBarInfoList[index].SprBar.value = value;

        // The value is still stored while the target is hidden, so the bar is current when it next
        // appears.
        if (GlobalFunction.IsStatus(_usedBarInfoList[index].Target.CurStatus, masquerade_netmodule.STATUS.HIDE) == true)
            return;

        // A bar is revealed only for a value strictly between 0 and 1: 1.0 (full) and 0.0 keep it
        // hidden, and 0.6 shows it.
        if (NGUITools.GetActive(_usedBarInfoList[index].SprBar.gameObject) == false && (0.0f < value && value < 1.0f))
        {
            NGUITools.SetActive(_usedBarInfoList[index].SprBar.gameObject, true);
        }
    }

    public void DelBar(int index)
    {
        if (_usedBarInfoList == null)
            return;

        if (index < 0 || index >= _usedBarInfoList.Length)
            return;

        // The widget and Target stay in the slot, so a later AddBar can reuse it.
        NGUITools.SetActive(_usedBarInfoList[index].SprBar.gameObject, false);
        _usedBarInfoList[index].IsUsed = false;
    }

    public void ShowBar(int index, bool isShow)
    {
        // No range check here, so the index must come from a successful AddBar.
        NGUITools.SetActive(_usedBarInfoList[index].SprBar.gameObject, isShow);
    }
}
