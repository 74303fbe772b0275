/// <summary>
/// One asset bundle the game uses, and how far its download has come.
/// </summary>
public class AssetBundleRef
{
	public enum State
	{
		Waiting,
		Downloading,
		Loaded
	}

	public string name;
	public State state = State.Waiting;
	public float progress;
	public UnityEngine.AssetBundle assetBundle;

	public AssetBundleRef(string name)
	{
		this.name = name;
	}
}
