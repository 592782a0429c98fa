/*
 * Plays 2D sound effects in two ways. PlaySoundEffect looks up a clip by name and plays it at the
 * world origin through AudioSource.PlayClipAtPoint, ignoring repeats of the same name within 0.2
 * seconds. PlayOneShot plays through the AudioSource registered by SetSoundEffectAudioSource. Both
 * take a volume and use the shared effect volume when it is zero or less.
 */
using UnityEngine;
using System.Collections.Generic;

//for 2D 播放音效
//沒有LOD概念，而且音量大小是固定值
public static class SoundEffect {
	private static AudioSource m_AudioSource = null;	//管理的AudioSourece，必須掛在要使用到的角色上
	private static float m_EffectSoundVolum = 0.5f;		//特效音效的音量
	// "SoundName", 最後撥放時間 
	private static Dictionary<string, float> m_PlayHistory = new Dictionary<string, float>();

	public static void SetSoundEffectAudioSource(AudioSource theAudioSource) {
		m_AudioSource = theAudioSource;
		m_AudioSource.minDistance = 2.0f;
	}

	//設定音量數值
	public static void SetSoundEffectVolum(float Volum) {
		m_EffectSoundVolum = Volum;
	}

	//取得音量數值
	public static float GetSoundEffectVolum() { return m_EffectSoundVolum; }

	public static void PrepareSoundEffect(string SoundName){
		// Fetches the clip by name and discards the result.
		AudioClip theClip = SoundClipGenerator.GetClip(SoundName);
	}

	//播放音效，不限使用的物件是何者，使用一次性物件來播放音效，播放位置為zero
	public static void PlaySoundEffect(string SoundName, float Volume = 0) {
		if (SoundName == null || SoundName.Length == 0) {
			return;
		}

		// 避免連續播放同一個音效，使用保護機制，一段時間之內若要播放同一個音效無法播放吃掉
		float ctime = Time.realtimeSinceStartup;
		if (m_PlayHistory.ContainsKey(SoundName)) {
			if (ctime - m_PlayHistory[SoundName] < 0.2f) {
				return;
			}
			m_PlayHistory[SoundName] = ctime;
		} else {
			m_PlayHistory.Add(SoundName, ctime);
		}

		AudioClip theClip = SoundClipGenerator.GetClip(SoundName);
		if (theClip == null) {
			return;
		}

		PlaySoundClip(theClip, Volume);
	}

	public static void PlaySoundClip(AudioClip Clip, float Volume = 0) {
		if (Clip == null) {
			Debug.LogWarning("PlaySoundClip:傳入的Clip是空的");
			return;
		}
		
		// The default Volume of 0 selects the shared effect volume. For example, Volume 0.8 plays
		// at 0.8, while Volume 0 plays at m_EffectSoundVolum.
		float ActuallyVolume = (Volume > 0) ? Volume : m_EffectSoundVolum;
		AudioSource.PlayClipAtPoint(Clip, Vector3.zero, ActuallyVolume);
	}
	
	// （2D模式）使用AudioSource.PlayOneShot播放音效
	public static void PlayOneShot(string SoundName, float Volume = 0) {
		// This path does not check the repeat history, so the same name can play back to back
		// here.
		if (m_AudioSource == null) {
			return;
		}
		
		AudioClip Clip = SoundClipGenerator.GetClip(SoundName);
		if (Clip == null) {
			Debug.LogWarning("音效資源不存在: " + SoundName);
			return;
		}

		float ActuallyVolume = (Volume > 0) ? Volume : m_EffectSoundVolum;
		m_AudioSource.PlayOneShot(Clip, ActuallyVolume);
	}
	
	// 清除播放历史（可选，用于重置状态）
	public static void ClearPlayHistory() {
		m_PlayHistory.Clear();
	}
}
