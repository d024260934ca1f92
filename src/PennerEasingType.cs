/// <summary>
/// Curve families for Penner-style easing, from linear through back.
/// </summary>
public enum PennerEasingType
{
	Linear, Quadratic, Cubic, Quartic, Quintic, Sine, Exponential, Circular, Elastic, Bounce, Back
}
