/*
 * Turns a weapon building into a steady income source. While the game is unpaused and the weapon
 * is active, it adds money to the board every period seconds and refreshes the board. Each payout
 * also shows a floating cash label at the building's position.
 */
using UnityEngine;

public class xsBuildingMoney : MonoBehaviour {

    private xsGameController gc = null;
    private xsWeapon weapon = null;
    private xsBoard board = null;
    private float time_count = 0;

    public int money = 1;
    public float period = 1f;

	void Start () {
        gc = xsGameController.GetController();
        weapon = xsWeaponCache.getWeapon(this.gameObject);
        board = xsBoard.getBoard();
	}

    void Update() {
        if (gc != null && gc.isPause())
        {
            return;
        }

        if (weapon != null && weapon.active)
        {
            time_count += Time.deltaTime;
            // The counter restarts at zero instead of subtracting period, so a 1.3 s total with
            // period 1 pays once and starts again from 0.
            if (time_count >= period)
            {
                time_count = 0;
                if (board != null)
                {
                    board.addCash(money);
                    board.updateBoard();
                }

                xsCashFloat.DisplayCashFloat(this.transform.position, money + "$");
            }
        }
    }
}
