/*
 * A drag-to-scroll container: a mouse drag moves its local position by the pointer's pixel delta.
 * After release, the last delta keeps coasting and shrinks by 15% a frame until it is under 0.01.
 * Horizontal scrolling is clamped between 0 and minus the last child's x.
 */
using UnityEngine;
using UnityEngine.UI;

public class pScroll : MonoBehaviour
{
    public bool isVert = false;
    bool isTapDown = false;
    Vector3 lastPos;

    float dSlow = 0;



	void Start ()
    {
        gameObject.SetActive(false);
	}
	

    public void show ()
    {
        gameObject.SetActive(true);
    }
    public void hide ()
    {
        // Clearing dSlow stops leftover coasting when the list is shown again.
        dSlow = 0;
        gameObject.SetActive(false);
    }

	void Update ()
    {
        //// check click /////
        if(Input.GetMouseButtonDown(0))
        { 
            lastPos = Input.mousePosition;
            Vector3 pos = Camera.main.ScreenToWorldPoint(lastPos);

            // Horizontal lists only take drags that start between world y -3.5 and 3.3.
            if(isVert || (pos.y>-3.5f && pos.y<3.3f) )
                isTapDown = true;
        }
        if(Input.GetMouseButtonUp(0))
        {
            isTapDown = false;
        }

        Vector2 d = new Vector2( Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y") );

        ////// drag ////
        if(isTapDown && d.magnitude!=0)
        {
            Vector3 dd = Input.mousePosition;
            dd -= lastPos;
            lastPos = Input.mousePosition;

            if(isTapDown)
            {
                if(!isVert) dSlow = dd.x;
                else dSlow = dd.y;
                
                stepScroll(dSlow);
            }
        }

        ////// slow ///
        else if(Mathf.Abs(dSlow)>0.01f)
        {
            stepScroll(dSlow);
            // A 10-pixel last step coasts about 67 pixels in total, since 10 / (1 - 0.85) ≈ 67.
            dSlow *= .85f;
        }
	}
    void stepScroll (float dMove)
    {
        Vector3 pos = transform.localPosition;
        // At least one child must exist here.
        GameObject lastItem = transform.GetChild(transform.childCount-1).gameObject;

        if(!isVert)
        {
            pos.x += dMove;

            if(pos.x>0) pos.x = 0;

            float xLast = lastItem.transform.localPosition.x;
            if(pos.x < -xLast) pos.x = -xLast;
        }
        else
        {
            pos.y += dMove;
        }

        transform.localPosition = pos;
    }

}
