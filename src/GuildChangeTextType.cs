/// <summary>
/// Guild text fields that can change: Name = 0, Intro, Notice.
/// </summary>
public enum GuildChangeTextType
{
	Name = 0,
	Intro,
	Notice
}
