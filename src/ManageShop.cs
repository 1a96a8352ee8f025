/*
 * Runs the shop screen, where saved crystals buy and equip items from two groups in
 * Salvataggio.control: the cerchioPack fields and the sfondo fields. Each item field goes from 0
 * (below 1, treated as not owned), to 1 (owned, set by Compra), to 2 (equipped, set by
 * Equipaggia), and Equipaggia drops any other 2 in the same group back to 1. Compra and Equipaggia
 * take an item id from a UI button. Both write the change to disk through Save at once and then
 * refresh the view. BottoniEquip rebuilds button and check-mark visibility from the saved states,
 * and AggiornaDiamanti prints the balance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using System.Runtime.Serialization.Formatters.Binary;

public class ManageShop : MonoBehaviour {

	/// <summary>
	/// Played once for each successful purchase in Compra; a purchase with too few crystals makes
	/// no sound.
	/// </summary>
	public AudioSource compra;

	/// <summary>
	/// Buy buttons are indexed by item id minus 2: id 2 (cerchioPack2) is element 0 and id 12
	/// (sfondo7) is element 10, so cerchioPack1 has no buy button here.
	/// </summary>
	public GameObject[] bottoneBuy;

	/// <summary>
	/// Equip buttons are indexed by item id minus 1: element 0 is cerchioPack1, elements 1 to 4 are
	/// cerchioPack2 to 5, and elements 5 to 11 are sfondo1 to 7. Compra and BottoniEquip only ever
	/// switch these on.
	/// </summary>
	public GameObject[] bottoneEquip;

	public ManageMenu rifManageMenu;

	/// <summary>
	/// Check marks use the same indexing as bottoneEquip; BottoniEquip shows one where the item
	/// state is 2 and hides it where the state is exactly 1.
	/// </summary>
	public GameObject[] checkEquip;

	/// <summary>
	/// Label that AggiornaDiamanti fills with the current cristalli value.
	/// </summary>
	public Text aggiornaDiamanti;

	void Start () {
		
		// When the save file exists, this replaces every in-memory save field with the file
		// contents, so any unsaved change made before this point is replaced.
		Salvataggio.control.Load();

		// Unity runs OnEnable before Start on first activation, so the label was already set once
		// before Load ran; this call shows the loaded balance.
		AggiornaDiamanti();

		rifManageMenu = GameObject.FindGameObjectWithTag("ManageMenu").GetComponent<ManageMenu>();

		// Brings buttons and check marks in line with the loaded item states before the player can
		// tap anything.
		BottoniEquip();

	}

	// Crystals can change while the shop is closed (games, free coins, the video), so each opening
	// shows the balance again.
	void OnEnable () {
		AggiornaDiamanti();
	}
	

	void Update () {
		
	}
	
	/// <summary>
	/// Buys the item with id i if the balance covers its price. Ids 2 to 5 set cerchioPack2 to 5
	/// for 500, 750, 1000 and 1500; ids 6 to 12 set sfondo1 to 7 for 500, 750, 1000, 1500, 1750,
	/// 2000 and 3000. Each block tests a different id, so one call buys at most one item, and an id
	/// outside 2 to 12 or a short balance changes nothing. Example: with 800 crystals, Compra(3)
	/// leaves 50, hides bottoneBuy[1] and shows bottoneEquip[2]; Compra(4) with 800 does nothing.
	/// </summary>
	public void Compra(int i) {

		if(i == 2 && Salvataggio.control.cristalli >= 500) {

			// State 1 marks the item owned but not equipped; equipping is left to Equipaggia, so
			// no check mark changes here.
			Salvataggio.control.cerchioPack2 = 1; 

			Salvataggio.control.cristalli -= 500;

			// Writes the new item state and the reduced balance in one file write, before the
			// buttons change.
			Salvataggio.control.Save();

			// The buttons are switched here directly rather than through BottoniEquip, following
			// the id minus 2 and id minus 1 indexing.
			bottoneBuy[0].SetActive(false);

			bottoneEquip[1].SetActive(true);

			compra.Play();

		}

		if(i == 3 && Salvataggio.control.cristalli >= 750) {
			

			Salvataggio.control.cerchioPack3 = 1;

			Salvataggio.control.cristalli -= 750;
		
			Salvataggio.control.Save();

			bottoneBuy[1].SetActive(false);

			bottoneEquip[2].SetActive(true);

			compra.Play();
			
		}
		
		if(i == 4 && Salvataggio.control.cristalli >= 1000) {

			Salvataggio.control.cerchioPack4 = 1;
			
			Salvataggio.control.cristalli -= 1000;
			
			Salvataggio.control.Save();

			bottoneBuy[2].SetActive(false);

			bottoneEquip[3].SetActive(true);

			compra.Play();
			
		}
		
		if(i == 5 && Salvataggio.control.cristalli >= 1500) {

			Salvataggio.control.cerchioPack5 = 1;

			Salvataggio.control.cristalli -= 1500;
			
			Salvataggio.control.Save();

			bottoneBuy[3].SetActive(false);

			bottoneEquip[4].SetActive(true);

			compra.Play();
			
		}

		// The sfondo items continue the same id sequence, so sfondo1 at id 6 uses bottoneBuy[4]
		// and bottoneEquip[5].
		if(i == 6 && Salvataggio.control.cristalli >= 500) {
			
			Salvataggio.control.sfondo1 = 1;
			
			Salvataggio.control.cristalli -= 500;
			
			Salvataggio.control.Save();

			bottoneBuy[4].SetActive(false);

			bottoneEquip[5].SetActive(true);

			compra.Play();
			
		}
		
		if(i == 7 && Salvataggio.control.cristalli >= 750) {

			Salvataggio.control.sfondo2 = 1;
			
			Salvataggio.control.cristalli -= 750;
			
			Salvataggio.control.Save();

			bottoneBuy[5].SetActive(false);

			bottoneEquip[6].SetActive(true);

			compra.Play();
			
		}
		
		if(i == 8 && Salvataggio.control.cristalli >= 1000) {

			Salvataggio.control.sfondo3 = 1;
			
			Salvataggio.control.cristalli -= 1000;
			
			Salvataggio.control.Save();

			bottoneBuy[6].SetActive(false);

			bottoneEquip[7].SetActive(true);

			compra.Play();
			
		}
		
		if(i == 9 && Salvataggio.control.cristalli >= 1500) {

			Salvataggio.control.sfondo4 = 1;
			
			Salvataggio.control.cristalli -= 1500;
			
			Salvataggio.control.Save();

			bottoneBuy[7].SetActive(false);

			bottoneEquip[8].SetActive(true);

			compra.Play();
			
		}
		
		if(i == 10 && Salvataggio.control.cristalli >= 1750) {

			Salvataggio.control.sfondo5 = 1;
			
			Salvataggio.control.cristalli -= 1750;
			
			Salvataggio.control.Save();

			bottoneBuy[8].SetActive(false);

			bottoneEquip[9].SetActive(true);

			compra.Play();
			
		}
		
		if(i == 11 && Salvataggio.control.cristalli >= 2000) {

			Salvataggio.control.sfondo6 = 1;

			Salvataggio.control.cristalli -= 2000;

			Salvataggio.control.Save();

			bottoneBuy[9].SetActive(false);

			bottoneEquip[10].SetActive(true);

			compra.Play();
			
		}

		// Needs a balance of at least 3000; an exact 3000 leaves 0.
		if(i == 12 && Salvataggio.control.cristalli >= 3000) {
			
			Salvataggio.control.sfondo7 = 1;

			Salvataggio.control.cristalli -= 3000;

			Salvataggio.control.Save();

			bottoneBuy[10].SetActive(false);

			bottoneEquip[11].SetActive(true);

			compra.Play();

		}
		// This extra save always runs, even when nothing was bought. The balance shown follows it.
		Salvataggio.control.Save();
		AggiornaDiamanti();
	}
	
	/// <summary>
	/// Equips item id i only if its state is exactly 1, so an item below 1 or already at 2 is left
	/// as it is. Ids 1 to 5 act on the cerchioPack group and ids 6 to 12 on the sfondo group. The
	/// chosen item gets 2, and every other item of the same group at 2 goes back to 1, so each
	/// group keeps its own equipped item. Example: with sfondo2 = 2 and sfondo5 = 1, Equipaggia(10)
	/// gives sfondo5 = 2 and sfondo2 = 1, and the cerchioPack states stay unchanged.
	/// </summary>
	public void Equipaggia(int i) {

		if(i == 1 && Salvataggio.control.cerchioPack1 == 1) {
			Salvataggio.control.cerchioPack1 = 2;
			// Only states equal to 2 are lowered; a 0 stays 0, so unequipping never grants
			// ownership.
			if(Salvataggio.control.cerchioPack2 == 2) {
				Salvataggio.control.cerchioPack2 = 1;
			}
			if(Salvataggio.control.cerchioPack3 == 2) {
				Salvataggio.control.cerchioPack3 = 1;
			}
			if(Salvataggio.control.cerchioPack4 == 2) {
				Salvataggio.control.cerchioPack4 = 1;
			}
			if(Salvataggio.control.cerchioPack5 == 2) {
				Salvataggio.control.cerchioPack5 = 1;
			}
		}

		if(i == 2 && Salvataggio.control.cerchioPack2 == 1) {
			Salvataggio.control.cerchioPack2 = 2;
			if(Salvataggio.control.cerchioPack1 == 2) {
				Salvataggio.control.cerchioPack1 = 1;
			}
			if(Salvataggio.control.cerchioPack3 == 2) {
				Salvataggio.control.cerchioPack3 = 1;
			}
			if(Salvataggio.control.cerchioPack4 == 2) {
				Salvataggio.control.cerchioPack4 = 1;
			}
			if(Salvataggio.control.cerchioPack5 == 2) {
				Salvataggio.control.cerchioPack5 = 1;
			}
		}

		if(i == 3 && Salvataggio.control.cerchioPack3 == 1) {
			Salvataggio.control.cerchioPack3 = 2;
			if(Salvataggio.control.cerchioPack2 == 2) {
				Salvataggio.control.cerchioPack2 = 1;
			}
			if(Salvataggio.control.cerchioPack1 == 2) {
				Salvataggio.control.cerchioPack1 = 1;
			}
			if(Salvataggio.control.cerchioPack4 == 2) {
				Salvataggio.control.cerchioPack4 = 1;
			}
			if(Salvataggio.control.cerchioPack5 == 2) {
				Salvataggio.control.cerchioPack5 = 1;
			}
		}

		if(i == 4 && Salvataggio.control.cerchioPack4 == 1) {
			Salvataggio.control.cerchioPack4 = 2;
			if(Salvataggio.control.cerchioPack2 == 2) {
				Salvataggio.control.cerchioPack2 = 1;
			}
			if(Salvataggio.control.cerchioPack3 == 2) {
				Salvataggio.control.cerchioPack3 = 1;
			}
			if(Salvataggio.control.cerchioPack1 == 2) {
				Salvataggio.control.cerchioPack1 = 1;
			}
			if(Salvataggio.control.cerchioPack5 == 2) {
				Salvataggio.control.cerchioPack5 = 1;
			}
		}
		
		if(i == 5 && Salvataggio.control.cerchioPack5 == 1) {
			Salvataggio.control.cerchioPack5 = 2;
			if(Salvataggio.control.cerchioPack2 == 2) {
				Salvataggio.control.cerchioPack2 = 1;
			}
			if(Salvataggio.control.cerchioPack3 == 2) {
				Salvataggio.control.cerchioPack3 = 1;
			}
			if(Salvataggio.control.cerchioPack4 == 2) {
				Salvataggio.control.cerchioPack4 = 1;
			}
			if(Salvataggio.control.cerchioPack1 == 2) {
				Salvataggio.control.cerchioPack1 = 1;
			}
		}

		// This branch lowers all six other sfondo fields; no branch in this file touches
		// cerchioPack6 to 13.
		if(i == 6 && Salvataggio.control.sfondo1 == 1) {
			Salvataggio.control.sfondo1 = 2;
			if(Salvataggio.control.sfondo2 == 2) {
				Salvataggio.control.sfondo2 = 1;
			}
			if(Salvataggio.control.sfondo3 == 2) {
				Salvataggio.control.sfondo3 = 1;
			}
			if(Salvataggio.control.sfondo4 == 2) {
				Salvataggio.control.sfondo4 = 1;
			}
			if(Salvataggio.control.sfondo5 == 2) {
				Salvataggio.control.sfondo5 = 1;
			}
			if(Salvataggio.control.sfondo6 == 2) {
				Salvataggio.control.sfondo6 = 1;
			}
			if(Salvataggio.control.sfondo7 == 2) {
				Salvataggio.control.sfondo7 = 1;
			}
		}

		if(i == 7 && Salvataggio.control.sfondo2 == 1) {
			Salvataggio.control.sfondo2 = 2;
			if(Salvataggio.control.sfondo1 == 2) {
				Salvataggio.control.sfondo1 = 1;
			}
			if(Salvataggio.control.sfondo3 == 2) {
				Salvataggio.control.sfondo3 = 1;
			}
			if(Salvataggio.control.sfondo4 == 2) {
				Salvataggio.control.sfondo4 = 1;
			}
			if(Salvataggio.control.sfondo5 == 2) {
				Salvataggio.control.sfondo5 = 1;
			}
			if(Salvataggio.control.sfondo6 == 2) {
				Salvataggio.control.sfondo6 = 1;
			}
			if(Salvataggio.control.sfondo7 == 2) {
				Salvataggio.control.sfondo7 = 1;
			}
		}

		if(i == 8 && Salvataggio.control.sfondo3 == 1) {
			Salvataggio.control.sfondo3 = 2;
			if(Salvataggio.control.sfondo2 == 2) {
				Salvataggio.control.sfondo2 = 1;
			}
			if(Salvataggio.control.sfondo1 == 2) {
				Salvataggio.control.sfondo1 = 1;
			}
			if(Salvataggio.control.sfondo4 == 2) {
				Salvataggio.control.sfondo4 = 1;
			}
			if(Salvataggio.control.sfondo5 == 2) {
				Salvataggio.control.sfondo5 = 1;
			}
			if(Salvataggio.control.sfondo6 == 2) {
				Salvataggio.control.sfondo6 = 1;
			}
			if(Salvataggio.control.sfondo7 == 2) {
				Salvataggio.control.sfondo7 = 1;
			}
		}

		if(i == 9 && Salvataggio.control.sfondo4 == 1) {
			Salvataggio.control.sfondo4 = 2;
			if(Salvataggio.control.sfondo2 == 2) {
				Salvataggio.control.sfondo2 = 1;
			}
			if(Salvataggio.control.sfondo3 == 2) {
				Salvataggio.control.sfondo3 = 1;
			}
			if(Salvataggio.control.sfondo1 == 2) {
				Salvataggio.control.sfondo1 = 1;
			}
			if(Salvataggio.control.sfondo5 == 2) {
				Salvataggio.control.sfondo5 = 1;
			}
			if(Salvataggio.control.sfondo6 == 2) {
				Salvataggio.control.sfondo6 = 1;
			}
			if(Salvataggio.control.sfondo7 == 2) {
				Salvataggio.control.sfondo7 = 1;
			}
		}

		if(i == 10 && Salvataggio.control.sfondo5 == 1) {
			Salvataggio.control.sfondo5 = 2;
			if(Salvataggio.control.sfondo2 == 2) {
				Salvataggio.control.sfondo2 = 1;
			}
			if(Salvataggio.control.sfondo3 == 2) {
				Salvataggio.control.sfondo3 = 1;
			}
			if(Salvataggio.control.sfondo4 == 2) {
				Salvataggio.control.sfondo4 = 1;
			}
			if(Salvataggio.control.sfondo1 == 2) {
				Salvataggio.control.sfondo1 = 1;
			}
			if(Salvataggio.control.sfondo6 == 2) {
				Salvataggio.control.sfondo6 = 1;
			}
			if(Salvataggio.control.sfondo7 == 2) {
				Salvataggio.control.sfondo7 = 1;
			}
		}

		if(i == 11 && Salvataggio.control.sfondo6 == 1) {
			Salvataggio.control.sfondo6 = 2;
			if(Salvataggio.control.sfondo2 == 2) {
				Salvataggio.control.sfondo2 = 1;
			}
			if(Salvataggio.control.sfondo3 == 2) {
				Salvataggio.control.sfondo3 = 1;
			}
			if(Salvataggio.control.sfondo4 == 2) {
				Salvataggio.control.sfondo4 = 1;
			}
			if(Salvataggio.control.sfondo5 == 2) {
				Salvataggio.control.sfondo5 = 1;
			}
			if(Salvataggio.control.sfondo1 == 2) {
				Salvataggio.control.sfondo1 = 1;
			}
			if(Salvataggio.control.sfondo7 == 2) {
				Salvataggio.control.sfondo7 = 1;
			}
		}

		if(i == 12 && Salvataggio.control.sfondo7 == 1) {
			Salvataggio.control.sfondo7 = 2;
			if(Salvataggio.control.sfondo2 == 2) {
				Salvataggio.control.sfondo2 = 1;
			}
			if(Salvataggio.control.sfondo3 == 2) {
				Salvataggio.control.sfondo3 = 1;
			}
			if(Salvataggio.control.sfondo4 == 2) {
				Salvataggio.control.sfondo4 = 1;
			}
			if(Salvataggio.control.sfondo5 == 2) {
				Salvataggio.control.sfondo5 = 1;
			}
			if(Salvataggio.control.sfondo6 == 2) {
				Salvataggio.control.sfondo6 = 1;
			}
			if(Salvataggio.control.sfondo1 == 2) {
				Salvataggio.control.sfondo1 = 1;
			}
		}

		// Runs even when i matched nothing, so a tap on an unowned or already equipped item still
		// writes the file and redraws.
		Salvataggio.control.Save();
		// Redraws the check marks so the previously equipped item and the new one swap marks on
		// screen.
		BottoniEquip();
	}
	
	/// <summary>
	/// Rebuilds the shop view from the saved states. For each item at state 1 or more, it shows the
	/// equip button, hides the buy button and sets the check mark to match state 2. Items below 1
	/// are skipped entirely, so their buttons and marks keep whatever the scene or earlier calls
	/// left. The method only switches equip buttons on and buy buttons off.
	/// </summary>
	public void BottoniEquip() {

		// cerchioPack1 has no buy button to hide, unlike every other item below.
		if(Salvataggio.control.cerchioPack1 >= 1) {
			bottoneEquip[0].SetActive(true);

			if(Salvataggio.control.cerchioPack1 == 2) {
				checkEquip[0].SetActive(true);
			}

			else {
				// Clears a stale mark, for example after Equipaggia moved state 2 to another item
				// and left this one at 1.
				checkEquip[0].SetActive(false);
			}
		}
		
		if(Salvataggio.control.cerchioPack2 >= 1) {
			bottoneEquip[1].SetActive(true);

			bottoneBuy[0].SetActive(false);

			if(Salvataggio.control.cerchioPack2 == 2) {
				checkEquip[1].SetActive(true);
			}
			
			else {
				checkEquip[1].SetActive(false);
			}
		}

		if(Salvataggio.control.cerchioPack3 >= 1) {
			bottoneEquip[2].SetActive(true);
			
			bottoneBuy[1].SetActive(false);

			if(Salvataggio.control.cerchioPack3 == 2) {
				checkEquip[2].SetActive(true);
			}
			
			else {
				checkEquip[2].SetActive(false);
			}
		}
		
		if(Salvataggio.control.cerchioPack4 >= 1) {
			bottoneEquip[3].SetActive(true);
			
			bottoneBuy[2].SetActive(false);

			if(Salvataggio.control.cerchioPack4 == 2) {
				checkEquip[3].SetActive(true);
			}
			
			else {
				checkEquip[3].SetActive(false);
			}
		}
		
		if(Salvataggio.control.cerchioPack5 >= 1) {
			bottoneEquip[4].SetActive(true);
			
			bottoneBuy[3].SetActive(false);

			if(Salvataggio.control.cerchioPack5 == 2) {
				checkEquip[4].SetActive(true);
			}
			
			else {
				checkEquip[4].SetActive(false);
			}
		}

		if(Salvataggio.control.sfondo1 >= 1) {
			bottoneEquip[5].SetActive(true);
			
			bottoneBuy[4].SetActive(false);

			if(Salvataggio.control.sfondo1 == 2) {
				checkEquip[5].SetActive(true);
			}
			
			else {
				checkEquip[5].SetActive(false);
			}
		}

		if(Salvataggio.control.sfondo2 >= 1) {
			bottoneEquip[6].SetActive(true);
			
			bottoneBuy[5].SetActive(false);

			if(Salvataggio.control.sfondo2 == 2) {
				checkEquip[6].SetActive(true);
			}
			
			else {
				checkEquip[6].SetActive(false);
			}
		}

		if(Salvataggio.control.sfondo3 >= 1) {
			bottoneEquip[7].SetActive(true);
			
			bottoneBuy[6].SetActive(false);

			if(Salvataggio.control.sfondo3 == 2) {
				checkEquip[7].SetActive(true);
			}
			
			else {
				checkEquip[7].SetActive(false);
			}
		}

		if(Salvataggio.control.sfondo4 >= 1) {
			bottoneEquip[8].SetActive(true);
			
			bottoneBuy[7].SetActive(false);

			if(Salvataggio.control.sfondo4 == 2) {
				checkEquip[8].SetActive(true);
			}
			
			else {
				checkEquip[8].SetActive(false);
			}
		}

		if(Salvataggio.control.sfondo5 >= 1) {
			bottoneEquip[9].SetActive(true);
			
			bottoneBuy[8].SetActive(false);

			if(Salvataggio.control.sfondo5 == 2) {
				checkEquip[9].SetActive(true);
			}
			
			else {
				checkEquip[9].SetActive(false);
			}
		}

		if(Salvataggio.control.sfondo6 >= 1) {
			bottoneEquip[10].SetActive(true);
			
			bottoneBuy[9].SetActive(false);

			if(Salvataggio.control.sfondo6 == 2) {
				checkEquip[10].SetActive(true);
			}
			
			else {
				checkEquip[10].SetActive(false);
			}
		}

		if(Salvataggio.control.sfondo7 >= 1) {
			bottoneEquip[11].SetActive(true);
			
			bottoneBuy[10].SetActive(false);

			if(Salvataggio.control.sfondo7 == 2) {
				checkEquip[11].SetActive(true);
			}
			
			else {
				checkEquip[11].SetActive(false);
			}
		}

		// Writes the file although this method only reads states. Both Start and Equipaggia call
		// it, so Equipaggia ends with two writes.
		Salvataggio.control.Save();
	}

	/// <summary>
	/// Turns the balance into text by string concatenation; for example, 1250 shows as 1250 with no
	/// group separator or label.
	/// </summary>
	public void AggiornaDiamanti() {
		aggiornaDiamanti.text = "" + Salvataggio.control.cristalli;
	}

}
