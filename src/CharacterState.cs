/// <summary>
/// Selection state of a character: available, locked or coming soon.
/// </summary>
public enum CharacterState { Available, Locked, ComingSoon }
