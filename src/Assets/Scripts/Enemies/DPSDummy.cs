/*
 * Measures damage output. About once per game second it logs the HP lost since the last reset as
 * DPS, along with the player's equipped weapon and grade, and then refills HP.
 */
using UnityEngine;
namespace WitchThief {
	public class DPSDummy : Entity
    {
        public float DPS;

        float timer = 0;
        float interval = 1;


        void Update()
        {
            if (timer < interval)
            {
                // The timer is scaled by gameTimeScalar, so the interval is measured in game time.
                timer += Time.deltaTime * gameTimeScalar;
            }
            else
            {
                // The interval is about 1 second, so the HP lost equals damage per second. For
                // example, with maxHP 1000 and HP 880 it logs 120 and restores HP to 1000.
                DPS = maxHP - HP;
				if (DPS > 0) {
					Debug.Log (thePlayer.weaponCurrentEquipped.weaponName + " " + thePlayer.weaponCurrentGrade.ToString () + " DPS: " + DPS);
					HP = maxHP;
				}
                timer = 0;
            }
        }
    }
}
