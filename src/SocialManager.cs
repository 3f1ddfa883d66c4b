/*
 * Keeps the last awakened instance in a static field and passes its configured Facebook or Twitter
 * address to Application.OpenURL.
 */
using UnityEngine;

/// <summary>
/// Opens the game's social pages.
/// </summary>
public class SocialManager : MonoBehaviour
{
	public static SocialManager instance;
	
	public string facebookURL = "";
	public string twitterURL = "";
	
	void Awake()
	{
		instance = this;
	}
	
	public void openFacebook()
	{
		Application.OpenURL(facebookURL);
	}
	
	public void openTwitter()
	{
		Application.OpenURL(twitterURL);
	}
}
