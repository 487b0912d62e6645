using UnityEngine;

//Attached to: Prefab for when a user is found in findroom. Contains username label

//This class controls the display of the battle pannels, containing the username
public class UserBlock : MonoBehaviour {
	
	public UILabel UsernameLabel;

	//sets username UILabel
	public void SetUsername(string username){
		// UsernameLabel has to be set on the prefab before this is called; the name is shown as
		// given.
		UsernameLabel.text = username;
	}
}
