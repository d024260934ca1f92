/// <summary>
/// Easing curve shapes, from a hard step through quintic.
/// </summary>
public enum EasingType { Step, Linear, Sine, Quadratic, Cubic, Quartic, Quintic }
