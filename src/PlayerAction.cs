/// <summary>
/// Player actions with explicit values; 2 and 4 are unused, Dead is 10.
/// </summary>
public enum PlayerAction { Still, Running, Jumping = 3, Bouncing = 5, Landing, Gliding, FacePlanting, Falling, Dead }
public enum PowerUp { None, Bubble, Magnet, PowerSlide, Multiplier, MegaDate}
