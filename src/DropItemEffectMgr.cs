/*
 * Spawns pooled meshes where items drop, animates each one hopping to a random nearby spot, then
 * removes it when the player comes near or its time runs out. DropItem takes a free pool slot and
 * starts processDropItem, which registers the slot, loads a mesh for the item type, tints it by
 * star grade and runs the hop. Update scans the registered slots each frame and picks up landed
 * items, playing the pickup effect and invoking OnPickupItemEffect with the item ID. A slot counts
 * as free while its InstItemMesh is null, and the coroutine and Update share both lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Per-slot state: InstItemMesh null marks a free slot, and DropTime stays 0 until the item lands.
/// </summary>
public class DropItemMeshInfo
{
    public GameObject InstItemMesh;
    public FXStuffSingle Effect;
    public float DropTime;
    /// <summary>
    /// Holds the dropped item's ID, which is passed to OnPickupItemEffect on pickup.
    /// </summary>
    public int DropItemIndex;
    /// <summary>
    /// Set while the drop coroutine animates; Update skips such slots.
    /// </summary>
    public bool SpawnAnim = true;
}

public class DropItemDetailInfo
{
	public int MonsterInstanceID;
    public int DropItemID;
    public int DropItemCount;
    public CharacterGrade CharGrade;
}

public class DropItemEffectMgr : MonoBehaviourSingleton<DropItemEffectMgr>
{
    public delegate void DelegatePickupItemEffect(int itemID);
    
    /// <summary>
    /// Called with the picked-up item's ID after its mesh has been recycled.
    /// </summary>
    public DelegatePickupItemEffect OnPickupItemEffect;
    /// <summary>
    /// findSlot searches only this many leading slots, so while all 30 are busy each drop appends
    /// another slot.
    /// </summary>
    private int _poolCount = 30;
    private List<DropItemMeshInfo> _listItemMeshPool = new List<DropItemMeshInfo>();
    /// <summary>
    /// Holds indices into _listItemMeshPool for items that are animating or lying on the ground.
    /// </summary>
    private List<int> _listDroppedItem = new List<int>();

    [SerializeField]
    GameObject _equipmentItemMeshObj;
    [SerializeField]
    GameObject _jewelItemMeshObj;
    [SerializeField]
    GameObject _materialItemMeshObj;
    [SerializeField]
    GameObject _goodsItemMeshObj;
    [SerializeField]
    GameObject _skinItemMeshObj;
    [SerializeField]
    GameObject _junkItemMeshObj;
    [SerializeField]
    GameObject _maskItemMeshObj;

    /// <summary>
    /// Tints by star grade: 0 and 1 share one color, and grades outside 0 to 4 keep the mesh's own
    /// material color.
    /// </summary>
    [SerializeField]
    private Color _meshCr0to1;
    [SerializeField]
    private Color _meshCr2;
    [SerializeField]
    private Color _meshCr3;
    [SerializeField]
    private Color _meshCr4;

    /// <summary>
    /// Played on landing for star grades 3 and 4 only.
    /// </summary>
    [SerializeField]
    private FXStuffSingle _dropEffect3;
    [SerializeField]
    private FXStuffSingle _dropEffect4;
    [SerializeField]
    private FXStuffSingle _pickupEffect;

	[SerializeField]
	AnimationCurve _dropAnimCurve = new AnimationCurve(new Keyframe(0f,0f), new Keyframe(0.5f, 5f), new Keyframe(1f, 0f));
	[SerializeField]
	float _dropItemMoveDuration = 0.4f;
	[SerializeField]
	float _dropItemDuration = 2f;
	[SerializeField]
	float _distanceForEat = 2f;
	[SerializeField]
    float _maxDropRange = 5f;
	[SerializeField]
    Vector3 _itemMeshSize = new Vector3(1.2f, 1.2f, 1.2f);

    public override void InitInAwake()
    {
        // The guard stops repeated calls from adding a second set of slots; findSlot relies on
        // these first _poolCount entries existing.
        if (_initialized)
        {
            return;
        }

        for (var i = 0; i < _poolCount; i++)
        {
            DropItemMeshInfo itemMeshInfo = new DropItemMeshInfo();
            itemMeshInfo.SpawnAnim = false;
            itemMeshInfo.InstItemMesh = null;
            itemMeshInfo.DropTime = 0;
            itemMeshInfo.DropItemIndex = -1;

            _listItemMeshPool.Add(itemMeshInfo);
        }

        _initialized = true;
    }

	void Update()
	{
        for (int i = 0; i < _listDroppedItem.Count; i++)
        {
            // While the item animates, DropTime is 0, so the timeout test below would otherwise
            // pick it up at once.
            if (_listItemMeshPool[_listDroppedItem[i]].SpawnAnim)
            {
                continue;
            }

			// Pickup happens on timeout or proximity: an item that landed at t=10 with the player
			// 3 units away stays at t=11 and is picked up at t=12 wherever the player is.
			if(Time.time - _listItemMeshPool[_listDroppedItem[i]].DropTime < _dropItemDuration &&
				Vector3.Distance(MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CharTransform.position, _listItemMeshPool[_listDroppedItem[i]].InstItemMesh.transform.position) > _distanceForEat)
			{
				continue;
			}

			if(_pickupEffect != null)
			{
				MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetActionMgr().PlayFXStuff(_pickupEffect, _listItemMeshPool[_listDroppedItem[i]].InstItemMesh.transform.position);
			}
			
            // Recycling and nulling the mesh frees the slot for findSlot; DropItemIndex is still
            // read below.
            _listItemMeshPool[_listDroppedItem[i]].InstItemMesh.Recycle();
            _listItemMeshPool[_listDroppedItem[i]].InstItemMesh = null;
            _listItemMeshPool[_listDroppedItem[i]].DropTime = 0.0f;

            if (OnPickupItemEffect != null)
            {
                OnPickupItemEffect(_listItemMeshPool[_listDroppedItem[i]].DropItemIndex);
            }

            // Stepping i back after RemoveAt keeps the entry that shifts into position i from
            // being skipped.
            _listDroppedItem.RemoveAt(i);
            i--;
        }
	}

	public void DropItem(Vector3 dropPosition, int dropItemID, int starGrade, ItemType itemType)
	{
        int index = findSlot();

        // StartCoroutine runs processDropItem up to its first yield at once, so the slot's mesh is
        // set before this returns and a second drop in the same frame gets another slot.
        StartCoroutine(processDropItem(dropPosition, index, dropItemID, starGrade, itemType));
	}

	IEnumerator processDropItem(Vector3 dropPos, int slotIndex, int dropItemID, int starGrade, ItemType itemType)
	{
        // The slot is listed right away, but SpawnAnim keeps Update away from it until it lands.
        _listDroppedItem.Add(slotIndex);
        _listItemMeshPool[slotIndex].SpawnAnim = true;
        _listItemMeshPool[slotIndex].DropTime = 0f;
        _listItemMeshPool[slotIndex].DropItemIndex = dropItemID;

		switch(itemType)
		{
			case ItemType.Equipment:
				_listItemMeshPool[slotIndex].InstItemMesh = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadGameObject(_equipmentItemMeshObj);
			break;
			case ItemType.Jewel:
				_listItemMeshPool[slotIndex].InstItemMesh = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadGameObject(_jewelItemMeshObj);
			break;
			case ItemType.Material:
			// Material and the three types below it share one mesh, and Spirit uses the mask mesh.
			case ItemType.PowerUpMaterial:
			case ItemType.StarUpMaterial:
			case ItemType.DrillingTool:
				_listItemMeshPool[slotIndex].InstItemMesh = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadGameObject(_materialItemMeshObj);
			break;
			case ItemType.Skin:
				_listItemMeshPool[slotIndex].InstItemMesh = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadGameObject(_skinItemMeshObj);
			break;
			case ItemType.Junk:
				_listItemMeshPool[slotIndex].InstItemMesh = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadGameObject(_junkItemMeshObj);
			break;
			case ItemType.Goods:
				_listItemMeshPool[slotIndex].InstItemMesh = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadGameObject(_goodsItemMeshObj);
			break;
			case ItemType.Spirit:
				_listItemMeshPool[slotIndex].InstItemMesh = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadGameObject(_maskItemMeshObj);
			break;
		}

        _listItemMeshPool[slotIndex].InstItemMesh.transform.parent = this.transform;
        _listItemMeshPool[slotIndex].InstItemMesh.transform.position = dropPos;

        switch (starGrade)
        {
            case 0:
            case 1:
                _listItemMeshPool[slotIndex].InstItemMesh.GetComponent<Renderer>().material.color = _meshCr0to1;
                break;
            case 2:
                _listItemMeshPool[slotIndex].InstItemMesh.GetComponent<Renderer>().material.color = _meshCr2;
                break;
            case 3:
                _listItemMeshPool[slotIndex].InstItemMesh.GetComponent<Renderer>().material.color = _meshCr3;
                break;
            case 4:
                _listItemMeshPool[slotIndex].InstItemMesh.GetComponent<Renderer>().material.color = _meshCr4;
                break;
            default:
                break;
        }

		Vector3 finalPos = dropPos;
		// Random landing offset, then clamped into the room's battle area.
		finalPos.x += Random.Range(-_maxDropRange, _maxDropRange);
		finalPos.z += Random.Range(-_maxDropRange, _maxDropRange);

		finalPos = ImmortalMonoBehaviourSingleton<StageMgr>.Inst.StageRoomMgr.CheckBattleArea(finalPos, _itemMeshSize);

		Vector3 diffPos = finalPos - dropPos;
		
		Vector3 curPos = dropPos;
		// The loop runs until the time of the curve's last key, 1s with the default curve.
		float endTime = _dropAnimCurve.keys[_dropAnimCurve.keys.Length - 1].time;
		float startTime = Time.time;
		float currentTime = 0f;
		while (currentTime <= endTime)
		{
			if(currentTime <= _dropItemMoveDuration)
			{
				// Linear slide on x and z: with the default 0.4s, at 0.2s the item is halfway
				// along diffPos.
				curPos = dropPos + diffPos * (currentTime / _dropItemMoveDuration);
			}
			else
			{
				curPos = finalPos;
			}
			// Height comes only from the curve, so dropPos.y has no effect during the hop.
			curPos.y =  _dropAnimCurve.Evaluate(currentTime);
            _listItemMeshPool[slotIndex].InstItemMesh.transform.position = curPos;

			yield return null;

			// Elapsed time comes from Time.time, so the duration does not depend on frame rate;
			// the last frame may pass endTime, and the snap below follows.
			currentTime = Time.time - startTime;
		}

        // The item lands at height 0.
        finalPos.y = 0f;

        _listItemMeshPool[slotIndex].SpawnAnim = false;
        _listItemMeshPool[slotIndex].InstItemMesh.transform.position = finalPos;

        // The pickup timeout starts counting only from landing.
        _listItemMeshPool[slotIndex].DropTime = Time.time;

        switch (starGrade)
        {
            case 3:
                if (_dropEffect3 != null)
                {
                    MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetActionMgr().PlayFXStuff(_dropEffect3, _listItemMeshPool[slotIndex].InstItemMesh.transform.position);
                }
                break;
            case 4:
                if (_dropEffect4 != null)
                {
                    MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.GetActionMgr().PlayFXStuff(_dropEffect4, _listItemMeshPool[slotIndex].InstItemMesh.transform.position);
                }
                break;
            default:
                break;
        }
	}

    /// <summary>
    /// Returns the first free slot among the first _poolCount, or appends a new slot and returns
    /// its index.
    /// </summary>
    int findSlot()
    {
        for (int i = 0; i < _poolCount; i++)
        {
            if (_listItemMeshPool[i].InstItemMesh == null)
            {
                return i;
            }
        }

        //없으면 새로 만든다.
        DropItemMeshInfo itemMeshInfo = new DropItemMeshInfo();
        itemMeshInfo.SpawnAnim = false;
        itemMeshInfo.InstItemMesh = null;
        itemMeshInfo.DropTime = 0;
        itemMeshInfo.DropItemIndex = -1;

        _listItemMeshPool.Add(itemMeshInfo);

        return _listItemMeshPool.Count - 1;
    }
}
