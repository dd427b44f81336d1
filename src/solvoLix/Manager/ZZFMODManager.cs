/*
 * Plays FMOD Studio sound events by name, turning each name into an event name and delay through
 * the sound table in ZZDataContainer_163. Background music uses one event instance at a time, and
 * the last name played is kept so the same track is not restarted. Looping effects are kept in a
 * dictionary keyed by sound name so StopEffect can stop and release them, while one-shot effects
 * are played and not kept. Music and effect volumes are stored here, and the fade coroutines
 * change the music instance's volume on each fixed update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace solvoLix.Manager
{
	public class ZZFMODManager : MonoBehaviour {
	    static ZZFMODManager instance = null;
	    /// <summary>
	    /// Returns the cached instance, or else the first one found in the scene, or else a new
	    /// GameObject with this component that survives scene loads.
	    /// </summary>
	    public static ZZFMODManager Instance
	    {
	        get
	        {
	            if (instance == null)
	            {
	                instance = UnityEngine.Object.FindObjectOfType(typeof(ZZFMODManager)) as ZZFMODManager;
	            }
	            if (instance == null)
	            {
	                var fmodManagerObj = new GameObject("FMODManager");
	                instance = fmodManagerObj.AddComponent<ZZFMODManager>();
	                DontDestroyOnLoad(fmodManagerObj);
	            }
	            return instance;
	        }

	    }
	    /// <summary>
	    /// Clears the static reference on quit, so Instance will not hand out a destroyed object.
	    /// </summary>
	    void OnApplicationQuit()
	    {
	        instance = null;
	        Destroy(gameObject);
	    }

	    FMOD.Studio.EventInstance bgmEvent;
	    string lastPlayedBGMName = string.Empty;    
	    public float currentBGMVolume = 0.5f;
	    public float currentEffectVolume = 0.5f;
	    Dictionary<string, FMOD.Studio.EventInstance> loopEffectSounds = new Dictionary<string, FMOD.Studio.EventInstance>();
	    /// <summary>
	    /// Returns early when the name is not in the table, when it matches the last track played,
	    /// or when the music volume is 0 or below. Otherwise the previous instance fades out and is
	    /// released before the new one starts at currentBGMVolume.
	    /// </summary>
	    public void PlayBGM(string _name, bool _isLoop = true, float _volume = 1.0f, float _pitch = 1.0f)
	    {		    
		    if(FindEventName(_name) == null || lastPlayedBGMName == FindEventName(_name).eventName)
			    return;

		    if(currentBGMVolume <= 0)
			    return;

		    lastPlayedBGMName = FindEventName(_name).eventName;		
		    if(bgmEvent != null)
		    {
			    bgmEvent.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT );
			    bgmEvent.release();
		    }
					
		    bgmEvent = FMOD_StudioSystem.instance.GetEvent(lastPlayedBGMName);
		    if(bgmEvent == null)
			    Debug.LogWarning("not found bgm event : " + lastPlayedBGMName);
		    else
		    {
			    bgmEvent.setVolume(currentBGMVolume);
			    bgmEvent.setPitch(_pitch);
			    bgmEvent.start();
		    }
	    }

	    /// <summary>
	    /// The table's playDelay replaces the _delay argument. A looping effect starts only if no
	    /// loop with that name is stored, and it is stored before any delayed start so StopEffect
	    /// can reach it. A delayed one-shot passes a null instance to the coroutine.
	    /// </summary>
	    public void PlayEffect(string _name, float _delay = 0.0f, bool _isLoop = false, float _pitch = 1.0f)
	    {
		    if(currentEffectVolume <= 0)
			    return;

		    ZZData_SoundTable st = FindEventName(_name);
		    if(st == null)
			    return;
		    _delay = st.playDelay;

		    FMOD.Studio.EventInstance se = null;
		    if(_isLoop)
		    {
			    se = FMOD_StudioSystem.instance.GetEvent(st.eventName);			    
			    if(se == null)
				    Debug.LogWarning("not found se : " + _name);
			    else
			    {
				    if(!loopEffectSounds.ContainsKey(_name))
				    {
					    loopEffectSounds.Add(_name, se);
					    se.setVolume(currentEffectVolume);
					    if(_delay == 0.0f)
						    se.start();
					    else
						    StartCoroutine(PlayEffectWithDelay(se, _name, _delay));
				    }
				    else
					    Debug.LogWarning("already play se loop : " + _name);
			    }
		    }
		    else
		    {
			    if(_delay == 0.0f)
				    FMOD_StudioSystem.instance.PlayOneShot(st.eventName, Vector3.zero, currentEffectVolume);
			    else 
				    StartCoroutine(PlayEffectWithDelay(se, _name, _delay));
		    }
	    }

	    /// <summary>
	    /// A non-null instance is simply started; null means a one-shot, which is looked up again
	    /// and played at the effect volume current after the wait.
	    /// </summary>
	    IEnumerator PlayEffectWithDelay(FMOD.Studio.EventInstance _event, string _name, float _delay)
	    {
		    yield return new WaitForSeconds(_delay);
		    if(_event != null)
		    {
			    _event.start();
		    }
		    else
		    { 
			    ZZData_SoundTable st = FindEventName(_name);
			    FMOD_StudioSystem.instance.PlayOneShot(st.eventName, Vector3.zero, currentEffectVolume);
		    }
	    }

	    /// <summary>
	    /// Only looping effects are tracked here; removing the entry lets the same name loop again.
	    /// </summary>
	    public void StopEffect(string _name)
	    {
		    if(!loopEffectSounds.ContainsKey(_name))
			    return;

		    loopEffectSounds[_name].stop(FMOD.Studio.STOP_MODE.IMMEDIATE );
		    loopEffectSounds[_name].release();
		    loopEffectSounds.Remove(_name);		    
	    }


	    /// <summary>
	    /// Volume rises by 1/_duration per second, so a target of 0.5 with _duration 2 is reached
	    /// in about 1 second, then set exactly.
	    /// </summary>
	    public IEnumerator FadeUpBGM(float _duration)
	    {
		    if(currentBGMVolume > 0)
		    {
			    float MyVolume = 0.0f;
			    while(MyVolume < currentBGMVolume)
			    {
				    MyVolume += Time.deltaTime / _duration;
				    bgmEvent.setVolume(MyVolume);
				    yield return new WaitForFixedUpdate();
			    }
			    bgmEvent.setVolume(currentBGMVolume);
		    }		
		    yield return null;
	    }

	    /// <summary>
	    /// Lowers the volume from currentBGMVolume at the same rate as FadeUpBGM and ends at 0;
	    /// currentBGMVolume itself is left unchanged.
	    /// </summary>
	    public IEnumerator FadeDownBGM(float _duration)
	    {
		    if(currentBGMVolume > 0)
			    yield return null;
		    float MyVolume = 0.0f;
		    while(MyVolume < currentBGMVolume)
		    {
			    MyVolume += Time.deltaTime / _duration;
			    bgmEvent.setVolume(currentBGMVolume - MyVolume);
			    yield return new WaitForFixedUpdate();
		    }
		    bgmEvent.setVolume(0.0f);
		    yield return null;
	    }

	    /// <summary>
	    /// Stops without releasing the instance and clears the last name, so PlayBGM accepts the
	    /// same track again.
	    /// </summary>
	    public void StopBGM()
	    {
		    if(bgmEvent == null)
			    return;
		    bgmEvent.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
		    lastPlayedBGMName = string.Empty;
	    }

	    /// <summary>
	    /// Affects only effects started afterwards; running loops keep their volume.
	    /// </summary>
	    public void SetVolumeEffect(float _value)
	    {
		    currentEffectVolume = _value;
	    }
	    /// <summary>
	    /// Applied to the playing music at once as well as stored; 0 or below makes PlayBGM skip
	    /// new tracks.
	    /// </summary>
	    public void SetVolumeBGM(float _value)
	    {
		    if(bgmEvent != null)
			    bgmEvent.setVolume(_value);
		    currentBGMVolume = _value;
	    }


	    /// <summary>
	    /// Returns the first table entry whose soundName matches, or null.
	    /// </summary>
	    ZZData_SoundTable FindEventName(string _soundName)
	    {
		    ZZData_SoundTable st = ZZDataContainer_163.Instance.soundtable.Find(item => item.soundName == _soundName);
		    if(st == null)
			    return null;
		
		    return st;
	    }

	}
}
