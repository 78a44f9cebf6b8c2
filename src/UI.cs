/*
 * Holds static input state for on-screen buttons. ButtonPick casts a ray from GUICam through the
 * mouse or a touch and records what it hits. Click marks a press on a collider, and after release
 * butt is 1 for exactly one call. The mouse path also stores the hit point in x, y, the hit
 * collider's position in x1, y1 and its name in button; when u0 is nonzero, only x and y are
 * updated.
 */
using UnityEngine;

public class UI : MonoBehaviour {

    
	public static int Click = 0;
    public static int butt = 0;

	public static float x = 0.0F;
	public static float y = 0.0F;
	
	public static float x1 = 0.0F;
	public static float y1 = 0.0F;

    public static bool TouchPad = false;

    public static string button = null;
    void Awake()
    {
        // Resets the static flag, selecting the mouse path until TouchPad is set true.
        TouchPad = false;
        
    }
    
    public static void ButtonPick (Camera GUICam, int u0)
    {
        if (TouchPad)
        {
            if (u0 == 0)
            {
                // With no finger down the release has been reported, so butt and button clear.
                if (Input.touchCount == 0)
                {
                    button = null;
                    butt = 0;
                }
                foreach (Touch touch in Input.touches)
                {
                    if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                    {
                        RaycastHit hit1;
                        // ScreenPointToRay uses only x and y, so the -100 has no effect.
                        Ray ray1 = GUICam.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, -100));
                        // The return value is unused; on a miss hit1.collider stays null, which
                        // the next check relies on.
                        Physics.Raycast(ray1, out hit1);



                        if (hit1.collider != null)
                        {

                            if (Click == 0)
                            {
                                Click = 1;
                            }
                        }
                    }
                    else
                    {

                        // The touch path never assigns button; it only clears it.
                        if (Click == 1)
                        {
                            butt = 1;
                            Click = 0;
                        }
                        else
                        {
                            button = null;
                            butt = 0;
                        }
                    }

                }

            }

        }


        else
        {


            if (u0 == 0)
            {
                if (Input.GetMouseButton(0))
                {
                    RaycastHit hit1;
                    Ray ray1 = GUICam.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -100));
                    Physics.Raycast(ray1, out hit1);

                    if (hit1.collider != null)
                    {

                        x = hit1.point.x;
                        y = hit1.point.y;

                        x1 = hit1.collider.transform.position.x;
                        y1 = hit1.collider.transform.position.y;

                        button = hit1.collider.name;

                        if (Click == 0)
                        {
                            Click = 1;
                        }
                    }
                }
                else
                {

                    // Trace: a press on a collider sets Click to 1. The first call after release
                    // sets butt to 1 and Click to 0, and the next call, finding Click at 0, clears
                    // butt and button.
                    if (Click == 1)
                    {
                        butt = 1;
                        Click = 0;
                    }
                    else
                    {
                        button = null;
                        butt = 0;
                    }
                }
            }
            else
            {

                RaycastHit hit1;
                Ray ray1 = GUICam.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -100));
                // Called with u0 nonzero, x and y follow the mouse with no button needed. On a
                // miss, hit1.point is the zero vector, so both become 0.
                Physics.Raycast(ray1, out hit1);
              

                x =hit1.point.x;
                y = hit1.point.y;
               

            }
        }
    }
}
