/*
 * Singleton that owns the game's audio sources, which are looked up by clip name. In Start the
 * first instance becomes Instance, survives scene loads, and adds one AudioSource to src for each
 * non-null clip; later instances destroy themselves. Instance is set only in Start, so it is still
 * null during Awake calls in the first scene. AllStop and AllStopandChooseMenu stop every playing
 * source, wait for the end of the frame, play the click and load scene 0 or 1.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundController : MonoBehaviour
{
    //singleton
    public static SoundController Instance = null;
    public List<AudioSource> src;
    public List<AudioClip> clip;

    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            init();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public IEnumerator AllStop()
    {
        foreach (AudioSource s in src.Where(s => s.isPlaying))
        {
            s.Stop();
        }

        yield return new WaitForEndOfFrame();
        Instance.Play("click", false);
        SceneManager.LoadScene(0);
        AdMobController.Instance.SceneLoading();
    }

    public IEnumerator AllStopandChooseMenu()
    {
        foreach (AudioSource s in src.Where(s => s.isPlaying))
        {
            s.Stop();
        }

        yield return new WaitForEndOfFrame();
        Instance.Play("click", false);
        SceneManager.LoadScene(1);
        AdMobController.Instance.SceneLoading();
    }

    void init()
    {
        foreach (AudioClip cli in clip.Where(cli => cli != null))
        {
            AudioSource source = this.gameObject.AddComponent<AudioSource>();
            source.clip = cli;
            src.Add(source);
        }
    }

    public AudioSource GetSrcAtName(string name)
    {
        return src.GetElementAtName(name);
    }

    public void Play(string name, bool isloop = false)
    {
        AudioSource s = src.GetElementAtName(name);
        // Loop is set on every call, so a looping sound stops looping if it is played again with
        // the default.
        s.loop = isloop;
        s.Play();
    }

    public void Stop(string name)
    {
        AudioSource s = src.GetElementAtName(name);
        s.Stop();
    }
}
