using UnityEngine;

public class tutorialMode : MonoBehaviour {
    public GameObject tutorialShoot;
    public GUIText tutorialtext;
    public GameObject fireButton;

    public virtual void Start ()
    {
        // The first step asks for a shot. The fire button stays hidden until the last step.
        if (PlayerPrefs.GetInt ("istutorialMode") == 1) {
            tutorialShoot.SetActive (true);
            tutorialtext.enabled = true;
            tutorialtext.text = "Tap for shoot";
            fireButton.SetActive (false);
        } else {
            this.enabled = false;
        }
    }
}
