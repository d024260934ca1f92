// Stand-in for Audio Toolkit's AudioController: keeps which music plays and whether it is paused, and prints each sound and music change.
using UnityEngine;

public static class AudioController
{
	private static string music;
	private static bool musicPaused;

	public static void Play(string audioID)
	{
		Debug.Log("[sound] " + audioID);
	}

	public static void PlayMusic(string audioID)
	{
		music = audioID;
		musicPaused = false;
		Debug.Log("[music] play " + audioID);
	}

	public static void StopMusic()
	{
		if (music == null) return;
		music = null;
		musicPaused = false;
		Debug.Log("[music] stop");
	}

	public static void PauseMusic()
	{
		if (music == null || musicPaused) return;
		musicPaused = true;
		Debug.Log("[music] pause");
	}

	public static void UnpauseMusic()
	{
		if (music == null || !musicPaused) return;
		musicPaused = false;
		Debug.Log("[music] resume");
	}

	public static bool IsMusicPaused()
	{
		return music != null && musicPaused;
	}

	public static bool IsPlaying(string audioID)
	{
		return music != null && !musicPaused && music == audioID;
	}
}
