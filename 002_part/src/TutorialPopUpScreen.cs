using UnityEngine;

/// <summary>
/// The tutorial panel's content, filled in by the level and hub controllers.
/// </summary>
public class TutorialPopUpScreen : MonoBehaviour
{
	public SpriteText Text_Title;
	public SpriteText Text_Description1;
	public SpriteText Text_Description2;
	public Renderer Image;

	public void Activate(string title, string description1, string description2, Material image)
	{
		Text_Title.Text = title;
		Text_Description1.Text = description1;
		Text_Description2.Text = description2;
		Image.material = image;
		Image.enabled = true;
	}
}
