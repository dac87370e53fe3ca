using UnityEngine;

/// <summary>
/// Opens the "basicmenu" scene once the splash animation on this object stops playing.
/// </summary>
public class checkendofanimation : MonoBehaviour
{

    private Animation myanim;
    private Color startcol = new Color(1f, 1f, 1f, 0f);
    private tk2dSprite filtre;
    // Use this for initialization
    void Awake()
    {
        filtre = GameObject.Find("filtre").GetComponent<tk2dSprite>();
        myanim = gameObject.GetComponent<Animation>();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame until the load takes effect, so the load may be requested more than
        // once.
        if (!myanim.isPlaying)
        {
            Application.LoadLevel("basicmenu");
        }

    }
}
