/// <summary>
/// None is last at 3, so default(CharacterType) is Mellero, not None.
/// </summary>
public enum CharacterType { Mellero, Obaid, Shamma, None }
