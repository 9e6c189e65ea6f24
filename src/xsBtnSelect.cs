/*
 * Level-select button for one level number. At start it works out the lock state from the saved
 * highest level and shows up to three medals from the passed level and that level's best lives. A
 * click runs a coroutine guarded by the shared xsLevelController flag, so only one selection loads
 * at a time. The coroutine fades the button and the background music, saves the level as current,
 * then loads its mission scene while updating the loading bar.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class xsBtnSelect : MonoBehaviour {
	public xsLevelController control;
	
	Button button;
	
	public AudioClip audio_select;
	
	public int level = 1;
	
	bool locked = true;
	
	// Use this for initialization
	void Start () {
		button = GetComponent<Button> ();
		// Must run before updateMedal, which awards medals only to unlocked buttons.
		CheckLockStatus ();
		updateMedal ();
		button.onClick.AddListener (() => StartCoroutine(SelectLevel()));
	}
	
	public void CheckLockStatus() {
		int high = Level.getHighLevel ();
		if (high <= 0) {
			high = 1;
		}
		
		// With nothing saved, the highest level counts as 1, so level 1 is always unlocked. locked
		// starts true and is only cleared here.
		if (level <= high) {
			locked = false;
		}
		
		setLocked (locked);
	}
	
	public void updateMedal() {
		int count = Level.getLivesHigh (level);
		bool passed = (!locked && level <= Level.getPassedLevel());
		
		// Medals are child objects named medal01 to medal03. The second and third also need the
		// level's best lives to reach the xsMedalBar thresholds.
		transform.Find ("medal0" + 1).gameObject.SetActive (passed);
		transform.Find ("medal0" + 2).gameObject.SetActive (passed && 
			count >= xsMedalBar.MEDAL_TWO_CONDITION);
		transform.Find ("medal0" + 3).gameObject.SetActive (passed && 
			count >= xsMedalBar.MEDAL_THREE_CONDITION);
	}
	
	public System.Collections.Generic.IEnumerator<float> SelectLevel() {
		if (!locked && !control.isLoading ()) {
			control.startLoading();
			
			// Starting to fade
			Transform tFadeTransform = transform.Find ("fader");
			if (tFadeTransform != null) {
				xsBtnFader _fader = tFadeTransform.GetComponent<xsBtnFader> ();
				if (_fader != null) {
					_fader.startFading = true;
				}
			}
			
			// Play Sound
			if (audio_select != null) {
				AudioSource.PlayClipAtPoint (audio_select, Camera.main.transform.position);
			}
			
			// Background Sound Fade Out
			GameObject soundMgr = GameObject.FindGameObjectWithTag (Tags.SOUND_MGR);
			if (soundMgr != null) {
				AudioSource source = soundMgr.GetComponent<AudioSource>();
				if (source != null) {
					float fadetime = source.volume;
					// Lowers the volume by half a unit per second, so a volume of 1 fades out over
					// about two seconds before loading starts.
					for(float t = fadetime; t > 0f; ) {
						yield return 0f;
						t -= Time.deltaTime * 0.5f;
						source.volume = (t >= 0f) ? t : 0f;
					}
				}
			}
			
			// Show Loading
			xsMenuManager.showLoading ();
			
			// Async Load Level
			Level.setCurrentLevel (level);
			// The level was just saved as current, so the restart button later reloads this same
			// mission.
			AsyncOperation async = SceneManager.LoadSceneAsync (xsSceneConfig.SCENE_NAME_MISSION + level);
			
			// Setup Progress Bar
			xsLoading loading = xsLoading.GetLoadingPanel();
			if(loading != null) {
				Slider progressBar = loading.progressBar;
				if(progressBar != null) {
					while(!async.isDone) {
						progressBar.value = async.progress;
						yield return 0f;
					}
				}
			}
			
			// Reached after the load loop, or straight away when there is no loading panel or bar;
			// it releases the shared loading flag.
			control.stopLoading();
		}
	}
	
	public void hideLevel() {
		gameObject.SetActive (false);
	}

	public void setLocked(bool b)
	{
		locked = b;
		CanvasGroup group = GetComponent<CanvasGroup> ();
		if(group != null) {
			group.alpha = (locked) ? 0.1f : 1f;
		}
	}
}
