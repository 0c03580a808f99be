/*
 * Fills a level select icon from MainManager's saved data: hides the lock for unlocked levels and,
 * for levels not of Story type, shows earned trophies and writes the best time and score into
 * digit sprites by picking animation frames.
 */
using UnityEngine;

public class LevelIcon : MonoBehaviour
{
	
	public int LevelId;
	public LevelIconRef MyRef;
	public Effect MyEffect;
	
	public string LevelName
	{
		get
		{
			return LevelId.ToString();
		}
	}
	
	void Start ()
	{
		if(MainManager.Instance.IsLevelUnlocked(LevelId))
			MyRef.LockIcon.SetActiveRecursively(false);
		
		if(MainManager.Instance.LevelTypesArr[LevelId] != LevelType.Story)
		{
			if(MyRef.TimeTrophy)	MyRef.TimeTrophy.active = MainManager.Instance.GetLevelTrophyState(LevelId, (int)TrophyTypes.Time);
			if(MyRef.CoinTrophy)	MyRef.CoinTrophy.active = MainManager.Instance.GetLevelTrophyState(LevelId, (int)TrophyTypes.Coin);
			if(MyRef.HeartTrophy)	MyRef.HeartTrophy.active = MainManager.Instance.GetLevelTrophyState(LevelId, (int)TrophyTypes.Heart);
			if(MyRef.DiamondTrophy)	MyRef.DiamondTrophy.active = MainManager.Instance.GetLevelTrophyState(LevelId, (int)TrophyTypes.Diamond);
			if(MyRef.PuzzleTrophy)	MyRef.PuzzleTrophy.active = MainManager.Instance.GetLevelTrophyState(LevelId, (int)TrophyTypes.Puzzle);
			
			// Time becomes hundredths of a second, written least significant first into digits 0
			// to 4 as m:ss.hh; 83.45 s gives 8345, shown as 1:23.45, with digit 3 taken mod 6 for
			// tens of seconds.
			int numToShow = Mathf.RoundToInt(MainManager.Instance.GetLevelTime(LevelId)*100);
			// A zero time or score leaves the digits untouched.
			if(numToShow > 0)
			{
				for (int i = 0; i < MyRef.TimerDigitsArr.Length; i++) 
				{
					MyRef.TimerDigitsArr[i].PlayAnim(0);
				}
				
				MyRef.TimerDigitsArr[0].SetCurFrame(numToShow % 10);
				numToShow/=10;
				MyRef.TimerDigitsArr[1].SetCurFrame(numToShow % 10);
				numToShow/=10;
				MyRef.TimerDigitsArr[2].SetCurFrame(numToShow % 10);
				numToShow/=10;
				MyRef.TimerDigitsArr[3].SetCurFrame(numToShow % 6);
				numToShow/=6;
				MyRef.TimerDigitsArr[4].SetCurFrame(numToShow % 10);
				
				for (int i = 0; i < MyRef.TimerDigitsArr.Length; i++) 
				{
					MyRef.TimerDigitsArr[i].PauseAnim();
				}
			}
			
			numToShow = MainManager.Instance.GetLevelScore(LevelId);
			if(numToShow > 0)
			{
				// Every score digit is written, so unused high digits show 0.
				for (int i = 0; i < MyRef.ScoreDigitsArr.Length; i++) 
				{
					MyRef.ScoreDigitsArr[i].PlayAnim(0);
					MyRef.ScoreDigitsArr[i].SetCurFrame(numToShow % 10);
					MyRef.ScoreDigitsArr[i].PauseAnim();
					numToShow/=10;
				}
			}
		}
	}
}
