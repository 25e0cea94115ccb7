/*
 * Opens a "Language" settings popup. The waitAndHide coroutine hides it after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LanguageSettingPopUp : PopUp
{
	[Header("LanguageSettingPopUp config")]
	public OneLanguageButton defaultLanguage;

	private void Start()
	{
		title = Translation._("Language");
	}

	public static void createPopUp(GameScene parent)
	{
		PopUp.openPopUp<LanguageSettingPopUp>(parent, "LanguageSettingPopUp", delegate(LanguageSettingPopUp popup)
		{
			popup.init();
		});
	}

	/// <summary>
	/// Needs to be started with StartCoroutine. Once the delay has passed, the popup starts hiding.
	/// </summary>
	public IEnumerator waitAndHide(float time)
	{
		yield return new WaitForSeconds(time);
		hideInitiated();
	}

	private void init()
	{
	}

}
