/*
 * Drives the end-of-level results screen. On start it captures coins, maximum kills and maximum
 * combo, then stops the level controller and the player. Each frame it counts the shown values up
 * by two, first coins, then kills, then combo, each clamped to its target. Five seconds after all
 * three finish, it asks GameController to change level. Text is written only when idioma is 0
 * (English) or 1 (Spanish).
 */
using UnityEngine;
using UnityEngine.UI;

public class EndLevelScript : MonoBehaviour {

	public Text MonedasCont;
	public Text ResultadoFinal;
	public Text EnemigosTotales;
	public Text MaximoCombo;

	private GameObject Player;
	private int Monedas;
	private float cont;
	private int monedasInicial;
	private GameObject ControlLevel;
	private int Muertes;
	private int Combo;
	private int muertesInicial;
	private int comboInicial;
	private GameObject TotalControl;
	private int idioma;

	void Start () {
		TotalControl = GameObject.FindGameObjectWithTag ("TotalController");

		idioma = TotalControl.GetComponent<GameController> ().idioma;

		MonedasCont.enabled = true;
		ResultadoFinal.enabled = true;
		EnemigosTotales.enabled = true;
		MaximoCombo.enabled = true;
		Player = GameObject.FindGameObjectWithTag ("Player");
		
		ControlLevel = GameObject.FindGameObjectWithTag("LevelController");

		// These totals are captured once here, so later changes are not reflected in the tally.
		Muertes = ControlLevel.GetComponent<ControlNivel>().ReturnMaximoMuertes();
		Combo = ControlLevel.GetComponent<ControlNivel>().ReturnMaximoCombo();
		ControlLevel.GetComponent<ControlNivel>().enabled = false;
		// The temporary coins are read before TransferCoins is called, so the count uses this
		// level's amount.
		Monedas = TotalControl.GetComponent<GameController> ().GetTempCoins ();
		TotalControl.GetComponent<GameController> ().TransferCoins ();
		// Detaching stops the player following the level controller's transform. Rebind resets the
		// Animator, and PlayerControl is turned off for the results screen.
		Player.transform.parent = null;
		Player.GetComponent<Animator> ().Rebind ();
		Player.GetComponent<PlayerControl>().enabled = false;
	}

	void Update () {

		if (monedasInicial < Monedas) {
			if(idioma == 0){
				MonedasCont.text = "Coins : " + monedasInicial;
			}else if(idioma == 1){
				MonedasCont.text = "Monedas : " + monedasInicial;
			}
			// Counting goes up two per frame and is clamped. For Monedas 5 the text shows 0, 2 and
			// 4, then 5 once the else branch takes over.
			monedasInicial += 2 ;
			if (monedasInicial > Monedas) {
				monedasInicial = Monedas;
			}
		} else {
			if(idioma == 0){
				MonedasCont.text = "Coins : " + monedasInicial;
			}else if(idioma == 1){
				MonedasCont.text = "Monedas : " + monedasInicial;
			}
			if (muertesInicial < Muertes) {
				if(idioma == 0){
					EnemigosTotales.text = "Kills : " + muertesInicial;
				}else if(idioma == 1){
					EnemigosTotales.text = "Eliminaciones : " + muertesInicial;
				}
					muertesInicial += 2;
				if(muertesInicial > Muertes){
					muertesInicial = Muertes;
				}

			} else {
				if(idioma == 0){
					EnemigosTotales.text = "Kills : " + muertesInicial;
				}else if(idioma == 1){
					EnemigosTotales.text = "Eliminaciones : " + muertesInicial;
				}
				if(comboInicial < Combo){
					MaximoCombo.text = "Max. Combo : " + comboInicial;
					comboInicial += 2 ;
					if(comboInicial > Combo){
						comboInicial = Combo;
					}
				}else{
					MaximoCombo.text = "Max. Combo : " + comboInicial;
					// cont only grows once all three counters have reached their targets, so the
					// five-second wait starts from that point.
					cont += Time.deltaTime;
					if(cont > 5.00f){
						TotalControl.GetComponent<GameController>().ChangeLevel();
					}
				}
			}
		}

	}


}
