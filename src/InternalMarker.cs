/// <summary>
/// Internal class with no members beyond an empty public constructor.
/// </summary>
internal class InternalMarker
{
	public InternalMarker ()
	{
	}
}
