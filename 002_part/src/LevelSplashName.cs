/*
 * Shows the name of the queued scene. World-select scenes map to fixed display names, TitleMenu
 * becomes MAIN MENU, and any other name becomes "LEVEL " followed by the name from its sixth
 * character on.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LevelSplashName : MonoBehaviour
{
	public SpriteText GUItext;
	public virtual void Start ()
	{
		string text = Globals.GetString("QueuedScene", "NO LEVEL!");
        // A LevelSelect_W name with no case keeps its raw text.
        if (text.Contains("LevelSelect_W"))
		{
            switch (text)
            {
                case "LevelSelect_W0":
                    text = "SKATE PARK";
                    break;
                case "LevelSelect_W1":
                    text = "MARS CITY";
                    break;
                case "LevelSelect_W2":
                    text = "SPACE PORT";
                    break;
                case "LevelSelect_W3":
                    text = "SHIP WRECKAGE";
                    break;
            }
        }
		else if (text == "TitleMenu")
			text = "MAIN MENU";
		else
		{
			print (text.Substring(5));
			text = RuntimeServices.op_Addition("LEVEL ", text.Substring(5));
		}
		
		GUItext.Text = text;
	}

    public virtual void Main ()
    {
		
    }
}
