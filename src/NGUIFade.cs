/*
 * Animates NGUI objects in and out by adding NGUI tween components: sliding by one screen size,
 * fading alpha, or scaling. Each method that takes an NGUIChild first picks either its object or a
 * fresh clone, runs the GameObject variant on it, attaches the optional finish callback to the
 * returned tween, and for a clone adds M_NGUIFade_DelGameObject to destroy it one second after the
 * tween's duration. The private helpers start each tween, switch it to ease-in-out and return the
 * component, and AddTweenAlpha also fades every UIPanel below the target.
 */
using UnityEngine;
using GameFramework;

/*
Description:
對ngUi物件作位移與消失效果的類別
*/

public static class NGUIFade
{	
	/// <summary>
	/// Slide distances in UI units: vertical slides use 640 and horizontal ones 960.
	/// </summary>
	private const int SCREEN_WIDTH = 960;
	private const int SCREEN_HEIGHT = 640;

    #region Interface
	public static void FadeIn(GameFramework.NGUIChild UI, ENUM_UIFadeType emFadeType, float Times, bool bCloneUI, EventDelegate pEventDelegate = null)
	{
		GameObject pTargetUI = GetGameObject(UI, bCloneUI);
		Vector3 TargetPos = Vector3.zero;
		// The slide ends at the parent's origin with the current depth kept, and the start is
		// pushed off by one screen size, so TopToBottom starts at y = 640 and moves down to 0.
		TargetPos.z = pTargetUI.transform.localPosition.z;
		Vector3 StartPos = TargetPos;
		CalPos(ref StartPos, emFadeType, SCREEN_HEIGHT, SCREEN_WIDTH);
		pTargetUI.transform.localPosition = StartPos;
		AddTweenPosition(pTargetUI, Times, TargetPos);
		// The position tween is not kept; only the alpha tween gets the finish callback, and both
		// run for the same duration.
		UITweener pTween = AlphaIn(pTargetUI, Times, null);

		if( null != pEventDelegate )
		{
			pTween.SetOnFinished(pEventDelegate);
		}

		if( bCloneUI )
		{
			DelCloneUI(pTargetUI, Times);
		}
	}

	public static void FadeOut(GameFramework.NGUIChild UI, ENUM_UIFadeType emFadeType, float Times, bool bCloneUI, EventDelegate pEventDelegate = null)
	{
		GameObject pTargetUI = GetGameObject(UI, bCloneUI);
		Vector3 TargetPos = pTargetUI.transform.localPosition;
		// Negative sizes reverse the offsets, so FadeOut with TopToBottom moves from the current y
		// to y - 640, carrying on downward off screen.
		CalPos(ref TargetPos, emFadeType, -SCREEN_HEIGHT, -SCREEN_WIDTH);
		AddTweenPosition(pTargetUI, Times, TargetPos);
		UITweener pTween = AlphaOut(pTargetUI, Times, null);

		if( null != pEventDelegate )
		{
			pTween.SetOnFinished(pEventDelegate);
		}

		if( bCloneUI )
		{
			DelCloneUI(pTargetUI, Times);
		}
	}

    public static void ScaleIn(GameFramework.NGUIChild UI, float Times, bool bCloneUI, EventDelegate pEventDelegate = null)
	{
		GameObject pTargetUI = GetGameObject(UI, bCloneUI);
        UITweener pTween = ScaleIn(pTargetUI, Times, null);

		if( null != pEventDelegate )
		{
			pTween.SetOnFinished(pEventDelegate);
		}

		if( bCloneUI )
		{
            DelCloneUI(pTargetUI, Times);
		}
	}

	public static UITweener ScaleIn(GameObject pTargetGameObject, float Times = 0.25f, EventDelegate pEventDelegate = null)
	{
		// A zero-length tween to 0.01 first makes the object almost invisible, so the next tween
		// grows it from that size to 1 rather than from its current scale.
		AddTweenScale(pTargetGameObject, 0, 0.01f);
		UITweener Tween = AddTweenScale(pTargetGameObject, Times, 1f);
		
		if( null != pEventDelegate )
        {
            Tween.SetOnFinished(pEventDelegate);
        }
		
		return Tween;
	}
	
	public static UITweener ScaleOut(GameFramework.NGUIChild UI, float Times, bool bCloneUI, EventDelegate pEventDelegate = null)
	{	
		GameObject pTargetUI = GetGameObject(UI, bCloneUI);
        UITweener pTween = ScaleOut(pTargetUI,Times,null);

		if( null != pEventDelegate )
        {
			pTween.SetOnFinished(pEventDelegate);
        }
		
		if( bCloneUI )
		{
            DelCloneUI(pTargetUI, Times);
		}
		
		return pTween;
	}
	
	
	/// <summary>
	/// This tweens toward a scale of 0.
	/// </summary>
	public static UITweener ScaleOut(GameObject pTargetGameObject, float Times, EventDelegate pEventDelegate = null)
	{
		UITweener Tween = AddTweenScale(pTargetGameObject, Times, 0f);                                  
        
		if( null != pEventDelegate )
        {
			Tween.SetOnFinished(pEventDelegate);
        }
		
		return Tween;
	}
	
    public static UITweener AlphaIn(GameFramework.NGUIChild UI, float Times, bool bCloneUI, EventDelegate pEventDelegate = null)
    {
        GameObject pTargetUI = GetGameObject(UI, bCloneUI);
        UITweener pTween = AlphaIn(pTargetUI, Times, null);

        if (null != pEventDelegate)
        {
            pTween.SetOnFinished(pEventDelegate);
        }
        if (bCloneUI)
        {
            DelCloneUI(pTargetUI, Times);
        }

        return pTween;
    }
    
    public static UITweener AlphaIn(GameObject pTargetGameObject, float Times, EventDelegate pEventDelegate = null)
	{
        // A zero-duration tween to alpha 0 comes first, so the fade runs from 0 up to 1 rather
        // than from the current alpha.
        AddTweenAlpha(pTargetGameObject, 0f, 0f, null);
		UITweener Tween = AddTweenAlpha(pTargetGameObject, Times, 1f, null);
		
		if( null != pEventDelegate )
		{
			 Tween.SetOnFinished(pEventDelegate);
        }
		
		return Tween;
	}
    
    public static UITweener AlphaOut(GameFramework.NGUIChild UI, float Times, bool bCloneUI, EventDelegate pEventDelegate = null)
    {
        GameObject pTargetUI = GetGameObject(UI, bCloneUI);
        UITweener pTween = AlphaOut(pTargetUI,Times, null);
		
        if (null != pEventDelegate)
        {
            pTween.SetOnFinished(pEventDelegate);
        }
		
		if( bCloneUI )
		{
            DelCloneUI(pTargetUI, Times);
		}

        return pTween;
    }

    public static UITweener AlphaOut(GameObject pTargetGameObject, float Times, EventDelegate pEventDelegate = null)
    {
        UITweener Tween = AddTweenAlpha(pTargetGameObject, Times, 0f, null);
        Tween.SetOnFinished(pEventDelegate);
        return Tween;
    }

    public static void SetAlpha(GameObject pTargetGameObject, float alpha)
    {
        // A zero-length tween is used so the given alpha also reaches the child panels that
        // AddTweenAlpha handles.
        AddTweenAlpha( pTargetGameObject, 0.0f, alpha, null );
    }
	#endregion
	
    #region Function
    private static GameObject GetGameObject(GameFramework.NGUIChild UI, bool bCloneUI)
	{
		if( bCloneUI )
		{
			return UI.CloneUI();
		}
		else
		{
			return UI.GetGameObject();
		}
	}

	/// <summary>
	/// Height and Width act as signed offsets; any fade type not listed leaves Pos unchanged after
	/// the warning.
	/// </summary>
	private static void CalPos(ref Vector3 Pos, ENUM_UIFadeType emFadeType, float Height, float Width)
	{
		switch (emFadeType)
		{
		case ENUM_UIFadeType.TopToBottom:
			Pos.y += Height;
			break;
		case ENUM_UIFadeType.BottomToTop:
			Pos.y -= Height;
			break;
		case ENUM_UIFadeType.LeftToRight:
			Pos.x -= Width;
			break;
		case ENUM_UIFadeType.RightToLeft:
			Pos.x += Width;
			break;
		default:
			Debug.LogWarning("CalPos:沒有針對[" + emFadeType + "]的計算公式");
			break;
		}
	}
	
	private static UITweener AddTweenPosition(GameObject pTargetGameObject, float duration, Vector3 pos)
	{
		TweenPosition.Begin(pTargetGameObject, duration, pos);
		// Begin adds or reuses the TweenPosition on the object; it is read back here so its easing
		// can be set.
		TweenPosition Tween = pTargetGameObject.GetComponent<TweenPosition>();
		
		if( null != Tween )
		{
			Tween.method = UITweener.Method.EaseInOut;
		}
		
		return Tween;
	}
	
	private static UITweener AddTweenScale(GameObject pTargetGameObject, float duration, float Scale  )
	{
		TweenScale.Begin(pTargetGameObject, duration, new Vector3(Scale,Scale,1.0f));
		TweenScale Tween = pTargetGameObject.GetComponent<TweenScale>();
		
		if( null != Tween )
		{
			Tween.method = UITweener.Method.EaseInOut;
			
			// For a zero duration and a near-zero target, the end state is applied at once and the tween is stopped,
			// so the next tween starts from that scale.
			if( duration <= 0f && Scale <= 0.01f )
			{
				Tween.Sample(1.0f,true);
				Tween.enabled = false;
			}
		}
		
		return Tween;
	}
	
	private static UITweener AddTweenAlpha(GameObject pTargetGameObject, float duration, float alpha, EventDelegate pEventDelegate = null)
	{
		TweenAlpha.Begin(pTargetGameObject, duration, alpha);
		TweenAlpha Tween = pTargetGameObject.GetComponent<TweenAlpha>();
		
        if (null != Tween)
        {
			Tween.method = UITweener.Method.EaseInOut;
        }
		
        if (null != pEventDelegate)
        {
			Tween.SetOnFinished(pEventDelegate);
        }
		
		//新增UIPanel的Alpha渐变
		UIPanel[] pPanels = pTargetGameObject.GetComponentsInChildren<UIPanel>();
		// GetComponentsInChildren includes the target itself; with no UIPanel found, the target's
		// own tween is returned.
		if( null == pPanels || pPanels.Length == 0 )
		{
			return Tween;
		}
		
		foreach( UIPanel theChild in pPanels )
		{
			// Each panel gets its own alpha tween with the same duration and target, and after the
			// loop Tween holds the last panel's tween, so callers attach their callbacks to that
			// one.
			TweenAlpha.Begin(theChild.gameObject, duration, alpha);
			Tween = theChild.gameObject.GetComponent<TweenAlpha>();
			if( null != Tween )
			{
				Tween.method = UITweener.Method.EaseInOut;
			}
		}
		
		return Tween;
	}

    private static void DelCloneUI(GameObject pTargetGameObject, float Times)
    {
        // The deleter is added to the clone itself and counts down Times + 1 seconds, for example
        // 1.5 s after a 0.5 s fade.
        M_NGUIFade_DelGameObject script = pTargetGameObject.AddComponent<M_NGUIFade_DelGameObject>();
        script.TargetObject = pTargetGameObject;
        script.DelayTime = Times + 1.0f;
    }
	#endregion
}

//頁面滑出後刪除clone物件的script

public class M_NGUIFade_DelGameObject : MonoBehaviour 
{
	public GameObject TargetObject;
	public float DelayTime;
	
	private void Update()
	{
		// Counts down by frame time and destroys TargetObject once the remaining delay reaches
		// zero or below.
		DelayTime -= Time.deltaTime;
		if(DelayTime <= 0.0f)
		{
			Destroy(TargetObject);
		}
	}
	
}
