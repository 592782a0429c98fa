/*
 * Runs a timed close-up on a dying target. InitBossDeadCamera works out a look-at height and two
 * fixed world-space offsets, places the camera at the far one, and slows Time.timeScale to the
 * given factor. Each Update then holds the camera at the near offset for the first half of the
 * show and glides it back to the far offset over the second half with time scale back at 1. On
 * finishing it resets the timer so IsFinished reports true. The timers run on scaled
 * Time.deltaTime, so with fMaxTime 4 and SlowMotion 0.5 the first half takes about 4 real seconds.
 */
using UnityEngine;

public class M_BossDeadCamera : MonoBehaviour
{
    /// <summary>
    /// 鏡頭聚焦的目標物件
    /// </summary>
    public Transform Target;

    /// <summary>
    /// 切換攝影機時所站的位置的俯視角的度數
    /// </summary>
    public float AxisYRelationAngle                  = 45f;

    ////////////////////////////////////////////////////////////////////////////
    ////為了模擬出執行任務時的鏡頭搖晃感,特別採用鏡頭下飄的概念
    public float MaxDistance                         = 12f;
    /// <summary>
    /// The far offset uses MaxDistance at MaxDistanceAngle and the near offset uses MinDistance at
    /// MinDistanceAngle; all four are read only in InitBossDeadCamera.
    /// </summary>
    public float MinDistance                         = 6f;
    public float MaxDistanceAngle                    = 45f;
    public float MinDistanceAngle                    = 40f;

    /// <summary>
    /// 最大距離追近的速度值
    /// </summary>
    public int   ZoomRate                            = 100;

    /// <summary>
    /// 距離移動平滑 
    /// </summary>
    public float ZoomDampening                       = 5.0f;
    ////////////////////////////////////////////////////////////////////////////


    private Vector3 m_MaxDistanceVector3;
    private Vector3 m_MinDistanceVector3;
    private Vector3 m_DistanceV;
    /// <summary>
    /// Offset from the look-at point to the camera for the current frame.
    /// </summary>
    private Vector3 m_CurrentV;

    /// <summary>
    /// 攝影機看向object的位置
    /// </summary>
    private Vector3 m_OfferLookAt;
    
    private float  m_MaxZoomInOutTime;  //鏡頭表演總共花費的時間
    private float  m_MaxZoomInOutTime_half;
    /// <summary>
    /// Seconds of scaled time since the show began.
    /// </summary>
    private float  m_NowZoomeInOutTime; //現在已經花費的時間

    /// <summary>
    /// 外部設定呼叫使用
    /// </summary>
    /// <param name="theTarget"></param>
    public void InitBossDeadCamera(GameObject theTarget, float fMaxTime, float SlowMotion)
    {
        Target = theTarget.transform;
        if (Target == null)
        {
            Debug.LogWarning("M_ZoomCamera 沒有設定Target");
            return;
        }

        //Target可能是任何角色,所以不知道該看他的哪個位置
        //這邊防呆,有capsult計算出大致類似Spine的位置
       Collider capsule = Target.collider;
       // With a capsule, the look-at point is raised half its height above the target's position,
       // so a height of 1.8 gives 0.9; any other collider, or none, gets a fixed 1.2.
       if (capsule is CapsuleCollider)
       {
		    //推估角色的脊椎
            m_OfferLookAt = new Vector3(0, (capsule as CapsuleCollider).height / 2, 0);
	   }
       else
       {
           //任何角色都大概高於1.2公尺
           m_OfferLookAt = new Vector3(0, 1.2f, 0);
       }

        //計算要調整的距離位移
        m_MaxDistanceVector3 = ComputeDistance(MaxDistanceAngle, MaxDistance);
        // With the defaults, the far offset is 12 along Euler(-45, 45, 0) * forward, about (6,
        // 8.49, 6): up and out along world +X and +Z, whichever way the target faces.
        m_MinDistanceVector3 = ComputeDistance(MinDistanceAngle, MinDistance);

        //用來判斷兩目標距離的變數
        m_DistanceV = m_MaxDistanceVector3;
        m_CurrentV = m_MaxDistanceVector3;

        //計算出攝影機的位置
        Vector3 CameraPos = Target.position + 
                            m_OfferLookAt+ 
                            m_CurrentV;
        transform.position = CameraPos;

        // The show must be started first, because the update below returns early while the total
        // time is 0; that call also spends one frame's deltaTime and applies the first LookAt.
        CameraZoomInOut(fMaxTime, SlowMotion);

         //設定距離追近的時間
        ComputeCameraDistance_ForZoomEffect();
    }

    /// <summary>
    /// 表演時間是否完成了
    /// </summary>
    /// <returns></returns>
    public bool IsFinished()
    {
        // Zero is both the value before any show starts and the value written when a show ends, so
        // an fMaxTime of 0 counts as finished at once.
        if (m_MaxZoomInOutTime == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 計算設備向量的兩點和角色的面向方向
    /// </summary>
    /// <param name="angle">攝影機傾斜的角度</param>
    /// <param name="distance">target與camera的距離</param>
    private Vector3 ComputeDistance(float angle, float distance)
    {
        //由傾斜角度與目前角色面向方向，決定向量的兩點。
        Quaternion q = Quaternion.Euler(-angle, AxisYRelationAngle, 0);

        //取得角色面向及距離(可提供累加)來表示攝影機與角色的距離。
        return q * Vector3.forward * distance;
    }

    void Update()
    {
        ComputeCameraDistance_ForZoomEffect();
    }

    /// <summary>
    /// 攝影機聚焦表演
    /// </summary>
    /// <param name="fMaxTime"></param>
    private void CameraZoomInOut(float fMaxTime, float SlowMotion)
    {
        //設定聚焦總時間
        m_MaxZoomInOutTime      = fMaxTime;
        m_MaxZoomInOutTime_half = fMaxTime / 2.0f;
        m_NowZoomeInOutTime     = 0;
        // Time.timeScale is global, so the whole game slows, not just this camera.
        Time.timeScale = SlowMotion;
    }

    /// <summary>
    /// 計算攝影機聚焦表演
    /// </summary>
    private void ComputeCameraDistance_ForZoomEffect()
    {
        // Before initialization, or after a show ends, the camera stays where it is.
        if (m_MaxZoomInOutTime <= 0.0f)
        {
            return;
        }

        //累計流逝時間
        m_NowZoomeInOutTime += Time.deltaTime;

        //因為m_fMaxZoomInOutTime,表演結束了
        if (m_NowZoomeInOutTime > m_MaxZoomInOutTime)
        {
            // Ending restores the far offset and normal time even if the target is gone.
            m_MaxZoomInOutTime  = 0.0f;
            m_NowZoomeInOutTime = 0.0f;
            m_CurrentV = m_MaxDistanceVector3;
            Time.timeScale = 1.0f;
        }
        else if (m_NowZoomeInOutTime < m_MaxZoomInOutTime_half)    //攝影機逼近中
        {
            // The first half jumps straight to the near offset rather than easing in.
            m_CurrentV = m_MinDistanceVector3;
        }
        else
        {
            // For example, a 4-second show has a half of 2; at 3 seconds elapsed the fraction is
            // (3 - 2) / 2 = 0.5, halfway from near to far.
            float fLerpTime = (m_NowZoomeInOutTime - m_MaxZoomInOutTime_half) / m_MaxZoomInOutTime_half; 
            m_CurrentV = Vector3.Lerp(m_MinDistanceVector3, m_MaxDistanceVector3, fLerpTime);
            Time.timeScale = 1.0f;
        }

        // Timers still advance without a target, so the show can still finish; only the camera
        // placement is skipped.
        if (Target == null)
        {
            return;
        }

        //更新攝影機的位置
        Vector3 CameraPos       = Target.position + m_OfferLookAt + m_CurrentV;
        transform.position      = CameraPos;
        transform.LookAt(Target.position + m_OfferLookAt);
    }
}
