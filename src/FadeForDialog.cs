using UnityEngine;

/// <summary>
/// The dimming layer DialogManager puts behind a dialog: the dialog drives its fade and turns the
/// mouse lock on while it is shown, so clicks do not reach what lies behind.
/// </summary>
public class FadeForDialog : MonoBehaviour
{
	public Fade fade;
	public GameObject mouse_lock;
}
