/*
 * Plays a sprite sheet by setting the scale and offset of the material's _MainTex to one cell of a
 * uvAnimationTileX by uvAnimationTileY grid, read left to right, top row first. Update adds up
 * frame time and, once DelaySecond is reached, moves index one cell, stopping or looping at the
 * end, or bouncing in Pingpong mode. The private setters only change fields that Update reads.
 */
using UnityEngine;

public class GIFfast : MonoBehaviour {
	public int uvAnimationTileX = 4;
	public int uvAnimationTileY = 4;
	
	public bool Loop;
	public bool Pingpong;
	public float DelaySecond;
	
	private int index;
	private float DeltaTime;
	private bool PingpongFlag = true;
	private bool stop;
	
	private void Pause()
	{
		stop = true;
	}
	
	private void Play(){
		stop = false;
	}
	
	private void StartPlay(){
		index = 0;
		stop = false;
	}
	
	private void SetLoopOn(){
		Loop = true;
	}
	
	private void SetLoopOff(){
		Loop = false;
	}
	
	private void SetPingpongOn(){
		Pingpong = true;
	}
	
	private void SetPingpongOff(){
		Pingpong = false;
	}
	
	private void SetDelaySecond(float time){
		DelaySecond = time;
	}
	
	
	
    // Use this for initialization
    void Start() {
        Vector2 size = new Vector2(1.0f/uvAnimationTileX,1.0f/uvAnimationTileY);
        var uIndex = index % uvAnimationTileX;
        var vIndex = index / uvAnimationTileX;
        // Example on a 4x4 sheet: size is 0.25, and index 5 gives uIndex 1 and vIndex 1, so the
        // offset is (0.25, 0.5), the second cell of the second row from the top.
        Vector2 offset = new Vector2 (uIndex * size.x, 1.0f - size.y - vIndex * size.y);
		
        renderer.material.SetTextureOffset ("_MainTex", offset);
        renderer.material.SetTextureScale ("_MainTex", size);	
    }
   
    // Update is called once per frame
    void Update() {
		if(stop)return;
		
		DeltaTime += Time.deltaTime;
		
		
		if(DeltaTime >= DelaySecond)
		{	
		   //像乒乓球來回
		   if(Pingpong)
		   {
		      // With 16 frames the flag turns backward at 15 and forward at 0, so index runs 0 to
		      // 15 and back, and the modulo below leaves it unchanged.
		      if(index == (uvAnimationTileX * uvAnimationTileY)-1)
			  PingpongFlag = false;
			  else
			  if(index == 0)
			  PingpongFlag = true;
			  if(PingpongFlag)
			  {
			     index += 1;
				 DeltaTime = 0;
			  }
			  else
			  {
			     index -= 1;
				 DeltaTime = 0;
			  }
			 
		   }
		   else
		   if(!Pingpong)
		   {
		      if(index == ((uvAnimationTileX * uvAnimationTileY))-1)//播放到最後一張的destroy處理
		      {
			     if(Loop)//如果是循環
				 {
				    // On a 4x4 sheet this makes index 16, which the modulo below wraps to 0.
				    index += 1;
				    DeltaTime = 0;
				 }
				 else//如果非循環
				 {
				    // Returns before the texture update, so the last frame, set on the previous
				    // step, stays on screen.
				    stop = true;
					return;
				 }
		      }
		      else
		      {
		         index += 1;
		         DeltaTime = 0;
		      }
		   }//結束向後進行
		}//結束時間
		
		index = index % (uvAnimationTileX * uvAnimationTileY);
		
    	// Size of every tile
		if(uvAnimationTileX == 0)Debug.Log("uvAnimationTileX = 0");
		if(uvAnimationTileY == 0)Debug.Log("uvAnimationTileY = 0");
		
        Vector2 size = new Vector2(1.0f/uvAnimationTileX,1.0f/uvAnimationTileY);
    	// Split into horizontal and vertical index
        var uIndex = index % uvAnimationTileX;
        var vIndex = index / uvAnimationTileX;
    	// Build offset
    	// v coordinate is the bottom of the image in opengl so we need to invert.
        Vector2 offset = new Vector2 (uIndex * size.x, 1.0f - size.y - vIndex * size.y);
        
        renderer.material.SetTextureOffset ("_MainTex", offset);
        renderer.material.SetTextureScale ("_MainTex", size);
    }
}
