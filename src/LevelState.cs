/// <summary>
/// Selection state of a level: available, locked or coming soon.
/// </summary>
public enum LevelState { Available, Locked, ComingSoon }
