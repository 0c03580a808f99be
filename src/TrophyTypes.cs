/// <summary>
/// Enumerates five names, numbered in order from Time (0) to Puzzle (4).
/// </summary>
public enum TrophyTypes
{
	Time,
	Coin,
	Heart,
	Diamond,
	Puzzle
}
