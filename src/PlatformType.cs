/// <summary>
/// Platform kinds, with Normal as the default value of zero.
/// </summary>
public enum PlatformType { Normal, Floating, Lake, Gap }
