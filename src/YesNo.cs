/// <summary>
/// Yes/no flag stored as an int in PlayerPrefs.
/// </summary>
public enum YesNo
{
	NO = 0,
	YES = 1
}
