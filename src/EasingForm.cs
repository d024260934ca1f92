/// <summary>
/// Which end of an easing curve is eased: start, end or both.
/// </summary>
public enum EasingForm { In, Out, InOut }
