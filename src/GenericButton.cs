/// <summary>
/// A UI button that plays a click sound and then sends the message named by action, with param, to
/// the target GameObject. Other code uses the setters to change its label, background image,
/// optional icon, target and visibility.
/// </summary>
[System.Serializable]
public class GenericButton : UnityEngine.MonoBehaviour
{
	public UnityEngine.UI.Text text;
	public UnityEngine.UI.Image img;
	public UnityEngine.UI.Image sprite;
	public UnityEngine.GameObject sprite_go;
	public UnityEngine.GameObject target;
	public string action;
	public object param;
	public UnityEngine.GameObject frame;
	public UnityEngine.Animator button;
	public virtual void Start()
	{
	}
	public virtual void Update()
	{
	}
	public virtual void Clicked()
	{
		MasterAudio.PlaySound("SFX_BUTTON_POPUP", 1f, null, 0f, null, false, false);
		// SendMessage calls the method named by action on every component of target, so target and
		// action must be set before a click.
		target.SendMessage(action, param);
	}
	public virtual void SetImage(UnityEngine.Sprite new_img) => img.sprite = new_img;
	public virtual void SetSprite(UnityEngine.Sprite new_sprite)
	{
		// A null sprite hides the icon object instead of showing it with no image.
		if (new_sprite != null)
		{
			sprite.sprite = new_sprite;
			sprite_go.SetActive(true);
		}
		else
			sprite_go.SetActive(false);
	}
	public virtual void SetText(string new_text) => text.text = new_text;
	public virtual void SetTarget(UnityEngine.GameObject new_target) => target = new_target;
	public virtual void Show(bool show) => frame.SetActive(show);
}
