// Stand-in for the game scene's newsletter form: the MailChimp object with its feedback label, the
// first name, last name and e-mail inputs, and the SubmitEmail button (SubmitBTTN), which the scene
// wires through GUIClickEventReceiver (ClickType.SubmitEmail) to MailChimp.submitBttnPress.
using UnityEngine;

public static partial class Scenes
{
	static void Newsletter(Transform gui)
	{
		GameObject form = Make("MailChimp", gui);
		MailChimp mailChimp = form.AddComponent<MailChimp>();
		mailChimp.FeedbackLBL = Label("FeedbackLBL", form.transform);
		mailChimp.allInputs = new UIInput[]{
			Make("FirstName", form.transform).AddComponent<UIInput>(),
			Make("LastName", form.transform).AddComponent<UIInput>(),
			Make("Email", form.transform).AddComponent<UIInput>()};
		mailChimp.SubmitBTTN = ClickButton("SubmitEmail", form.transform, ClickType.SubmitEmail).GetComponent<UIButton>();
	}
}
