/*
 * Follows the player's height at trackFactor of its world y, clamped at 0, except during the
 * tutorial intro.
 */
using UnityEngine;

public class MelleroYTracker : MonoBehaviour
{
	public float trackFactor = 0.45f;
	private void Update()
	{
		if (!DataModule.tutorialIntroOn)
		{
			float targetY = GameManager.Instance.playerMover.transform.position.y;
			// For example, a player at y 200 with 0.45 gives 90; any negative y clamps to 0.
			targetY *= trackFactor;

			targetY = Mathf.Max(0, targetY);

			Vector3 localPos = transform.localPosition;
			localPos.y = targetY;
			transform.localPosition = localPos;
		}
	}

	public void Reset()
	{
		Vector3 pos = transform.localPosition;
		pos.y = 0;
		transform.localPosition = pos;
	}
}
