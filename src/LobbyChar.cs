/*
 * Displays one lobby character slot. InitData picks a skin prefab from mask or costume data, swaps
 * it in as the child named "baseBody" and starts a looping random idle animation. Touch input
 * arrives as onRotate and onSelect messages sent by LobbyCharRotController. Each animation entry
 * point stops all coroutines first, so only one animation sequence runs at a time.
 * PlayAnimChangeStart sets a flag that blocks idle and touch animations. The flag holds until the
 * coroutine started by PlayAnimChangeEnd finishes, fires the finish callback and resumes idle.
 */
using UnityEngine;
using System.Collections;

public class LobbyChar : MonoBehaviour
{
	[SerializeField]
	private string[] _idleAnims;
	[SerializeField]
	private string[] _clickAnims;

	/// <summary>
	/// Rotation captured in Start and reapplied by InitData. Identity counts as not captured, so an
	/// identity start rotation is never reapplied and any drag rotation then survives a later
	/// InitData.
	/// </summary>
	private Quaternion _curRot = Quaternion.identity;
	private Transform _transform;
	private Transform _baseBodyTrans;
	private Animation _animation;
	private DelegateInt _onSelectClass;
	private DefaultDelegate _callbackFinishChange;
	private bool _showSelectClass;
	private int _slotIndex;
	private bool _isCharacterChangeAnim = false;
	/// <summary>
	/// Same layer number that LobbyCharRotController's raycast accepts, so the loaded skin can be
	/// touched.
	/// </summary>
	private int _lobbCharLayer = 8;

	void Start()
	{
		_curRot = transform.rotation;
		PlayIdleAnim();
	}

	/// <summary>
	/// 로비에서 보여질 캐릭터의 정보를 구성하여 세팅
	/// </summary>
	public void InitData(int slotIndex, CharacterClass charClass, int maskID, byte costumeVisable, int costumeID, string assetBundleName, string defaultSkinName, bool showSelectClass = false, DelegateInt callbackSelectClass = null, bool dontPlayIdle = false, DefaultDelegate callbackFinishChange = null)
	{
		_slotIndex = slotIndex;
		_onSelectClass = callbackSelectClass;
		_showSelectClass = showSelectClass;
		_callbackFinishChange = callbackFinishChange;

		_transform = transform;

		if (_curRot != Quaternion.identity)
			_transform.rotation = _curRot;

		// The search includes inactive children and stops at the first case-insensitive "baseBody"
		// match, which changeSkin then destroys.
		Transform[] components = _transform.gameObject.GetComponentsInChildren<Transform>(true);
		foreach (Transform component in components)
		{
			if (string.Compare(component.gameObject.name, "baseBody", true) == 0)
			{
				_baseBodyTrans = component;
				break;
			}
		}

		// Zero means use the mask's costume resource, otherwise the costume ID; a missing record
		// or an empty resource name falls back to defaultSkinName.
		if (costumeVisable == 0)
		{
			MaskItemData itemData = Singleton<DataMgr>.Inst.GetMaskItemData(maskID);
			if (itemData == null)
			{
				changeSkin(charClass, defaultSkinName, string.Empty);
			}
			else
			{
				string meshName = Singleton<DataMgr>.Inst.GetCostumResource(itemData.CostumeIndex);
				if (meshName != string.Empty)
					changeSkin(charClass, meshName, string.Empty);
				else
					changeSkin(charClass, defaultSkinName, string.Empty);
			}
		}
		else
		{
			CostumeData costumeData = Singleton<DataMgr>.Inst.GetCostumeData(costumeID);
			if (costumeData == null)
			{
				changeSkin(charClass, defaultSkinName, string.Empty);
			}
			else
			{
				string meshName = costumeData.ResourceName;
				if (meshName != string.Empty)
					changeSkin(charClass, meshName, string.Empty);
				else
					changeSkin(charClass, defaultSkinName, string.Empty);
			}
		}
		
		// If the skin failed to load there is no body, so no Animation is fetched and idle is not
		// started here.
		if (_baseBodyTrans != null)
		{
			_animation = _baseBodyTrans.GetComponentInChildren<Animation>();
			if(!dontPlayIdle)
				PlayIdleAnim();
		}
	}

	private void changeSkin(CharacterClass charClass, string meshname, string materialName)
	{
		if(_baseBodyTrans != null)
		{
			// The old body is destroyed before the new one loads, so a failed load leaves the slot
			// empty.
			Object.Destroy(_baseBodyTrans.gameObject);
		}

		_baseBodyTrans = null;

		string resPath = GlobalFunction.MakeSkinResourcePath(charClass);
		string assetName = Text.Str(resPath, "/", meshname); // Ex> Lambast_Guard/SM_LAMBAST_SHIELD_01
		GameObject obj = AssetBundleMgr.LoadAsset<GameObject>(Text.Str("assets/resources/", assetName), assetName, ".prefab", false, AssetBundleGroup.Normal); // Ex> assets/resources/Lambast_Guard/SM_LAMBAST_SHIELD_01.prefab
		if (obj == null)
			return;

		GameObject SkinObj = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadGameObject(obj, true);
		if(SkinObj != null)
		{
			_baseBodyTrans = SkinObj.transform;
			// Renamed so the next InitData search finds and replaces this instance.
			_baseBodyTrans.gameObject.name = "baseBody";
			_baseBodyTrans.parent = _transform;
			_baseBodyTrans.localPosition = Vector3.zero;
			_baseBodyTrans.localRotation = Quaternion.identity;
			_baseBodyTrans.localScale = Vector3.one;
			_baseBodyTrans.gameObject.SetActive(true);

			GlobalFunction.SetLayerInChildren(_baseBodyTrans.gameObject, _lobbCharLayer);
		}
	}

	private void onRotate(float delta)
	{
		// Rotation is dropped until LobbyMgr reports IsComplete; onSelect applies the same gate.
		if (!MonoBehaviourSingleton<LobbyMgr>.Inst.IsComplete)
			return;

		if (_transform == null)
			_transform = transform;

		// Delta is the negated horizontal drag in pixels, so a 15-pixel drag to the right turns
		// the character -15 degrees about its y axis.
		_transform.Rotate(0, delta, 0);
	}

	private void onSelect()
	{
		if (!MonoBehaviourSingleton<LobbyMgr>.Inst.IsComplete)
			return;

		if (_showSelectClass)
		{
			if(_onSelectClass != null)
				_onSelectClass(_slotIndex);
		}
		else
		{
			PlayAnimByTouch();
		}
	}

	public void PlayIdleAnim()
	{
		if (_isCharacterChangeAnim)
			return;

		StopAllCoroutines();
		StartCoroutine(processIdleAnim());
	}

	/// <summary>
	/// 캐릭터의 대기 모션.
	/// </summary>
	private IEnumerator processIdleAnim()
	{
		// With no idle names the coroutine ends; otherwise it waits frame by frame until a body
		// exists.
		if (_idleAnims.Length <= 0)
			yield break;

		while (_baseBodyTrans == null)
			yield return null;

		if (_animation == null)
			_animation = _baseBodyTrans.GetComponentInChildren<Animation>();

		while (true)
		{
			// A name with no state gives null and the loop tries again next frame; Rewind restarts
			// the clip before each play.
			AnimationState animState = _animation[_idleAnims[Singleton<RandomNumber>.Inst.Next(0, _idleAnims.Length - 1)]];
			if (animState != null)
			{
				_animation.Rewind();
				_animation.Play(animState.name);
				yield return new WaitForSeconds(animState.length);
			}
			else
				yield return null;
		}
	}

	public void PlayAnimByTouch()
	{
		if (_isCharacterChangeAnim)
			return;

		StopAllCoroutines();
		StartCoroutine(playTouchAnim());
	}

	/// <summary>
	/// 캐릭터의 대기 모션중 터치시.
	/// </summary>
	private IEnumerator playTouchAnim()
	{
		if (_clickAnims.Length <= 0)
			yield break;

		AnimationState touchAnimState = _animation[_clickAnims[Singleton<RandomNumber>.Inst.Next(0, _clickAnims.Length - 1)]];
		if (touchAnimState != null)
		{
			_animation.Play(touchAnimState.name);
			yield return new WaitForSeconds(touchAnimState.length);
		}
		PlayIdleAnim();
	}

	public float PlayAnimChangeStart()
	{
		StopAllCoroutines();
		_isCharacterChangeAnim = true;
		// The returned clip length lets the caller time the swap; 0 means no start clip, though
		// the flag stays set until PlayAnimChangeEnd.
		AnimationState changeAnimStart = _animation["lobbychange_start"];
		if (changeAnimStart != null)
		{
			_animation.Play(changeAnimStart.name);
			return changeAnimStart.length;
		}
		
		return 0f;
	}

	public void PlayAnimChangeEnd()
	{
		StopAllCoroutines();
		StartCoroutine(playChangeEndAnim());
	}

	private IEnumerator playChangeEndAnim()
	{
		AnimationState changeAnimEnd = _animation["lobbychange_end"];
		if (changeAnimEnd != null)
		{
			_animation.Play(changeAnimEnd.name);
			yield return new WaitForSeconds(changeAnimEnd.length);
		}

		// Cleared before calling PlayIdleAnim, which would otherwise return immediately.
		_isCharacterChangeAnim = false;

		if (_callbackFinishChange != null)
			_callbackFinishChange();

		PlayIdleAnim();
	}
}
