using UnityEngine;

/// <summary>
/// The main menu scene's controller: stores the level names and the stars that open the second and
/// third level page, for the levels' gameController to read.
/// </summary>
public class menuController : MonoBehaviour {

	public static int openLogo;
	public string[] levelNames;
	[Space(10)]
	public int starsToOpenBlock1;
	public int starsToOpenBlock2;

	void Start () {
		for(int i = 0; i < levelNames.Length; i++)
		{
			PlayerPrefs.SetString("levelNames_"+i, levelNames[i]);
		}
		PlayerPrefs.SetInt("starsToOpenBlock1", starsToOpenBlock1);
		PlayerPrefs.SetInt("starsToOpenBlock2", starsToOpenBlock2);
	}
}
