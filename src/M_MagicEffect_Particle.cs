/*
 * Flies an object from a start point to a destination over half a second along an arc. Init sets a
 * pivot one unit below the midpoint, and Update slerps between the two end offsets around that
 * pivot.
 */
using UnityEngine;

//只有在改變位置功能。
public class M_MagicEffect_Particle : MonoBehaviour
{
    const float FLY_TIME = 0.5f;    //飛行總計時間

    float m_NowTimer;               //目前計時
    Vector3 m_StartCenter   = Vector3.zero;    //起點到圓心的位置
    Vector3 m_DestCenter    = Vector3.zero;     //終點到圓心的位置
    Vector3 m_Center        = Vector3.zero;         //圓心的位置
	// Use this for initialization
    public void Init( Vector3 StartPos , Vector3 DestPos )
    {
        m_Center =(StartPos + DestPos)*0.5f;
        m_Center -= new Vector3(0,1f,0);

        m_StartCenter = StartPos - m_Center;
        m_DestCenter  = DestPos  - m_Center;
    }
	void Start () 
    {
	
	}

	// Update is called once per frame
	void Update () 
    {
        if( m_NowTimer >= FLY_TIME )
        {
            return;
        }

        m_NowTimer += Time.deltaTime;

        // Example: from (0,0,0) to (4,0,0) the pivot is (2,-1,0), and halfway through the object
        // is at about (2,1.24,0). Slerp clamps t at 1, so the flight ends exactly at the
        // destination.
        transform.position = Vector3.Slerp( m_StartCenter , m_DestCenter, m_NowTimer/FLY_TIME );

        transform.position += m_Center;
	}
}
