using System;
using Lorrorio.RenmeFen;
using UnityEngine;

/// <summary>
/// Asks the player to rate the game in the prompt popup, with three choices: ok opens the store page
/// and counts as rated, never counts as rated without opening it, later only closes the prompt.
/// </summary>
public static class RateGameFacade
{
	public static void ShowRateGame(string titleKey, string msgKey, string okKey, string laterKey, string neverKey)
	{
		PopupPrompt popup = FlowManager.Instance.PopupPrompt;
		popup.Setup(titleKey, msgKey, () => FlowManager.Instance.HidePopup(),
			Choice(okKey, () =>
			{
				Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? Constants.AppleStoreURL : Constants.GoogleStoreURL);
				Profile.Instance.Data.RatedGame = true;
			}),
			Choice(laterKey, () => { }),
			Choice(neverKey, () => Profile.Instance.Data.RatedGame = true));
		FlowManager.Instance.ShowPopup(popup);
	}

	private static PromptButton.PromptButtonData Choice(string captionKey, Action onChosen)
	{
		return new PromptButton.PromptButtonData
		{
			Caption = captionKey,
			OnClick = () =>
			{
				FlowManager.Instance.HidePopup();
				onChosen();
			}
		};
	}
}
