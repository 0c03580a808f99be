using UnityEngine;

/// <summary>
/// Plays effects (SFX) on a small pool of sources, one music and one ambient (SEN) loop.
/// A played effect is known by its source id; -1 means nothing plays (effects off or no free
/// source) and is ignored by the calls that take an id.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public AudioClip[] SFXClipsArr;
	public AudioClip[] MusicClipsArr;
	public AudioClip[] SENClipsArr;	// one per BackScnenNames
	public int SFXSourcesCount = 8;
	
	[HideInInspector]
	public Transform AudioListenerTransform;
	
	private AudioSource[] _sfxSourcesArr;
	private Transform[] _followTrArr;
	private float[] _sfxVolumesArr;
	private AudioSource _musicSource, _senSource;
	
	private string _sfxSenVolumeString = "SFX_SENVolume";
	private string _musicVolumeString = "MusicVolume";
	
	#region - Singleton -
	private static SoundManager _reference = null;
	public static SoundManager Instance { get { return _reference; } }
	
	void Awake()
	{
		_reference = this;
		
		_sfxSourcesArr = new AudioSource[SFXSourcesCount];
		_followTrArr = new Transform[SFXSourcesCount];
		_sfxVolumesArr = new float[SFXSourcesCount];
		for (int i = 0; i < SFXSourcesCount; i++)
			_sfxSourcesArr[i] = gameObject.AddComponent<AudioSource>();
		
		_musicSource = gameObject.AddComponent<AudioSource>();
		_musicSource.loop = true;
		_senSource = gameObject.AddComponent<AudioSource>();
		_senSource.loop = true;
	}
	#endregion
	
	#region - Volumes -
	/// <summary> Effects and ambient: 0 (off) or 1, kept in PlayerPrefs. </summary>
	public float SFX_SENVolume
	{
		get { return PlayerPrefs.GetFloat(_sfxSenVolumeString, 1); }
		set { PlayerPrefs.SetFloat(_sfxSenVolumeString, value); }
	}
	
	/// <summary> Music: 0 (off) or 1, kept in PlayerPrefs. </summary>
	public float MusicVolume
	{
		get { return PlayerPrefs.GetFloat(_musicVolumeString, 1); }
		set { PlayerPrefs.SetFloat(_musicVolumeString, value); }
	}
	#endregion
	
	#region - SFX -
	public int PlaySFX(int id, float volume = 1)
	{
		if (SFX_SENVolume == 0)
			return -1;
		
		for (int i = 0; i < _sfxSourcesArr.Length; i++)
		{
			if (!_sfxSourcesArr[i].isPlaying)
			{
				_followTrArr[i] = null;
				_sfxVolumesArr[i] = volume;
				_sfxSourcesArr[i].clip = SFXClipsArr[id];
				_sfxSourcesArr[i].volume = volume;
				_sfxSourcesArr[i].pitch = 1;
				_sfxSourcesArr[i].pan = 0;
				_sfxSourcesArr[i].Play();
				return i;
			}
		}
		return -1;
	}
	
	/// <summary> Stereo from x against the listener, fixed while it plays. </summary>
	public int PlaySFX(int id, float volume, float x)
	{
		int sourceId = PlaySFX(id, volume);
		if (sourceId >= 0)
			_sfxSourcesArr[sourceId].pan = getPan(x);
		return sourceId;
	}
	
	/// <summary> Stereo that follows the transform while it plays. </summary>
	public int PlaySFX(int id, float volume, Transform followTr)
	{
		int sourceId = PlaySFX(id, volume, followTr.position.x);
		if (sourceId >= 0)
			_followTrArr[sourceId] = followTr;
		return sourceId;
	}
	
	public void StopSFX(int sourceId)
	{
		if (sourceId >= 0)
			_sfxSourcesArr[sourceId].Stop();
	}
	
	public void SetSFXPitch(int sourceId, float pitch)
	{
		if (sourceId >= 0)
			_sfxSourcesArr[sourceId].pitch = pitch;
	}
	
	/// <summary> Scales the volume the effect was played with. </summary>
	public void SetSFXUserVolume(int sourceId, float userVolume)
	{
		if (sourceId >= 0)
			_sfxSourcesArr[sourceId].volume = _sfxVolumesArr[sourceId] * userVolume;
	}
	
	public bool IsPlayingSFX(int sourceId)
	{
		return sourceId >= 0 && _sfxSourcesArr[sourceId].isPlaying;
	}
	
	// -1 at the listener's left edge of the view, 1 at its right edge
	private float getPan(float x)
	{
		if (!AudioListenerTransform)
			return 0;
		return Mathf.Clamp((x - AudioListenerTransform.position.x) * 2 / CoreManager.Instance.WorldResolution.x, -1, 1);
	}
	
	void Update()
	{
		for (int i = 0; i < _followTrArr.Length; i++)
		{
			if (_followTrArr[i] && _sfxSourcesArr[i].isPlaying)
				_sfxSourcesArr[i].pan = getPan(_followTrArr[i].position.x);
		}
	}
	#endregion
	
	#region - Music / SEN -
	public void PlayMusic(int id)
	{
		if (MusicVolume > 0)
		{
			_musicSource.clip = MusicClipsArr[id];
			_musicSource.Play();
		}
	}
	
	public void StopMusic()
	{
		_musicSource.Stop();
	}
	
	/// <summary> Plays the ambient loop of a back scene (BackScnenNames id). </summary>
	public void PlaySEN(int id)
	{
		if (SFX_SENVolume > 0)
		{
			_senSource.clip = SENClipsArr[id];
			_senSource.Play();
		}
	}
	
	public void StopSEN()
	{
		_senSource.Stop();
	}
	#endregion
}
