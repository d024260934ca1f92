/*
 * Per-level minion entry: a prefab and its vertical offset.
 */
using UnityEngine;

[System.Serializable]
public class LevelEnemy : ScriptableObject
{
	[SerializeField]
	public GameObject prefab;
	[SerializeField]
	public float yOffset;

	public void SetupFromAsset()
	{
	}
}
