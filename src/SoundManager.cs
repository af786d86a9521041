/*
 * Plays sound effects and looping music on two AudioSources, looking clips up in a SoundPrefab by
 * SFX value. The SoundOn and MusicOn PlayerPrefs gate only the start of playback, and an unset
 * pref counts as on (1). Awake sets the static Instance unconditionally, so the last SoundManager
 * to awake is the one other code reaches.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    [SerializeField] private SoundPrefab soundPrefab;
    [SerializeField] private AudioSource musicSource;
    [SerializeField] private AudioSource sfxSource;

    void Awake()
    {
        Instance = this;
    }

    public void PlaySFX(SFX sfx, float volume = 1f)
    {
        if (PlayerPrefs.GetInt("SoundOn", 1) == 1)
        {
            sfxSource.PlayOneShot(soundPrefab.GetClip(sfx), volume);
        }
    }

    public void StopSFX()
    {
        sfxSource.Stop();
    }

    public void PlayMusic(SFX music)
    {
        ChangeMusic(music, musicSource.volume);
    }

    public void ChangeMusic(SFX music, float volume)
    {
        musicSource.clip = soundPrefab.GetClip(music);
        musicSource.volume = volume;
        musicSource.loop = true;
        // The clip and volume are stored even when music is off, so a later ContinueMusic plays
        // this clip.
        if (PlayerPrefs.GetInt("MusicOn", 1) == 1)
        {
            musicSource.Play();
        }
    }

    public void PauseMusic()
    {
        musicSource.Pause();
    }

    /// <summary>
    /// Settings calls this before it sets "MusicOn" back to 1, so it does not check the pref.
    /// </summary>
    public void ContinueMusic()
    {
        musicSource.UnPause();
        if (!musicSource.isPlaying)
        {
            musicSource.Play();
        }
    }
}
