using UnityEngine;

[AddComponentMenu("NGUI/Examples/Unit HUD")]
public class UnitHUD : MonoBehaviour
{
	[SerializeField] Transform target;

	Transform mTrans;
	Camera mGameCam;
	Camera mUICam;

	void Start ()
	{
		mTrans = transform;
        mGameCam = Camera.main;
		mUICam = NGUITools.FindCameraForLayer(gameObject.layer);
	}

	void LateUpdate ()
	{
		// A destroyed target compares equal to null, so the HUD goes away together with its unit.
		if (target == null)
		{
			Destroy(gameObject);
			return;
		}

        // Offsets the anchor from the target before projecting it.
        Vector3 worldPos = new Vector3(target.position.x + 1.2f, target.position.y - 2, target.position.z);

        // An extra z step of 1 applies only when the target's yaw is between 90 and 240 degrees.
        if (target.eulerAngles.y > 90)
        {
            if (target.eulerAngles.y < 240)
            {
                worldPos.z += 1;
            }
        }

		// World position to viewport point
		Vector3 viewPos = mGameCam.WorldToViewportPoint(worldPos);

		// Viewport point to the point in the world that exists on the UI layer
		worldPos = mUICam.ViewportToWorldPoint(viewPos);

		// Overwrite the Z to eliminate possibility of rounding errors
		worldPos.z = 0f;

		// Update the screen position
		mTrans.position = worldPos;
	}
}
