/*
 * Drives a ten-slot progress bar for the selected weapon's upgrade. On each unpaused frame it
 * reads the upgrade controller's completion percent, turns it into a number of lit slots, and
 * repaints only when that number changes. Selecting a different weapon resets the bar. When
 * nothing is selected or the weapon is not upgrading, the bar is cleared and fireActive(false)
 * disables this Update, so fireActive(true) must be called to resume it. getCache finds the tagged
 * instance once and keeps it in a static field.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class xsUpgradeBarManager : MonoBehaviour
{
    private static xsUpgradeBarManager s_cache = null;
    private xsGameController gc = null;

    public Sprite item_active;
    public Sprite item_inactive;

    private List<GameObject> slots;
    /// <summary>
    /// Holds the number of lit slots, which is the completion percent divided by 10, not the
    /// percent itself.
    /// </summary>
    private int currentPercent = 0;
    private GameObject currentWeapon = null;

    void Start()
    {
        gc = xsGameController.GetController();
        this.slots = getSlots();
        this.revalidate();
    }

    void Update()
    {
        // Also stops here when no game controller was found at Start.
        if (gc == null || gc.isPause())
        {
            return;
        }

        if (gc.weaponSelected == null)
        {
            if (currentPercent > 0)
            {
                this.currentPercent = 0;
                this.revalidate();
            }

            this.fireActive(false);
            return;
        }

        if (gc.weaponSelected != this.currentWeapon)
        {
            this.currentWeapon = gc.weaponSelected;
            this.currentPercent = 0;
            this.revalidate();
        }

        xsWeapon selectedWeapon = xsWeaponCache.getWeapon(gc.weaponSelected);
        if (selectedWeapon != null)
        {
            if (selectedWeapon.isUpgrading)
            {
                xsWeaponUpgradeController upgradeController = gc.weaponSelected.GetComponent<xsWeaponUpgradeController>();
                if (upgradeController != null)
                {
                    float percent = upgradeController.getPercentCompleted();
                    // Integer division groups the percent into steps of ten. For example, 37.5
                    // percent gives 3 lit slots, and a repaint happens only when that count
                    // changes.
                    if (currentPercent != (int)(percent / 10))
                    {
                        currentPercent = (int)(percent / 10);
                        this.revalidate();
                    }
                }
            }
            else
            {
                if (currentPercent > 0)
                {
                    currentPercent = 0;
                    this.revalidate();
                }

                this.fireActive(false);
            }
        }
    }

    /// <summary>
    /// Builds the slot list once from children named slot1 to slot10, in order. Missing children
    /// are skipped, so the list may hold fewer than ten slots. An empty list is rebuilt on the next
    /// call.
    /// </summary>
    public List<GameObject> getSlots()
    {
        if (slots == null)
        {
            slots = new List<GameObject>();
        }

        if (slots != null && slots.Count > 0)
        {
            return slots;
        }

        for (int i = 1; i <= 10; i++)
        {
            Transform slot = this.transform.Find("slot" + i);
            if (slot != null)
            {
                slots.Add(slot.gameObject);
            }
        }

        return slots;
    }

    /// <summary>
    /// Slots below currentPercent get the active sprite and the rest get the inactive one. With
    /// currentPercent 3 and ten slots, slots 0 to 2 are lit. Every slot needs an Image component.
    /// </summary>
    public void revalidate()
    {
        if (slots == null || slots.Count == 0)
            slots = getSlots();

        if (slots != null && slots.Count > 0)
        {
            for (int i = 0; i < this.currentPercent && i < slots.Count; i++)
            {
                slots[i].GetComponent<Image>().sprite = item_active;
            }

            for (int i = this.currentPercent; i < slots.Count; i++)
            {
                slots[i].GetComponent<Image>().sprite = item_inactive;
            }
        }
    }

    /// <summary>
    /// Turning off only acts while the component is enabled: it clears the bar first, then disables
    /// it. Repeated false calls therefore do no extra repainting.
    /// </summary>
    public void fireActive(bool b)
    {
        if (b)
        {
            this.enabled = true;
        }
        else
        {
            if (this.enabled)
            {
                this.currentPercent = 0;
                this.revalidate();
                this.enabled = false;
            }
        }
    }

    public static xsUpgradeBarManager getCache()
    {
        if (s_cache == null)
        {
            GameObject control = GameObject.FindGameObjectWithTag(Tags.UPGRADE_BAR_MANAGER);
            if (control != null)
            {
                s_cache = control.GetComponent<xsUpgradeBarManager>();
            }
        }

        return s_cache;
    }
}
