/*
 * Plays a squash animation on every frame where the displayed text differs from
 * PlayerControl.TotalCoins, then rewrites the text; Display must hold an integer.
 */
using UnityEngine;

[System.Serializable]
public class CoinCounter : MonoBehaviour
{
	public SpriteText Display;
	private int count;
	
	public void Update()
	{
		count = int.Parse(Display.Text);	
		if(count != PlayerControl.TotalCoins)
		{
			GetComponent<Animation>().Play("SquashHit_Unit1");
		}
		
		Display.Text = "" + PlayerControl.TotalCoins;
	}
}
