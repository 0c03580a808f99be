/// <summary>
/// Enumerates fourteen names, numbered in order from Untagged (0) to Block (13).
/// </summary>
public enum Tags
{
	Untagged,
	Platform,
	Obstacle,
	Enemy,
	Reseter,
	CloseArea,
	ViewArea,
	FarArea,
	reserve2,
	Elevator,
	MainCharacter,
	Bomb,
	Fish,
	Block
}
