/*
 * Starts the Facebook SDK if needed and logs app activation, again on each resume.
 */
using UnityEngine;
using Facebook.Unity;

public class FacebookManager : Lorrorio.Core.IndestructibleSingletonBehaviour<FacebookManager>
{
	public void Init()
	{
		if (FB.IsInitialized)
		{
			FB.ActivateApp();
		}
		else
		{
			//Handle FB.Init
			FB.Init(() =>
			{
				FB.ActivateApp();
			});
		}
	}

	private void OnApplicationPause(bool paused)
	{
		if (!paused)
		{
			Init();
		}
	}
}
