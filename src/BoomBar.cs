using UnityEngine;

public class BoomBar : MonoBehaviour
{
    tk2dClippedSprite boomBar;

    // Use this for initialization
    void Start()
    {
        this.boomBar = GetComponent<tk2dClippedSprite>();
    }

    // Update is called once per frame
    void Update()
    {
        // boom_count runs 0 to 100 and maps to the bar's visible width; 50 shows half.
        this.boomBar.ClipRect = new Rect(0, 0, Global_FT.boom_count / 100f, 1);
    }
}
