/*
 * Shows the selected weapon's damage, range and reload time next to their next-level values. Start
 * looks up nine named child elements, so resetInfo can run only after Start has found them all.
 * resetInfo fills in the current values. It fills next-level values only where the weapon's
 * per-level arrays have an entry for level + 1. Each up-arrow image is shown only when its
 * next-level text is non-empty. getInfoPanel finds the tagged instance once and caches it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class xsWeaponInfoPanel : MonoBehaviour
{
    private static xsWeaponInfoPanel s_cache = null;

    private xsGameController gc = null;
    private Text txtDamage = null;
    private Text txtDamageUp = null;
    private Image imgDamageUp = null;

    private Text txtRange = null;
    private Text txtRangeUp = null;
    private Image imgRangeUp = null;

    private Text txtReload = null;
    private Image imgReloadUp = null;
    private Text txtReloadUp = null;

    void Start()
    {
        gc = xsGameController.GetController();
        // Each Find must succeed, because GetComponent is called directly on its result. A missing
        // child throws a NullReferenceException here.
        txtDamage = transform.Find("txtDamage").GetComponent<Text>();
        imgDamageUp = transform.Find("imgDamageUp").GetComponent<Image>();
        txtDamageUp = transform.Find("txtDamageUp").GetComponent<Text>();

        txtRange = transform.Find("txtRange").GetComponent<Text>();
        imgRangeUp = transform.Find("imgRangeUp").GetComponent<Image>();
        txtRangeUp = transform.Find("txtRangeUp").GetComponent<Text>();

        txtReload = transform.Find("txtReload").GetComponent<Text>();
        imgReloadUp = transform.Find("imgReloadUp").GetComponent<Image>();
        txtReloadUp = transform.Find("txtReloadUp").GetComponent<Text>();

    }

    /// <summary>
    /// When no weapon is selected, every string stays empty, so all labels are cleared and all
    /// arrows are hidden.
    /// </summary>
    public void resetInfo()
    {
        String damage = string.Empty;
        String damageUp = string.Empty;
        String range = string.Empty;
        String rangeUp = string.Empty;
        String reload = string.Empty;
        String reloadUp = string.Empty;

        if (gc.weaponSelected != null)
        {
            xsWeapon selectedWeapon = xsWeaponCache.getWeapon(gc.weaponSelected);

            if (selectedWeapon != null)
            {
                int level = selectedWeapon.Level;

                // Appending string.Empty turns the number into text.
                damage = selectedWeapon.Damage + string.Empty;
                // The array length decides whether a next level exists. With 4 damage entries, a
                // level 3 weapon gets no upgrade text, because 4 is not below 4.
                if (level + 1 < selectedWeapon._damage.Length)
                {
                    damageUp = selectedWeapon.getDamage(level + 1) + string.Empty;
                }

                range = selectedWeapon.Range + string.Empty;
                if (level + 1 < selectedWeapon._range.Length)
                {
                    rangeUp = selectedWeapon.getRange(level + 1) + string.Empty;
                }

                reload = selectedWeapon.ReloadTime + string.Empty;
                if (level + 1 < selectedWeapon._reload_time.Length)
                {
                    reloadUp = selectedWeapon.getReloadTime(level + 1) + string.Empty;
                }
            }
        }

        txtDamage.text = damage;
        txtDamageUp.text = damageUp;
        // The arrow's visibility follows the upgrade text, so it hides exactly when no next-level
        // value exists.
        imgDamageUp.gameObject.SetActive(!damageUp.Equals(string.Empty));

        txtRange.text = range;
        txtRangeUp.text = rangeUp;
        imgRangeUp.gameObject.SetActive(!rangeUp.Equals(string.Empty));

        txtReload.text = reload;
        txtReloadUp.text = reloadUp;
        imgReloadUp.gameObject.SetActive(!reloadUp.Equals(string.Empty));
    }

    public static xsWeaponInfoPanel getInfoPanel()
    {
        if (s_cache == null)
        {
            GameObject control = GameObject.FindGameObjectWithTag(Tags.WEAPON_INFO_PANEL);
            if (control != null)
            {
                s_cache = control.GetComponent<xsWeaponInfoPanel>();
            }
        }

        return s_cache;
    }
}
