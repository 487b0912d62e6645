/*
 * Manages a power generator. In Start, player battles add 5 output per research_power level from 1
 * to 5. If the object is owned locally and the UI Root has PowerBars, its output minus PowerUsed
 * goes to the power bar and a yellow popup repeats every 10 seconds. An EMP hit removes the output
 * for 20 seconds, then restores it.
 */
using UnityEngine;
using System.Collections;

public class PowerGen : MonoBehaviour {

    public int PowerUsed;
    public int PowerCreated;
	
	public GameObject UIRoot;
	void Start () {
		UIRoot = GameObject.Find("UI Root");
		if( PlayerPrefs.GetInt("PlayerBattle") != 0 ){
			int PowerLevel = PlayerPrefs.GetInt("research_power");
			if( PowerLevel == 0 ){
				PowerCreated = PowerCreated;
			} else if( PowerLevel == 1 ){
				PowerCreated = PowerCreated + 5;
			}
			else if( PowerLevel == 2 ){
				PowerCreated = PowerCreated + 10;
			}
			else if( PowerLevel == 3 ){
				PowerCreated = PowerCreated + 15;
			}
			else if( PowerLevel == 4 ){
				PowerCreated = PowerCreated + 20;
			}
			else if( PowerLevel == 5 ){
				PowerCreated = PowerCreated + 25;
			}
		}
		if (gameObject.GetComponent<Health>().IsOwner && UIRoot.GetComponent<PowerBars>() != null) {
			UIRoot.GetComponent<PowerBars>().AddPower(PowerCreated);
			UIRoot.GetComponent<PowerBars>().SubPower(PowerUsed);
			InvokeRepeating("TextPopup",0,10);
		}
	}
	
	
	public void HitByEMP(){
		StartCoroutine(PauseEnergyAndHealth());
	}
	
	/// <summary>
	/// Attaches the EMPstatic effect as a child at this position and shows red text for 20 seconds.
	/// The owner flag is read once, so power is restored only where it was taken.
	/// </summary>
	IEnumerator PauseEnergyAndHealth(){
		GameObject staticElec = Instantiate(Resources.Load("EMPstatic")) as GameObject;
		staticElec.transform.parent = transform;
		staticElec.transform.position = transform.position;
		gameObject.GetComponent<HudTextRender>().Text("/?&!@{0#/",Color.red,20.0f);
		bool mine = gameObject.GetComponent<Health>().IsOwner; // only the owner's power bar changes
		if( mine ) UIRoot.GetComponent<PowerBars>().SubPower(PowerCreated);
		yield return new WaitForSeconds(20);
		gameObject.GetComponent<HudTextRender>().Text("+"+PowerCreated,Color.green,2.0f);
		Destroy(staticElec);
		if( mine ) UIRoot.GetComponent<PowerBars>().AddPower(PowerCreated);
	}
	
	void TextPopup(){
		if( gameObject.GetComponent<HudTextRender>() != null ){
			gameObject.GetComponent<HudTextRender>().Text("+"+PowerCreated,Color.yellow,2.0f);
		}
		
	}
}
