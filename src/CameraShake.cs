/*
 * Shakes this object for a set time. VibrateForTime starts a countdown and switches canvasGame to
 * world space. FixedUpdate jitters the position around its starting point, then restores the
 * position and screen-space camera mode.
 */
using UnityEngine;

public class CameraShake : Singleton<CameraShake>
{
    public Canvas canvasGame;
    public float shakeAmount = 0.7f;

    float shakeTime;
    Vector3 initialPosition;

    public void VibrateForTime(float time)
    {
        shakeTime = time;
        canvasGame.renderMode = RenderMode.WorldSpace;
    }

    // Use this for initialization
    void Start()
    {
        initialPosition = transform.position;
    }

    void FixedUpdate()
    {
        if (shakeTime > 0)
        {
            transform.position = Random.insideUnitSphere * shakeAmount + initialPosition;
            shakeTime -= Time.deltaTime;
        }
        else
        {
            // While idle, this branch runs every fixed step, so any other movement of this object
            // is undone.
            shakeTime = 0f;
            transform.position = initialPosition;
            canvasGame.renderMode = RenderMode.ScreenSpaceCamera;
        }
    }
}
