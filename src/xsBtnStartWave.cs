/*
 * Drives the button that launches the first wave. A click does nothing while the game is paused or
 * once a wave has begun. Otherwise it plays an optional sound, starts the wave coroutine, removes
 * its own fader and label children, and shows the separate send-next-wave button.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class xsBtnStartWave : MonoBehaviour 
{
	private xsGameController gc;
	private xsBoard board;
	
	public GameObject btnSendNextWave;
	public AudioClip sound_action;
	

	// Use this for initialization
	void Start () 
	{
      	gc = xsGameController.GetController();
		board = xsBoard.getBoard();
		board.updateWave();
		
		Button button = GetComponent<Button>();
        button.onClick.AddListener(delegate () { action(); });
	}
	
	public void action(){
		if (gc != null && gc.isPause())
			return;

		// CurrentWave above zero means a wave is already running, so this button only works once.
		if (board == null || board.CurrentWave > 0)
			return;
			
		if (sound_action != null)
			AudioSource.PlayClipAtPoint(sound_action, Camera.main.transform.position, 0.5f);

		StartCoroutine(xsBtnSendNextWave.startWave());

		Transform _fader = transform.Find("Fader");
	    if (_fader != null)
	    	Destroy(_fader.gameObject);
	    	
		Transform _text_label = transform.Find("txtLabel");
		if (_text_label != null)
			Destroy(_text_label.gameObject);

		btnSendNextWave.SetActive(true);
	}

	
}
