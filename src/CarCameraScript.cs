using UnityEngine;

public class CarCameraScript : MonoBehaviour {
    public bool isStopEnvi;
    public int isGameOver;
    public float shakeTimer;
    public float shakeAmount;
    public Vector3 restPosition;

    public virtual void Start ()
    {
        restPosition = this.transform.localPosition;
    }

    public virtual void Update ()
    {
        // Game over stops the environment, which brings the car to a stop.
        if (isGameOver == 1)
            isStopEnvi = true;

        // While a shake lasts the camera jumps around where it rests, then it is put back.
        if (shakeTimer > 0) {
            shakeTimer -= Time.deltaTime;
            this.transform.localPosition = restPosition + new Vector3 (Random.Range (-shakeAmount, shakeAmount), Random.Range (-shakeAmount, shakeAmount), 0);
        } else {
            this.transform.localPosition = restPosition;
        }
    }

    public virtual void Shake ()
    {
        shakeTimer = 0.5f;
        shakeAmount = 0.05f;
    }

    public virtual void ShakeForZombies ()
    {
        shakeTimer = 0.2f;
        shakeAmount = 0.02f;
    }
}
