using UnityEngine;

/// <summary>
/// Element of GameSceneManager.ScorePopUpPool: shows a score where an enemy died, rises for
/// Duration seconds of play, then frees itself.
/// </summary>
public class ScorePopUp : Fish
{
	public float RiseSpeed;
	public float Duration;

	private Transform _transform;
	private TextMesh _textMesh;
	private float _time;

	protected override void Awake()
	{
		base.Awake();
		_transform = transform;
		_textMesh = GetComponent<TextMesh>();
	}

	void Update()
	{
		_transform.Translate(0f, RiseSpeed * Time.deltaTime, 0f, Space.World);
		_time += Time.deltaTime;
		if (_time > Duration)
		{
			Free = true;
		}
	}

	/// <summary>
	/// Expects the position (Vector3), the text (string) and the kill multiplier (int, 0 for a
	/// single kill), in that order; the text already holds the multiplier.
	/// </summary>
	public override Collider Ready(params object[] arg)
	{
		_transform.position = (Vector3)arg[0];
		_textMesh.text = (string)arg[1];
		_time = 0f;
		return collider;
	}
}
