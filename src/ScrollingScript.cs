/*
 * Scrolls one material's texture offset horizontally by how far the main camera moved along x
 * since the previous frame, scaled by OffSpeed and the frame time, for a parallax effect.
 */
using UnityEngine;

public class ScrollingScript : MonoBehaviour {
	
	public int materialIndex 	= 0;
	public Vector2 uvAnimationRate 	= new Vector2( 1.0f, 0.0f );	
	Vector2 uvOffset 				= Vector2.zero;
	public Texture textureName;
	public float OffSpeed;
	Vector3 myLoc;
	Vector3 lastLoc;

	public bool Inverted;
		
	void  LateUpdate()
	{
		
		float myspeed = myLoc.x - lastLoc.x;
		this.uvAnimationRate = new Vector2(myspeed, 0.0f ); 
	
	    uvOffset += ( uvAnimationRate * Time.deltaTime * OffSpeed );
		
		// Subtracting twice the step just added makes the net step its negative, so an inverted
		// layer scrolls the other way.
		if(this.Inverted) uvOffset -= 2 * ( uvAnimationRate * Time.deltaTime * OffSpeed );
		
	
		if( GetComponent<Renderer>().enabled )
	    {
	        GetComponent<Renderer>().materials[ materialIndex ].mainTextureOffset = uvOffset;
	    }
	
		lastLoc = myLoc;
	}

	void Update () {
		
		myLoc = Camera.main.transform.position;
	
		this.LateUpdate();
	}
}
