/*
 * Steps through slide objects. The button handlers move currentSlide and drive each slide's
 * Animator, while Update shows or hides the previous, next and play buttons from that index every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroSlides : MonoBehaviour {

	public GameObject[] slides;
	public int currentSlide;
	[Space(10)]
	public GameObject prevBtn;
	public GameObject nextBtn;
	public GameObject playBtn;

	// Update is called once per frame
	void Update () {

		if (currentSlide == 0) {
			prevBtn.SetActive (false);
		} else {
			prevBtn.SetActive (true);
		}

		if (currentSlide == slides.Length - 1) {
			nextBtn.SetActive (false);
			playBtn.SetActive (true);
		} else {
			playBtn.SetActive (false);
			nextBtn.SetActive (true);
		}
	
	}

	void Recalc(){

		slides [currentSlide].SetActive (true);

		if (currentSlide > slides.Length-1) {
			currentSlide = slides.Length-1;
		}

		if (currentSlide < 0) {
			currentSlide = 0;
		}
	}

	public void NextSlide(){

		currentSlide++;
	   
		Recalc ();

		// The entered slide gets Animator state 0; PrevSlide instead sets state 1 on the slide it
		// leaves.
		slides [currentSlide].GetComponent<Animator> ().SetInteger ("state", 0);

	}

	public void PrevSlide(){

		slides [currentSlide].GetComponent<Animator> ().SetInteger ("state", 1);
		currentSlide--;

		Recalc ();
		

		
	}
}
