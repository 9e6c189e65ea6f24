/*
 * Fills the upgrade and sell price labels for the weapon currently selected in the game
 * controller. The scene object with the matching tag is found once and cached statically, and
 * callers reach it through getController.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class xsUpSellController : MonoBehaviour
{
    private static xsUpSellController s_cache = null;

    public Text txtCost = null;
    public Text txtSell = null;

    /// <summary>
    /// The upgrade price is the cost of the next level, so a level 2 weapon shows
    /// getCostOfLevel(3). It stays 0 when nothing is selected or the weapon is at max level.
    /// </summary>
    public void updateInfo()
    {
        xsGameController gameController = xsGameController.GetController();
        int priceUp = 0;
        int priceSell = 0;
        if (gameController.weaponSelected != null)
        {
            xsWeapon weaponSelected = xsWeaponCache.getWeapon(gameController.weaponSelected);
            if (weaponSelected != null)
            {
                if (weaponSelected.Level < weaponSelected._MAX_LEVEL)
                {
                    priceUp = weaponSelected.getCostOfLevel(weaponSelected.Level + 1);
                }
                priceSell = weaponSelected.Sell;
            }
        }

        // Zero and negative prices both display as 0.
        txtCost.text = "Up: " + (priceUp <= 0 ? "0" : Convert.ToString(priceUp)) + " $";
        txtSell.text = "Sell: " + (priceSell <= 0 ? "0" : Convert.ToString(priceSell)) + " $";
    }

    /// <summary>
    /// The search runs only while the cache is empty. If no tagged object is found, the method
    /// returns null and searches again on the next call.
    /// </summary>
    public static xsUpSellController getController()
    {
        if (s_cache == null)
        {
            GameObject controller = GameObject.FindGameObjectWithTag(Tags.UP_SELL_CONTROLLER);
            if (controller != null)
            {
                s_cache = controller.GetComponent<xsUpSellController>();
            }
        }

        return s_cache;
    }
}
