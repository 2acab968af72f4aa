/*
 * Runs a single-player quiz against a computer rival: SPlayerIA holds each side's clock, points,
 * answer count and miss count, and GameManagerIA drives both every frame from Update. Setup
 * creates the two players and the question list, then fades in. During play, the rival answers on
 * its own random timer with a falling hit chance, while the local side answers through UserSelect,
 * and answer counts keep the two in step. Each new question comes in through a shrink-and-grow
 * text animation. Once the result is decided, the end canvases fade in and the points with time
 * bonus are filled in. Pressing Escape twice within two seconds fades back to the menu and
 * destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Per-side state. A new player starts paused, with 30 seconds on the clock and an answer delay
/// between 3 and 5 seconds.
/// </summary>
internal class SPlayerIA
{
  int respondidas=0;
  int falladas = 0;
  int points = 0;
  float time = 30f;
  /// <summary>
  /// Seconds left before the automated side answers; only updateTime counts it down.
  /// </summary>
  float randomizado;
  bool paused = true;
  bool automatizado;

  public SPlayerIA(bool automatizado)
  {
    this.automatizado = automatizado;
    this.randomizado = Random.Range(3f,5f);
  }

  /// <summary>
  /// Adds a signed delta to the clock and clamps it at zero. A negative delta also counts down the
  /// answer delay, except on the frame where the clock was clamped. Example: time 2 with delta -0.5
  /// gives time 1.5 and lowers randomizado by 0.5.
  /// </summary>
  public void updateTime(float time)
  {
    this.time += time;
    if (this.time < 0)
      this.time = 0;
    else
      if (time < 0)
      this.randomizado += time;
  }

  /// <summary>
  /// A correct answer adds the reward and five seconds, counts as an answer, and draws a new answer
  /// delay between 3 and 5 seconds.
  /// </summary>
  public void acertar(int recompensa)
  {
    points += recompensa;
    time += 5;
    respondidas += 1;
    randomizado = Random.Range(3f, 5f);
  }

  /// <summary>
  /// A miss costs no time or points; it counts toward MAXFALLADAS and also as an answer.
  /// </summary>
  public void fallar()
  {
    falladas += 1;
    respondidas += 1;
    randomizado = Random.Range(3f, 5f);
  }

  public void setPaused(bool paused)
  {
    this.paused = paused;
  }

  public float getTime()
  {
    return this.time;
  }

  public float getRandomizado()
  {
    return this.randomizado;
  }

  public int getPoints()
  {
    return this.points;
  }

  public int getFalladas()
  {
    return this.falladas;
  }

  public int getRespondidas()
  {
    return this.respondidas;
  }

  public bool isPaused()
  {
    return paused;
  }

  /// <summary>
  /// A side is finished when its clock reaches zero or it has missed MAXFALLADAS (3) questions.
  /// </summary>
  public bool isEnded()
  {
    if (this.time <= 0 || falladas >= GameManagerIA.MAXFALLADAS)
      return true;
    else
      return false;
  }
    

}

/// <summary>
/// Scene controller for the rival game; it survives scene loads until clearData destroys it.
/// </summary>
public class GameManagerIA : MonoBehaviour {
  /// <summary>
  /// Points for the next correct answer; SetPreguntaRandom sets it from how many questions remain.
  /// </summary>
  private int recompensa = 10;
  private bool crecimiento = true;
  private bool ocultando = true;
  private bool ganado = true;
  public CanvasGroup fadeimg;
  public Animator anim;
  public const int MAXFALLADAS = 3;
  /// <summary>
  /// The rival's chance of answering correctly. It starts at 1 and drops by 0.008 per question
  /// shown and by 0.1 per local miss. Example: after 10 questions and one local miss it is 1 - 0.08
  /// - 0.1 = 0.82.
  /// </summary>
  private float porcentajeAcierto = 1f;
  private const float MAXESCALA = 1.2f;
  public const int MAXPREGUNTAS = 25;
  public Pregunta[] preguntas;
  /// <summary>
  /// Questions still to be shown, taken from the front. Because it is static it would outlive this
  /// object, so clearData empties it and sets it to null.
  /// </summary>
  private static List<Pregunta> sinresponder;
  private Pregunta preguntaActual;
  public Image Reloj;
  public Image Pelota;
  public Sprite acertado;
  public Sprite fallado;
  public Sprite normal;
  public Text TextoPregunta;
  public Text Puntos;
  public Text Tiempo;
  public Text Rivaltiempo;
  public Text RivalPuntos;
  public Button b1;
  public Button b2;
  public Button b3;
  public Button b4;
  public Canvas endcanvas;
  public Canvas frontcanvas;
  public Canvas backcanvas;
  public Canvas endcanvasback;
  public Canvas particulas;
  private List<Button> buttons;
  SPlayerIA local;
  SPlayerIA rival;
  /// <summary>
  /// The question animation and the end fade both use alpha and escala; the code never runs them at
  /// the same time.
  /// </summary>
  float alpha = 0;
  float escala = 0;
  /// <summary>
  /// Button index of the correct answer after shuffling, or -1 before it has been placed.
  /// </summary>
  int respuestaIndex;
  /// <summary>
  /// entrando and saliendo mark the question's entry and exit animations; while either is set,
  /// UserSelect ignores input.
  /// </summary>
  bool entrando = false;
  bool saliendo = false;
  bool ended = false;
  /// <summary>
  /// animando runs the end transition in updateEnd; ocultando marks its first half, in which the
  /// play canvas fades out.
  /// </summary>
  bool animando = false;
  bool animandofadeimg = false;
  bool jugando = false;
  /// <summary>
  /// Escape must be pressed twice within two seconds; backpressed and timeforback remember the
  /// first press.
  /// </summary>
  float timeforback = 0;
  bool backpressed = false;

  // Use this for initialization
  void Start()
  {
    anim.SetBool("visible", false);
    DontDestroyOnLoad(this.gameObject);
	prepareGame();
  }

  // Update is called once per frame
  void Update()
  {
    // The first Escape arms a two-second window. A second Escape inside it goes to the menu;
    // otherwise the window expires.
    if (backpressed)
    {
      if (Input.GetKeyDown(KeyCode.Escape))
      {
        goMenu();
      }
      else
      {
        timeforback += Time.deltaTime;
        if (timeforback > 2)
        {
          backpressed = false;
          timeforback = 0;
        }

      }

    }
    else
    {
      if (Input.GetKeyDown(KeyCode.Escape))
      {
        timeforback = 0;
        backpressed = true;
      }
    }
    // Game logic runs only while the GameIA scene is active; music upkeep runs in any scene.
    if (string.Equals(SceneManager.GetActiveScene().name,"GameIA"))
    {
      if (!ended)
      {
        // Play updates wait until fadeToGame has set jugando and its fade has finished.
        if (jugando && !animandofadeimg)
        {
          updateGame();
        }
      }
      else
      {
        updateEnd();
      }
    }
    GameSoundsScript.instance.reproducirMusic();

  }

  /// <summary>
  /// End transition after win. The play canvas fades out at 2 per second (half a second), then the
  /// win or lose image is shown. Both end canvases then fade in over another half second, and the
  /// scores are filled in once they are fully visible.
  /// </summary>
  public void updateEnd()
  {
    if (animando)
    {
      if (ocultando)
      {
        alpha -= Time.deltaTime * 2;
        if (alpha <= 0)
        {
          alpha = 0;
          ocultando = false;
          endcanvasback.transform.Find("win").GetComponent<Image>().enabled = ganado;
          endcanvasback.transform.Find("lose").GetComponent<Image>().enabled = !ganado;


        }
        frontcanvas.GetComponent<CanvasGroup>().alpha = alpha;
      }
      else
      {
        alpha += Time.deltaTime * 2;
        if (alpha >= 1)
        {
          alpha = 1;
          animando = false;
          endcanvas.GetComponent<CanvasGroup>().alpha = alpha;
          endcanvasback.GetComponent<CanvasGroup>().alpha = alpha;
          setPoints();
         
        }
        else
        {
          endcanvas.GetComponent<CanvasGroup>().alpha = alpha;
          endcanvasback.GetComponent<CanvasGroup>().alpha = alpha;
        }
      }
    }
  }

  /// <summary>
  /// Per-frame game step. It advances the rival's clock and its automatic answers, then the local
  /// clock. While the local side is paused, it either decides the result or moves on to the next
  /// question.
  /// </summary>
  public void updateGame()
  {
    if (local != null && rival != null)
    {
      float time = Time.deltaTime;
      Rivaltiempo.text = Mathf.CeilToInt(rival.getTime())+"s";
      RivalPuntos.text = rival.getPoints().ToString();
      if (!rival.isPaused())
      {
        
        rival.updateTime(-time);
        // When the answer delay runs out, the rival answers correctly with probability
        // porcentajeAcierto.
        if (rival.getRandomizado() <= 0)
        {
          
          if (Random.Range(0.0f,1f)<=porcentajeAcierto)
          {
            rival.acertar(recompensa);
          }
          else
          {
            rival.fallar();
          }
          // The rival pauses once it has answered more questions than the local side, or once it
          // is finished. While the local side plays, it resumes only when the counts are equal, so
          // it stays at most one question ahead; once the local side is finished, it plays on.
          if (local.getRespondidas() < rival.getRespondidas() || rival.isEnded())
          {
            rival.setPaused(true);
          }
        }
      }
      else
      if(!rival.isEnded() && (local.getRespondidas()==rival.getRespondidas() || local.isEnded()))
      {
        rival.setPaused(false);
      }
      // The local clock runs only while a question is open; when it runs out, the buttons are
      // disabled.
      if (!local.isPaused())
      {
        local.updateTime(-time);
        if(Tiempo!=null)
        Tiempo.text = Mathf.CeilToInt(local.getTime())+"s";
        if (local.getTime() <= 0)
        {
          local.setPaused(true);
          invalidarBotones();
        }

      } else
      {
        //Si el tiempo de alguno de los juegos se acaba no puede responder mas
        if (local.getTime() <= 0 || local.getFalladas()>=MAXFALLADAS)
        {
          // With the local side finished, a rival ahead on points wins at once. Otherwise the
          // result waits until the rival is also finished. Then more points wins, and on equal
          // points the local side wins unless the rival has more time left.
          if (rival.getPoints() > local.getPoints())
          {
            win(false);
          }
          else
          {
            if (rival.getTime() <= 0 || rival.getFalladas() >= MAXFALLADAS)
            {
              if (rival.getPoints() < local.getPoints())
              {
                win(true);
              }
              else
              {
                if (rival.getTime() <= local.getTime())
                {
                  win(true);
                }
                else
                {
                  win(false);
                }
              }
           
            }
          }
        //si el rival termina antes que yo y mis puntos o mi tiempo superan los del rival gano
        }else
        {
          if (rival.isEnded())
          {
            // Against a finished rival, the local side wins on more points, or on equal points
            // and more time left.
            if(local.getPoints() > rival.getPoints() || (local.getPoints() == rival.getPoints() && local.getTime() > rival.getTime()))
            {
              win(true);
            }else
            {
              // Otherwise play goes on. This condition holds because the rival is finished, so the
              // next question is animated in.
              if(local.getRespondidas() <= rival.getRespondidas() || rival.getTime() <= 0 || rival.getFalladas() >= MAXFALLADAS)
              {
                // animateSalida starts the exit; later frames run the animation until the next
                // question has come in.
                if (!saliendo && !entrando)
                  animateSalida();
                else
                  animarEntradaSalidaPregunta(time);
              }
            }
          }else
          {
            // The next question waits until the rival has answered at least as many questions as
            // the local side, or has finished.
            if (local.getRespondidas() <= rival.getRespondidas() || rival.getTime()<=0 || rival.getFalladas() >= MAXFALLADAS)
            {
              if (!saliendo && !entrando)
                animateSalida();
              else
                animarEntradaSalidaPregunta(time);
            }
          }
        }
       
      }
    }
   
  }

  /// <summary>
  /// Drives the question swap at 4 units per second. The text scale grows to MAXESCALA (1.2) and
  /// then shrinks. On exit it reaches 0, loads the next question through animateEntrada and grows
  /// again; on entry it stops at 1 and unpauses the local side. Example: starting from 1, the exit
  /// takes 0.05 s up and 0.3 s down to 0.
  /// </summary>
  private void animarEntradaSalidaPregunta(float t)
  {
    if (entrando)
    {
      alpha += t*4;
      if (alpha > 1)
      {
        alpha = 1;
      }
    }else
    {
      alpha -= t*4;
      if (alpha < 0)
      {
        alpha = 0;
      }
    }
    if (crecimiento)
    {
      escala += t*4;
      if (escala >= MAXESCALA)
      {
        escala = MAXESCALA;
        crecimiento = false;
      }
    }
    else
    {
      escala -= t*4;
      // Reaching 0 means the exit has finished: the next question is loaded and the entry phase
      // starts.
      if (escala <= 0)
      {
        escala = 0;
        animateEntrada();
      }
      else
      {
        if (entrando)
        {
          // On entry, shrinking stops at normal size and the player gets control again.
          if (escala <= 1)
          {
            escala = 1;
            entrando = false;
            local.setPaused(false);
          }
        }
      }
    }
    b1.GetComponentInChildren<Text>().transform.localScale = new Vector3(escala, escala, 1);
    b2.GetComponentInChildren<Text>().transform.localScale = new Vector3(escala, escala, 1);
    b3.GetComponentInChildren<Text>().transform.localScale = new Vector3(escala, escala, 1);
    b4.GetComponentInChildren<Text>().transform.localScale = new Vector3(escala, escala, 1);
    Color newcolor = TextoPregunta.color;
    newcolor.a = alpha;
    TextoPregunta.color = newcolor;
  }

  /// <summary>
  /// Declares the result. It stops the music, plays applause or boos, enables the end canvas and
  /// sets its title; on a loss it also stops the particles. Setting ended switches Update to
  /// updateEnd, which fades out from alpha 1.
  /// </summary>
  void win(bool ganado)
  {
    GameSoundsScript.instance.stopFondo();
    if (ganado)
    {
      GameSoundsScript.instance.reproducirAplause();
    }
    else
    {
      GameSoundsScript.instance.reproducirBoo();

    }
    endcanvas.GetComponent<CanvasGroup>().interactable = true;
    endcanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
    this.ganado = ganado;
    Text finaltxt = endcanvas.transform.Find("Titulo").Find("txtfinal").GetComponent<Text>();
    if (ganado)
    {
      finaltxt.text = LocalizationManager.instance.GetLocalizedValue("you_win");
      finaltxt.color = Color.green;
    }
    else
    {
      finaltxt.text = LocalizationManager.instance.GetLocalizedValue("you_lose");
      finaltxt.color = Color.red;
      ParticleSystem[] particleSystems = particulas.GetComponentsInChildren<ParticleSystem>();

      foreach (ParticleSystem particles in particleSystems)
      {
        particles.Stop();
      }
    }

    ended = true;
    animando = true;
    alpha = 1;
  }



  /// <summary>
  /// Stops the music and fades to the menu; ignored while a fade is already running.
  /// </summary>
  public void goMenu()
  {
    GameSoundsScript.instance.stopFondo();
    
    if (!animandofadeimg)
    {
      StartCoroutine(fadeToMenu());
    }
  }

  /// <summary>
  /// Play starts at once, but game updates and music wait until fadeimg's alpha is exactly 0.
  /// </summary>
  IEnumerator fadeToGame()
  {
    animandofadeimg = true;
    jugando = true;
    anim.SetBool("visible", false);
    yield return new WaitUntil(() => fadeimg.alpha == 0f);
    animandofadeimg = false;
    GameSoundsScript.instance.empezar();


  }

  /// <summary>
  /// Waits until fadeimg's alpha is exactly 1 before changing scene.
  /// </summary>
  IEnumerator fadeToMenu()
  {
    animandofadeimg = true;
    anim.SetBool("visible", true);
    yield return new WaitUntil(() => fadeimg.alpha == 1f);
    animandofadeimg = false;
    loadMenu();
  }

  /// <summary>
  /// Loads build index 1 if the Menu scene is not loaded, otherwise makes Menu active. Then it
  /// resets and destroys this object.
  /// </summary>
  void loadMenu()
  {
    if (!SceneManager.GetSceneByName("Menu").isLoaded)
    {

      SceneManager.LoadScene(1, LoadSceneMode.Single);

    }
    else
    {

      SceneManager.SetActiveScene(SceneManager.GetSceneByName("Menu"));

    }
    clearData();
  }

  /// <summary>
  /// Resets all state and UI text, then destroys this object.
  /// </summary>
  private void clearData()
  {
    alpha = 0;
    preguntas = null;
    if (sinresponder != null)
    {
      sinresponder.Clear();
      sinresponder = null;
    }
    preguntaActual = null;

    recompensa = 10;
    TextoPregunta.text = string.Empty;
    Puntos.text = string.Empty;
    Tiempo.text = string.Empty;
    Rivaltiempo.text = string.Empty;
    RivalPuntos.text = string.Empty;
    foreach (Button button in buttons) {
      button.GetComponentInChildren<Text>().text = string.Empty;
    }

    local = null;
    rival = null;
    escala = 0;
    crecimiento = true;
    entrando = false;
    saliendo = false;
    ended = false;
    ocultando = true;
    animando = false;
    ganado = true;
    Destroy(this.gameObject);
  }

  /// <summary>
  /// Hides all play UI and registers the buttons in b1 to b4 order, which matches the answer order
  /// and UserSelect indices. It sets the answer text to scale 0 and makes the question transparent.
  /// Players and questions must exist before empezar, because it reads the local clock and loads
  /// the first question.
  /// </summary>
  public void prepareGame()
  {
    Reloj.enabled = false;
    Pelota.enabled = false;
    TextoPregunta.enabled = false;
    Puntos.enabled = false;
    Tiempo.enabled = false;
    RivalPuntos.enabled = false;
    Rivaltiempo.enabled = false;
    buttons = new List<Button>();
    b1.GetComponentInChildren<Text>().enabled = false;
    buttons.Add(b1);
    b2.GetComponentInChildren<Text>().enabled = false;
    buttons.Add(b2);
    b3.GetComponentInChildren<Text>().enabled = false;
    buttons.Add(b3);
    b4.GetComponentInChildren<Text>().enabled = false;
    buttons.Add(b4);
    endcanvas.GetComponent<CanvasGroup>().alpha = 0;
    endcanvasback.GetComponent<CanvasGroup>().alpha = 0;
    b1.GetComponentInChildren<Text>().transform.localScale = new Vector3(escala, escala, 1);
    b2.GetComponentInChildren<Text>().transform.localScale = new Vector3(escala, escala, 1);
    b3.GetComponentInChildren<Text>().transform.localScale = new Vector3(escala, escala, 1);
    b4.GetComponentInChildren<Text>().transform.localScale = new Vector3(escala, escala, 1);
    Color newcolor = TextoPregunta.color;
    newcolor.a = alpha;
    TextoPregunta.color = newcolor;
    loadPlayers();
    
    createPreguntas();
    empezar();
  }

  /// <summary>
  /// Shows the starting clock and begins the entry animation, which loads the first question. It
  /// then shows the HUD and fades in.
  /// </summary>
  public void empezar()
  {
    Tiempo.text = Mathf.CeilToInt(local.getTime()) + "s";
    animateEntrada();
    MostrarElementos();
    StartCoroutine(fadeToGame());
  }

  public void loadPlayers()
  {
    local = new SPlayerIA(false);
    rival = new SPlayerIA(true);
  }

  /// <summary>
  /// Takes the next question from the front of sinresponder, shuffles its four answers and shows
  /// them. When no questions remain, the game ends here.
  /// </summary>
  public void SetPreguntaRandom()
  {
    if (sinresponder.Count > 0)
    {
      Puntos.text = string.Empty+local.getPoints();
      respuestaIndex = -1;
      preguntaActual = sinresponder[0];
      List<string> listRespuestas = new List<string>();
      listRespuestas.Add(preguntaActual.respuesta1);
      listRespuestas.Add(preguntaActual.respuesta2);
      listRespuestas.Add(preguntaActual.respuesta3);
      listRespuestas.Add(preguntaActual.respuesta4);
      List<string> respuestasRandomizadas = new List<string>();
      //randomizamos las respuestas
      while (listRespuestas.Count > 0)
      {
        int pos = Random.Range(0, listRespuestas.Count);
        // respuesta1 is the answer UserSelect treats as correct. It stays at index 0 until it is
        // picked, so drawing pos 0 records where it lands. Example: drawing 2 and then 0 places
        // respuesta1 second, so respuestaIndex is 1.
        if (respuestaIndex < 0)
        {
          if (pos == 0)
          {
            respuestaIndex = respuestasRandomizadas.Count;
          }
        }
        respuestasRandomizadas.Add(listRespuestas[pos]);
        listRespuestas.RemoveAt(pos);
      }
      sinresponder.RemoveAt(0);
      // The reward rises as the list runs down, counted after removal: fewer than 25 left gives
      // 20, fewer than 50 gives 16, fewer than 75 gives 13, otherwise 10. Example: 60 left gives
      // 13.
      if (sinresponder.Count < MAXPREGUNTAS)

        recompensa = 20;
      else
      if (sinresponder.Count < 50)

        recompensa = 16;
      else
      if (sinresponder.Count < 75)

        recompensa = 13;
      else
        recompensa = 10;
      
      porcentajeAcierto-=0.008f;
      Debug.Log("porcentaje Acierto="+porcentajeAcierto);
      CambioPregunta(respuestasRandomizadas);

    }
    else
    {
      // With no questions left, more points wins. On equal points, more time left wins, and an
      // exact tie goes to the local side.
      if (rival.getPoints() < local.getPoints())
      {
        win(true);
      }
      else
      {
        if (rival.getPoints() > local.getPoints())
        {
          win(false);
        }
        else
        {
          if (rival.getTime() < local.getTime())
          {
            win(true);
          }
          else
          {
            if (rival.getTime() > local.getTime())
            {
              win(false);
            }
            else
            {
              win(true);
            }
          }
        }
      }

    }
  }



  /// <summary>
  /// Handles a click on button pos (0 to 3); it is ignored during the animation or after three
  /// misses. A correct answer adds the reward and five seconds, and a miss lowers the rival's hit
  /// chance by 0.1. Either way, the local side pauses until the next question.
  /// </summary>
  public void UserSelect(int pos)
  {
    if (!entrando && !saliendo && local.getFalladas() < MAXFALLADAS)
    {

      if (pos == respuestaIndex)
      {
        local.acertar(recompensa);
        if (Puntos != null)
          Puntos.text = string.Empty+local.getPoints();
        if (Tiempo != null)
          Tiempo.text = Mathf.CeilToInt(local.getTime()) + "s";
        buttons[pos].image.sprite = acertado;
        GameSoundsScript.instance.reproducirAplause();
      }
      else
      {
        local.fallar();
        porcentajeAcierto -= 0.1f;
        buttons[pos].image.sprite = fallado;
        GameSoundsScript.instance.reproducirBoo();
      }
      local.setPaused(true);
      invalidarBotones();
    }
  }


  void invalidarBotones()
  {
    foreach (Button button in buttons)
    {
      button.interactable = false;
    }
  }

  /// <summary>
  /// Re-enables the buttons and restores the normal sprite after the correct or wrong highlight.
  /// </summary>
  void validarBotones()
  {
    foreach (Button button in buttons)
    {
      button.interactable = true;
      button.image.sprite = normal;
    }
  }

  void MostrarElementos()
  {
    Pelota.enabled = true;
    Reloj.enabled = true;
    Puntos.enabled = true;
    Tiempo.enabled = true;
    RivalPuntos.enabled = true;
    Rivaltiempo.enabled = true;
  }

  /// <summary>
  /// Fills the question and the four buttons from the shuffled list, which must hold four entries.
  /// </summary>
  void CambioPregunta(List<string> respuestasRandomizadas)
  {
    TextoPregunta.text = preguntaActual.pregunta;
    b1.GetComponentInChildren<Text>().text = respuestasRandomizadas[0];
    b2.GetComponentInChildren<Text>().text = respuestasRandomizadas[1];
    b3.GetComponentInChildren<Text>().text = respuestasRandomizadas[2];
    b4.GetComponentInChildren<Text>().text = respuestasRandomizadas[3];
    TextoPregunta.enabled = true;
    b1.GetComponentInChildren<Text>().enabled = true;
    b2.GetComponentInChildren<Text>().enabled = true;
    b3.GetComponentInChildren<Text>().enabled = true;
    b4.GetComponentInChildren<Text>().enabled = true;
    validarBotones();
  }

  /// <summary>
  /// Starts the exit phase; escala grows before it shrinks.
  /// </summary>
  void animateSalida()
  {
    saliendo = true;
    entrando = false;
    crecimiento = true;
  }
  /// <summary>
  /// Loads the next question first, so a game with no questions left ends here through win.
  /// </summary>
  void animateEntrada()
  {
    SetPreguntaRandom();
    entrando = true;
    saliendo = false;
    crecimiento = true;
  }
  /// <summary>
  /// Fills the results panel. Each side's bonus is its remaining seconds times 10, truncated.
  /// Example: 12.7 s left gives 127, so 80 points totals 207. It only displays values; the winner
  /// is already decided.
  /// </summary>
  void setPoints()
  {
    int userpoints = local.getPoints();
    int rivalpoints = rival.getPoints();
    int userbonus = (int)(local.getTime() * 10);
    int rivalbonus = (int)(rival.getTime() * 10);
    int totaluser = local.getPoints() + userbonus;
    int totalrival = rival.getPoints() + rivalbonus;

    endcanvas.transform.Find("Resultado").Find( "yourpoints").GetComponent<Text>().text = userpoints.ToString();
    endcanvas.transform.Find("Resultado").Find( "rivalpoints").GetComponent<Text>().text =  rivalpoints.ToString();
    endcanvas.transform.Find("Resultado").Find( "yourbonus").GetComponent<Text>().text = userbonus.ToString();
    endcanvas.transform.Find("Resultado").Find( "rivalbonus").GetComponent<Text>().text = rivalbonus.ToString();
    endcanvas.transform.Find("Resultado").Find( "yourtotal").GetComponent<Text>().text = totaluser.ToString();
    endcanvas.transform.Find("Resultado").Find( "rivaltotal").GetComponent<Text>().text = totalrival.ToString();
  }

  /// <summary>
  /// Gets four lists of MAXPREGUNTAS random indices, one per question type, from the localization
  /// manager and builds the unanswered list from them.
  /// </summary>
  void createPreguntas()
  {
    
    List<int> preguntas1 = new List<int>();
    List<int> preguntas2 = new List<int>();
    List<int> preguntas3 = new List<int>();
    List<int> preguntas4 = new List<int>();
    
    //por cada numero obtenido se corresponde a un index, ya que hay 4 tipos de preguntas con lengua, "GameManager.MAXPREGUNTAS" es el número de preguntas por tipos
    foreach (int num in LocalizationManager.instance.GetPreguntas().getRandomIndex1( GameManagerIA.MAXPREGUNTAS))
    {
      preguntas1.Add(num);
    }

    foreach (int num in LocalizationManager.instance.GetPreguntas().getRandomIndex2(GameManagerIA.MAXPREGUNTAS))
    {
      preguntas2.Add(num);
    }

    foreach (int num in LocalizationManager.instance.GetPreguntas().getRandomIndex3(GameManagerIA.MAXPREGUNTAS))
    {
      preguntas3.Add(num);
    }
    foreach (int num in LocalizationManager.instance.GetPreguntas().getRandomIndex4(GameManagerIA.MAXPREGUNTAS))
    {
      preguntas4.Add(num);
    }

    sinresponder = LocalizationManager.instance.GetPreguntas().getQuestions(preguntas1, preguntas2, preguntas3, preguntas4);

  }

}
