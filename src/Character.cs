/*
 * Asset naming a character type, its sprite prefab and animation prefix; SetupFromAsset does
 * nothing, and GetMySpriteAnimator hands back the prefab.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Character : ScriptableObject {
	
	[SerializeField]
	public CharacterType characterType;
	
	[SerializeField]
	public GameObject characterSpritePrefab;
	
	[SerializeField]
	public string characterAnimationPrefix;
	
	public void SetupFromAsset() {
	}
	
	public GameObject GetMySpriteAnimator() {
		return characterSpritePrefab;
	}
	
}
