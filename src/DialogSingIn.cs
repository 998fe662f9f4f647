/*
 * Handles the sign-in dialog's buttons: after the base class sees the press, each of the three
 * button names goes to its own handler method.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogSingIn : DialogBase {
	[SerializeField] InputField txt_nickname;
	[SerializeField] InputField txt_password;
	public override void ButtonPressByName(string btn_name)
	{
		base.ButtonPressByName(btn_name);
		switch(btn_name)
		{
			case "btn_sing_in":
				SingIn();
				break;
			case "btn_creare":
				CreateAcount();
				break;
			case "btn_guest":
				EnterLikeGuest();
				break;
		};
	}
	void SingIn()
	{
	}
	void CreateAcount()
	{
	}
	void EnterLikeGuest()
	{
	}
}
