using UnityEngine;

/// <summary>
/// Makes the shared pieces that screens add at run time from their prefabs: the popup background,
/// the preview cameras, mask meshes, item icons and badges, and in battle the effects, HP bars and
/// buff texts. Pieces that are taken back with Recycle come from a pool; the rest are plain copies.
/// </summary>
public class ResourceMgr : MonoBehaviourSingleton<ResourceMgr>
{
	const string PATH_POPUP_BACKGROUND = "UI/Lobby/UIPopupBackground";
	const string PATH_CAMERA_RENDER_TEXTURE = "UI/Lobby/CameraRenderTexture";
	const string PATH_CAMERA_RENDER_TEXTURE_COSTUME = "UI/Lobby/CameraRenderTextureForCostume";
	const string PATH_MASK = "Mask/";
	const string PATH_ITEM_SIMPLE_ICON = "UI/Controls/UIGameItemSimpleIconInfo";
	const string PATH_BADGE = "UI/Controls/UIBadge";
	const string PATH_NAVI_PIECE = "UI/FieldMap/UINaviPiece";
	const string PATH_NAVI_QUEST_INDICATOR = "UI/FieldMap/UINaviQuestIndicator";
	const string PATH_HP_BAR = "UI/InGame/HPBar";
	const string PATH_BUFF_TEXT = "UI/InGame/UIBuffText";
	const string PATH_QUEST_INDICATOR = "UI/Lobby/UIQuestIndicator";

	/// <summary>
	/// The dark panel behind a popup; BasePopup sets its depth and gives it back with Recycle.
	/// </summary>
	public UIPanel LoadPopupBackground()
	{
		GameObject go = spawn(PATH_POPUP_BACKGROUND, uiRoot());
		return go != null ? go.GetComponent<UIPanel>() : null;
	}

	public GameObject LoadCameraRenderTexture()
	{
		return instantiate(PATH_CAMERA_RENDER_TEXTURE, null);
	}

	public GameObject LoadCameraRenderTextureForCostume()
	{
		return instantiate(PATH_CAMERA_RENDER_TEXTURE_COSTUME, null);
	}

	public GameObject LoadMask(string resourceName)
	{
		return instantiate(PATH_MASK + resourceName, null);
	}

	/// <summary>
	/// A copy of the given prefab: pooled (given back with Recycle) unless notPooled, which the
	/// callers that Destroy their copy ask for.
	/// </summary>
	public GameObject LoadGameObject(GameObject prefab, bool notPooled = false)
	{
		if (prefab == null)
			return null;

		return notPooled ? (GameObject)Instantiate(prefab) : prefab.Spawn();
	}

	/// <summary>
	/// A pooled copy of a particle effect; in battle it follows its owner when asked to.
	/// </summary>
	public EffectGameObject LoadParticle(GameObject prefab, CommonChar owner, SkillComp skill, bool isFollowOwner)
	{
		GameObject go = LoadGameObject(prefab);
		if (go == null)
			return null;

		if (isFollowOwner && owner != null)
			go.transform.SetParent(owner.transform, false);
		return go.GetComponent<EffectGameObject>();
	}

	public EffectGameObject LoadParticle(GameObject prefab, CommonChar owner, SkillComp skill)
	{
		return LoadParticle(prefab, owner, skill, false);
	}

	/// <summary>
	/// A pooled copy of a particle effect, placed in the world.
	/// </summary>
	public EffectGameObject LoadParticle(GameObject prefab, Vector3 position, Quaternion rotation, CommonChar owner)
	{
		EffectGameObject effect = LoadParticle(prefab, owner, null, false);
		if (effect != null)
		{
			effect.transform.position = position;
			effect.transform.rotation = rotation;
		}
		return effect;
	}

	public UIGameItemSimpleIconInfo LoadUIGameItemSimpleIconInfo(Transform parent)
	{
		GameObject go = instantiate(PATH_ITEM_SIMPLE_ICON, parent);
		return go != null ? go.GetComponent<UIGameItemSimpleIconInfo>() : null;
	}

	public UIBadge LoadUIBadge()
	{
		GameObject go = spawn(PATH_BADGE, null);
		return go != null ? go.GetComponent<UIBadge>() : null;
	}

	public UINaviPiece LoadNaviPiece()
	{
		GameObject go = instantiate(PATH_NAVI_PIECE, uiRoot());
		return go != null ? go.GetComponent<UINaviPiece>() : null;
	}

	public UINaviQuestIndicator LoadNaviQuestIndicator(Transform parent)
	{
		GameObject go = instantiate(PATH_NAVI_QUEST_INDICATOR, parent);
		return go != null ? go.GetComponent<UINaviQuestIndicator>() : null;
	}

	/// <summary>
	/// A quest marker over the city, pooled (the city gives it back with Recycle).
	/// </summary>
	public UIQuestIndicator LoadQuestIndicator(Transform parent)
	{
		GameObject go = spawn(PATH_QUEST_INDICATOR, parent);
		return go != null ? go.GetComponent<UIQuestIndicator>() : null;
	}

	public UIProgressBar LoadHPBar()
	{
		GameObject go = instantiate(PATH_HP_BAR, null);
		return go != null ? go.GetComponent<UIProgressBar>() : null;
	}

	public UIBuffText LoadBuffText()
	{
		GameObject go = instantiate(PATH_BUFF_TEXT, null);
		return go != null ? go.GetComponent<UIBuffText>() : null;
	}

	Transform uiRoot()
	{
		GameObject root = GameObject.Find("UI Root");
		return root != null ? root.transform : null;
	}

	GameObject instantiate(string path, Transform parent)
	{
		GameObject prefab = Resources.Load<GameObject>(path);
		if (prefab == null)
			return null;

		GameObject go = (GameObject)Instantiate(prefab, parent);
		go.name = prefab.name;
		return go;
	}

	GameObject spawn(string path, Transform parent)
	{
		GameObject prefab = Resources.Load<GameObject>(path);
		if (prefab == null)
			return null;

		GameObject go = prefab.Spawn();
		go.name = prefab.name;
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.transform.localPosition = Vector3.zero;
		return go;
	}
}
