using UnityEngine;

public class RandomObsManagment : MonoBehaviour {
    // The child shown now. The road prefab starts with its first child shown.
    public int shownObs;

    public virtual void RandomObsSetup ()
    {
        int obs = Random.Range (0, this.transform.childCount);

        while (this.transform.childCount > 1 && obs == shownObs)
            obs = Random.Range (0, this.transform.childCount);

        for (int i = 0; i < this.transform.childCount; i++)
            this.transform.GetChild (i).gameObject.SetActive (i == obs);

        shownObs = obs;
    }
}
