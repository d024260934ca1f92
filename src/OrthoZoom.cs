/*
 * Eases the camera's orthographic size toward a target at speed units per second. At the same time
 * it moves heightMoveTransform's local y toward a paired target at a rate chosen so both arrive
 * together. StartZoom sets both targets and the rate, and an extra speed factor of 0 jumps
 * straight there.
 */
using UnityEngine;

public class OrthoZoom : MonoBehaviour
{
	public float speed;
	public Transform heightMoveTransform;
	
	private float _zoomTo;
	private float _moveTo;
	private float _moveSpeed;
	/// <summary>
	/// Stays 0 until StartZoom runs, so Update moves neither value before the first call.
	/// </summary>
	private float _extraSpeedFactor;

	private void Awake()
	{
		_zoomTo = Camera.main.orthographicSize;
	}

	private void Update()
	{
		float netSpeed = speed * _extraSpeedFactor;
		float netMoveSpeed = _moveSpeed * _extraSpeedFactor;

		float curZoom = GetComponent<Camera>().orthographicSize;
		if (curZoom < _zoomTo)
		{
			curZoom += netSpeed * Time.smoothDeltaTime;
			curZoom = Mathf.Min(curZoom, _zoomTo);
		}
		else if (curZoom > _zoomTo)
		{
			curZoom -= netSpeed * Time.smoothDeltaTime;
			curZoom = Mathf.Max(curZoom, _zoomTo);
		}
		GetComponent<Camera>().orthographicSize = curZoom;

		Vector3 curPos = heightMoveTransform.localPosition;
		if (curPos.y < _moveTo)
		{
			curPos.y += netMoveSpeed * Time.smoothDeltaTime;
			curPos.y = Mathf.Min(curPos.y, _moveTo);
		}
		else if (curPos.y > _moveTo)
		{
			curPos.y -= netMoveSpeed * Time.smoothDeltaTime;
			curPos.y = Mathf.Max(curPos.y, _moveTo);
		}
		heightMoveTransform.localPosition = curPos;
	}

	public void StartZoom(float zoom, float extraSpeedFactor = 1.0f)
	{
		// 480 zoom -> 20
		float moveOffset = zoom - 480.0f;
		// The height target is zoom minus 460: zoom 600 gives 140.
		moveOffset += 20.0f;
		StartZoom(zoom, moveOffset, extraSpeedFactor);
	}

	private void StartZoom(float zoom, float move, float extraSpeedFactor = 1.0f)
	{
		_zoomTo = zoom;
		_moveTo = move;
		_extraSpeedFactor = extraSpeedFactor;
		// A factor of 0 would leave Update moving at zero speed, so the targets are applied at
		// once instead.
		if (extraSpeedFactor == 0)
		{
			GetComponent<Camera>().orthographicSize = zoom;
			
			Vector3 pos = heightMoveTransform.localPosition;
			pos.y = move;
			heightMoveTransform.localPosition = pos;
		}

		// The height rate is scaled to the zoom's travel time. For zoom 480 to 600 at speed 60,
		// the zoom takes 2 s, so a height change of 20 to 140 also runs at 60 per second.
		float neededTime = Mathf.Abs(GetComponent<Camera>().orthographicSize - zoom) / speed;
		_moveSpeed = Mathf.Abs(heightMoveTransform.localPosition.y - move) / neededTime;
	}
}
