/*
 * Animates three result medals. All start black; after delay_start seconds one medal is checked
 * every delay_add seconds and turns white, with a sound, when the last level's lives meet its
 * condition. The first medal always lights. The static helpers convert between lives and medal
 * count with the same thresholds.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsMedalBar : MonoBehaviour {
	public Image medal01;
	public Image medal02;
	public Image medal03;
	
	public static int MEDAL_ONE_CONDITION = 1;
	public static int MEDAL_TWO_CONDITION = 8;
	public static int MEDAL_THREE_CONDITION = 9;
	
	
	public float delay_start = 4;
	
	public float delay_add = 0.75f;
	
	
	private float delay_start_timecount = 0;
	
	private float delay_add_timecount = 0;
	
	
	
	private int index_medal = 1;
	
	
	
	private int lastLives;

	AudioSource audioSource;
	
	
	
	// Use this for initialization
	void Start () {
		lastLives = Level.getLastLives();
		
		audioSource = GetComponent<AudioSource>();
		
		medal01.color = Color.black;
		medal02.color = Color.black;
		medal03.color = Color.black;
	}
	
	// Update is called once per frame
	void Update () {
		
		// After the third check the index is 4, so the component disables itself; the rest of this
		// frame matches no branch.
		if(index_medal > 3){
			enabled = false;
		}
		
		
		
		if(delay_start_timecount < delay_start){
			delay_start_timecount += Time.deltaTime;
			
		}else{
			delay_add_timecount += Time.deltaTime;
		
			if(delay_add_timecount >= delay_add){
				delay_add_timecount = 0;
			
				if(index_medal == 1){
					// The clip is stopped first so each medal restarts the sound from the
					// beginning.
					if(audioSource.isPlaying){
						audioSource.Stop();					
					}
					audioSource.Play();
					medal01.color = Color.white;
					
				}else if(index_medal == 2){
					if(lastLives >= MEDAL_TWO_CONDITION){
						if(audioSource.isPlaying){
							audioSource.Stop();					
						}
						audioSource.Play();
						
						medal02.color = Color.white;
					}
				}else if(index_medal == 3){
					if(lastLives >= MEDAL_THREE_CONDITION){
						if(audioSource.isPlaying){
							audioSource.Stop();					
						}
						audioSource.Play();
						
						medal03.color = Color.white;
					}
				}
				index_medal++;
			}	
		}
		
	}
	
	/// <summary>
	/// With 8 lives this gives 2 medals; with 9 or more it gives 3; any lower count, even 0, gives
	/// 1.
	/// </summary>
	public static int getNumberOfMedal(int lives){
		int result = 1;
		
		if(lives >= MEDAL_TWO_CONDITION){
			result ++;			
		}
		
		if(lives >= MEDAL_THREE_CONDITION){
			result ++;
		}
		
		return result;
	} 
	
	
	/// <summary>
	/// Values outside 1 to 3 return 0.
	/// </summary>
	public static int getLivesFromMedal(int medal){
		
		if(medal == 1){
			return MEDAL_ONE_CONDITION;
		} else if(medal == 2){
			return MEDAL_TWO_CONDITION;
		} else if(medal == 3){
			return MEDAL_THREE_CONDITION;
		}
		
		return 0;
		
	}
	
}
