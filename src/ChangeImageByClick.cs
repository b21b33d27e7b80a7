/*
 * Toggles an integer PlayerPrefs key between 0 and 1 on Click, and every frame shows spr[1] while
 * the stored value is 0 and spr[0] otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeImageByClick : MonoBehaviour {
	public Sprite[] spr;

	private Image _img;

	public string prefsName;

	// Use this for initialization
	void Start () {
		_img = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
		if(PlayerPrefs.GetInt(prefsName) == 0)
		{
			_img.sprite = spr[1];
		}
		else
		{
			_img.sprite = spr[0];
		}
	}

	public void Click()
	{
		if(PlayerPrefs.GetInt(prefsName) == 0)
		{
			PlayerPrefs.SetInt(prefsName, 1);
		}
		else
		{
			PlayerPrefs.SetInt(prefsName, 0);
		}
	}
}
