using UnityEngine;

public class ShieldGen : MonoBehaviour
{
	public ShieldGen()
	{
	}
	
	private void Start()
	{
	}

	private void Update()
	{
	}
}
