/// <summary>
/// None is last, so default(LevelType) is Candyland, not None.
/// </summary>
public enum LevelType { Candyland, Desert, InSpace, None }
