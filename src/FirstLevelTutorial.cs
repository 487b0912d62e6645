/*
 * Runs a step-by-step tutorial when the saved Level preference is 9999 and otherwise destroys
 * itself at start. Update checks the isDone flags in order each frame. Each step waits for a
 * condition, then sets its flag, hides its popup and shows the next one. The conditions are an
 * owned money generator, power plant or cannon, the cannon menu opened, a basic bullet held, the
 * barrel lowered, and the camera zoomed and panned. The first and last steps finish through
 * delayed Invoke calls.
 */
using UnityEngine;

public class FirstLevelTutorial : MonoBehaviour {
	public GameObject UIRoot;
	public GameObject PlacementExact;
	public GameObject Popup0;
	public GameObject Popup1;
	public GameObject Popup2;
	public GameObject Popup3;
	public GameObject Popup4;
	public GameObject Popup5;
	public GameObject Popup6;
	public GameObject Popup7;
	public GameObject Popup8;
	public GameObject Popup9;

	public GameObject PlaceMeDialog;
	public GameObject ScrollDialog;
	public bool isDone0;
	public bool isDone1;
	public bool isDone2;
	public bool isDone3;
	public bool isDone4;
	public bool isDone5;
	public bool isDone6;
	public bool isDone7;
	public bool isDone8;
	public bool isDone9;
	public bool disabled;
	
	// Use this for initialization
	void Start () 
	{
		int Level = PlayerPrefs.GetInt("Level");
		if(Level == 9999)
		{
			NGUITools.SetActive(Popup0, true);
			NGUITools.SetActive(Popup1, false);
			NGUITools.SetActive(Popup2, false);
			NGUITools.SetActive(Popup3, false);
			NGUITools.SetActive(Popup4, false);
			NGUITools.SetActive(Popup5, false);
			NGUITools.SetActive(Popup6, false);
			NGUITools.SetActive(Popup7, false);
			NGUITools.SetActive(Popup8, false);
			NGUITools.SetActive(Popup9, false);
			NGUITools.SetActive(PlaceMeDialog, false);
			NGUITools.SetActive(ScrollDialog, false);
		}
		else
		{
			// Destroy only takes effect at the end of the frame, so this flag keeps Update from
			// using the popups and references in the meantime.
			disabled = true;
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!disabled)
		{
		// These are read once per frame and shared by the building and cannon-menu steps below.
		PointerPlace PlacementS = PlacementExact.GetComponent<PointerPlace>();
		bool PlacementIconArea = PlacementS.PlacementIconArea.activeSelf;
		bool openCannon = UIRoot.GetComponent<MasterGUI>().CannonShootMenu.activeSelf;
		//0
		if(!isDone0)
		{
			// The flag is set at once so the four-second Invoke is scheduled a single time.
			// StartTutorial then swaps Popup0 for Popup1.
			if(!isDone1)
			{
				isDone0= true;
				Invoke("StartTutorial", 4f);
				
				
			}
		}
		
		//1
		if(isDone0)
		{
			if(!isDone1)
			{
				// This searches every UserObject-tagged object for an owned clone with the exact
				// name, and the step completes as soon as one is found.
				GameObject[] gos = GameObject.FindGameObjectsWithTag("UserObject");
				foreach(GameObject go in gos)
				{
					if(go.name == "MoneyGenerator(Clone)")
					{
						if(go.GetComponent<Health>().IsOwner)
						{
							isDone1 = true;
							NGUITools.SetActive(Popup1, false);
							NGUITools.SetActive(Popup2, true);
							NGUITools.SetActive(PlaceMeDialog, false);
							NGUITools.SetActive(ScrollDialog, false);
						}
					}
				}
				
				// Until the building exists, holding the matching ghost hides the step popup. It
				// shows the place-me hint if the placement icon area is active, and the scroll
				// hint otherwise.
				if(!isDone1)
				{
					if(PlacementS.GhostObject != null)
					{
						if(PlacementS.GhostObject.name == "ghost-MoneyGenerator(Clone)")
						{
							NGUITools.SetActive(Popup1, false);
							if(PlacementIconArea)
							{
								NGUITools.SetActive(PlaceMeDialog, true);
								NGUITools.SetActive(ScrollDialog, false);
							}
							else
							{
								NGUITools.SetActive(ScrollDialog, true);
								NGUITools.SetActive(PlaceMeDialog, false);
							}
						}
					}
				}
			}
		}
			
		//2
		if(isDone1)
		{
			if(!isDone2)
			{
				GameObject[] gos = GameObject.FindGameObjectsWithTag("UserObject");
				foreach(GameObject go in gos)
				{
					if(go.name == "powerplant(Clone)")
					{
						if(go.GetComponent<Health>().IsOwner)
						{
							isDone2 = true;
							NGUITools.SetActive(Popup2, false);
							NGUITools.SetActive(PlaceMeDialog, false);
							NGUITools.SetActive(ScrollDialog, false);
							NGUITools.SetActive(Popup3, true);
							// Returning ends this frame's checks, so the next step is first tested
							// on a later frame; step 1 has no such return.
							return;
						}
					}
				}
				if(!isDone2)
				{
					if(PlacementS.GhostObject != null && PlacementS.GhostObject.name == "ghost-powerplant(Clone)")
					{
						NGUITools.SetActive(Popup2, false);
						if(PlacementIconArea)
						{
							NGUITools.SetActive(PlaceMeDialog, true);
							NGUITools.SetActive(ScrollDialog, false);
						}
						else
						{
							NGUITools.SetActive(ScrollDialog, true);
							NGUITools.SetActive(PlaceMeDialog, false);
						}
					}
				}
			}
		}
		if(isDone2)
		{
			if(!isDone3)
			{
				GameObject[] gos = GameObject.FindGameObjectsWithTag("UserObject");
				foreach(GameObject go in gos)
				{
					if(go.name == "Cannon(Clone)")
					{
						if(go.GetComponent<Health>().IsOwner)
						{
							isDone3 = true;
							NGUITools.SetActive(Popup3, false);
							NGUITools.SetActive(PlaceMeDialog, false);
							NGUITools.SetActive(ScrollDialog, false);
							NGUITools.SetActive(Popup4, true);
							return;
						}
					}
				}
				if(!isDone3)
				{
					if(PlacementS.GhostObject != null && PlacementS.GhostObject.name == "ghost-Cannon(Clone)")
					{
						NGUITools.SetActive(Popup3, false);
						if(PlacementIconArea)
						{
							NGUITools.SetActive(PlaceMeDialog, true);
							NGUITools.SetActive(ScrollDialog, false);
						}
						else
						{
							NGUITools.SetActive(ScrollDialog, true);
							NGUITools.SetActive(PlaceMeDialog, false);
						}
					}
				}
			}
		}
		
		//4
		if(isDone3)
		{
			if(!isDone4)
			{
				// openCannon was taken at the top of Update from MasterGUI's cannon shoot menu.
				if(openCannon)
				{
					isDone4 = true;
					NGUITools.SetActive(Popup4, false);
					NGUITools.SetActive(Popup5, true);
				}
			}
		}
		
		//5
		if(isDone4)
		{
			if(!isDone5)
			{
				// This step completes once MyAmmo reports at least one basic bullet.
				int BasicBullet = UIRoot.GetComponent<MyAmmo>().BasicBullet;
				if(BasicBullet >= 1)
				{
					isDone5 = true;
					NGUITools.SetActive(Popup5, false);
					NGUITools.SetActive(Popup6, true);
				}
			}
		}
		
		//6
		if(isDone5)
		{
			if(!isDone6)
			{
				GameObject[] gos = GameObject.FindGameObjectsWithTag("UserObject");
				foreach(GameObject go in gos)
				{
					if(go.name == "Cannon(Clone)")
					{
						if(go.GetComponent<Health>().IsOwner)
						{
							// This step completes once any owned cannon reports a barrel angle of
							// 150 or less.
							float barrelAngleZ = go.GetComponent<Cannon>().BarrelAngle;
							if(barrelAngleZ <= 150)
							{
								isDone6 = true;
								NGUITools.SetActive(Popup6, false);
								NGUITools.SetActive(Popup7, true);
							}
						}
					}
				}
			}
		}
		
		//7
		if(isDone6)
		{
			if(!isDone7)
			{
				// The orthographic size has to equal 90 exactly for this step to pass.
				if(Camera.main.orthographicSize == 90)
				{
					isDone7 = true;
					NGUITools.SetActive(Popup7, false);
					NGUITools.SetActive(Popup8, true);
				}
			}
		}
		//8
		if(isDone7)
		{
			if(!isDone8)
			{
				if(Camera.main.orthographicSize == 90)
				{
					// This step needs the camera to still be at size 90 and to have panned to x
					// 310 or beyond.
					if(Camera.main.transform.position.x >= 310)
					{
						isDone8 = true;
						NGUITools.SetActive(Popup8, false);
						NGUITools.SetActive(Popup9, true);
					}
				}
			}
		}
		//9
		if(isDone8)
		{
			if(!isDone9)
			{
				// The flag is set first so EndTutorial is scheduled once. Four seconds later it
				// hides the last popup and calls MasterGUI.GoHome.
				isDone9 = true;
				Invoke("EndTutorial", 4f);
			}
		}
	}
	}
	
	void StartTutorial()
	{
		NGUITools.SetActive(Popup0, false);
		NGUITools.SetActive(Popup1, true);
	}
	void EndTutorial()
	{
		NGUITools.SetActive(Popup9, false);
		UIRoot.GetComponent<MasterGUI>().GoHome();
	}
}
