/*
 * Holds what LevelIcon fills in: trophy objects, the lock icon, and timer and score digit sprites.
 */
using UnityEngine;

public class LevelIconRef : MonoBehaviour
{
	public GameObject CoinTrophy;
	public GameObject DiamondTrophy;
	public GameObject HeartTrophy;
	public GameObject PuzzleTrophy;
	public GameObject TimeTrophy;
	
	public GameObject LockIcon;
	
	public PackedSprite[] TimerDigitsArr;
	public PackedSprite[] ScoreDigitsArr;
}
