using System.Collections.Generic;

/// <summary>
/// Music events of one animation clip, indexed by the int passed to M_AnimationEventSetting.playMusic.
/// </summary>
[System.Serializable]
public class AnimationMusicEvent
{
	public string clipName = string.Empty;
	public List<MusicEvent> musicEvents = new List<MusicEvent>();
}
