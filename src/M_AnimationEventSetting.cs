/*
 * Plays visual effects and sound clips for animation events on the object it is attached to. Start
 * loads two holder assets from Resources, named after the GameObject with "_Effect" and "_Music"
 * suffixes, and keeps their content lists. playEffect and playMusic are public entry points that
 * take an index. Each finds the entry whose clipName matches the Animation component's clip name,
 * picks the indexed event, and then spawns its effects or plays its clips. If a holder failed to
 * load or no entry matches the clip, the call logs a message and returns without doing anything.
 */
using UnityEngine;
using System.Collections.Generic;

public class M_AnimationEventSetting : MonoBehaviour {
	
	private List<AnimationEffectEvent> currentAnimationEffectEvents;
	private AnimationEffectEvent currentAnimationEffectEvent;
	private List<AnimationMusicEvent> currentAnimationMusicEvents;
	private AnimationMusicEvent currentAnimationMusicEvent;
	
	
	
	void Start()
	{
		// For an object named "Hero" this loads "CharacterAnimationEventHolder/Hero_Effect", so
		// renaming the GameObject changes the path. That includes the "(Clone)" suffix Unity adds
		// to instantiated objects.
		string path = "CharacterAnimationEventHolder/"+this.gameObject.name + "_Effect";
		
		var animationEffectsEventHolder = Resources.Load(path) as AnimationEffectEventHolder;
		
		if(animationEffectsEventHolder != null)
		{
			currentAnimationEffectEvents = animationEffectsEventHolder.content;
		}
		else
		{
			Debug.Log("CharacterAnimationEventHolder is null");
		}
		
		path = "CharacterAnimationEventHolder/"+this.gameObject.name + "_Music";
		
		var animationMusicsEventHolder = Resources.Load(path) as AnimationMusicEventHolder;
		
		if(animationMusicsEventHolder != null)
		{
			currentAnimationMusicEvents = animationMusicsEventHolder.content;
		}
		else
		{
			Debug.Log("animationMusicEventHolder is null");
		}
	}
	
	public void playEffect(int index)
	{
		if(currentAnimationEffectEvents == null)
		{
			Debug.Log("currentCharacterAnimationEvents is null");
			return;
		}
		
		// Matches on the Animation component's clip rather than on the caller, and repeats the
		// lookup on every call.
		currentAnimationEffectEvent = getAnimationEffectEvent(animation.clip.name);
		
		if(currentAnimationEffectEvent == null)
		{
			Debug.Log("currentAnimationEvent is null");
			return;
		}
		
		//init
		EffectEvent effectEvent = currentAnimationEffectEvent.effectEvents[index];
		
		createEffects(effectEvent);
	}
	
	public void playMusic(int index)
	{
		if(currentAnimationMusicEvents == null)
		{
			Debug.Log("currentAnimationMusicEvents is null");
			return;
		}
		
		currentAnimationMusicEvent = getAnimationMusicEvent(animation.clip.name);
		
		if(currentAnimationMusicEvent == null)
		{
			Debug.Log("currentAnimationMusicEvent is null");
			return;
		}
		
		//init
		MusicEvent musicEvent = currentAnimationMusicEvent.musicEvents[index];
		
		createMusics(musicEvent);
	}
	
	/// <summary>
	/// Linear search that returns the first entry whose clipName equals name, or null; later
	/// entries with the same clipName are never reached.
	/// </summary>
	private AnimationEffectEvent getAnimationEffectEvent(string name)
	{
		foreach(AnimationEffectEvent animationEvent in currentAnimationEffectEvents)
		{
			if(animationEvent.clipName == name)
				return animationEvent;
		}
		return null;
	}
	
	private AnimationMusicEvent getAnimationMusicEvent(string name)
	{
		foreach(AnimationMusicEvent animationEvent in currentAnimationMusicEvents)
		{
			if(animationEvent.clipName == name)
				return animationEvent;
		}
		return null;
	}
	
	private void createEffects(EffectEvent effectEvent)
	{
		foreach(Effect effect in effectEvent.effects)
		{
			// Entries with an empty name are skipped without a warning, unlike names that fail to
			// load.
			if(effect.effectName == string.Empty)
				continue;
			
			
			UnityEngine.Object effectPrefab = Resources.Load("Effects/"+effect.effectName);
			
			if(effectPrefab == null)
			{
				Debug.LogWarning("effectPrefab is null");
				continue;
			}
			// The prefab must have a Renderer. Setting both _Color and _TintColor covers materials
			// that use either property name.
			GameObject currentEffect = Instantiate(Resources.Load("Effects/"+effect.effectName)) as GameObject;
			currentEffect.renderer.material.SetColor("_Color", effect.effectColor);
			currentEffect.renderer.material.SetColor("_TintColor", effect.effectColor);
			currentEffect.transform.position = transform.position;
			// Attached effects move with the character; otherwise they stay at the spawn position
			// in world space.
			if(effectEvent.isAttached)
			{
				currentEffect.transform.parent = transform;
			}
			
			
			// A lifeTime of zero or less leaves the instance alive until something else destroys
			// it.
			if(effect.lifeTime > 0)
			{
				Destroy(currentEffect, effect.lifeTime);
			}
		}
	}
	
	private void createMusics(MusicEvent musicEvent)
	{
		foreach(Music music in musicEvent.musics)
		{
			if(music.musicName == string.Empty)
				continue;
			// Missing clips are skipped silently. PlayClipAtPoint plays from a fixed point at the
			// character's current position, so the sound does not follow it.
			AudioClip cilp = Resources.Load("Musics/"+music.musicName) as AudioClip;
			if(cilp == null)
				continue;
			AudioSource.PlayClipAtPoint(cilp, transform.position);
		}
	}
	
}
