using UnityEngine;

public class GameCameraMover : MonoBehaviour
{
	public void Reset()
	{
		Vector3 pos = transform.position;
		pos.x = 0;
		transform.position = pos;
	}

	private void Update()
	{
		if (!GameManager.Instance.IsGameRunning())
		{
			return;
		}
		if (GameManager.Instance.playerMover.initialRunIn)
		{
			return;
		}
		Vector3 pos = transform.position;
		// Keeps the player at the fraction melleroScreenPos of the screen width. At 0.3, the
		// camera centre sits 0.2 of a screen width ahead of the player.
		pos.x = GameManager.Instance.playerMover.transform.position.x + UtilityFunctions.GetCamWorldWidth() * (0.5f - GameBalancing.melleroScreenPos);
		transform.position = pos;
	}
}
