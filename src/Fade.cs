/*
 * Declares private fadeIn and fadeOut methods that take a time and have empty bodies.
 */
using UnityEngine;

public class Fade : MonoBehaviour {
	
	//淡入
	private void fadeIn(float time) {
	}
	
	//淡出
	private void fadeOut(float time) {
	}
}
