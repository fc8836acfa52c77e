/*
 * Shows a character model on the MANNEQUIN layer for display in a UITexture. A skin prefab chosen
 * from mask, star-grade skin or costume data is placed at a base position read from a camera
 * object plus offsets, then turned to a per-class angle. A looping random idle animation runs, a
 * short press plays a click animation, and a drag while pressed spins the body. The mask-change
 * sequence carries a mask object from a hand dummy to a head dummy partway through the clip.
 * Disabling stops every animation and recycles the body.
 */
using UnityEngine;
using System.Collections;

public class ManneguinChar : MonoBehaviour
{
	[SerializeField]
	private UITexture _parentRenderTexture;

	[SerializeField]
	private GameObject _goCamRTByCostum;

	/// <summary>
	/// Only X is added to the body's position in changeSkin; Y and Z are used only by the costume
	/// path, where they replace the base y and z.
	/// </summary>
	[SerializeField]
	private float _offsetPosX = 0f;

	[SerializeField]
	private float _offsetPosY = 0f;

	[SerializeField]
	private float _offsetPosZ = 0f;

	public string[] IdleAnims;
	private Transform _transform;
	private Transform _baseBodyTrans;
	private Animation _animation;
	private int _mannequinLayer;

	/// <summary>
	/// Local y angle given to each class's body; other classes keep the mannequin's own y.
	/// </summary>
	[SerializeField]
	private float _rotLambast = 180f;
	[SerializeField]
	private float _rotPheadra = 180f;
	[SerializeField]
	private float _rotReaper = 180f;

	[SerializeField]
	private string[] _clickAnims;
	[SerializeField]
	private string[] _selectAnims;
	/// <summary>
	/// Seconds between press and release still counted as a tap.
	/// </summary>
	[SerializeField]
	private float _clickThresholdTime = 0.2f;
	/// <summary>
	/// Degrees per pixel of drag: a 40-pixel drag at 0.5 turns the body 20 degrees about the down
	/// axis.
	/// </summary>
	[SerializeField]
	private float _retateSpeed = 0.5f;

	private bool _isPress;
	private float _pressDownTime;
	private Vector3 _mannequinPos = Vector3.zero;
	private Vector3 _rotChar = Vector3.zero;

	void Start()
	{
		checkFormat();
	}

	void OnEnable()
	{
		PlayIdleAnim();
	}

	void OnDisable()
	{
		StopAllCoroutines();

		if (_baseBodyTrans != null)
		{
			// The body is handed to Recycle and the reference cleared, so the next init loads a
			// new one.
			_baseBodyTrans.gameObject.Recycle();
			_baseBodyTrans = null;
		}
	}

	private void checkFormat()
	{
		// An unsupported texture format is swapped for the default; this runs at Start and before
		// every position update.
		RenderTexture renderTexture = _parentRenderTexture.mainTexture as RenderTexture;
		if (renderTexture != null && !SystemInfo.SupportsRenderTextureFormat(renderTexture.format))
		{
			renderTexture.format = RenderTextureFormat.Default;
		}
	}

	private void updateMennequinPos()
	{
		checkFormat();

		_mannequinLayer = LayerMask.NameToLayer("MANNEQUIN");

		// Only x is copied from the object tagged CameraForRT, so y and z keep earlier values;
		// without that object the whole position is zeroed.
		GameObject goTemp = GameObject.FindGameObjectWithTag("CameraForRT");
		if (goTemp != null)
			_mannequinPos.x = goTemp.transform.localPosition.x;
		else
			_mannequinPos = Vector3.zero;
	}

	/// <summary>
	/// 방에서 보여질 캐릭터를 선택된 마스크 아이템에 기반한 정보로 구성
	/// </summary>
	public void InitDataByMask(CharacterClass charClass, int maskID, string defaultSkinName = "")
	{
		// Position and layer are refreshed first because changeSkin reads both.
		updateMennequinPos();

		_transform = transform;

		// The field is only overwritten on a match; otherwise the body kept from the previous call
		// is the one changeSkin destroys.
		Transform[] children = _transform.gameObject.GetComponentsInChildren<Transform>(true);
		for(int i = 0; i < children.Length; ++i)
		{
			if (string.Compare(children[i].gameObject.name, "baseBody", true) == 0)
			{
				_baseBodyTrans = children[i];
				break;
			}
		}

		// Missing mask data or an empty costume resource both fall back to defaultSkinName.
		MaskItemData itemData = Singleton<DataMgr>.Inst.GetMaskItemData(maskID);
		if (itemData == null)
		{
			changeSkin(charClass, defaultSkinName, string.Empty);
		}
		else
		{
			string meshName = Singleton<DataMgr>.Inst.GetCostumResource(itemData.CostumeIndex);
			if(meshName != string.Empty)
				changeSkin(charClass, meshName, string.Empty);
			else
				changeSkin(charClass, defaultSkinName, string.Empty);
		}

		if (_baseBodyTrans != null)
		{
			_animation = _baseBodyTrans.GetComponentInChildren<Animation>();
		}
	}

	/// <summary>
	/// The mask worn with its skin of that star grade (the mask's default skin at grade 0).
	/// </summary>
	public void InitData(CharacterClass charClass, int maskIndex, int starGrade)
	{
		// For example starGrade 2 reads Reward_UnlockSkin_Index[1]; missing mask or skin data
		// passes an empty default name.
		MaskData maskData = Singleton<DataMgr>.Inst.GetMaskData(maskIndex);
		SkinItemData skin = null;
		if (maskData != null)
			skin = Singleton<DataMgr>.Inst.GetSkinItemData(starGrade == 0 ? maskData.Default_Skin : maskData.Reward_UnlockSkin_Index[starGrade - 1]);

		InitDataByMask(charClass, maskIndex, skin != null ? skin.ResourceName : string.Empty);
	}

	private void changeSkin(CharacterClass charClass, string meshname, string materialName)
	{
		if (_baseBodyTrans != null)
		{
			// The current body is destroyed before loading, so a failed load leaves none.
			Object.Destroy(_baseBodyTrans.gameObject);
		}

		_baseBodyTrans = null;

		string resPath = GlobalFunction.MakeSkinResourcePath(charClass);
		string assetName = "assets/resources/" + resPath + "/" + meshname; // Ex> assets/resources/Lambast_Guard/SM_LAMBAST_SHIELD_01
		GameObject obj = AssetBundleMgr.LoadAsset<GameObject>(assetName, resPath + "/" + meshname, ".prefab", false, AssetBundleGroup.Normal); // Ex> Lambast_Guard/SM_LAMBAST_SHIELD_01.prefab
		if (obj == null)
			return;

		GameObject SkinObj = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadGameObject(obj, true);
		if(SkinObj != null)
		{
			// Offset is applied to a copy of the base position, so repeated calls keep the same x.
			Vector3 bodyPos = _mannequinPos;
			bodyPos.x += _offsetPosX;
			_baseBodyTrans = SkinObj.transform;
			// Example: base x 3 and offset 0.5 give local x 3.5.
			_baseBodyTrans.localPosition = bodyPos;

			_rotChar = _transform.localEulerAngles;

			switch (charClass)
			{
				case CharacterClass.Lambast:	_rotChar.y = _rotLambast; break;
				case CharacterClass.Phaedra:	_rotChar.y = _rotPheadra; break;
				case CharacterClass.Reaper:		_rotChar.y = _rotReaper; break;
			}
			_baseBodyTrans.localEulerAngles = _rotChar;
			// Scale is copied from the mannequin too, so the body matches its size.
			_baseBodyTrans.localScale = _transform.localScale;
			_baseBodyTrans.gameObject.SetActive(true);

			GlobalFunction.SetLayerInChildren(_baseBodyTrans.gameObject, _mannequinLayer);
		}
	}

	public void Show(bool isShow = true)
	{
		_parentRenderTexture.gameObject.SetActive(isShow);
	}

	public void PlayIdleAnim()
	{
		StopAllCoroutines();
		StartCoroutine(processIdleAnim());
	}

	/// <summary>
	/// 캐릭터의 대기 모션.
	/// </summary>
	private IEnumerator processIdleAnim()
	{
		if (IdleAnims.Length <= 0)
			yield break;

		while (_baseBodyTrans == null)
			yield return null;

		if (_animation == null)
			_animation = _baseBodyTrans.GetComponentInChildren<Animation>();

		while (true)
		{
			AnimationState animState = _animation[IdleAnims[Singleton<RandomNumber>.Inst.Next(0, IdleAnims.Length - 1)]];
			if (animState != null)
			{
				_animation.Play(animState.name);
				yield return new WaitForSeconds(animState.length);
			}
			else
			{
				yield return null;
			}
		}
	}

	private void OnDrag(Vector2 delta)
	{
		if (_isPress == false)
			return;

		if (_baseBodyTrans == null)
			return;

		_baseBodyTrans.Rotate(Vector3.down, delta.x * _retateSpeed);
	}
	private void OnPress(bool isPress)
	{
		// Example with threshold 0.2: press at 10.0 and release at 10.15 plays a click animation,
		// but release at 10.3 does not; it also needs at least one click name.
		_isPress = isPress;

		// 누른 시점의 시간을 기억한다.
		if (isPress)
			_pressDownTime = Time.time;
		// 일정시간 내에 누르고 뗀 경우 클릭으로 간주
		else if (Time.time - _pressDownTime <= _clickThresholdTime && _clickAnims.Length > 0)
			PlayAnimByTouch();
	}

	public void PlayAnimByTouch()
	{
		StopAllCoroutines();
		StartCoroutine(playTouchAnim());
	}

	/// <summary>
	/// 리뉴얼된 UI에서는 작동 안함. PlayAnimBySelect를 사용.
	/// </summary>
	private IEnumerator playTouchAnim()
	{
		AnimationState touchAnimState = _animation[_clickAnims[Singleton<RandomNumber>.Inst.Next(0, _clickAnims.Length - 1)]];
		if (touchAnimState != null)
		{
			_animation.Play(touchAnimState.name);
			yield return new WaitForSeconds(touchAnimState.length);
		}
		// Idle restarts once the clip ends, or at once when the chosen name has no state.
		StartCoroutine(processIdleAnim());
	}

	public void PlayAnimBySelect()
	{
		StopAllCoroutines();
		StartCoroutine(playSelectAnim());
	}

	private IEnumerator playSelectAnim()
	{
		AnimationState selectAnimState = _animation[_selectAnims[Singleton<RandomNumber>.Inst.Next(0, _selectAnims.Length - 1)]];
		if (selectAnimState != null)
		{
			_animation.Play(selectAnimState.name);
			yield return new WaitForSeconds(selectAnimState.length);
		}
		StartCoroutine(processIdleAnim());
	}

	public void PlayMaskChange(CharacterClass charClass, GameObject maskMesh)
	{
		StopAllCoroutines();
		StartCoroutine(playMaskChangeAnim(charClass, maskMesh));
	}

	private IEnumerator playMaskChangeAnim(CharacterClass charClass, GameObject maskMesh)
	{
		if (_baseBodyTrans == null)
			yield break;

		// Per-class time into the maskchange clip when the mask moves to the head; other classes
		// use 0, which moves it immediately.
		float animEventTime = 0f;
		switch (charClass)
		{
		case CharacterClass.Lambast: animEventTime = 0.36f; break;
		case CharacterClass.Phaedra: animEventTime = 0.26f; break;
		case CharacterClass.Reaper: animEventTime = 0.20f; break;
		}

		Transform transHand = null;
		Transform transHead = null;

		// No break, so the last dummy with each name wins.
		Transform[] trans = _baseBodyTrans.gameObject.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < trans.Length; i++)
		{
			if (string.Compare(trans[i].gameObject.name, "effectdummy3", true) == 0)
				transHand = trans[i];

			if (string.Compare(trans[i].gameObject.name, "effectdummy4", true) == 0)
				transHead = trans[i];
		}

		// Named "mask" so RemoveMaskFromFace can find it under the head dummy.
		maskMesh.transform.parent = transHand;
		maskMesh.name = "mask";
		maskMesh.transform.localPosition = Vector3.zero;
		maskMesh.transform.localRotation = Quaternion.identity;
		maskMesh.transform.localScale = Vector3.one;

		AnimationState animState = _animation["maskchange"];
		if (animState != null)
		{
			_animation.Play(animState.name);
			yield return new WaitForSeconds(animEventTime);
			maskMesh.transform.parent = transHead;
			maskMesh.transform.localPosition = Vector3.zero;
			maskMesh.transform.localRotation = Quaternion.identity;
			maskMesh.transform.localScale = Vector3.one;
			// Example: a 1.2-second clip for Lambast waits 0.36 then 0.84 seconds; without the
			// clip the mask stays on the hand.
			yield return new WaitForSeconds(animState.length - animEventTime);
		}
		StartCoroutine(processIdleAnim());
	}

	/// <summary>
	/// Finds the first head dummy and recycles its "mask" child placed there by playMaskChangeAnim.
	/// </summary>
	public void RemoveMaskFromFace()
	{
		if (_baseBodyTrans == null)
			return;

		Transform transHead = null;
		Transform[] trans = _baseBodyTrans.gameObject.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < trans.Length; i++)
		{
			if (string.Compare(trans[i].gameObject.name, "effectdummy4", true) == 0)
			{
				transHead = trans[i];
				break;
			}
		}

		Transform trs = transHead.FindChild("mask");
		if (trs != null)
		{
			trs.parent = null;
			trs.gameObject.Recycle();
		}
	}

	private void updateMennequinPosByCostum()
	{
		checkFormat();

		_mannequinLayer = LayerMask.NameToLayer("MANNEQUIN");

		if (_goCamRTByCostum != null)
		{
			// Costume placement takes x from the costume camera and y and z straight from the
			// offsets; without a camera everything is zero.
			_mannequinPos.x = _goCamRTByCostum.transform.localPosition.x;
			_mannequinPos.y = _offsetPosY;
			_mannequinPos.z = _offsetPosZ;
		}
		else
		{
			_mannequinPos = Vector3.zero;
		}
	}

	/// <summary>
	/// Stores the camera and computes the costume position before InitDataByCostum, which is told
	/// to keep that position.
	/// </summary>
	public void SetupCostum(GameObject camera, CharacterClass charClass, CostumeData costumData, string defaultSkinName = "")
	{
		_goCamRTByCostum = camera;
		updateMennequinPosByCostum();

		InitDataByCostum(charClass, costumData, defaultSkinName, true);
	}

	/// <summary>
	/// 방에서 보여질 캐릭터를 선택된 코스튬 아이템에 기반한 정보로 구성
	/// </summary>
	public void InitDataByCostum(CharacterClass charClass, CostumeData costumeData, string defaultSkinName = "", bool useCostumePos = true)
	{
		// True keeps the last computed position; false recomputes it from the CameraForRT object.
		if (useCostumePos == false)
			updateMennequinPos();

		_mannequinLayer = LayerMask.NameToLayer("MANNEQUIN");

		_transform = transform;

		Transform[] children = _transform.gameObject.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < children.Length; ++i)
		{
			if (string.Compare(children[i].gameObject.name, "baseBody", true) == 0)
			{
				_baseBodyTrans = children[i];
				break;
			}
		}

		// Unlike the mask path, an empty ResourceName is passed on as is; only a null costume uses
		// defaultSkinName.
		if (costumeData == null)
			changeSkin(charClass, defaultSkinName, string.Empty);
		else
			changeSkin(charClass, costumeData.ResourceName, string.Empty);

		if (_baseBodyTrans != null)
		{
			_animation = _baseBodyTrans.GetComponentInChildren<Animation>();
		}
	}
}
