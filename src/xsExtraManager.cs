/*
 * Central access point to the extra power-ups. It holds references to the speed-up, slow-down,
 * freeze, extra-money and forced-upgrade components, plus a shared onSelected flag. A single
 * manager is found by tag on first use and cached in a static field.
 */
using UnityEngine;

public class xsExtraManager : MonoBehaviour {

  [HideInInspector]
  public static xsExtraManager s_cache;

  public xsExtraSpeedUp speedup;

  public xsExtraSlowDown slowdown;

  public xsExtraFreeze freeze;

  public xsExtraAdditionalMoney additional;

  public xsExtraForceUpgrade upgrade;

  /// <summary>
  /// The extra controllers set this flag while a purchase runs, and while it is set their action
  /// methods return early.
  /// </summary>
  [HideInInspector]
  public bool onSelected = false;

  public xsExtraForceUpgrade getExtraForceUpgrade() {
    return upgrade;
  }

  public xsExtraAdditionalMoney getExtraAdditionalMoney() {
    return additional;
  }

  public xsExtraFreeze getExtraFreeze() {
    return freeze;
  }

  public xsExtraSpeedUp getExtraSpeedUp() {
    return speedup;
  }

  public xsExtraSlowDown getExtraSlowDown() {
    return slowdown;
  }

  public static xsExtraManager getController() {
    if (s_cache == null) {
      GameObject go = GameObject.FindGameObjectWithTag(Tags.EXTRA);
      if (go != null) {
        s_cache = go.GetComponent<xsExtraManager>();
      }
    }
    return s_cache;
  }

}
