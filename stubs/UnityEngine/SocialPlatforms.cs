// Stand-in for the game engine's UnityEngine.SocialPlatforms namespace, part of the engine stand-in; the game only imports it.
namespace UnityEngine.SocialPlatforms
{
	internal static class SocialPlatformsNamespace { }
}
