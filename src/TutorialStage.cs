/// <summary>
/// Unknown is -1, so default(TutorialStage) is FirstJump, not Unknown.
/// </summary>
public enum TutorialStage { Unknown = -1, FirstJump, DoubleJump, JumpAndGlide, DoubleJumpAndGlide, FillPowerMeter, AvoidStuff, FacePlant }
