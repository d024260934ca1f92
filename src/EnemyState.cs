/* GENERAL */
public enum EnemyState { Dormant, Activated, Hit, Dead }
/// <summary>
/// Minion_None is last, so default(EnemyType) is Minion_Normal, not Minion_None.
/// </summary>
public enum EnemyType { Minion_Normal, Minion_Skittle, Minion_Bouncing, Minion_Spider, Minion_Cactus, Minion_UFO, Minion_None }
