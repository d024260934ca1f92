/// <summary>
/// What a bounce rebounded from, with Nothing as the default value.
/// </summary>
public enum BounceOff { Nothing, Lake, Minion, Marker }
