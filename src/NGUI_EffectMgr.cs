/*
 * Builds and plays a list of NGUI tween effects (move, scale, alpha, colour, text, shake) on UI
 * objects. Each Add method resolves a target object, records an NGUI_EffectElement with times
 * already scaled by the current rate, and attaches an M_NGUIEffectFinish component to the target.
 * Playback first puts targets back at their start with ResetToPlay. RunEffect then shows each
 * target and starts its tween, whose finish message goes to the target object. The finish
 * component calls the element's callback and, for a linked element started with RunNext, plays all
 * elements with the next ID, so a sequence is a chain of consecutive IDs.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// NGUI特效播放器
/// </summary>
public class NGUISlideEffect
{
    //紀錄目前播放到第幾個特效
    int m_NowEffectID;										
	/// <summary>
	/// Kept in insertion order; IDs may repeat and need not be sorted, so every lookup scans the
	/// whole list.
	/// </summary>
	List<NGUI_EffectElement> m_EffectElements = new List<NGUI_EffectElement>();

    //特效播放時間的倍率
    float m_fTimeRate = 1.0f;

    public NGUISlideEffect()
    {
    }

    /// <summary>
    /// 動畫速率倍率
    /// </summary>
    /// <param name="TimeRate"></param>
    public void SetTimeRate(float TimeRate)
    {
        // The rate is applied when an element is added, not when it plays, so it must be set
        // before the Add calls; rate 0.5 turns EffectTime 2 and delay 1 into 1 and 0.5 seconds.
        // Elements already added keep their times.
        m_fTimeRate = TimeRate;
    }

    /// <summary>
    /// 清除所有的Slide內容
    /// </summary>
    public void Clear()
    {
		// Destroys the finish component that each element added to its target; the target objects
		// stay.
		foreach (NGUI_EffectElement pElement in m_EffectElements)
			GameObject.Destroy(pElement.pEffectFinishScript);

        m_EffectElements.Clear();
        // The following Add calls are unscaled unless SetTimeRate is called again.
        m_fTimeRate = 1.0f;
    }

    /// <summary>
    /// 加入NGUIUtils中的移動特效
    /// </summary>
    /// <param name="ID">在Slide中的編號</param>
    /// <param name="BaseGUI">基礎的GameObject(基礎GameObject+ElementName會成為新的名字搜尋GameObject)</param>
    /// <param name="ElementName">相對於BaseGUI的位置GameObject</param>
    /// <param name="emMoveType">移動的方式(上下左右)</param>
    /// <param name="Offset">移動偏移量</param>
    /// <param name="EffectTime">移動所花時間</param>
    /// <param name="DealySecond">延遲時間</param>
    /// <param name="LinkNext">完成後連續播放下個動畫</param>
    /// <param name="TweenMethod">移動方式(線性,緩入,緩出)</param>
    /// <param name="FinishCallBack">移動結束動作</param>
    public bool AddMoveIn(
        int ID,                                     //在Slide裡面的編號  
        GameObject BaseGUI,                         //要進行動畫的GUI物件
        string ElementName,                         //以BaseGUI+ElementName為新的GUI物件,如果給空字串則使用BaseGUI
        ENUM_MoveType emMoveType,                   //移動的方式(上下左右)
        float Offset,                               //位移的偏移量
        float EffectTime = 1.0f,                    //動畫時間
        float DealySecond = 0,                      //延遲時間
        bool LinkNext = true,                       //是否連結下個特效
        UITweener.Method TweenMethod = UITweener.Method.Linear, //動畫曲線
        string SoundEffect = "",                    //播放特效時所使用的聲音名字
        NGUIEffectCallBack FinishCallBack = null    //動畫播放完畢事件

        )
    {
        // When no object is found, the call returns false and records nothing.
        GameObject pSendGUI = GameFramework.NGUICustomTools.GetGameObject(BaseGUI, ElementName, true);
		if (pSendGUI == null)
            return false;

        //紀錄參數
		NGUI_EffectElement pParam = new NGUI_EffectElement();
		SetCommonParam(
			 pParam,
             ID,
			 pSendGUI,
			 EffectTime,
			 DealySecond,
			 LinkNext,
			 TweenMethod,
			 SoundEffect,
			 FinishCallBack);
		
		pParam.emEffectType = ENUM_NGUIEffectType.Move;
		pParam.emMoveType = emMoveType;
		// The current local position is the end point, so the element moves into where it sits
		// now, with the start shifted against the direction. Example: at (0,0) with Offset 100,
		// UtoD starts at (0,100) and RtoL at (100,0). Positions are captured now, so a later
		// layout change is not picked up.
		pParam.ToPos = pSendGUI.transform.localPosition;
		pParam.FromPos = pParam.ToPos;

		// A move type not listed leaves FromPos equal to ToPos, a move of zero length.
		switch (emMoveType)
		{
			case ENUM_MoveType.UtoD:
				pParam.FromPos.y += Offset;
				break;
			case ENUM_MoveType.DtoU:
				pParam.FromPos.y -= Offset;
				break;
			case ENUM_MoveType.LtoR:
				pParam.FromPos.x -= Offset;
				break;
			case ENUM_MoveType.RtoL:
				pParam.FromPos.x += Offset;
				break;
		}

		m_EffectElements.Add(pParam);

        return true;
    }

    /// <summary>
    /// 加入NGUIUtils中的移動特效
    /// </summary>
    /// <param name="ID">在Slide中的編號</param>
    /// <param name="BaseGUI">基礎的GameObject(基礎GameObject+ElementName會成為新的名字搜尋GameObject)</param>
    /// <param name="ElementName">相對於BaseGUI的位置GameObject</param>
    /// <param name="emMoveType">移動的方式(上下左右)</param>
    /// <param name="Offset">移動偏移量</param>
    /// <param name="EffectTime">移動所花時間</param>
    /// <param name="DealySecond">延遲時間</param>
    /// <param name="LinkNext">完成後連續播放下個動畫</param>
    /// <param name="TweenMethod">移動方式(線性,緩入,緩出)</param>
    /// <param name="FinishCallBack">移動結束動作</param>
    public bool AddMoveOut(
        int ID,                                     //在Slide裡面的編號  
        GameObject BaseGUI,                         //要進行動畫的GUI物件
        string ElementName,                          //以BaseGUI+ElementName為新的GUI物件,如果Element=BaseGUI直接使用BaseGUI
        ENUM_MoveType emMoveType,                   //移動的方式(上下左右)
        float Offset,                               //位移的偏移量
        float EffectTime,                           //動畫時間
        float DealySecond,                          //延遲時間
        bool LinkNext,                              //是否連結下個特效
        UITweener.Method TweenMethod,               //動畫曲線
        string SoundEffect,                         //播放特效時所使用的聲音名字
        NGUIEffectCallBack FinishCallBack = null    //動畫播放完畢事件
        )
    {
        GameObject pSendGUI = GameFramework.NGUICustomTools.GetGameObject(BaseGUI, ElementName, true);
		if (pSendGUI == null)
            return false;

        //紀錄參數
        NGUI_EffectElement pParam = new NGUI_EffectElement();
        SetCommonParam(
			pParam,
            ID, 
            pSendGUI, 
            EffectTime, 
            DealySecond, 
            LinkNext,
            TweenMethod,
            SoundEffect,
			FinishCallBack);

        pParam.emEffectType = ENUM_NGUIEffectType.Move;
        pParam.emMoveType = emMoveType;
		// Reverse of AddMoveIn: the element leaves its current position; at (0,0) with Offset 100,
		// UtoD ends at (0,-100) and LtoR at (100,0).
		pParam.FromPos = pSendGUI.transform.localPosition;
        pParam.ToPos = pParam.FromPos;

        switch (emMoveType)
        {
            case ENUM_MoveType.UtoD:
                pParam.ToPos.y -= Offset;
                break;
            case ENUM_MoveType.DtoU:
                pParam.ToPos.y += Offset;
                break;
            case ENUM_MoveType.LtoR:
                pParam.ToPos.x += Offset;
                break;
            case ENUM_MoveType.RtoL:
                pParam.ToPos.x -= Offset;
                break;
        }

		m_EffectElements.Add(pParam);

        return true;
    }


	public bool AddScale(
        int ID,                                       //在Slide裡面的編號
        GameObject BaseGUI,                         //要進行動畫的GUI物件
        string ElementName,                         //以BaseGUI+ElementName為新的GUI物件,如果給空字串則使用BaseGUI
        Vector3 FromScale,                          //起始大小
        Vector3 ToScale,                            //結束大小
        float EffectTime,                           //動畫時間
        float DealySecond,                          //延遲時間
        bool LinkNext,                              //是否連結下個特效
        UITweener.Method TweenMethod,               //動畫曲線
		string SoundEffect,                         //播放特效時所使用的聲音名字
		NGUIEffectCallBack FinishCallBack = null    //動畫播放完畢事件
        )
    {
        GameObject pSendGUI = GameFramework.NGUICustomTools.GetGameObject(BaseGUI, ElementName, true);
		if (pSendGUI == null)
            return false;

        //紀錄參數
		NGUI_EffectElement pParam = new NGUI_EffectElement();
		SetCommonParam(
			 pParam,
             ID,
			 pSendGUI,
			 EffectTime,
			 DealySecond,
			 LinkNext,
			 TweenMethod,
			 SoundEffect,
			 FinishCallBack);

		pParam.emEffectType = ENUM_NGUIEffectType.Scale;
        // ResetToPlay applies FromScale before playback, and RunEffect_Scale applies it again just
        // before tweening.
        pParam.FromScale = FromScale;
        pParam.ToScale = ToScale;
		m_EffectElements.Add(pParam);

        return true;
    }

	
	public bool AddAlpha(
        int ID,                                       //在Slide裡面的編號
        GameObject BaseGUI,                         //要進行動畫的GUI物件
        string ElementName,                         //以BaseGUI+ElementName為新的GUI物件,如果給空字串則使用BaseGUI
        float FromAlpha,                            //起始透明度
        float ToAlpha,                              //結束透明度
        float EffectTime,                           //動畫時間
        float DealySecond,                          //延遲時間
        bool LinkNext,                              //是否連結下個特效
        UITweener.Method TweenMethod,               //動畫曲線
		string SoundEffect,                         //播放特效時所使用的聲音名字
		NGUIEffectCallBack FinishCallBack = null    //動畫播放完畢事件
        )
    {
        GameObject pSendGUI = GameFramework.NGUICustomTools.GetGameObject(BaseGUI, ElementName, true);
		if (pSendGUI == null)
            return false;

        //紀錄參數
		NGUI_EffectElement pParam = new NGUI_EffectElement();
		SetCommonParam(
			pParam,
            ID,
			pSendGUI,
			EffectTime,
			DealySecond,
			LinkNext,
			TweenMethod,
			SoundEffect,
			FinishCallBack);
		
		pParam.emEffectType = ENUM_NGUIEffectType.Alpha;
		// ResetToPlay leaves alpha elements untouched, so FromAlpha first takes effect when the
		// tween starts.
		pParam.FromAlpha = FromAlpha;
		pParam.ToAlpha = ToAlpha;

		m_EffectElements.Add(pParam);

        return true;
    }

	
	public bool AddColor(
        int ID,                                       //在Slide裡面的編號
        GameObject BaseGUI,                         //要進行動畫的GUI物件
        string ElementName,                         //以BaseGUI+ElementName為新的GUI物件,如果給空字串則使用BaseGUI
        Color FromColor,                            //起始顏色
        Color ToColor,                              //結束顏色
        float EffectTime,                           //動畫時間
        float DealySecond,                          //延遲時間
        bool LinkNext,                              //是否連結下個特效
        UITweener.Method TweenMethod,               //動畫曲線
		string SoundEffect,                         //播放特效時所使用的聲音名字
		NGUIEffectCallBack FinishCallBack = null    //動畫播放完畢事件
        )
    {
        GameObject pSendGUI = GameFramework.NGUICustomTools.GetGameObject(BaseGUI, ElementName, true);
		if (pSendGUI == null)
            return false;

        //紀錄參數
		NGUI_EffectElement pParam = new NGUI_EffectElement();
		SetCommonParam(
			pParam,
            ID,
			pSendGUI,
			EffectTime,
			DealySecond,
			LinkNext,
			TweenMethod,
			SoundEffect,
			FinishCallBack);
		
		pParam.emEffectType = ENUM_NGUIEffectType.Color;
		pParam.FromColor = FromColor;
		pParam.ToColor = ToColor;

		m_EffectElements.Add(pParam);

        return true;
    }

    /// <summary>
    /// 顯示文字
    /// </summary>
	public bool AddText(
        int ID,                                       //在Slide裡面的編號
        GameObject BaseGUI,                         //要進行動畫的GUI物件
        string ElementName,                         //以BaseGUI+ElementName為新的GUI物件,如果給空字串則使用BaseGUI
        string ShowText,                            //要顯示的文字內容
        float EffectTime,                           //動畫時間
        float DealySecond,                          //延遲時間
        bool LinkNext = false,                      //是否連結下個特效
		string SoundEffect = "",                    //播放特效時所使用的聲音名字
		NGUIEffectCallBack FinishCallBack = null    //動畫播放完畢事件
        )
    {
        GameObject pSendGUI = GameFramework.NGUICustomTools.GetGameObject(BaseGUI, ElementName, true);
        if (pSendGUI == null)
            return false;

        //紀錄參數
        NGUI_EffectElement pParam = new NGUI_EffectElement();
		// Text effects always use a linear curve because this method offers no curve parameter.
		SetCommonParam(
			pParam,
            ID,
			pSendGUI,
			EffectTime,
			DealySecond,
			LinkNext,
			UITweener.Method.Linear,
			SoundEffect,
			FinishCallBack);
    
        pParam.emEffectType = ENUM_NGUIEffectType.Text;
        // The text is written to the label when the effect runs, not now.
        pParam.ShowText= ShowText;
        pParam.ToPos = pSendGUI.transform.localPosition;

        

        m_EffectElements.Add(pParam);

        return true;
    }

    public bool AddShake(
        int ID,                                       //在Slide裡面的編號
        GameObject BaseGUI,                         //要進行動畫的GUI物件
        string ElementName,                         //以BaseGUI+ElementName為新的GUI物件,如果給空字串則使用BaseGUI
        Vector3 ShakeAmount,                        //震動相對於原始位置的偏移量
        float EffectTime,                           //動畫時間
        float DealySecond,                          //延遲時間
        bool LinkNext,                              //是否連結下個特效
        UITweener.Method TweenMethod,               //動畫曲線
        string SoundEffect,                         //播放特效時所使用的聲音名字
        NGUIEffectCallBack FinishCallBack = null    //動畫播放完畢事件
        )
    {
        GameObject pSendGUI = GameFramework.NGUICustomTools.GetGameObject(BaseGUI, ElementName, true);
        if (pSendGUI == null)
            return false;

        //紀錄參數
        NGUI_EffectElement pParam = new NGUI_EffectElement();
        SetCommonParam(
            pParam,
            ID,
            pSendGUI,
            EffectTime,
            DealySecond,
            LinkNext,
            TweenMethod,
            SoundEffect,
            FinishCallBack);

        pParam.emEffectType = ENUM_NGUIEffectType.Shake;

        // Passed to iTween when the effect runs.
        pParam.ShakeAmount = ShakeAmount;

        m_EffectElements.Add(pParam);

        return true;
    }

	/// <summary>
	/// 設定基本參數
	/// </summary>
	/// <param name="pElement"></param>
	/// <param name="TargetObj"></param>
	private void SetCommonParam(
		NGUI_EffectElement pElement,
        int ID,
		GameObject TargetObj,
		float EffectTime,
		float DealySecond,
		bool LinkNext,
		UITweener.Method TweenMethod,
		string SoundEffect,
		NGUIEffectCallBack FinishCallBack
		 )
	{
        pElement.ID = ID;
		pElement.TargetObj = TargetObj;
		// Both times use the rate in force at this moment.
		pElement.EffectTime = EffectTime * m_fTimeRate;
		pElement.DelayTime = DealySecond * m_fTimeRate;
		pElement.TweenMethod = TweenMethod;
		pElement.SoundEffect = SoundEffect;
        // Clearing first leaves the element with exactly the given callback, or with none when
        // that is null.
        pElement.FinishCallBack = null;
		pElement.FinishCallBack += FinishCallBack;
        pElement.bLinkNext = LinkNext;

		//加入接受事件的元件
		pElement.pEffectFinishScript = pElement.TargetObj.AddComponent<M_NGUIEffectFinish>();
		pElement.pEffectFinishScript.SlideEffect = this;
		pElement.pEffectFinishScript.TargetEffectElement = pElement;
		// The component stays idle until SetTweenParam arms it for a run.
		pElement.pEffectFinishScript.SciptCanRun = false;
		pElement.pEffectFinishScript.RunTimer = 0.0f;
	}



    /// <summary>
    /// 替這段動畫設定曲線與裡面動畫時間,一定要設定動畫時間否則會有問題
    /// </summary>
    public void SetAnimationCurve(int EffectID, AnimationCurve pAnimationCurve)
    {
        // Applies to every element with that ID, and an unknown ID changes nothing; the curve
        // takes effect on the next run through SetTweenParam.
        int ListCount = m_EffectElements.Count;
        for (int i = 0; i < ListCount; ++i)
        {
            if (m_EffectElements[i].ID != EffectID)
                continue;

            m_EffectElements[i].pAnimationCurve = pAnimationCurve;
        }
    }

    /// <summary>
    /// 播放目前在此特效中全部的動作(重置)
    /// </summary>
    /// <param name="OneByOne"></param>
    public void RunSlideEffectAll(bool OneByOne = true)
    {
        // An empty list returns before anything is reset.
        if (m_EffectElements.Count == 0)
            return;

        // Targets go back to their start state first, so a replay begins from the same place.
        ResetToPlay();
        if (OneByOne)
        {
			// One by one only starts the elements with the lowest ID; the rest follow through OnEffectFinish,
			// which runs ID+1, so the chain stops at the first element whose bLinkNext is false or
			// at a gap in the IDs.
			int FirstID = m_EffectElements[0].ID;
			foreach (NGUI_EffectElement pElement in m_EffectElements)
				if (pElement.ID < FirstID)
					FirstID = pElement.ID;
			RunSlideEffect(FirstID, true);
        }
        else
        {
            // Without chaining, every element starts now with RunNext false, so a finish never
            // starts another ID; only each element's delay spaces them out.
            foreach (NGUI_EffectElement pElement in m_EffectElements)
            {
				RunEffect(pElement, false);
            }
        }
    }

    public int GetNowEffectID()
    {
        return m_NowEffectID;
    }

    /// <summary>
    /// 重置目前StlideEffect的目標物件(在Slide外面會記得要重置)
    /// </summary>
    public void ResetToPlay()
    {
        // Move, Scale, Text and Color targets are hidden, and move and scale targets are also put
        // at their start value; Alpha and Shake targets are left untouched until they run.
        int iMaxCount = m_EffectElements.Count;
        for (int i = 0; i < iMaxCount; ++i)
        {
            NGUI_EffectElement pElement = m_EffectElements[i];
            switch (pElement.emEffectType)
            {
                case ENUM_NGUIEffectType.Move:
                    pElement.TargetObj.transform.localPosition = pElement.FromPos;
                    pElement.TargetObj.SetActive(false);
                    break;
                case ENUM_NGUIEffectType.Scale:
                    pElement.TargetObj.transform.localScale = pElement.FromScale;
                    pElement.TargetObj.SetActive(false);
                    break;
                case ENUM_NGUIEffectType.Text:
                    pElement.TargetObj.SetActive(false);
                    break;
                case ENUM_NGUIEffectType.Alpha:
                    break;
                case ENUM_NGUIEffectType.Color:
                    pElement.TargetObj.SetActive(false);
                    break;
                case ENUM_NGUIEffectType.Shake:
                    break;
            }
        }
    }

    /// <summary>
    /// 透過ID播放目前在此特效中的動作
    /// </summary>
    /// <param name="ID">動作編號</param>
    /// <param name="RunNext">是否播放下個動作</param>
    public void RunSlideEffect(int ID , bool RunNext)
    {
        // Several elements may share an ID, and all of them start together; only the first linked
        // one leads on to the next ID, so the next ID starts once.
        int ListCount = m_EffectElements.Count;
        for (int i = 0; i < ListCount; ++i)
        {
            if (m_EffectElements[i].ID != ID)
                continue;

            // RunNext stays true for elements up to and including the first linked one, and is
            // false for the rest.
            RunEffect(m_EffectElements[i], RunNext);
            if (m_EffectElements[i].bLinkNext)
                RunNext = false;
        }
    }

    private void RunEffect(NGUI_EffectElement pElement, bool RunNext)
    {
        if (pElement == null)
        {
            Debug.LogWarning("傳入的NGUI_EffectElement是空的");
            return;
        }

        // Records the most recently started element's ID, which GetNowEffectID returns.
        m_NowEffectID = pElement.ID;
        // Targets hidden by ResetToPlay are shown again here, before their tween starts.
        pElement.TargetObj.SetActive(true);
		switch (pElement.emEffectType)
        {
            case ENUM_NGUIEffectType.Move:
                RunEffect_Move(pElement, RunNext);
                break;
            case ENUM_NGUIEffectType.Scale:
                RunEffect_Scale(pElement, RunNext);
                break;
            case ENUM_NGUIEffectType.Text:
                RunEffect_Text(pElement, RunNext);
                break;
            case ENUM_NGUIEffectType.Alpha:
                RunEffect_Alpha(pElement, RunNext);
                break;
            case ENUM_NGUIEffectType.Color:
                RunEffect_Color(pElement, RunNext);
                break;
            case ENUM_NGUIEffectType.Shake:
                RunEffect_Shake(pElement, RunNext);
                break;
        }

		//播放聲音
		if (pElement.SoundEffect != null && pElement.SoundEffect.Length > 0 )
		{
			//播放聲音
			SoundEffect.PlaySoundEffect(pElement.SoundEffect, 0.0f);
		}
    }

    private void RunEffect_Move(NGUI_EffectElement pElement, bool RunNext)
    {
        // Placing the object at FromPos first matters because TweenPosition.Begin takes the
        // current position as the tween's start.
        pElement.TargetObj.transform.localPosition = pElement.FromPos;
        TweenPosition.Begin(pElement.TargetObj, pElement.EffectTime, pElement.ToPos);

        TweenPosition pTween = pElement.TargetObj.GetComponent<TweenPosition>();
        if (pTween == null)
        {
            Debug.LogWarning("RunEffect_Move無法取得TweenPosition元件");
            return;
        }

        SetTweenParam(
            pElement,
            pTween,
            RunNext);
    }

    private void RunEffect_Scale(NGUI_EffectElement pElement, bool RunNext)
    {
        pElement.TargetObj.transform.localScale = pElement.FromScale;
        TweenScale.Begin(pElement.TargetObj, pElement.EffectTime, pElement.ToScale);

        TweenScale pTween = pElement.TargetObj.GetComponent<TweenScale>();
        if (pTween == null)
        {
            Debug.LogWarning("RunEffect_Scale無法取得TweenScale元件");
            return;
        }
        SetTweenParam(
            pElement,
            pTween,
            RunNext);
    }

    private void RunEffect_Alpha(NGUI_EffectElement pElement, bool RunNext)
    {
        // Begin starts from the current alpha, so from and to are overwritten next to use the
        // recorded pair.
        TweenAlpha.Begin(pElement.TargetObj, pElement.EffectTime, pElement.ToAlpha);
        TweenAlpha pTween = pElement.TargetObj.GetComponent<TweenAlpha>();
        if (pTween == null)
        {
            Debug.LogWarning("RunEffect_Scale無法取得TweenAlpha元件");
            return;
        }

        pTween.from = pElement.FromAlpha;
        pTween.to = pElement.ToAlpha;

        SetTweenParam(
            pElement,
            pTween,
            RunNext);
    }

    private void RunEffect_Color(NGUI_EffectElement pElement, bool RunNext)
    {
        // As with alpha, the recorded colours replace the ends that Begin set.
        TweenColor.Begin(pElement.TargetObj, pElement.EffectTime, pElement.ToColor);
        TweenColor pTween = pElement.TargetObj.GetComponent<TweenColor>();
        if (pTween == null)
        {
            Debug.LogWarning("RunEffect_Scale無法取得TweenColor元件");
            return;
        }

        pTween.from = pElement.FromColor;
        pTween.to = pElement.ToColor;
        SetTweenParam(
            pElement,
            pTween,
            RunNext);
    }

    private void RunEffect_Shake(NGUI_EffectElement pElement, bool RunNext)
    {
        // This alpha tween goes from 1 to 1 and only times the effect: it sends the finish message
        // after the delay and EffectTime, while iTween moves the object. It also makes the target
        // fully opaque.
        TweenAlpha.Begin(pElement.TargetObj, pElement.EffectTime, 1.0f);
        TweenAlpha pTween = pElement.TargetObj.GetComponent<TweenAlpha>();
        if (pTween == null)
        {
            Debug.LogWarning("RunEffect_Text無法取得TweenPosition元件");
            return;
        }

        pTween.from = 1.0f;
        pTween.to = 1.0f;

        SetTweenParam(
            pElement,
            pTween,
            RunNext);

        // ShakePosition gets no delay, so the shake starts now even when DelayTime is set, while
        // the finish message still waits for the delay.
        iTween.ShakePosition(pElement.TargetObj, pElement.ShakeAmount, pElement.EffectTime);
    }

    private void RunEffect_Text(NGUI_EffectElement pElement, bool RunNext)
    {
        //更改文字內容
        NGUILabel pLabel = GameFramework.NGUICustomTools.GetChild<NGUILabel>(pElement.TargetObj);
        // The text changes immediately, before any delay, even though the fade waits for it.
        if (pLabel == null)
        {
            Debug.LogWarning("RunEffect_Text,無法設定文字,因為無法取得NGUILabel元件");
        }
        else
        {
            pLabel.Text = pElement.ShowText;
        }

        // Fades from the current alpha to 1; as with the shake, this tween is what reports the
        // finish.
        TweenAlpha.Begin(pElement.TargetObj, pElement.EffectTime, 1.0f);
        TweenAlpha pTween = pElement.TargetObj.GetComponent<TweenAlpha>();
        if (pTween == null)
        {
            Debug.LogWarning("RunEffect_Text無法取得TweenPosition元件");
            return;
        }

        SetTweenParam(
            pElement, 
            pTween, 
            RunNext);
    }


	/// <summary>
	/// 設置共同Tween參數
	/// </summary>
	/// <param name="pElement"></param>
	/// <param name="pTween"></param>
	private void SetTweenParam(
		NGUI_EffectElement pElement,
        UITweener pTween,
		bool RunNext)
	{
		if (pElement == null || pTween == null)
			return;

		// Puts the tween back at its start, so a replay restarts instead of continuing from its
		// end.
		pTween.ResetToBeginning();

		//設定在此物件完成接下的動作需接收的事件
		pTween.method = pElement.TweenMethod;
		// The finish message goes by name to the target object and so reaches every
		// M_NGUIEffectFinish there; only the armed one acts on it.
		pTween.eventReceiver = pElement.TargetObj;
		pTween.callWhenFinished = "OnEffectFinish";
        // Without a curve from SetAnimationCurve, the tween keeps the curve it already has.
        if( pElement.pAnimationCurve != null )
		    pTween.animationCurve = pElement.pAnimationCurve;
		pTween.delay = pElement.DelayTime;

		// bRunNext records whether this run may chain onward; the finish component is armed last,
		// with its timer restarted.
		pElement.bRunNext = RunNext;
		pElement.pEffectFinishScript.SciptCanRun = true;
		pElement.pEffectFinishScript.RunTimer = 0.0f;
	}


    /// <summary>
    /// 取得Tween用物件
    /// </summary>
    /// <param name="Container"></param>
    /// <returns></returns>
    public static T GetTweenObject<T>(GameObject Container) where T : UITweener
    {
        // Returns null, with a warning, for a null container or one without a T component.
        if (Container == null)
        {
            Debug.LogWarning("GetTweenObject<T>:傳入的Continer是空的");
            return null;
        }

        T pResult = Container.GetComponent<T>();
        if (pResult == null)
        {
            Debug.LogWarning("GameObject[" + Container.name + "]中不包含元件<T>");
        }
        
        return pResult;
    }
}



/// <summary>
/// NGUI用的動作資訊
/// </summary>
public class NGUI_EffectElement
{
	/// <summary>
	/// Stays -1 until SetCommonParam assigns the caller's ID; chaining moves on to ID+1.
	/// </summary>
	public int ID = -1;		                                        //編號
	public GameObject TargetObj;	                                //目標物件
	public float EffectTime;		                                //動作時間
	public float DelayTime;			                                //延遲動作時間
	public UITweener.Method TweenMethod;	                        //動作移動方式,Linear,EaseIn,...
	public AnimationCurve pAnimationCurve;                          //動畫座標軸
	public ENUM_NGUIEffectType emEffectType;                        //要播放的動作類型
	public M_NGUIEffectFinish pEffectFinishScript;	                //用來接收動作完畢事件的元件
	public string SoundEffect = string.Empty;		                //動畫開始所播放的聲音

	public NGUIEffectCallBack FinishCallBack;		                //動作結束時所傳出的事件
	public bool bLinkNext;			                                //是否繼續連接播放後面的動時
	public bool bRunNext;			                                //是否由SlideEffect繼續播放下個動作,如果FinishCallBack完成後要播放下個動作,那此動作一定要由SlideEffect來播放

	public ENUM_MoveType emMoveType;				                //移動方向

	public Vector3 FromPos = Vector3.zero;	                        //起始位置
	public Vector3 ToPos = Vector3.zero;		                    //終止位置

	public Vector3 FromScale = Vector3.one;			                //起始大小
	public Vector3 ToScale = Vector3.one;			                //終止大小

	/// <summary>
	/// These defaults remain for elements whose Add method does not set these ends.
	/// </summary>
	public float FromAlpha = 1.0f;		                            //起始透明度
	public float ToAlpha = 1.0f;			                        //終止透明度

	public Color FromColor = Color.white;		                    //起始顏色
	public Color ToColor = Color.white;			                    //終止顏色
    public Vector3 ShakeAmount = Vector3.one;                       //震動相對於原始位置的偏移量

    public string ShowText = string.Empty;                          //要顯示的文字內容
}



/// <summary>
/// NGUI特效播放完成事件
/// </summary>
public class M_NGUIEffectFinish : MonoBehaviour
{
	public NGUISlideEffect SlideEffect;
	public NGUI_EffectElement TargetEffectElement;

	/// <summary>
	/// 是否要開始計算Timer與運行指代碼
	/// </summary>
	public bool SciptCanRun = false;
	/// <summary>
	/// 計時器(用計算播放時間)
	/// </summary>
	public float RunTimer = 0.0f;

	/// <summary>
	/// 利用Timer來進行播放中的運算
	/// </summary>
	void Update()
	{
		// RunTimer counts seconds only between arming in SetTweenParam and the finish message.
		if (SciptCanRun == false)
			return;

		RunTimer += Time.deltaTime;
	}


    /// <summary>
    /// 完成的回傳動作一定要編號為OnEffectFinish
    /// </summary>
    public void OnEffectFinish()
	{
		// The finish message reaches every finish component on the target, so only the one whose
		// effect is playing reacts.
		if (SciptCanRun == false)
			return;
		// Disarming first means a second finish message for this run does nothing.
		SciptCanRun = false;

		// The callback gets the element's ID and runs on every finish, linked or not, before any
		// chaining.
		if (TargetEffectElement.FinishCallBack != null)
            TargetEffectElement.FinishCallBack(TargetEffectElement.ID);

		if (TargetEffectElement.bRunNext && TargetEffectElement.bLinkNext)
		{
			// Cleared before chaining so this element cannot start the next ID twice. Example:
			// with IDs 0, 1 and 2 all linked, running 0 chains to 1 and then to 2; when 2
			// finishes, RunSlideEffect(3) finds no element and the chain ends.
			TargetEffectElement.bRunNext = false;
			SlideEffect.RunSlideEffect(TargetEffectElement.ID+1, true);
		}
	}
}
