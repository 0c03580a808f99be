/*
 * Holds inspector-set values for one level: ids, times, music, facing, start and boundary
 * transforms, and backdrop scene.
 */
using UnityEngine;

public class LevelData : MonoBehaviour
{
	public int StoryLevelId = -2;

	public int LevelTrophyTime;

	public int LevelMaxTime;

	public int MusicId;

	public bool IsCharacterFaceRight = true;

	public Transform StartPositionTr;

	public Transform RestrictDown;

	public Transform RestrictLeft;

	public Transform RestrictRight;

	public BackScnenNames BackScene;
}
