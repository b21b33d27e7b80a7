/*
 * A collectible whose pickup is saved per scene in PlayerPrefs, keyed by the object name plus the
 * scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class flashController : MonoBehaviour {

	public bool destroyed;
    gameController _cont;

    void Start () {
        _cont = Camera.main.GetComponent<gameController>();
		// Already collected in this scene, so it does not reappear.
		if(PlayerPrefs.HasKey(transform.gameObject.name + SceneManager.GetActiveScene().name) && PlayerPrefs.GetInt(transform.gameObject.name + SceneManager.GetActiveScene().name) == 1) {
			Destroy(this.gameObject);
		}
	}
    void Update () {
		// The car's trigger sets this flag, and the pickup is handled here on the next Update.
		if(destroyed) {
            PlaySound.SoundPlay(_cont.flashCollected, 0.7f, false, 0, 40, transform.position);
            PlayerPrefs.SetInt("flash", PlayerPrefs.GetInt("flash") + 1);
			PlayerPrefs.SetInt(transform.gameObject.name + SceneManager.GetActiveScene().name, 1);
			Destroy(this.gameObject);
		}
	}
}
