/*
 * Drives a build-placement preview each frame. It measures the distance from this object to
 * MyCapitalTower, and within 75 units it sphere-casts along local down to find a surface. A hit on
 * an object named GroundPeice, or a ghost and target name pair from a fixed list, moves
 * PlacementCloud and GhostObject to the hit point and shows the placement icon. Any other hit
 * tints the cloud red and shows CannotPlaceHere. The ghost that gets shown or hidden belongs to
 * the PointerPlace on the main camera's PlacementExact child, which need not be this component's
 * GhostObject.
 */
using UnityEngine;

public class PointerPlace : MonoBehaviour {
    /// <summary>
    /// Filled by the sphere cast in Update and read only on frames where the cast hit something.
    /// </summary>
    public RaycastHit hit;
    public GameObject PlacementCloud;
    public Transform ContactTransform;
    
    
    
  
    public GameObject MyCapitalTower;
    /// <summary>
    /// Recomputed every Update; a value of 75 or more counts as out of build range.
    /// </summary>
    public float CurrentDistance;
    public GameObject GhostObject;
    public GameObject CannotPlaceHere;
    public GameObject PlacementIconArea;
    /// <summary>
    /// Added to the hit point's y for the ghost only. For example, a hit at y 2 with IncreaseY 0.5
    /// puts the ghost at y 2.5, while the cloud stays at y 2.
    /// </summary>
    public float IncreaseY;
    
    /// <summary>
    /// Holds the last ghost position, with z always forced to 0.
    /// </summary>
    public Vector3 CurrentGhostLocation;

    /// <summary>
    /// True only while within range, and gates the whole cast block in Update.
    /// </summary>
    public bool CanBuild = false;
    
    /// <summary>
    /// Written only on non-ground hits, from the name table. Ground hits and out-of-range frames
    /// leave the previous value in place.
    /// </summary>
    public bool CanReallyPlace;

    /// <summary>
    /// Radius of the sphere used by the downward cast.
    /// </summary>
    public float BuildingWidth = 1;
  
    void Start () 
    { 
                    
        // Hides the warning at start; the first Update sets it again in either range branch.
        NGUITools.SetActive(CannotPlaceHere, false);
    
        
        
    }
    
    void Update()
    {
        
        
 
        
        
        // Local down converted to world space, so the cast follows this object's rotation rather
        // than world down.
        Vector3 dorected = transform.TransformDirection(Vector3.down);
        
        // Draws the 200-unit cast line in the Scene view only; it has no effect on placement.
        Debug.DrawRay(transform.position, dorected * 200, Color.red);
        
        CurrentDistance = Vector3.Distance(gameObject.transform.position,MyCapitalTower.transform.position);
        
        // At 75 or more, building is off. For example, a distance of 80 tints the cloud red, hides
        // the icon area and the ghost renderer, shows the warning, and skips the cast.
        if(CurrentDistance >= 75 )
        {
            PlacementCloud.GetComponent<ParticleSystem>().startColor = Color.red;
            NGUITools.SetActive(PlacementIconArea, false);
            // Only the renderer is switched off here, so the ghost GameObject can remain active
            // but invisible.
            Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().GhostObject.GetComponent<Renderer>().enabled = false;
            NGUITools.SetActive(CannotPlaceHere, true);
           // Destroys the ghost's children, as the in-range branch also does, so children never
           // outlast the next Update.
           HideChildren();
            CanBuild = false;
        } else
        {
            // In range, the cloud is reset to white and the ghost shown. The cast below can still
            // turn the cloud red or deactivate the ghost on this same frame.
            PlacementCloud.GetComponent<ParticleSystem>().startColor = Color.white;
              NGUITools.SetActive(PlacementIconArea, true);
            Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().GhostObject.GetComponent<Renderer>().enabled = true;
            NGUITools.SetActive(CannotPlaceHere, false);
            CanBuild = true;
            HideChildren();
        }
        
        
        if(CanBuild == true) {
        // Casts out to 200 units. With no hit nothing below runs, and the cloud and ghost keep
        // their previous positions and states.
        if (Physics.SphereCast(transform.position, BuildingWidth, dorected, out hit, 200))
          {
                // Bare ground accepts any ghost without consulting the name table.
                if(hit.collider.gameObject.name == "GroundPeice")
                {
              PlacementCloud.gameObject.SetActive(true);
                // z is forced to 0, so the preview stays on one plane whatever the hit depth.
                PlacementCloud.transform.position = new Vector3(hit.point.x, hit.point.y,0);
                    
                    CurrentGhostLocation = new Vector3(hit.point.x, hit.point.y + IncreaseY,0);
                    
                    GhostObject.transform.position = CurrentGhostLocation;
                    
                    
                    // Reactivates the ghost in case a blocked hit deactivated it on an earlier
                    // frame.
                    Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().GhostObject.SetActive(true);
                
                NGUITools.SetActive(PlacementIconArea, true);
                NGUITools.SetActive(CannotPlaceHere, false);
                
            
                }
                
                
                
                
                else {
               
               // The ghost's instance name must match the hit object's name exactly. Missile,
               // AirPlane, Missile2 and Jet ghosts pair only with LaunchPad. Rebar ghosts pair
               // with rebar, and the other ghosts pair with RebarHori or HeavyRebarHori. For
               // example, ghost-Cannon(Clone) over HeavyRebarHori(Clone) passes, but over
               // RebarVert(Clone) it falls through to false. hit.transform is the hit rigidbody's
               // transform when one exists, so it can name a different object than the collider
               // checked above.
               if(GhostObject.name == "ghost-Missile(Clone)" && hit.transform.name == "LaunchPad(Clone)")
               {CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-AirPlane(Clone)" && hit.transform.name == "LaunchPad(Clone)"){
               
               CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-Missile2(Clone)" && hit.transform.name == "LaunchPad(Clone)"){
               
               CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-Jet(Clone)" && hit.transform.name == "LaunchPad(Clone)"){
               
               CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-RebarVert(Clone)" && hit.transform.name == "RebarVert(Clone)"){
               
               CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-RebarHori(Clone)" && hit.transform.name == "RebarHori(Clone)"){
               
               CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-RebarHori(Clone)" && hit.transform.name == "RebarVert(Clone)"){
               
               CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-RebarVert(Clone)" && hit.transform.name == "RebarHori(Clone)"){
               
               CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-Cannon(Clone)" && hit.transform.name == "RebarHori(Clone)"){
               
               CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-TallCannon(Clone)" && hit.transform.name == "RebarHori(Clone)"){
               
               CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-MoneyGenerator(Clone)" && hit.transform.name == "RebarHori(Clone)"){
               
               CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-AntiAirCannon(Clone)" && hit.transform.name == "RebarHori(Clone)"){
               
               CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-LaunchPad(Clone)" && hit.transform.name == "RebarHori(Clone)"){
               
               CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-powerplant(Clone)" && hit.transform.name == "RebarHori(Clone)"){
               
               CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-Laser(Clone)" && hit.transform.name == "RebarHori(Clone)"){
               
               CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-Battlelab(Clone)" && hit.transform.name == "RebarHori(Clone)"){
               
               CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-HealthRegen(Clone)" && hit.transform.name == "RebarHori(Clone)"){
               
               CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-ShieldBuilding(Clone)" && hit.transform.name == "RebarHori(Clone)"){
               
               CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-NukePowerGen(Clone)" && hit.transform.name == "RebarHori(Clone)"){
               
               CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-HeavyMoneyGen(Clone)" && hit.transform.name == "RebarHori(Clone)"){
               
               CanReallyPlace = true;
               } else if(GhostObject.name == "ghost-LaunchPad(Clone)" && hit.transform.name == "RebarHori(Clone)"){
               
               CanReallyPlace = true;
               
               } else if(GhostObject.name == "ghost-ComTower(Clone)" && hit.transform.name == "RebarHori(Clone)"){
               
               CanReallyPlace = true;
               
               } else if(GhostObject.name == "ghost-ComTower(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"){
               
               CanReallyPlace = true;
               
                } else if(GhostObject.name == "ghost-HeavyRebarHori(Clone)" && hit.transform.name == "HeavyRebarVert(Clone)"){
               
               CanReallyPlace = true;
               }
               
               else if(GhostObject.name == "ghost-HeavyRebarHori(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"){
               
               CanReallyPlace = true;
               }
               else if(GhostObject.name == "ghost-HeavyRebarVert(Clone)" && hit.transform.name == "HeavyRebarVert(Clone)"){
               
               CanReallyPlace = true;
               }
               else if(GhostObject.name == "ghost-RebarHori(Clone)" && hit.transform.name == "HeavyRebarVert(Clone)"){
               
               CanReallyPlace = true;
               }
               else if(GhostObject.name == "ghost-RebarVert(Clone)" && hit.transform.name == "HeavyRebarVert(Clone)"){
               
               CanReallyPlace = true;
               }
               else if(GhostObject.name == "ghost-RebarVert(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"){
               
               CanReallyPlace = true;
               }
               
               else if(GhostObject.name == "ghost-Cannon(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"){
               
               CanReallyPlace = true;
               }else if(GhostObject.name == "ghost-TallCannon(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"){
               
               CanReallyPlace = true;
               }else if(GhostObject.name == "ghost-MoneyGenerator(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"){
               
               CanReallyPlace = true;
               }else if(GhostObject.name == "ghost-AntiAirCannon(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"){
               
               CanReallyPlace = true;
               }else if(GhostObject.name == "ghost-powerplant(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"){
               
               CanReallyPlace = true;
               }else if(GhostObject.name == "ghost-Laser(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"){
               
               CanReallyPlace = true;
               }else if(GhostObject.name == "ghost-Battlelab(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"){
               
               CanReallyPlace = true;
               }else if(GhostObject.name == "ghost-HealthRegen(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"){
               
               CanReallyPlace = true;
               }else if(GhostObject.name == "ghost-ShieldBuilding(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"){
               
               CanReallyPlace = true;
               }else if(GhostObject.name == "ghost-NukePowerGen(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"){
               
               CanReallyPlace = true;
               }else if(GhostObject.name == "ghost-HeavyMoneyGen(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"){
               
               CanReallyPlace = true;
               }else if(GhostObject.name == "ghost-LaunchPad(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"){
               
               CanReallyPlace = true;
               
               
               
               }
               
               else {
               
               
               
               // Any pair not listed, including an unknown ghost name, blocks placement.
               CanReallyPlace = false;}
               
               
               
               
                
               
               
               // An allowed pair positions the preview exactly as a ground hit does, and
               // additionally clears the ghost's children.
               if(CanReallyPlace)
               {PlacementCloud.gameObject.SetActive(true);
                PlacementCloud.transform.position = new Vector3(hit.point.x, hit.point.y,0);
                    CurrentGhostLocation = new Vector3(hit.point.x, hit.point.y + IncreaseY,0);
                    
                    GhostObject.transform.position = CurrentGhostLocation;
                    
                    
                    Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().GhostObject.SetActive(true);
                    // Destroys the ghost's children; because destruction is deferred, they still
                    // exist for the rest of this frame.
                    DisableParticles();
                NGUITools.SetActive(PlacementIconArea, true);
                NGUITools.SetActive(CannotPlaceHere, false);
                
               
               } else{
               // Blocked: the cloud still marks the hit point, but the ghost is not moved and is
               // deactivated.
               DisableParticles();
               
                // Red lasts only while the blocked hit persists, because the in-range branch
                // resets the cloud to white on every frame.
                PlacementCloud.GetComponent<ParticleSystem>().startColor = Color.red;
                PlacementCloud.gameObject.SetActive(true);
                PlacementCloud.transform.position = new Vector3(hit.point.x, hit.point.y,0);
                
                
                
                
                // Deactivating the GameObject overrides the renderer being enabled earlier in the
                // frame. The ghost stays hidden until a ground hit or an allowed pair reactivates
                // it.
                Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().GhostObject.SetActive(false);
                NGUITools.SetActive(PlacementIconArea, false);
                NGUITools.SetActive(CannotPlaceHere, true);
               }
                
           }
                
           }
                
           
            
            }
            
            
          
        }
        
          
    
    
    /// <summary>
    /// Destroys every child of GhostObject, doing the same work as HideChildren.
    /// </summary>
    public void DisableParticles()
    {
        
         foreach(Transform child in GhostObject.transform)  {
             
                      // Unity defers Destroy until after the current Update loop, so iterating the
                      // transform while destroying does not skip children.
                      Destroy(child.gameObject);

}
        
        
    }
    
    /// <summary>
    /// Destroys each child of GhostObject. Update calls it on every frame from both range branches.
    /// </summary>
    public void HideChildren()
    {
        
        
          foreach(Transform child in GhostObject.transform)  {
             
                      Destroy(child.gameObject);

}
        
        
    }
        
        
        
        
        }
