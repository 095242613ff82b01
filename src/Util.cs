/*
 * Collects the screen positions where a press started this frame, in GUI coordinates with the
 * origin at the top left.
 */
using UnityEngine;
using System.Collections.Generic;

// This script just holds some extra methods to avoid unnecessary repetition.
public class Util : MonoBehaviour {
	
	public static float IgnoreInputTime = 0f;
	
    public static List<Vector3> GetTouchDownPositions()
    {
        List<Vector3> positions = new List<Vector3>();

        // While IgnoreInputTime is positive no presses are reported.
        if (IgnoreInputTime > 0f)
        	return positions;

        // Android and iOS players report every touch that began this frame; other platforms report
        // the left mouse button only on the frame it goes down.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.phase == TouchPhase.Began)
                    positions.Add(new Vector3(touch.position.x, Screen.height - touch.position.y));
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 pos = Input.mousePosition;
                pos.y = Screen.height - pos.y;

                positions.Add(pos);
            }
        }

        return positions;
    }

}
