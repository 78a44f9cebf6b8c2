using UnityEngine;

public class TouchCamera: MonoBehaviour {
	
	/* For multi touch panning, zooming, and rotation of the camera */

	private Vector2 oldTouchVector; //Holds the touches
	private float oldTouchDistance;
	private Vector2?[] oldTouchPositions = { null, null }; //Holds the finger positions

	void Update ()
	{
		//Input for zero touches
		if (Input.touchCount == 0)
		{
			oldTouchPositions[0] = null;
			oldTouchPositions[1] = null;
		}

		//Input for one finger input - pan
		else if (Input.touchCount == 1)
		{
			// One finger after none or after two only records the start point, so the camera does
			// not jump by the gap between the old and new finger.
			if (oldTouchPositions[0] == null || oldTouchPositions[1] != null)
			{
				oldTouchPositions[0] = Input.GetTouch(0).position;
				oldTouchPositions[1] = null;
			}
			else
			{
				Vector2 newTouchPosition = Input.GetTouch(0).position;
				// World units per pixel is 2 * orthographicSize / pixelHeight. With size 5 and
				// height 1000, a 100 px drag moves the camera 1 unit, against the drag.
				transform.position = transform.position + transform.TransformDirection((Vector3)((oldTouchPositions[0] - newTouchPosition) * GetComponent<Camera>().orthographicSize / GetComponent<Camera>().pixelHeight*2)); // scale on zoom

				oldTouchPositions[0] = newTouchPosition;
			}
		}

		//Input for two finger input - zoom
		else
		{
			if (oldTouchPositions[1] == null)
			{
				oldTouchPositions[0] = Input.GetTouch(0).position;
				oldTouchPositions[1] = Input.GetTouch(1).position;
				oldTouchVector = (Vector2)(oldTouchPositions[0] - oldTouchPositions[1]);
				oldTouchDistance = oldTouchVector.magnitude;
			}
			else
			{
				Vector2 screen = new Vector2(GetComponent<Camera>().pixelWidth, GetComponent<Camera>().pixelHeight);

				Vector2[] newTouchPositions = {
					Input.GetTouch(0).position,
					Input.GetTouch(1).position
				};
				Vector2 newTouchVector = newTouchPositions[0] - newTouchPositions[1];
				float newTouchDistance = newTouchVector.magnitude;

				// The sum of both fingers minus the screen size is twice the midpoint's offset
				// from centre. Shifting here, then rotating and zooming, then shifting back by the
				// new midpoint keeps the spot between the fingers under them.
				transform.position += transform.TransformDirection((Vector3)((oldTouchPositions[0] + oldTouchPositions[1] - screen) * GetComponent<Camera>().orthographicSize / screen.y));
				// The cross product over both lengths is the sine of the turn between the finger
				// vectors. The clamp keeps Asin in range despite rounding, and dividing by Deg2Rad
				// turns radians into degrees.
				transform.localRotation *= Quaternion.Euler(new Vector3(0, 0, Mathf.Asin(Mathf.Clamp((oldTouchVector.y * newTouchVector.x - oldTouchVector.x * newTouchVector.y) / oldTouchDistance / newTouchDistance, -1f, 1f)) / Mathf.Deg2Rad));
				// Spreading the fingers shrinks orthographicSize: going from 200 px to 400 px
				// apart halves it, zooming in.
				GetComponent<Camera>().orthographicSize *= oldTouchDistance / newTouchDistance;
				transform.position -= transform.TransformDirection((newTouchPositions[0] + newTouchPositions[1] - screen) * GetComponent<Camera>().orthographicSize / screen.y);

				oldTouchPositions[0] = newTouchPositions[0];
				oldTouchPositions[1] = newTouchPositions[1];
				oldTouchVector = newTouchVector;
				oldTouchDistance = newTouchDistance;
			}
		}
	}
}
