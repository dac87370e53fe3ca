/*
 * Shows the selected child's name on this label and widens a sliced background sprite to fit it.
 * The ids are shared statics that other code sets. Work happens only in frames where
 * selectedchildid differs from lastselectedchild, and -1 stands for the guest entry.
 */
using UnityEngine;

public class showhideselectedchild : MonoBehaviour {

    /// <summary>
    /// The starting values -1 and -2 differ, so the first Update always refreshes the label.
    /// </summary>
    public static int selectedchildid = -1;
    public static int lastselectedchild = -2;

	// Use this for initialization
	void Awake () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (selectedchildid != lastselectedchild)
        {
            GameObject g1 = transform.parent.gameObject;

            GameObject text = HelperOblatraMenu.FindInChildren(g1, "TextMesh");
            tk2dTextMesh mymesh = text.GetComponent<tk2dTextMesh>();
            if (selectedchildid == -1)
            {
                g1 = controlscrollbar.guest;
                if (g1 != null)
                {
                    g1 = HelperOblatraMenu.FindInChildren(g1, "TextMesh");
                    tk2dTextMesh childmesh = g1.GetComponent<tk2dTextMesh>();
                    ForceText(mymesh, childmesh.text);

                }
            }
            else
            {
                // The child's entry is found as a GameObject named exactly after the decrypted
                // saved name.
                g1 = GameObject.Find(bufferme.LoadKidsName(selectedchildid));
                if (g1 != null)
                {
                    g1 = HelperOblatraMenu.FindInChildren(g1, "TextMesh");
                    tk2dTextMesh childmesh = g1.GetComponent<tk2dTextMesh>();
                    ForceText(mymesh, childmesh.text);

                }
            }

            // g1 is non-null here only when a source text mesh was found. lastselectedchild is
            // updated only then, so a missing object is retried every frame.
            if (g1 != null)
            {
                // A temporary BoxCollider measures the rendered text width from its bounds. The
                // sprite width becomes that width times 1100, and the collider is destroyed
                // afterwards.
                text.AddComponent<BoxCollider>();
                g1 = HelperOblatraMenu.FindInChildren(gameObject, "Plane");
                tk2dSlicedSprite slicedsprite = g1.GetComponent<tk2dSlicedSprite>();

                Vector2 tmpVal = slicedsprite.dimensions;
                tmpVal.x = text.collider.bounds.size.x * 1100;

                slicedsprite.dimensions = tmpVal;



                Destroy(text.collider);
                lastselectedchild = selectedchildid;

            }
        }

      
        
        
	}

    static void ForceText(tk2dTextMesh mesh, string str)
    {


        mesh.text = str;
        mesh.maxChars = str.Length;
        mesh.Commit();


    }

   
}
