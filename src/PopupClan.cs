/*
 * Base for clan popups: Show registers the object in ClanHomeManager.popup, Hide plays the close
 * animation by setting the Animator's "state" to 1 or, with no Animator, deactivates at once, and
 * EndAnimation deactivates.
 */
using UnityEngine;

public class PopupClan : MonoBehaviour
{

	private Animator anim;


	public virtual void Start ()
	{
		this.anim = base.gameObject.GetComponent<Animator> ();
	}
	public void EndAnimation ()
	{
		base.gameObject.SetActive (false);
	}
	public virtual void Show ()
	{
		ClanHomeManager.popup.Add (base.gameObject);
	}
	public virtual void Hide ()
	{
		if (this.anim != null) {
			anim.SetInteger ("state",1);
		} else {
			base.gameObject.SetActive (false);
		}
	}
}
