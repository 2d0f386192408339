/*
 * Each frame sets isFocus when the mouse lies strictly inside a rectangle of coll's size, centred
 * on gao's local position shifted into screen coordinates.
 */
using UnityEngine;

public class FocusPanel : MonoBehaviour
{
    public BoxCollider coll;
    public bool isFocus = false;
    public Vector3 posiBox;
    public Vector3 mouspos;
    public GameObject gao;
    // Use this for initialization

    void Start()
    {

    }

    void Update()
    {
        posiBox = gao.transform.localPosition;
        // The centre adds half the screen and coll's local x offset; for example, width 1920, gao
        // x 100 and offset 0 give 1060.
        posiBox.x += Screen.width * 0.5f + coll.transform.localPosition.x;
        posiBox.y = posiBox.y + Screen.height * 0.5f;
        mouspos = Input.mousePosition;

        // A point exactly on an edge counts as outside.
        if (Input.mousePosition.x > posiBox.x -coll.size.x*0.5f)
        {
            if (Input.mousePosition.x < posiBox.x + coll.size.x * 0.5f)
            {
                
                if (Input.mousePosition.y > posiBox.y - coll.size.y * 0.5f)
                {
                    if (Input.mousePosition.y < posiBox.y + coll.size.y * 0.5f)
                    {
                        isFocus = true;
                    }
                    else { isFocus = false; }
                }
                else { isFocus = false; }
            }
            else { isFocus = false; }
        }
        else { isFocus = false; }
    }
}
