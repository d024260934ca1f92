// Stand-in for Unity's engine: the social platform API (Social.localUser) and its namespaces.
namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string userName { get; }
		string id { get; }
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : ILocalUser
	{
		public string userName { get { return "Local Player"; } }
		public string id { get { return "local-player"; } }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	// Unity's Game Center platform (iOS only); src only imports the namespace.
	public class GameCenterPlatform { }
}

namespace UnityEngine
{
	public static class Social
	{
		public static SocialPlatforms.ILocalUser localUser { get; } = new SocialPlatforms.Impl.LocalUser();
	}
}
