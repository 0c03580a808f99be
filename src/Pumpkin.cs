/*
 * Pulses a packed sprite's alpha from 1 down to 0 and back up, each half cycle lasting
 * FadeDuration seconds.
 */
using UnityEngine;

public class Pumpkin : MonoBehaviour {
	public float FadeDuration;

	private float _fadeSpeed;
	private PackedSprite _spr;

	private bool _isFadeOut = true;
	private Color _fadingColor = Color.white;

	void Start () {
		_spr = GetComponent(typeof(PackedSprite)) as PackedSprite;
		// A FadeDuration of 2 gives 0.5 alpha per second; a duration of 0 makes the speed
		// infinite.
		_fadeSpeed = 1 / FadeDuration;
	}
	
	void Update () {
		if (_isFadeOut) {
			_fadingColor.a -= _fadeSpeed * Time.deltaTime;
			// Clamping before flipping direction keeps alpha inside 0..1 even when one frame
			// overshoots.
			if (_fadingColor.a < 0) {
				_isFadeOut = false;
                _fadingColor.a = 0;
			}
		}
		else {
			_fadingColor.a += _fadeSpeed * Time.deltaTime;
			if (_fadingColor.a > 1) {
				_isFadeOut = true;
                _fadingColor.a = 1;
            }
		}
		_spr.SetColor(_fadingColor);
	}
}
