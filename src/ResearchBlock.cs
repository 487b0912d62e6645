using UnityEngine;

//Attached to: ResearchBlock prefab, one block a research in the research grid

//Shows its price red when the coins fall short; tapping it buys the next level of its research (the block's name)
public class ResearchBlock : MonoBehaviour {

	public int level;
	public int price;

	void Start () {
		UpdatePricingColor();
	}

	public void UpdatePricingColor() {
		UILabel priceLabel = transform.GetChild(2).GetComponent<UILabel>();
		if(PlayerPrefs.GetInt("Coins") < price) {
			priceLabel.color = Color.red;
		} else {
			priceLabel.color = Color.white;
		}
	}

	void OnClick() {
		Researcher researcher = GameObject.Find("UI Root").GetComponent<Researcher>();
		researcher.clickedResearch = gameObject;
		researcher.PurchaseResearch(PlayerPrefs.GetInt("UserID"), name, price, level);
	}
}
