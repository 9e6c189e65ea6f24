/*
 * Shows remaining lives. The slot images slot1 to slot10 and the Lives text child are found lazily
 * and cached. revalidate reads the board's lives count to hide unused slots and set the text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class xsLivesBarManager : MonoBehaviour {
	
	public Sprite item_inactive;
	
	private List<GameObject> slots;
	private Text txtLives;
	
	// Use this for initialization
	void Start () {		
		
		slots = getSlots();
		txtLives = getTxtLives();
	
	}
	
	public List<GameObject> getSlots(){
		if(slots == null){
			slots = new List<GameObject>();
		}
		if(slots != null && slots.Count > 0 ){
			return slots;
		}
		
		// Missing children are skipped, so list indexes follow only the slots that were found.
		for(int i = 1; i <=10; i ++){
			Transform child = transform.Find("slot" + i);
			if(child != null){
				slots.Add(child.gameObject);
			}
		}
		
		return slots;
	}
	
	public Text getTxtLives(){
		if(txtLives == null){
			Transform child = transform.Find("Lives");
			if(child != null){
				txtLives = child.GetComponent<Text>();
			}
		}
		
		return txtLives;
	}
	
	public void revalidate(){
	
		if(slots == null || slots.Count == 0){
			slots = getSlots();
		}
		
		if(slots != null && slots.Count > 0 ){
			
			int lives = xsBoard.getBoard()._lives;
			// Slots from index lives onward become fully transparent; with 7 lives and 10 slots,
			// slot8 to slot10 vanish. Lower slots are never restored, so a slot hidden earlier
			// stays hidden.
			for(int i = lives; i < slots.Count; i ++){
				slots[i].GetComponent<Image>().color = new Color(0,0,0,0);
			}
						
		}
		
		if(txtLives == null){
			txtLives = getTxtLives();
		}
		
		if(txtLives != null){
			txtLives.text = string.Empty + xsBoard.getBoard()._lives;
		}
		
	}
}
