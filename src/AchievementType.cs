/// <summary>
/// Kinds of achievement, covering distance, apples, play time, bounces, slides and multipliers.
/// </summary>
public enum AchievementType { MetersRan, ApplesCollected, MinutesPlayed, MinionBounce, MinionDoubleBounce, MinionTripleBounce, EnemyPowerSlide, MultiplierAchieved };
