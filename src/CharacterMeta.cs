/*
 * Describes one selectable character: its type, display and asset names, per-store product IDs and
 * a purchase state. SetupFromAsset has to run before the state or iapProductID are read. It picks
 * the product ID for the running platform, builds a save prefix from the character type, and
 * derives the runtime state from the asset's initial state and any saved purchase. UnlockCharacter
 * then makes the character available and saves the purchase under that same prefix.
 */
using UnityEngine;

[System.Serializable]
public class CharacterMeta : ScriptableObject {
	
	[SerializeField]
	public CharacterType characterType;
	
	[SerializeField]
	public string characterDisplayName;
	
	[SerializeField]
	public string characterAssetName;
	
	[SerializeField]
	public string iapProductIDApple;
	
	[SerializeField]
	public string iapProductIDAndroid;
	
	[SerializeField]
	public CharacterState initialState;
	
	public string iapProductID {get;private set;}
	
	public CharacterState characterState;
	
	private string saveTagPrefix = string.Empty;
	
	public void SetupFromAsset () {
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			iapProductID = iapProductIDApple;
		} else if (Application.platform == RuntimePlatform.Android) {
			iapProductID = iapProductIDAndroid;
			
		} else {
			// Every platform other than iOS and Android, the editor included, uses the Apple
			// product ID.
			iapProductID = iapProductIDApple;
		}
		
		saveTagPrefix = string.Empty+characterType+"_";
		
		// handle initial state
		if (initialState == CharacterState.ComingSoon) {
			characterState = CharacterState.ComingSoon;
		} else if (initialState == CharacterState.Available) {
			// Available in the asset means free, so it maps to the Available runtime state without
			// consulting saves.
			characterState = CharacterState.Available;
		} else {
			if (SaveModule.LoadHasBoughtCharacter(saveTagPrefix)) {
				characterState = CharacterState.Available;
			} else {
				characterState = CharacterState.Locked;
			}
		}
		
		Debug.Log("CharacterMeta "+characterType+" has state: '"+characterState+"', iapProductID: '"+iapProductID+"'");
	}
	
	public void UnlockCharacter () {
		if (characterState == CharacterState.ComingSoon) {
			Debug.LogWarning("Trying to unlock a coming soon character! "+name);
			return;
		}
		
		characterState = CharacterState.Available;
		SaveModule.SaveHasBoughtCharacter(true, saveTagPrefix);
	}
}
