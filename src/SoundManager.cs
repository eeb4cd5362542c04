/*
 * Keeps the first SoundManager that wakes as the static Instance and forwards requests to play or
 * stop one of its audio sources to Sound, with volume and pitch defaulting to 1.
 */
using Telretor;
using UnityEngine;

// Holds the game's audio sources and plays or stops them
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public AudioSource btnAudio;
    public AudioSource applause;
    public AudioSource ballRespawn;
    public AudioSource ballVsRing;
    public AudioSource ballVsShield;
    public AudioSource startBall;
    public AudioSource ballTouch;
    public AudioSource fail;
    public AudioSource gameOver;
    public AudioSource ballIn;
    public AudioSource ballVsPan;

    void Awake()
    {
        if (Instance != null)
        {
            // A later copy destroys its own GameObject, so Instance keeps pointing at the first
            // one.
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }
    public void PlayAudio(AudioSource audio, double volume = 1, double pitch = 1)
    {
        Sound.Play(audio, volume, pitch);
    }
    public void StopAudio(AudioSource audio)
    {
        Sound.Stop(audio);
    }
}
