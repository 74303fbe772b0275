// Stand-in for Unity's Handheld: a full-screen movie "plays" at once. As on a phone, the movie player covers the game
// while it plays: the scripts get OnApplicationPause(true), then OnApplicationPause(false) when it is over.
namespace UnityEngine
{
	public enum FullScreenMovieControlMode
	{
		Full,
		Minimal,
		CancelOnInput,
		Hidden
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("Movie played: " + path);
			Engine.SendToAll("OnApplicationPause", true, true);
			Engine.SendToAll("OnApplicationPause", true, false);
			return true;
		}
	}
}
