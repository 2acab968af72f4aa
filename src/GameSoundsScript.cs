/*
 * Keeps one global audio player across scenes. The first component to start becomes instance and
 * reads musicOn and soundOn from PlayerPrefs, which default to on. Music plays in the shuffled
 * order built by randomizar. reproducirMusic, called every frame, starts the next track when the
 * current one stops and reshuffles after the last. stopFondo drops the current track and clears
 * playing, so music stays off until empezar runs again.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSoundsScript : MonoBehaviour
{
  public AudioSource boo;
  public AudioSource aplause;
  public AudioSource boton;
  public List<AudioSource> music;
  public bool playing;
  private List<int> randomList;
  public static GameSoundsScript instance;
  public bool musicaActiva = true;
  public bool sonidosActivos = true;

  void Start()
  {
    if (instance == null)
    {
      instance = this;
      instance.musicaActiva = PlayerPrefs.GetInt("musicOn", 1) == 1;
      instance.sonidosActivos= PlayerPrefs.GetInt("soundOn", 1) == 1;
      DontDestroyOnLoad(instance);
    }
    else if (this != instance)
    {
      // Later components destroy themselves, so only the first one handles calls.
      DestroyObject(this);
    }
  }

  public void empezar() {
    randomizar();
  }

  /// <summary>
  /// Builds a random order of music track indices with no repeats by retrying picks, and plays its
  /// first track. This always finishes, because a free index always remains.
  /// </summary>
  private void randomizar() {
    randomList = new List<int>();
    for(int i = 0; i < music.Count; i++) {
      int random = Random.Range(0, music.Count);
      while (randomList.Contains(random)) {
        random = Random.Range(0, music.Count);
      }
      randomList.Add(random);
    }
    playing = true;
    if (musicaActiva && randomList.Count > 0) music[randomList[0]].Play();
  }

  public void reproducirMusic() {
    if(musicaActiva)
    if (playing && randomList.Count > 0 && !music[randomList[0]].isPlaying) {
      // When the last track ends, a new shuffle starts instead of the list being left empty.
      if (randomList.Count <= 1) {
        randomizar();
      } else {
        randomList.RemoveAt(0);
        music[randomList[0]].Play();  
      }        
    }
  }

  public void reproducirBoo() {
    if (sonidosActivos && boo != null)
      boo.Play();
  }

  public void reproducirAplause() {
    if (sonidosActivos && aplause != null)
      aplause.Play();
  }

  public void reproducirBoton() {
    if (sonidosActivos && boton != null)
      instance.boton.Play();
  }

  public void stopFondo() {
    if (randomList!=null && music!=null && randomList.Count > 0 && music[randomList[0]].isPlaying) {
      music[randomList[0]].Stop();
      randomList.RemoveAt(0);
    }
    playing = false;
  }
}
