/*
 * Runs the pause, resume and shield controls of the HUD and shows the power-up stocks kept in
 * PlayerPrefs. On a mouse press, Update casts a ray from the main camera through the mouse
 * position: meeting the object named Resume starts a countdown of frames, and meeting the shield
 * icon spends a shield and raises isShield for shieldTime seconds. When the countdown ends, it
 * clears the isPause pref and swaps the pause panel for the HUD. The count methods and
 * powerUpsreposition read the prefs afresh on each call, so a change in stock shows only once they
 * run again; Start calls each of them once.
 */
using System.Collections;
using UnityEngine;

public class UIControl : MonoBehaviour {
    public bool isResume;
    public int countDown;
    public bool isShield;
    public float shieldTime = 5;
    public GameObject pausePanel;
    public GameObject hudPanel;
    public GameObject gameOverPanel;
    public GUIText countDownText;
    public GUIText shieldCount;
    public GUIText shockCount;
    public GUIText healthCount;
    public GUIText xCount;
    public GameObject shieldIcon;
    public GameObject xIcon;
    public float iconStartX;
    public float iconGap;

    public virtual void Start ()
    {
        ShieldCountManage ();
        ShockCountManage ();
        HealthCountManage ();
        xCountManage ();
        powerUpsreposition ();
    }

    public virtual void Update ()
    {
        if (Camera.main != null && Input.GetMouseButtonDown (0)) {
            RaycastHit hit;

            if (Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit, 100)) {
                if (hit.transform.gameObject.name == "Resume")
                    isResume = true;

                // Only with stock left and no shield running, so a second press while shielded is
                // ignored.
                if (hit.transform.gameObject == shieldIcon && PlayerPrefs.GetInt ("totalShield") > 0 && !isShield)
                    StartCoroutine (useShield ());
            }
        }

        // The resume countdown runs one step a frame and shows the seconds left. At 0 play goes on.
        if (isResume) {
            countDown -= 1;
            // Rounds up by sixties: 180 steps to 179, showing 3, then 120 shows 2, 1 shows 1 and 0
            // shows 0; a countDown left at 0 ends the pause on the first step.
            countDownText.text = ((countDown + 59) / 60).ToString ();

            if (countDown <= 0) {
                isResume = false;
                PlayerPrefs.SetInt ("isPause", 0);
                pausePanel.SetActive (false);
                hudPanel.SetActive (true);
            }
        }
    }

    public virtual IEnumerator useShield ()
    {
        // The stock drops and the count and icons are redrawn before the shield starts, so using
        // the last shield hides its icon.
        PlayerPrefs.SetInt ("totalShield", PlayerPrefs.GetInt ("totalShield") - 1);
        ShieldCountManage ();
        powerUpsreposition ();
        isShield = true;
        yield return new WaitForSeconds (shieldTime);
        isShield = false;
    }

    public virtual void ShieldCountManage ()
    {
        shieldCount.text = PlayerPrefs.GetInt ("totalShield").ToString ();
    }

    public virtual void ShockCountManage ()
    {
        shockCount.text = PlayerPrefs.GetInt ("totalShock").ToString ();
    }

    public virtual void HealthCountManage ()
    {
        healthCount.text = PlayerPrefs.GetInt ("totalHealth").ToString ();
    }

    public virtual void xCountManage ()
    {
        xCount.text = PlayerPrefs.GetInt ("2x").ToString ();
    }

    // The shield and 2x icons show side by side from iconStartX, and an icon with no stock hides.
    public virtual void powerUpsreposition ()
    {
        float iconX = iconStartX;
        shieldIcon.SetActive (PlayerPrefs.GetInt ("totalShield") > 0);

        if (shieldIcon.activeSelf) {
            shieldIcon.transform.localPosition = new Vector3 (iconX, shieldIcon.transform.localPosition.y, shieldIcon.transform.localPosition.z);
            iconX += iconGap;
        }

        xIcon.SetActive (PlayerPrefs.GetInt ("2x") > 0);
        // The 2x icon is placed even while hidden, one gap further right when the shield icon
        // shows.
        xIcon.transform.localPosition = new Vector3 (iconX, xIcon.transform.localPosition.y, xIcon.transform.localPosition.z);
    }

    public virtual void GameOverFun ()
    {
        gameOverPanel.SetActive (true);
        hudPanel.SetActive (false);
    }
}
