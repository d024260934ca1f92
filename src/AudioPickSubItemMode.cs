/// <summary>
/// Ways of picking which sub-items of an audio item play.
/// </summary>
public enum AudioPickSubItemMode { Disabled, Random, RandomNotSameTwice, Sequence, SequenceWithRandomStart, AllSimultaneously, TwoSimultaneously, StartLoopSequenceWithFirst, RandomNotSameTwiceOddsEvens }
