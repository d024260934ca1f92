/*
 * Holds a character's meta data and background sprite; Setup does nothing.
 */
using UnityEngine;

public class CharacterMenu : MonoBehaviour
{
	public CharacterMeta characterMeta;
	
	public tk2dSprite backgroundSprite;

	public void Setup()
	{
	}
}
