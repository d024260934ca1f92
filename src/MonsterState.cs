/// <summary>
/// Monster movement phases, with separate start-sequence approach and retreat.
/// </summary>
public enum MonsterState { Still, StartSequenceApproaching, StartSequenceRetreating, Approaching, Retreating }
