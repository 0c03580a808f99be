/// <summary>
/// Three kinds of level: Level, Story and Bonus.
/// </summary>
public enum LevelType
{
	Level,
	Story,
	Bonus
}
