/*
 * Handles the upgrade button for the selected weapon. canUpgrade checks cash, selection, an
 * upgrade already in progress, the level cap and the next level's cost. Upgrade re-runs those
 * checks, then marks the weapon as upgrading, deducts the cost and turns on its upgrade
 * controller, its bar and the bar manager. The click sound and the info panel reset happen only
 * after the checks pass.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class xsBtnUp : MonoBehaviour 
{
	private xsBoard board;
	private xsGameController gc;
	private AudioSource audioSource;

	// Use this for initialization
	void Start () 
	{
		gc = xsGameController.GetController();
		board = xsBoard.getBoard();
		audioSource = GetComponent<AudioSource>();
		
		Button button = GetComponent<Button>();
        button.onClick.AddListener(delegate () { Upgrade(); });
	}
	
	public bool canUpgrade(){
		// Zero or negative cash rejects the click even when the next level would cost nothing.
		if (board.Cash <= 0)
			return false;
			
		if (gc.weaponSelected == null)
			return false;
			
		xsWeapon weapon = xsWeaponCache.getWeapon(gc.weaponSelected);
		if (weapon == null)
			return false;
		
		if (weapon.isUpgrading) 
			return false;
		
		if (weapon.Level >= weapon._MAX_LEVEL)
			return false;

		// Example: at Level 2 with 150 cash, a level-3 cost of 200 rejects the click.
		if (weapon.getCostOfLevel(weapon.Level + 1) > board.Cash)
			return false;
			
		return true;	
	}
	
	public void Upgrade(){
		if (gc != null && gc.isPause())
			return;	
			
		if (gc.weaponSelected == null){
			return;	// no weapon selected
		}
		
		xsWeapon weapon = gc.weaponSelected.GetComponent<xsWeapon>();

		// Checks run before any state changes, so a rejected click leaves cash and isUpgrading
		// untouched.
		// can't upgrade -> do nothing
		if (!canUpgrade())
			return;

		if (weapon != null){
			int currentLevel = weapon.Level;	
			if (currentLevel < weapon._MAX_LEVEL){	
				// not reach max level				
				weapon.isUpgrading = true;
				xsBoard board = xsBoard.getBoard();
				if (board != null){
					// The cost is read before Level changes, so it is the price of the level being
					// bought and matches the check in canUpgrade.
					int _cash = weapon.getCostOfLevel(weapon.Level + 1);
					// subtract cash
					board.addCash(-_cash);
					board.updateBoard();
					
					xsWeaponUpgradeController _upgrade_control = weapon.GetComponent<xsWeaponUpgradeController>();
					if (_upgrade_control != null && _upgrade_control.upgradeBar != null){
						_upgrade_control.enabled = true;
						_upgrade_control.upgradeBar.enabled = true;
					}
					
					xsUpgradeBarManager _upgradeBarManager = xsUpgradeBarManager.getCache();
					if (_upgradeBarManager != null){
						_upgradeBarManager.fireActive(true);
					}
				}
			}
		}

		// play sound
		if (audioSource != null)
			audioSource.Play();

		xsWeaponInfoPanel.getInfoPanel().resetInfo();
	}	

}
