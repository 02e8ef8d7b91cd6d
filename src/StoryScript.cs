using System.Collections;
using UnityEngine;

public class StoryScript : MonoBehaviour {
    public bool isDone;
    public GameObject zombiesGroup;
    public float storyTime = 3;

    public virtual void InitZoniesGroup ()
    {
        zombiesGroup.SetActive (true);

        // In tutorial mode the tutorial's last step marks the story done.
        if (PlayerPrefs.GetInt ("istutorialMode") != 1)
            StartCoroutine (endStory ());
    }

    public virtual IEnumerator endStory ()
    {
        yield return new WaitForSeconds (storyTime);
        isDone = true;
    }
}
