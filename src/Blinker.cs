/*
 * Toggles the sprite's visibility about once per interval while the time set by StartBlinking
 * counts down, then shows the sprite again when it runs out.
 */
using UnityEngine;

public class Blinker : MonoBehaviour
{
	private float _interval;
	private float _timer;
	private SpriteRenderer _spriteRenderer;
	
	void Start ()
	{
		_spriteRenderer = GetComponent<SpriteRenderer>();
		_timer = 0;
	}
	
	void Update ()
	{
		if (_timer > 0)
		{
			// The count of intervals left is rounded before and after this frame's decrement. With
			// interval 0.25, a timer going from 0.9 to 0.85 changes the count from 4 to 3, so
			// visibility flips.
			int lastCounter = Mathf.RoundToInt(_timer / _interval);
			_timer -= Time.deltaTime;
			int currentCounter = Mathf.RoundToInt(_timer / _interval);
			if (lastCounter != currentCounter)
			{
				_spriteRenderer.enabled = !_spriteRenderer.enabled;
			}
			// A blink can end on a hidden phase, so the last frame forces the sprite visible.
			if (_timer < 0)
			{
				_spriteRenderer.enabled = true;
			}
		}
	}

	public void StartBlinking(float duration, float interval)
	{
		_timer = duration;
		_interval = interval;
	}

	public void Reset()
	{
		if (_spriteRenderer != null)
		{
			_spriteRenderer.enabled = true;
		}
	}
}
