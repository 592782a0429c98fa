using System.Collections.Generic;

/// <summary>
/// The sounds that one animation event index plays.
/// </summary>
[System.Serializable]
public class MusicEvent
{
	public List<Music> musics = new List<Music>();
}
