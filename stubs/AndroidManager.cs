// Stands in for the Android billing plugin: it prints the product asked for and always answers unpaid.
// No purchase is ever reported; a purchase reaches the game only through rullrec.inapp_success, which only a test sets.
using UnityEngine;

public class AndroidManager
{
	public static AndroidManager Instance { get; } = new AndroidManager();

	public void Buy(string sku)
	{
		Debug.Log("billing: " + sku + " asked, unpaid");
	}
}
