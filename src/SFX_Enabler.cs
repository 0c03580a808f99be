/*
 * Plays a sound effect when a collider with the enable tag enters the trigger. It uses fixed pan,
 * transform-following or mono playback, whichever flag is set first. Only the following mode keeps
 * a playing id, and a collider with the disable tag leaving stops that sound.
 */
using UnityEngine;

public class SFX_Enabler : MonoBehaviour {
	public int SFX_Id = -1;
	public bool StaticStereo = true;
	public bool DynamicStereo;
	public bool Mono;
	public Tags EnableTag;
    public Tags DisableTag;

	private int _playingId = -1;
	private Transform _transform;
	private string _sEnableTag, _sDisableTag;

	void Awake () {
		_transform = transform;
		// A tag left as Untagged leaves its string null.
		if (EnableTag != Tags.Untagged)
			_sEnableTag = EnableTag.ToString();
        if (DisableTag != Tags.Untagged)
            _sDisableTag = DisableTag.ToString();
	}

	protected void OnTriggerEnter(Collider c) {
		if (c.CompareTag(_sEnableTag)) {
			if (StaticStereo)
				SoundManager.Instance.PlaySFX(SFX_Id, 1, _transform.position.x);
			else if (DynamicStereo)
				_playingId = SoundManager.Instance.PlaySFX(SFX_Id, 1, _transform);
			else if (Mono)
				SoundManager.Instance.PlaySFX(SFX_Id, 1);
		}
	}

	protected void OnTriggerExit(Collider c) {
		// _playingId is only set by dynamic playback, so only that mode is ever stopped here.
		if (_playingId >= 0 && c.CompareTag(_sDisableTag)) {
			SoundManager.Instance.StopSFX(_playingId);
			_playingId = -1;
		}
	}
}
