/*
 * Starts a dungeon's background music and ambient sound once each, then, when the dungeon
 * finishes, silences the music on failure or switches it to a fixed clip otherwise. Three flags,
 * cleared by Reset, keep each step from repeating, and Update_FinishDungeonSound does nothing
 * further once it has handled a finish.
 */
using UnityEngine;
public class GameState_BGMusic
{	
	////////False 表示沒有播放 , true表示有播放
	private bool m_BGMusicPlay;
	private bool m_BGSoundPlay;
	
	private bool m_SlideShow;
	
	//---------------------------------------
	public GameState_BGMusic()
	{
		Reset();
	}
	//---------------------------------------
	public void Reset()
	{
		m_BGMusicPlay = false;
		m_BGSoundPlay = false;
		m_SlideShow = false;
	}
	//---------------------------------------
  public void SetupBGMusic( S_Dungeon_Tmp pDungeonTmp )
  {
		if( m_BGMusicPlay == false && pDungeonTmp != null ) {
            //切換背景音樂
            AudioClip o_clip = SoundClipGenerator.GetClip( pDungeonTmp.BGMusic );
            // If the clip lookup yields nothing, the flag stays false, so a later call tries
            // again.
            if( o_clip ) {
                m_BGMusicPlay = true;
                
				Project1App.instance.SetBGMusic(o_clip , 30f);
            }
        }
		
		//---------------------------------------		
		if( m_BGSoundPlay == false && pDungeonTmp != null )
		{
			AudioClip o_clip = SoundClipGenerator.GetClip( pDungeonTmp.BGSound );
            if( o_clip )
			{
                m_BGSoundPlay = true;
				Project1App.instance.SetBGSound( o_clip );
			}
		}		
  }
	
	//--------------------------------------
	public void Update_FinishDungeonSound()
	{
		if( m_SlideShow == true )
			return;	
		
		if( Project1App.instance.DungeonSystem.IsDungeonFinish() )
		{
			// When the failure effect is showing, the music is cut with no replacement clip.
			if( UI_DungeonEffect.Instance.IsShowEffect( ENUM_DungeonUIEffect.Failed ) )
			{
				
				m_SlideShow = true;
				
				Project1App.instance.SetBGMusic(null , 0f);
			}
			else
			{
				
				Project1App.instance.SetBGMusic(null , 0f);
				AudioClip o_clip = SoundClipGenerator.GetClip( "music007" );
				Project1App.instance.SetBGMusic(o_clip , 0f);
				
				m_SlideShow = true;
			}
		}		
	}
}
