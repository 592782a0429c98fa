/*
 * Stages a spell effect through begin, casting and end visuals over time. Init finds every
 * M_MagicEffect under a target object and gathers each one's direct children named begin, casting
 * and end into a MagicCastingEffectObj. Update counts elapsed milliseconds and asks ShowCastEffect
 * for Begin after 300 ms and Casting after 1000 ms. After ShowEndEffect the count stops, and End
 * is requested only if more than 1000 ms had passed. On each step change every part is hidden, and
 * then only the new step's part is shown by toggling its renderers and Animation.
 */
using System.Collections.Generic;
using UnityEngine;

//依照特效角色名稱，給定Casting, Begin,End特效是原角色一定會有的子角色
public class M_ContinueMagicCastingEffect : MonoBehaviour
{
	/// <summary>
	/// Elapsed milliseconds since Init, not seconds.
	/// </summary>
	float m_NowTime = 0;
	/// <summary>
	/// Keeps Update and ShowCastEffect from acting before Init has gathered the parts.
	/// </summary>
	bool m_bInitOk = false;
	bool m_ShowEnd = false;
	List<MagicCastingEffectObj> m_EffectObjs = new List<MagicCastingEffectObj>();


	/// <summary>
	/// Starts at NotReady, which differs from the Ready that Init requests, so the first step
	/// change after Init does run and hides every part.
	/// </summary>
	EffectStep m_NowStep = EffectStep.NotReady;
	public void Init( GameObject TargetEffectObj )
	{
		// GetComponentsInChildren also returns an M_MagicEffect on TargetEffectObj itself and on
		// nested descendants, and each becomes its own entry.
		M_MagicEffect[] AllChildEffects = TargetEffectObj.GetComponentsInChildren<M_MagicEffect>();

		foreach( M_MagicEffect ChildEffect in AllChildEffects )
		{
			MagicCastingEffectObj fff = FinMagicCastingEffectObj( ChildEffect.transform.gameObject );

			if( fff != null )
			{
				m_EffectObjs.Add( fff );
			}
			else
			{
				Debug.LogWarning("無法利用["+ChildEffect.transform.gameObject.name+"]建立MagicCastingEffectObj元件");
			}
		}
        
        m_bInitOk   = true;
		m_NowTime   = 0;
		m_ShowEnd   = false;

		ShowCastEffect ( EffectStep.Ready );
	}
	//複製一個分解子結構
	MagicCastingEffectObj FinMagicCastingEffectObj( GameObject TargetEffectObj ) 
	{
		MagicCastingEffectObj AnObj = new MagicCastingEffectObj();

		for( int i = 0; i < 3 ; i++ )
		{
			string ChildName = string.Empty;
			switch(i)
			{
				case 0: ChildName = "begin"; break;
				case 1: ChildName = "casting"; break;
				case 2: ChildName = "end"; break;
			}

			// A plain name makes Transform.Find look only at direct children, and the match is
			// exact, so a child named "Begin" is not found.
			Transform childTran = TargetEffectObj.transform.Find( ChildName );

			if( childTran == null )
			{
				Debug.LogWarning("M_ContinueMagicCastingEffect初始失敗,在["+ TargetEffectObj.name +"]中找不到名為["+ChildName+"]的子元件");
				// A missing part only logs a warning and stays null; SetVisible skips null, so an
				// object with only some of the three parts still works.
				continue;
			}

			switch(i)
			{
				case 0: AnObj.BeginObj   = childTran.gameObject; break;
				case 1: AnObj.CastingObj = childTran.gameObject; break;
				case 2: AnObj.EndObj     = childTran.gameObject; break;
			}

		}

        // begin、casting 跟 end 都沒有，回傳 null
        if (AnObj.BeginObj == null &&
            AnObj.CastingObj == null &&
            AnObj.EndObj == null)
            return null;

		return AnObj;
	}
	
	public EffectStep GetEffectStep()
	{
		return m_NowStep;
	}
    
    void ShowCastEffect( EffectStep Step )
    {
        if( m_bInitOk == false )
        {
            return;
        }
        
        // Update calls this every frame, so returning on an unchanged step keeps parts from being
        // hidden again and their Animation from restarting each frame.
        if( m_NowStep == Step )
        {
            return;
         }

        m_NowStep = Step;
                         
        foreach( MagicCastingEffectObj AnObj in m_EffectObjs )
        {
            // Hiding everything first means that when the next step appears, the previous step's
            // part is turned off.
            AnObj.HideAll();
        }
        
        if(Step == EffectStep.NotReady || Step == EffectStep.Ready   )
        {
            return ;
        }

        foreach( MagicCastingEffectObj AnObj in m_EffectObjs )
        {
            AnObj.ShowStep( Step );
        }
    }

	public void ShowEndEffect()
	{
        m_ShowEnd = true;
	}
	// Update is called once per frame
	void Update () 
	{
        if( m_bInitOk == false )
        {
            return;
        }

		if( m_ShowEnd == true )
		{
			// m_NowTime does not advance in this branch, so End is shown only if more than 1000 ms
			// had already passed when ShowEndEffect was called; otherwise the visuals stay on
			// their current step.
			if( m_NowTime > 1*1000 )
			{
				ShowCastEffect( EffectStep.End );
			}
		}
		else
		{
	        // deltaTime is in seconds and is scaled to milliseconds, so a 0.016 s frame adds 16.
	        m_NowTime += Time.deltaTime*1000;

	        // The larger threshold is tested first so that Casting wins once past 1000 ms: at 500
	        // ms Begin is chosen, and at 1200 ms Casting.
	        if( m_NowTime > 1*1000 )
			{
				ShowCastEffect( EffectStep.Casting );
			}
	        else if( m_NowTime > 0.3f*1000 )
			{
				ShowCastEffect( EffectStep.Begin );
			}
		}
	}
}
/// <summary>
/// Holds up to three parts of one effect, any of which may be null.
/// </summary>
public class MagicCastingEffectObj
{
	public GameObject BeginObj;
	//持續性
	public GameObject CastingObj;
	//特效消失，Casting停止
	public GameObject EndObj;

    public void ShowStep(EffectStep Step)
    {
		switch(Step)
		{
	        // Turns on only the requested part; the earlier HideAll is what leaves the others off.
	        case EffectStep.Begin:    	SetVisible( BeginObj  ,true );	break;
	        case EffectStep.Casting:  	SetVisible( CastingObj,true );	break;
	        case EffectStep.End:      	SetVisible( EndObj    ,true );	break;
		}
    }
	public void HideAll()
	{
		SetVisible( BeginObj  ,false );	
		SetVisible( CastingObj,false );	
		SetVisible( EndObj    ,false );
	}

	void SetVisible(GameObject pObj, bool bValue)
	{
		if( pObj == null ) {return;}
		Renderer[] allRenderer = null;
		
		// Covers renderers on pObj itself and on all its descendants.
		allRenderer = pObj.GetComponentsInChildren<Renderer>();
		
		foreach	(	Renderer re in allRenderer	)
		{
			re.renderer.enabled = bValue;
		}
		
		
		Animation an = null;
		// GetComponent looks only at pObj, so an Animation on a child object is neither played nor
		// stopped.
		an = pObj.GetComponent("Animation") as Animation;
		if(an!=null)
		{
			if( bValue == true )
				an.Play();
			else
				an.Stop();
		}
	}
}
