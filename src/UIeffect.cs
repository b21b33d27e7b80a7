/*
 * Fades the attached Text's alpha up and down between 0 and 1, each one-way fade lasting a third
 * of a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIeffect : MonoBehaviour {

	private Text _text;
	private float _textAlpha=1f;

	void Start () {
	
		_text = GetComponent<Text> ();
	
	}
	
	// Update is called once per frame
	void Update () {
	
		_text.color = new Color(_text.color.r,_text.color.g,_text.color.b, _textAlpha);

		_textAlpha = Mathf.PingPong (Time.time * 3, 1);

	}
}
