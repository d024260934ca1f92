/// <summary>
/// Background layer kinds, from mountains and clouds to stars and planets.
/// </summary>
public enum BackroundType { BackMountains, FrontMountains, Clouds, Hills, Stars, Planets }
