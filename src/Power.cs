 /*
  * At start, objects whose Health marks them as owned find UI Root and subtract PowerUsed through
  * its PowerBars component; Update does nothing.
  */
 using UnityEngine;

public class Power : MonoBehaviour { 
     public int PowerUsed;
      public GameObject UIRoot;

      void Start () { 
          if(gameObject.GetComponent<Health>().IsOwner == true){
          
             UIRoot = GameObject.Find("UI Root");
          
            if(UIRoot.GetComponent<PowerBars>() != null)
            {UIRoot.GetComponent<PowerBars>().SubPower(PowerUsed);}

        }
    }

    void Update () { 
    }
}
