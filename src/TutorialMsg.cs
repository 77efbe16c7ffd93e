/*
 * Pulses the sprite's color between two reds, by default from clear to about a third opaque,
 * advancing a Lerp factor by pulseSpeed per second. Color.Lerp clamps the factor at 1, so the
 * color lands exactly on the end color; that flips the direction and resets the time. With
 * pulseOnce set, it fades in once and then disables itself.
 */
using UnityEngine;

public class TutorialMsg : MonoBehaviour
{
    public bool pulseOnce = false;

    public Color red1 = new Color(1, 0, 0, 0);
    public Color red2 = new Color(1, 0, 0, 0.3137255f);
    public float pulseSpeed = 1f;
    private bool forwardPulse = false;
    private float pulsateTime = 0f;
    private tk2dSprite sprt;

    // Use this for initialization
    void Awake()
    {
        sprt = GetComponent<tk2dSprite>();
    }


    // Update is called once per frame
    void Update()
    {
        PulsateBoard();
    }

    void PulsateBoard()
    {
            pulsateTime += Time.deltaTime * pulseSpeed;

            if(pulseOnce)
            {
                // This check comes before the Lerp, so the component turns off one frame after
                // red2 is reached.
                if (sprt.color == red2)
                {
                    this.enabled = false;
                }
                sprt.color = Color.Lerp(red1, red2, pulsateTime);
            }
            else if (!forwardPulse)
            {
                sprt.color = Color.Lerp(red1, red2, pulsateTime);
                if (sprt.color == red2)
                {
                    forwardPulse = true;
                    pulsateTime = 0;
                }
            }
            else
            {
                sprt.color = Color.Lerp(red2, red1, pulsateTime);
                if (sprt.color == red1)
                {
                    forwardPulse = false;
                    pulsateTime = 0;
                }
            }
    }
}
