using UnityEngine;

/// <summary>
/// The game's menu screen: it plays the entry animation, focuses the default button and prints
/// what reaches it.
/// </summary>
public class MenuScreen : BravinexGUIController
{
	public BravinexGUI gui;
	public BravinexGUIAnimation animations;

	public override void CustomStart()
	{
		animations.Play("Enter");
		gui.selectDefaultButton();
	}

	public override void CustomUpdate()
	{
	}

	public override void OnClickListener(string gameobj, string element, int index, int player)
	{
		Debug.Log("click " + gameobj + "/" + element + " index " + index);
	}

	public override void OnFocusLost(string gameobj, string element)
	{
		Debug.Log("focus lost " + gameobj + "/" + element);
	}

	public override void OnFocusGet(string gameobj, string element)
	{
		Debug.Log("focus " + gameobj + "/" + element);
	}

	public override void goBack()
	{
		Debug.Log("goBack");
	}
}
