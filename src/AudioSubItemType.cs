/// <summary>
/// An audio sub-item is either a clip or another item.
/// </summary>
public enum AudioSubItemType { Clip, Item }
