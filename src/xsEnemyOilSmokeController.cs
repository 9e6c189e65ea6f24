/*
 * Caps how many oil smoke objects are visible. Each instance joins a shared static list on Start.
 * Each recount keeps the first NumberOfSmokesDisplayed living entries active and hides the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class xsEnemyOilSmokeController : MonoBehaviour 
{
	public static int NumberOfSmokesDisplayed = 10;
	
	public static List<GameObject> listCurrent = new List<GameObject>();


	void Start(){
		listCurrent.Add(gameObject);

		validSmokeDiplayed(null);
	}
	
	public static void validSmokeDiplayed(GameObject ignoreGo){
		listCurrent.RemoveAll(item => item == null);
		
		int count = 0;
		for (int i=0; i<listCurrent.Count; i++){
			GameObject _go = listCurrent[i];
			if (_go != null){
				// On destroy the dying object is skipped so it takes no visible slot, and a hidden
				// smoke can move up to fill it.
				if (ignoreGo != null && _go == ignoreGo)
					continue;
					
				count ++;
			    _go.SetActive(count <= NumberOfSmokesDisplayed);
			}
		}
	}
	
	public void OnDestroy(){

		validSmokeDiplayed(gameObject);
	}
}
