/*
 * Snaps a rebar piece onto another by copying its x position, choosing by GameObject names on the
 * first qualifying contact; Hit marks a piece as settled, after which its collisions are ignored.
 */
using UnityEngine;

public class Rebar : MonoBehaviour
{
    public bool Hit;

    public string thisObjName;

    // Use this for initialization
    void Awake ()
    {
        // Names are compared with the (Clone) suffix that Instantiate adds, so only spawned pieces
        // match.
        thisObjName = gameObject.name;
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!Hit)
        {
            GameObject objRef = collision.gameObject;
            bool SnapBoo = false;

            // Horizontal snaps onto vertical and vertical onto vertical, each only within the same
            // weight; any other pair leaves the piece unsettled.
            if (thisObjName == "HeavyRebarHori(Clone)" && objRef.name == "HeavyRebarVert(Clone)")
            {
                SnapBoo = true;
            } else if(thisObjName == "HeavyRebarVert(Clone)" && objRef.name == "HeavyRebarVert(Clone)")
            {
                SnapBoo = true;
            } else if(thisObjName == "RebarHori(Clone)" && objRef.name == "RebarVert(Clone)")
            {
                SnapBoo = true;
            } else if(thisObjName == "RebarVert(Clone)" && objRef.name == "RebarVert(Clone)")
            {
                SnapBoo = true;
            } else if(objRef.name == "GroundPiece" || objRef.name == "GroundPeice")
            {
                Hit = true;
                SnapBoo = false;
            }
            if (SnapBoo)
            {
                bool IsHitBool = objRef.GetComponent<Rebar>().Hit;
                // The piece takes the other's x, and z 0, only while the other is unsettled;
                // either way it settles.
                if (!IsHitBool)
                {
                    float refXpos = objRef.transform.position.x;
                    transform.position = new Vector3(refXpos, transform.position.y, 0);
                }
                Hit = true;
            }
        }
    }
}
