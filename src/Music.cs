/// <summary>
/// One sound played by an animation event: clip name under Resources/Musics.
/// </summary>
[System.Serializable]
public class Music
{
	public string musicName = string.Empty;
}
