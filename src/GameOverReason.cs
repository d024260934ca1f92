/// <summary>
/// Reasons a run can end, followed by the game's overall phase.
/// </summary>
public enum GameOverReason { ScreenCatch, DownHole, NoPower, DieTimer, MonsterCatch }
public enum GameState { Beginning, Normal, GameOver, Paused }
