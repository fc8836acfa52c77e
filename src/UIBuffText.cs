using UnityEngine;

/// <summary>
/// The text over a character in battle (what BuffTextMgr shows for it), held for _showTime seconds.
/// </summary>
public class UIBuffText : MonoBehaviour
{
	[SerializeField]
	UILabel _lblBuffText;

	[SerializeField]
	float _showTime = 1f;

	public void ShowBuffText(CommonChar targetChar, string buffName)
	{
		_lblBuffText.text = buffName;
		Vector3 head = targetChar.CharTransform.position + Vector3.up * targetChar.CharCollider.size.y;
		transform.localPosition = MonoBehaviourSingleton<BuffTextMgr>.Inst.Get2DPosFrom3DPos(head);
		gameObject.SetActive(true);
		CancelInvoke("hide");
		Invoke("hide", _showTime);
	}

	void hide()
	{
		gameObject.SetActive(false);
	}
}
