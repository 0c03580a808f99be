/*
 * Sets up the boss arena. At start it fits the game camera and its view-area box, locks the
 * camera's X to a marker and hides environment particles. The first enable freezes camera Y and
 * starts the boss. A Reset game state clears that flag and restores camera freezing. DropIcicles
 * schedules random, delayed icicle drops on one side.
 */
using System.Collections;
using UnityEngine;

public class EmperorScene : MonoBehaviour, IEnableObject {
	private static EmperorScene _reference = null;

	public static EmperorScene Instance {
		get { return _reference; }
	}

	void Awake () {
		_reference = this;
	}

	public float CameraSize;
	public Transform CameraTr;
	public Transform CameraPosTr;
	public BoxCollider ViewAreaCollider;
	public EmperorBoss MyEmperorBoss;
	public FallingObject[] LeftIciclesArr;
	public FallingObject[] RightIciclesArr;

	private bool _battleStarted;
	private int _iciclesCount;

	void Start () {
		// Subscribing here pairs with the unsubscribe in OnDestroy, so a destroyed arena gets no
		// more state events.
		CoreManager.Instance.OnGameStateEvent += onGameState;
		CameraTr = GameSceneManager.Instance.GameCameraTransform;
		foreach (BoxCollider box in CameraTr.gameObject.GetComponentsInChildren<BoxCollider>())
			if (box.CompareTag(GameSceneManager.Instance.ViewAreaTag)) ViewAreaCollider = box;
		// The size grows by 0.2 for each unit the world width falls below 928; for example, width
		// 900 gives CameraSize + 5.6.
		CameraTr.camera.orthographicSize = CameraSize + .2f * (928 - CoreManager.Instance.WorldResolution.x);
		ViewAreaCollider.size = new Vector3(1500, 1050, 600);
		CameraController.Instance.FreezeAtX(CameraPosTr.position.x);
		GameSceneManager.Instance.EnvironmentParticleGo.SetActiveRecursively(false);
		// The left array's length sets the loop count for both sides.
		_iciclesCount = LeftIciclesArr.Length;
		if (_iciclesCount != RightIciclesArr.Length) {
			Debug.LogError("should be the same!");
		}
		StartCoroutine(iStart());
	}

	private IEnumerator iStart()
	{
		// Waits one physics step before snapping the camera X, so the snap lands after the first
		// fixed update.
		yield return new WaitForFixedUpdate();
		Vector3 tPos = CameraTr.position;
		tPos.x = CameraPosTr.position.x;
		CameraTr.position = tPos;	
	}
	
	protected virtual void OnDestroy() {
		CoreManager.Instance.OnGameStateEvent -= onGameState;
	}
	
	public void onGameState(GameState state)
	{
		if (state == GameState.Reset) {
			_battleStarted = false;
			CameraController.Instance.FreezeX();
			CameraController.Instance.StopFreezeY();
		}
	}

	public void DropIcicles(bool left)
	{
		for (int i = 0; i < _iciclesCount; i++) {
			// Each icicle has a 30% chance per call. It drops after a random 0 to 1.4 s delay, and
			// its index is passed on to the callback.
			if (Random.value < .3f) {
				if (left)
					WaitManager.Instance.Wait(Random.Range(0, 1.4f), enableLeftIcicle, i);
				else
					WaitManager.Instance.Wait(Random.Range(0, 1.4f), enableRightIcicle, i);
			}
		}
	}

	private void enableLeftIcicle(int id) {
		LeftIciclesArr[id].SetEnable(true);
		LeftIciclesArr[id].SetEnable(false);
	}
	private void enableRightIcicle(int id) {
		RightIciclesArr[id].SetEnable(true);
		RightIciclesArr[id].SetEnable(false);
	}

	#region IEnableObject implementation
	public void SetEnable (bool isEnable)
	{
		// Only the first enable starts the battle, until the Reset state resets it.
		if (isEnable && !_battleStarted) {
			_battleStarted = true;
			CameraController.Instance.FreezeAtY(CameraPosTr.position.y);
			MyEmperorBoss.StartAction(0);
		}
	}
	#endregion
}
