/// <summary>
/// PlayerPrefs key names.
/// </summary>
public static class ggPlayerPrefs
{
	public const string USERNAME = "USERNAME";
}
