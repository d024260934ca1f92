/*
 * While the game runs, jitters the local position around its Awake position for shakeDuration,
 * never dropping below the original y. Each fresh shake plays a random roar and vibrates the
 * device when vibration is on. It repeats every 3.5 to 6 seconds while shaking continues.
 */
using UnityEngine;

public class Screenshake : MonoBehaviour
{
	public float shakeAmount = 20;
	public float shakeDuration = 2;
	
	private float vibrateTimer;
	private float shakeTimer;
	private Vector3 originalPosition;

	void Awake()
	{
		originalPosition = transform.localPosition;
	}

	void Start()
	{
		shakeTimer = 0;
		vibrateTimer = 1;
	}
	
	void Update()
	{
		if (!GameManager.Instance.IsGameRunning())
		{
			return;
		}
		if (shakeTimer > 0)
		{
			Vector3 localPos = transform.localPosition;
			Vector3 newPos = Random.insideUnitSphere * shakeAmount;
			
			localPos.x = originalPosition.x + newPos.x;
			localPos.y = originalPosition.y + newPos.y;
			// Clamping y to the original keeps the shake from ever pushing the view downward.
			localPos.y = Mathf.Max(originalPosition.y, localPos.y);
			
			transform.localPosition = localPos;
			shakeTimer -= Time.deltaTime;
		}
		else
		{
			transform.localPosition = originalPosition;
		}

		if (vibrateTimer > 0)
		{
			vibrateTimer -= Time.deltaTime;
			
			// The countdown runs only while positive. A repeat roar fires only if shaking is still
			// on when it crosses zero; otherwise it stays negative until the next Vibrate.
			if (vibrateTimer < 0 &&
			    shakeTimer > 0)
			{
				Vibrate();
			}
		}
	}

	public void StartShaking()
	{
		if (!GameManager.Instance.IsGameRunning())
		{
			return;
		}
		// Restarting an active shake only extends its duration, with no extra roar.
		if (shakeTimer <= 0)
		{
			Vibrate();
		}
		shakeTimer = shakeDuration;
	}

	public void StopShaking()
	{
		shakeTimer = 0;
		// A negative timer stops the repeat countdown entirely.
		vibrateTimer = -1;
	}

	private void Vibrate()
	{
		// Integer Random.Range excludes its maximum, so the suffix is 1, 2 or 3.
		int soundIndex = Random.Range(1,4);
		AudioController.Play(DataModule.monsterRoarSFXName + soundIndex);
		
		if (DataModule.vibrationOn)
		{
			Handheld.Vibrate();
		}
		
		vibrateTimer = Random.Range(3.5f, 6);
	}
}
