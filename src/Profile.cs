using System.IO;
using Lorrorio.Core;
using UnityEngine;

/// <summary>
/// The player's profile, kept as JSON in the persistent data folder. It is read when the object
/// wakes (IsNew when there was none) and written by SaveLocal, which also runs when the application
/// pauses or quits, so a round left mid-way is stored and resumes on the next start.
/// </summary>
public class Profile : IndestructibleSingletonBehaviour<Profile>
{
	private const string _fileName = "profile.json";

	public ProfileData Data { get; private set; }

	public bool IsNew { get; private set; }

	private static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, _fileName); }
	}

	protected override void OnSingletonAwake()
	{
		IsNew = !File.Exists(FilePath);
		Data = IsNew ? new ProfileData() : JsonUtility.FromJson<ProfileData>(File.ReadAllText(FilePath));
	}

	public void SaveLocal()
	{
		File.WriteAllText(FilePath, JsonUtility.ToJson(Data));
		SystemEvents.TriggerOnSaveProfile();
	}

	private void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			SaveLocal();
		}
	}

	private void OnApplicationQuit()
	{
		SaveLocal();
	}
}
