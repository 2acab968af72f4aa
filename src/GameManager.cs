using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using ExitGames.Client.Photon;
using Photon;
using Facebook.Unity;


/// <summary>
/// Game manager.
/// Connects and watch Photon Status, Instantiate Player
/// Deals with quiting the room and the game
/// Deals with level loading (outside the in room synchronization)
/// </summary>
public class GameManager : Photon.PunBehaviour 
{
    // max fallidas que se pueden hacer
    public const int MAXFALLADAS = 3;
    // escala maxima de los textos de respuesta
    private const float MAXESCALA = 1.2f;

    public const int MAXPREGUNTAS = 25;

    public CanvasGroup fadecargando;

    public CanvasGroup fadeimg;

    public Animator animcargando;

    public Animator anim;

    public Pregunta[] preguntas;

    // preguntas sin responder
    static private List<Pregunta> sinresponder;

    // pregunta actual
    private Pregunta preguntaActual;
    // recompensa segun el numero de la pregunta
    private int recompensa = 10;

    // time images
    public Image Reloj;

    // time images
    public Image Pelota;

    // images
    public Sprite acertado;

    public Sprite fallado;

    public Sprite normal;

    //Textos
    public Text TextoPregunta;

    public Text Puntos;

    public Text Tiempo;

    public Text Rivaltiempo;

    public Text RivalPuntos;

    public Text txtloging;

    // Buttons
    public Button b1;

    public Button b2;

    public Button b3;

    public Button b4;

    // canvas final,front y back
    public Canvas endcanvas;

    public Canvas frontcanvas;

    public Canvas backcanvas;

    public Canvas endcanvasback;

    public Canvas particulas;

    // lista de botones para validar e invalidar
    private List<Button> buttons;

    // parameter para poder levar todo en paralelo
    private bool crecimiento = true;

    // parameter para poder levar todo en paralelo
    private bool ocultando = true;

    // parameter para poder levar todo en paralelo
    private bool ganado = true;

    public GameObject sininternet;

    #region Public Fields

    [Tooltip("El prefabricado para representar el usuario")]
    public GameObject playerPrefab;


    [Tooltip("El prefabricado para representar el usuario")]
    public GameObject preguntasPrefab;

    #endregion
    #region Private Fields
    // local and rival status
    private SPlayer local;
    private SPlayer rival;

    // alpha and escala for labels animations
    private float alpha;

    private float escala;

    private int respuestaIndex;


    private bool entrando;

    private bool saliendo;

    private bool ended;

    private bool animando;

    private bool animandofadeimg;

    // relativo a la salida
    float timeforback = 0;
    bool backpressed = false;

    // tiempo de espera para crear un cuarto o esperar que alguien mas se una
    private float timeForIA = 10f;

    bool IA = false;

    private Room previousRoom;

	#region Photon Logging Configuration

    [Tooltip("The maximum number of players per room. When a room is full, it can't be joined by new players, and so new room will be created")]
    public byte MaxPlayersPerRoom = 2;

    /// <summary>
    /// The PUN loglevel. 
    /// Informational is used in Development / Debug
    /// Full is used in Release
    /// </summary>
    public PhotonLogLevel Loglevel = PhotonLogLevel.Full;

    #endregion

    /// <summary>
    /// This client's version number. Users are separated from each other by gameversion (which allows you to make breaking changes).
    /// </summary>
    string _gameVersion = "0.1";

    /// <summary>
    /// MonoBehaviour method called on GameObject by Unity during initialization phase.
    /// </summary>
    void Start()
    {
		anim.SetBool ("visible", false);
        prepareGame();
    }

    /// <summary>
    /// MonoBehaviour method called on GameObject by Unity during early initialization phase.
    /// </summary>
    void Awake()
    {
        // #Critical
        // we don't join the lobby. There is no need to join a lobby to get the list of rooms.
        PhotonNetwork.autoJoinLobby = false;
        PhotonNetwork.automaticallySyncScene = false;

        // #NotImportant
        // Force LogLevel
        PhotonNetwork.logLevel = Loglevel;
    }

    void Update()
    {
        // back pres
        if (backpressed)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                goMenu();
            }
            else
            {
                // A second Escape within 2 seconds of the first leaves the game; after that, the
                // window resets.
                timeforback += Time.deltaTime;
                if (timeforback > 2f)
                {
                    backpressed = false;
                    timeforback = 0f;
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            timeforback = 0f;
            backpressed = true;
        }

        if (string.Equals(SceneManager.GetActiveScene().name, "Game"))
        {
            if (!this.ended)
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    sininternet.SetActive(true);
                }
                else
                {
                    sininternet.SetActive(false);
                }

                // If we are not connected, handle the connection

                if (!PhotonNetwork.connected)
                {
                    if (Application.internetReachability != NetworkReachability.NotReachable)
                    {
                        // Reconnect automatically only when a room was already joined and the
                        // local player has not abandoned the game.
                        if (previousRoom != null && (local == null || !local.isAbandonado()))
                        {
                            this.Connect();
                        }

                    }
                }
                else
                {
                    // if the local player wasnt loaded is because
                    // the player is noy instancied, in this way you could check who is the master client.
                    // the master client this load all the preguntas,
                    // and in this case create a player.
                    if (this.local == null)
                    {
                        sininternet.SetActive(false);
                        // Play begins only once both SPlayer objects exist locally. The questions
                        // are loaded only when none are pending, so a rejoin with questions still
                        // left does not restart the round.
                        if (FindObjectsOfType(typeof(SPlayer)).Length == 2)
                        {
                            this.loadPlayers();
                            if (sinresponder == null || sinresponder.Count == 0)
                            {
                                this.empezar();
                            }

                        }
                        else
                        {
                            // While waiting alone, this countdown runs from timeForIA. When it
                            // reaches zero, the client disconnects and OnDisconnectedFromPhoton
                            // loads the GameIA scene.
                            timeForIA -= Time.deltaTime;
                            if (timeForIA <= 0)
                            {
                                IA = true;
                                this.goIA();
                            }
                        }
                    }// local created
                    else if(!this.animandofadeimg){
                        this.updateGame();
                    }
                }
            }
            else//ended
            {
                updateEnd();
            }
        }
        GameSoundsScript.instance.reproducirMusic();
    }


    /// <summary>
    /// loss or win.
    /// </summary>
    public void updateEnd()
    {
        if (this.animando)
        {
            if (this.ocultando)
            {
                // The front canvas fades out over half a second. Only after it is fully hidden is
                // the win or lose image chosen, then the end canvases fade in and the final totals
                // are filled in.
                alpha -= Time.deltaTime * 2f;
                if (alpha <= 0)
                {
                    alpha = 0;
                    this.ocultando = false;
                    endcanvasback.transform.Find("win").GetComponent<Image>().enabled = this.ganado;
                    endcanvasback.transform.Find("lose").GetComponent<Image>().enabled = !this.ganado;
                }
                frontcanvas.GetComponent<CanvasGroup>().alpha = alpha;
            }
            else
            {
                alpha += Time.deltaTime * 2f;
                if (alpha >= 1)
                {
                    alpha = 1;
                    this.animando = false;
                    endcanvas.GetComponent<CanvasGroup>().alpha = alpha;
                    endcanvasback.GetComponent<CanvasGroup>().alpha = alpha;
                    this.setPoints();
                }
                else
                {
                    endcanvas.GetComponent<CanvasGroup>().alpha = alpha;
                    endcanvasback.GetComponent<CanvasGroup>().alpha = alpha;
                }
            }


        }
    }

    public void updateGame()
    {

        if (local != null && rival != null)
        {
            float delta = Time.deltaTime;

            Rivaltiempo.text = Mathf.CeilToInt(rival.getTime()) + "s";
            this.RivalPuntos.text = rival.getPoints().ToString();

            if (!local.isPaused())
            {
                // Both clocks tick down on this client every frame while unpaused, including the
                // rival's local copy, so the rival time shown is an estimate between updates.
                local.updateTime(-delta);
            }

            if (!rival.isPaused())
            {
                rival.updateTime(-delta);
            }

            // time logic
            if (!local.isPaused())
            {
                if (Tiempo != null)
                {
                    Tiempo.text = Mathf.CeilToInt(local.getTime()) + "s";
                }

                // Time running out pauses the local clock and locks the buttons; the result is
                // decided on the next frame in the paused branch.
                if (local.getTime() <= 0)
                {
                    local.setPaused(true);
                    this.invalidarBotones();
                }
            }
            else// quedarse quieto
            {
                // The local player is paused either between questions or because they are
                // finished. Only the finished case, out of time or at MAXFALLADAS, decides the
                // result here.
                if (local.getTime() <= 0 || local.getFalladas() >= MAXFALLADAS)
                {
                    // If the rival already has more points, the local player loses right away
                    // without waiting for the rival to finish. A points tie falls through to the
                    // rival-finished check.
                    if (rival.getPoints() > local.getPoints())
                    {
                        // ganaste loser!!!
                        win(false);
                    }
                    else
                    {
                        if (rival.getTime() <= 0 || rival.getFalladas() >= MAXFALLADAS)
                        {
                            if (rival.getPoints() < local.getPoints())
                            {
                                // ganaste winner!!!
                                win(true);
                            }
                            else
                            {
                                // With equal points and both players done, a tie on time goes to
                                // the local player.
                                if (rival.getTime() <= local.getTime())
                                {
                                    // ganaste winner!!!
                                    win(true);
                                }
                                else
                                {
                                    // ganaste loser!!!
                                    win(false);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The rival has finished every question; the local player wins only by being
                    // ahead on points, or level on points and ahead on remaining time. Otherwise
                    // the local player stays paused here.
                    if (rival.isEnded() && (local.getPoints() > rival.getPoints() || (local.getPoints() == rival.getPoints() && local.getTime() > rival.getTime())))// rival termino todo sus preguntas
                    {
                        // ganaste winner!!!
                        win(true);
                    }
                    else if (local.getRespondidas() <= rival.getRespondidas() || rival.getTime() <= 0 || rival.getFalladas() >= MAXFALLADAS)
                    {
                        // seguir jugando
                        if (!saliendo && !entrando)
                        {
                            this.animateSalida();
                        }
                        else
                        {
                            this.animarEntradaSalidaPregunta(delta);
                        }
                    }
                }
            }

        }
    }

    private void animarEntradaSalidaPregunta(float t)
    {
        if (entrando)
        {
            alpha += t * 4;
            if (alpha > 1)
            {
                alpha = 1;
            }
        }
        else
        {
            alpha -= t * 4;
            if (alpha < 0)
            {
                alpha = 0;
            }
        }

        // The answer labels grow to MAXESCALA and then shrink. When leaving, the question text
        // fades out; when entering, it fades in at 4 alpha per second.
        if (crecimiento)
        {
            escala += t * 4;

            if (escala >= MAXESCALA)
            {
                escala = MAXESCALA;
                crecimiento = false;
            }
        }
        else
        {
            escala -= t * 4;
            // The shrink phase continues through 1 to 0 while leaving. Reaching 0 loads the next
            // question and flips to entrando, and the next shrink then stops at scale 1, which
            // resumes the clock.
            if (escala <= 0)
            {
                escala = 0;
                this.animateEntrada();
            }
            else if (entrando && escala <= 1)
            {
                escala = 1;
                entrando = false;
                local.setPaused(false);
            }
        }
        b1.GetComponentInChildren<Text>().transform.localScale = new Vector3(escala, escala, 1);
        b2.GetComponentInChildren<Text>().transform.localScale = new Vector3(escala, escala, 1);
        b3.GetComponentInChildren<Text>().transform.localScale = new Vector3(escala, escala, 1);
        b4.GetComponentInChildren<Text>().transform.localScale = new Vector3(escala, escala, 1);
        Color x = TextoPregunta.color;
        x.a = alpha;
        TextoPregunta.color = x;
    }
    // metodo llamado para invocacion de perdedor o ganador
    private void win(bool ganado)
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
        this.ended = true;

        this.ganado = ganado;

        endcanvas.GetComponent<CanvasGroup>().interactable = true;
        endcanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
        Text txt = endcanvas.transform.Find("Titulo").Find("txtfinal").GetComponent<Text>();

        if (ganado)
        {
            txt.text = LocalizationManager.instance.GetLocalizedValue("you_win");
            txt.color = Color.green;

        }
        else
        {
            txt.text = LocalizationManager.instance.GetLocalizedValue("you_lose");
            txt.color = Color.red;


            // desabilitar la particula
            ParticleSystem[] simulations = particulas.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem simulation in simulations)
            {
                simulation.Stop();
            }

        }

        this.animando = true;
        this.alpha = 1;
    }

    public void goMenu()
    {

        GameSoundsScript.instance.stopFondo();
        if(!animandofadeimg)
        StartCoroutine(fadeToMenu()); //animate exit
    }
    /// <summary>
    /// Inicia la carga de la IA.
    /// </summary>
    public void goIA()
    {
        crearLog("disconect");
        PhotonNetwork.Disconnect();
    }

    #region Animators
    /// <summary>
    /// Animacion de entrada del juego.
    /// </summary>
    /// <returns>The comienzo.</returns>
    IEnumerator fadeToGame()
    {
        animandofadeimg = true;
        animcargando.SetBool("visible", false);

        // animandofadeimg blocks updateGame until the loading overlay is fully transparent, so the
        // clocks do not run behind it.
        yield return new WaitUntil(() => fadecargando.alpha == 0);

        animandofadeimg = false;
        GameSoundsScript.instance.empezar();
    }
    /// <summary>
    /// Animacion de salida del menu.
    /// </summary>
    /// <returns>The back.</returns>
    IEnumerator fadeToMenu()
    {
        crearLog("fade to menu");
        animandofadeimg = true;
        anim.SetBool("visible", true);
        // Abandoning and leaving the room wait until the screen is fully covered. Errors while
        // leaving are logged and the menu still loads.
        yield return new WaitUntil(() => fadeimg.alpha == 1);
        animandofadeimg = false;

        try
        {
            if (!Equals(local, null))
            {
                local.abandonar();
            }
            if (PhotonNetwork.inRoom)
            {
                crearLog("Manual Room Exit: Leaving room - " + PhotonNetwork.room.Name);
                if (PhotonNetwork.isMasterClient)
                {
                    // The master client removes the networked objects it is responsible for before
                    // it disconnects.
                    PhotonNetwork.DestroyAll();
                }
                PhotonNetwork.Disconnect();
                crearLog("desconecta de la sala");
            }
        }
        catch (Exception e)
        {
            this.crearLog("excepcion=" + e.Message);
        }
        this.loadMenu();


        yield return null;
    }
    /// <summary>
    /// Carga del menu literalmente.
    /// </summary>
    void loadMenu()
    {
        if (!SceneManager.GetSceneByName("Menu").isLoaded)
        {
            SceneManager.LoadScene(1);
        }
        else
        {
            SceneManager.SetActiveScene(SceneManager.GetSceneByName("Menu"));
        }

        this.clearData();
    }
    /// <summary>
    /// Carga del la escena del IA literalmente.
    /// </summary>
    IEnumerator loadIA()
    {

        anim.SetBool("visible", true);
        yield return new WaitUntil(() => fadeimg.alpha == 1);
        if (!SceneManager.GetSceneByName("GameIA").isLoaded)
        {
            SceneManager.LoadScene(3);
        }
        else
        {
            SceneManager.SetActiveScene(SceneManager.GetSceneByName("GameIA"));
        }
        this.clearData();
    }
    #endregion

    private void clearData()
    {
        crearLog("clear data");
        this.alpha = 0;
        this.preguntas = null;

        if (sinresponder != null)
        {
            sinresponder.Clear();
            sinresponder = null;
        }

        this.preguntaActual = null;
        this.recompensa = 10;
        this.TextoPregunta.text = string.Empty;
        this.Puntos.text = string.Empty;
        this.Tiempo.text = string.Empty;
        this.Rivaltiempo.text = string.Empty;
        this.RivalPuntos.text = string.Empty;


        foreach (Button bt in buttons)
        {
            bt.GetComponentInChildren<Text>().text = string.Empty;
        }

        this.local = null;
        this.rival = null;

        // animation
        this.escala = 0;
        this.crecimiento = true;
        this.entrando = false;
        this.saliendo = false;
        this.ended = false;
        this.ocultando = true;
        this.animando = false;
        this.ganado = true;
        previousRoom = null;

        // This also destroys the manager itself. sinresponder is static and is cleared above so
        // that a new game does not inherit leftover questions.
        Destroy(this.gameObject);
        
    }

    #region Pregunta controller
    public void prepareGame()
    {
        Reloj.enabled = false;
        Pelota.enabled = false;
        TextoPregunta.enabled = false;
        Puntos.enabled = false;
        Tiempo.enabled = false;
        RivalPuntos.enabled = false;
        Rivaltiempo.enabled = false;
        this.buttons = new List<Button>();
        b1.GetComponentInChildren<Text>().enabled = false;
        this.buttons.Add(this.b1);

        b2.GetComponentInChildren<Text>().enabled = false;
        this.buttons.Add(this.b2);

        b3.GetComponentInChildren<Text>().enabled = false;
        this.buttons.Add(this.b3);

        b4.GetComponentInChildren<Text>().enabled = false;
        this.buttons.Add(this.b4);

        // Disable endcanvas and currentcanvas

        endcanvas.GetComponent<CanvasGroup>().alpha = 0;
        endcanvasback.GetComponent<CanvasGroup>().alpha = 0;

        b1.GetComponentInChildren<Text>().transform.localScale = new Vector3(escala, escala, 1);
        b2.GetComponentInChildren<Text>().transform.localScale = new Vector3(escala, escala, 1);
        b3.GetComponentInChildren<Text>().transform.localScale = new Vector3(escala, escala, 1);
        b4.GetComponentInChildren<Text>().transform.localScale = new Vector3(escala, escala, 1);

        Color x = TextoPregunta.color;
        x.a = alpha;
        TextoPregunta.color = x;


        // A 60-second disconnect timeout tolerates brief network stalls on mobile before Photon
        // drops the connection.
        PhotonNetwork.networkingPeer.DisconnectTimeout = 60 * 1000;

        this.txtloging.text = LocalizationManager.instance.GetLocalizedValue("conectando");
        this.Connect();
    }

    public void empezar()
    {
        Tiempo.text = Mathf.CeilToInt(local.getTime()) + "s";

        // lee los indices de las preguntas guardados en la sala
        ExitGames.Client.Photon.Hashtable props = PhotonNetwork.room.CustomProperties;
        var ind1 = new List<string>(((string)props["indpreguntas1"]).Split(','));
        var ind2 = new List<string>(((string)props["indpreguntas2"]).Split(','));
        var ind3 = new List<string>(((string)props["indpreguntas3"]).Split(','));
        var ind4 = new List<string>(((string)props["indpreguntas4"]).Split(','));

        // Convert.ToInt32 throws on a malformed entry, so the room property must hold only
        // integers separated by commas.
        var preguntas1 = ind1.ConvertAll<int>(i => Convert.ToInt32(i));
        var preguntas2 = ind2.ConvertAll<int>(i => Convert.ToInt32(i));
        var preguntas3 = ind3.ConvertAll<int>(i => Convert.ToInt32(i));
        var preguntas4 = ind4.ConvertAll<int>(i => Convert.ToInt32(i));

        sinresponder = LocalizationManager.instance.GetPreguntas().getQuestions(preguntas1, preguntas2, preguntas3, preguntas4);

        animateEntrada();
        MostrarElementos();
        StartCoroutine(fadeToGame());
    }

    public void loadPlayers()
    {
        crearLog("loadplayers");
        // Exactly two SPlayer objects are expected; any player not owned by this client is taken
        // as the rival.
        foreach (SPlayer item in FindObjectsOfType(typeof(SPlayer)))
        {
            if (item.isMine())
            {

                this.local = item;
            }
            else
            {
                this.rival = item;
            }
        }
    }

    // pregunta random 
    public void SetPreguntaRandom()
    {
        if (sinresponder.Count > 0)
        {
            Puntos.text = string.Empty + local.getPoints();
            // Reset to -1 so the shuffle loop below can detect the first draw of the correct
            // answer; a stale value would leave the previous question's index in place.
            this.respuestaIndex = -1;
            preguntaActual = sinresponder[0];
            List<string> sinrespuesta = new List<string>();
            sinrespuesta.Add(preguntaActual.respuesta1);
            sinrespuesta.Add(preguntaActual.respuesta2);
            sinrespuesta.Add(preguntaActual.respuesta3);
            sinrespuesta.Add(preguntaActual.respuesta4);

            List<string> respuestasRandomizadas = new List<string>();
            while (sinrespuesta.Count > 0)
            {
                int i = UnityEngine.Random.Range(0, sinrespuesta.Count);
                // check for the first random option
                // in thi way respuestaIndex is the index of the respuestasRandomizadas, that contains the correct answer. 
                if (this.respuestaIndex < 0 && i == 0)
                {
                    this.respuestaIndex = respuestasRandomizadas.Count;
                }
                respuestasRandomizadas.Add(sinrespuesta[i]);
                sinrespuesta.RemoveAt(i);
            }
            sinresponder.RemoveAt(0);

            //CALCULO DE LAS RECOMPENSAS
            if (sinresponder.Count < MAXPREGUNTAS)
            {
                recompensa = 20;
            }
            else if (sinresponder.Count < 50)
            {
                recompensa = 16;
            }
            else if (sinresponder.Count < 75)
            {
                recompensa = 13;
            }
            else
            {
                recompensa = 10;
            }

            this.CambioPregunta(respuestasRandomizadas);
        }
        else
        {
            // SE ACABARON LAS PREGUNTAS
            if (rival.getPoints() < local.getPoints())
            {
                // ganaste winner!!!
                win(true);
            }
            else
            {
                if (rival.getPoints() > local.getPoints())
                {
                    // ganaste loser!!!
                    win(false);
                }
                else
                {
                    // The pool is empty; points decide first, then remaining time, and a full tie
                    // counts as a local win.
                    if (rival.getTime() < local.getTime())
                    {
                        // ganaste winner!!!
                        win(true);
                    }
                    else
                    {
                        if (rival.getTime() > local.getTime())
                        {
                            // ganaste loser!!!
                            win(false);
                        }
                        else
                        {
                            // ganaste winner!!!
                            win(true);
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region Buttons
    /// <summary>
    /// Retroalimentations when the buttons are pressed.
    /// </summary>
    /// <param name="pos">Position.</param>
    public void UserSelect(int pos)
    {
        // Clicks are ignored during the question transition and once the error cap is hit. A click
        // also pauses the clock and disables all buttons, so a question can be answered only once.
        if (!this.entrando && !this.saliendo && !Equals(local, null) && local.getFalladas() < MAXFALLADAS)
        {
            // pos must match the button order b1..b4 in buttons, which is the same order as
            // respuestasRandomizadas.
            if (pos == this.respuestaIndex)
            {
                local.acertar(recompensa);
                if (Puntos != null)
                {
                    Puntos.text = String.Empty + local.getPoints();
                }
                if (Tiempo != null)
                {
                    Tiempo.text = Mathf.CeilToInt(local.getTime()) + "s";
                }
                buttons[pos].image.sprite = acertado;
                GameSoundsScript.instance.reproducirAplause();

            }
            else
            {
                local.fallar();

                buttons[pos].image.sprite = fallado;
                GameSoundsScript.instance.reproducirBoo();
            }
            local.setPaused(true);
            this.invalidarBotones();
        }

    }
    /// <summary>
    /// Invalidar botones. 
    /// </summary>
    private void invalidarBotones()
    {
        foreach (Button bt in buttons)
        {
            bt.interactable = false;
        }
    }

    private void validarBotones()
    {
        foreach (Button bt in buttons)
        {
            bt.interactable = true;
            bt.image.sprite = normal;
        }
    }
    #endregion

    #region Animators
    /// <summary>
    /// Start the labels.
    /// </summary>
    private void MostrarElementos()
    {
        this.Pelota.enabled = true;
        this.Reloj.enabled = true;
        this.Puntos.enabled = true;
        this.Tiempo.enabled = true;
        this.RivalPuntos.enabled = true;
        this.Rivaltiempo.enabled = true;
    }
    /// <summary>
    /// Inicia la animacion de cambio.
    /// </summary>
    /// <param name="respuestasRandomizadas">Respuestas randomizadas.</param>
    private void CambioPregunta(List<string> respuestasRandomizadas)
    {
        TextoPregunta.text = preguntaActual.pregunta;

        b1.GetComponentInChildren<Text>().text = respuestasRandomizadas[0];

        b2.GetComponentInChildren<Text>().text = respuestasRandomizadas[1];

        b3.GetComponentInChildren<Text>().text = respuestasRandomizadas[2];

        b4.GetComponentInChildren<Text>().text = respuestasRandomizadas[3];
        this.TextoPregunta.enabled = true;
        this.b1.GetComponentInChildren<Text>().enabled = true;
        this.b2.GetComponentInChildren<Text>().enabled = true;
        this.b3.GetComponentInChildren<Text>().enabled = true;
        this.b4.GetComponentInChildren<Text>().enabled = true;
        this.validarBotones();
    }
    /// <summary>
    /// Animacion de salida.
    /// </summary>
    private void animateSalida()
    {
        this.saliendo = true;
        this.entrando = false;
        this.crecimiento = true;
    }
    /// <summary>
    /// Animacion de entrada.
    /// </summary>
    private void animateEntrada()
    {
        this.entrando = true;
        this.saliendo = false;
        this.crecimiento = true;
        this.SetPreguntaRandom();

    }

    private void setPoints()
    {
        // total = puntos + bonificacion
        int puntos = local.getPoints();
        int rivalpuntos = rival.getPoints();
        // Leftover seconds become bonus at 10 points per second, truncated. For example, 7.46s
        // gives 74, and with 120 points the total is 194. Negative time would give a negative
        // bonus.
        int localbonificacion = (int)(local.getTime()*10);
        int rivalbonificacion = (int)(rival.getTime()*10);

        int localTotal = local.getPoints() + localbonificacion;
        int rivalTotal = rival.getPoints() + rivalbonificacion;

        endcanvas.transform.Find("Resultado").Find("yourpoints").GetComponent<Text>().text = puntos.ToString();
        endcanvas.transform.Find("Resultado").Find("rivalpoints").GetComponent<Text>().text = rivalpuntos.ToString();
        endcanvas.transform.Find("Resultado").Find("yourbonus").GetComponent<Text>().text = localbonificacion.ToString();
        endcanvas.transform.Find("Resultado").Find("rivalbonus").GetComponent<Text>().text = rivalbonificacion.ToString();
        endcanvas.transform.Find("Resultado").Find("yourtotal").GetComponent<Text>().text = localTotal.ToString();
        endcanvas.transform.Find("Resultado").Find("rivaltotal").GetComponent<Text>().text = rivalTotal.ToString();
    }

    #endregion

    #region Connections
    /// <summary>
    /// Start the connection process. 
    /// - If a previous room is known, reconnect and rejoin it
    /// - if not, Connect this application instance to Photon Cloud Network
    /// </summary>
    /// 
    public void Connect()
    {
        if (PhotonNetwork.connectionState == ConnectionState.Disconnected)
        {
            if (previousRoom != null)
                PhotonNetwork.ReconnectAndRejoin();
            else
            {
                crearLog("first connect");
                PhotonNetwork.ConnectUsingSettings(_gameVersion);
            }
        }
    }

    /// <summary>
    /// Called when connected to the photon master server. The <see cref="PhotonNetworking"/> class will have set the PhotonServerSettings.PrejoinedLobby, joined PhotonServerSettings.JoinLobby (if any) and applied the best region setting before this is called. This is the first callback after the app connected to the Master Server. Everything in the PhotonNetwork class will work, except operations that are specific to a room.
    /// </summary>
    /// <remarks>
    /// This is called only once. PUN can automatically re-connect.
    /// While this client is connected to the Master Server, expect callbacks to OnDisconnectedFromPhoton.
    /// Unintended disconnects can be handled in OnConnectionFail so you can apply a reconnect if needed.
    /// </remarks>
    public override void OnConnectedToMaster()
    {
        if (previousRoom == null)
        {
            // A fresh connection looks for any open room. A reconnect with previousRoom set is
            // handled by ReconnectAndRejoin instead.
            PhotonNetwork.JoinRandomRoom();
            this.txtloging.text = LocalizationManager.instance.GetLocalizedValue("looking_for_game");
        }
        else
        {
            base.OnConnectedToMaster();
        }
    }

    /// <summary>
    /// Called after disconnecting from the Photon server.
    /// In some cases, other callbacks are called before OnDisconnectedFromPhoton is called.
    /// Examples: OnConnectionFail() and OnFailedToConnectToPhoton().
    /// </summary>
    public override void OnDisconnectedFromPhoton()
    {
        crearLog("disconected");
        if (!IA)
        {
            // After a drop in an online game, return to the menu only if the local player was not
            // loaded yet or had already finished. Otherwise Update keeps retrying through Connect
            // and ReconnectAndRejoin.
            if (this.local == null || this.local.isEnded())
            {
                loadMenu();
            }
        }
        else
        {
            StartCoroutine(loadIA());
        }

    }


    /// <summary>
    /// Called after the matchmaking-process has failed because no random room is available. The JoinRandom operation failed, so you might want to create a room. This can happen if:
    /// 
    ///  -  All available rooms (open, visible) are full.
    ///  -  No room is available with the desired properties.
    ///  -  No room is available with the desired expectedUsers. Check "expectedUsers" in PhotonNetwork.JoinRandomRoom()
    ///  
    /// Most likely all rooms are full or no rooms are available.
    /// </summary>
    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        if (!IA)
        {
            crearLog("randomjoinfailed=" + codeAndMsg.ToString());
            RoomOptions opcionesdelcuarto = new RoomOptions();
            // PlayerTtl of 30000 ms keeps a dropped player's slot for 30 seconds so
            // ReconnectAndRejoin can bring them back. EmptyRoomTtl of 1000 ms keeps an empty room
            // alive for 1 second.
            opcionesdelcuarto.PlayerTtl = 30000;
            opcionesdelcuarto.EmptyRoomTtl = 1000;
            opcionesdelcuarto.MaxPlayers = this.MaxPlayersPerRoom;
            PhotonNetwork.CreateRoom(null, opcionesdelcuarto, null);

            base.OnPhotonRandomJoinFailed(codeAndMsg);
        }
    }

    public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        // Photon reports a create-room failure with a numeric code; when it equals 32752,
        // timeForIA is zeroed so the next Update switches to the computer opponent at once instead
        // of waiting out the countdown.
        if ((Int16)codeAndMsg[0] == 32752)
            timeForIA = 0;
    }

    /// <summary>
    /// Called when entering a room (by creating or joining it). Called on all clients (including the Master Client).
    /// </summary>
    /// <remarks>
    /// This method is commonly used to instantiate player characters.
    /// If a match has to be started "actively", you can call an [PunRPC](@ref PhotonView.RPC) triggered by a user's button-press or a timer.
    /// 
    /// When this is called, you can usually already access the existing players in the room via PhotonNetwork.playerList.
    /// Also, all custom properties should be already available as Room.customProperties. Check Room.playerCount to find out if
    /// enough players are in the room to start playing.
    /// </remarks>
    /// 
    public override void OnJoinedRoom()
    {
        this.previousRoom = PhotonNetwork.room;

        // we're in a room. spawn a character for the local player. it gets synced by using PhotonNetwork.Instantiate
        if (playerPrefab == null)// #Tip Never assume the playerPrefab has been assigned.
        {
            crearLog("<Color=Red><a>Missing</a></Color> playerPrefab Reference. Please set it up in GameObject 'Game Manager'");
        }
        else
        {
            // Only the master client instantiates players, its own here and the rival's in
            // OnPhotonPlayerConnected. The joiner just finds both through loadPlayers in Update.
            if (local == null)
			{
				// El maestro cliente crea los personajes que hayan en la sala.
				if (PhotonNetwork.isMasterClient)
				{
					this.createLocalPlayer();
					// The master publishes the question indexes as room properties once, so both
					// clients build the same question list in empezar.
					if(sinresponder == null)
						this.createPreguntas();

				}//local player
            }// local not emty
            else
            {
                this.loadPlayers();
            }
        }
        base.OnJoinedRoom();
    }
    /// <summary>
    /// Creacion del jugador mediante PhotonNetwork.Instantiate.
    /// </summary>
    private void createLocalPlayer()
    {
        bool crear = true;
		foreach (SPlayer item in FindObjectsOfType(typeof(SPlayer)))
		{
			// Skip instantiation if an SPlayer with this Photon ID already exists, as after a
			// rejoin, to avoid a duplicate player object.
			if (item.getPlayerId() == PhotonNetwork.player.ID) {
				crear = false;
				break;
			}
		}
        if (crear)
        {
            SPlayer.instantiatePlayer(this.playerPrefab.name, PhotonNetwork.player.ID);
        }
        else
        {
            this.loadPlayers();
        }
    }
    private void createRivalPlayer(int id)
    {
        bool crear = true;

        foreach (SPlayer item in FindObjectsOfType(typeof(SPlayer)))
        {
            if (item.getPlayerId() == id)
            {
                crear = false;
                break;
            }
        }

        if (crear)
        {
            SPlayer.instantiatePlayer(this.playerPrefab.name, id);
        }
        else
        {
            this.loadPlayers();
        }
    }


    private void createPreguntas()
    {
        // master client create the random question indexes
        ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable();
        var preguntas1 = new List<int>();
        var preguntas2 = new List<int>();
        var preguntas3 = new List<int>();
        var preguntas4 = new List<int>();
        foreach (int i in LocalizationManager.instance.GetPreguntas().getRandomIndex1(MAXPREGUNTAS))
        {
            preguntas1.Add(i);
        }
        foreach (int i in LocalizationManager.instance.GetPreguntas().getRandomIndex2(MAXPREGUNTAS))
        {
            preguntas2.Add(i);
        }
        foreach (int i in LocalizationManager.instance.GetPreguntas().getRandomIndex3(MAXPREGUNTAS))
        {
            preguntas3.Add(i);
        }
        foreach (int i in LocalizationManager.instance.GetPreguntas().getRandomIndex4(MAXPREGUNTAS))
        {
            preguntas4.Add(i);
        }
        var ind1 = preguntas1.ConvertAll<string>(i => i.ToString());
        var ind2 = preguntas2.ConvertAll<string>(i => i.ToString());
        var ind3 = preguntas3.ConvertAll<string>(i => i.ToString());
        var ind4 = preguntas4.ConvertAll<string>(i => i.ToString());
        // Each list is stored as a comma-separated string, for example "3,17,42". empezar splits
        // and parses these keys, so the key names and format must match on both sides.
        props.Add("indpreguntas1", string.Join(",", ind1.ToArray()));
        props.Add("indpreguntas2", string.Join(",", ind2.ToArray()));
        props.Add("indpreguntas3", string.Join(",", ind3.ToArray()));
        props.Add("indpreguntas4", string.Join(",", ind4.ToArray()));
        PhotonNetwork.room.SetCustomProperties(props);
    }

    /// <summary>
    /// Called when a remote player entered the room. This PhotonPlayer is already added to the playerlist at this time.
    /// </summary>
    /// <remarks>
    /// If your game starts with a certain number of players, this callback can be useful to check the
    /// Room.playerCount and find out if you can start. This method is commonly used to instantiate player characters. Call it only on the master client!
    /// </remarks>
    public override void OnPhotonPlayerConnected(PhotonPlayer other)
    {
        // Not seen if you're the player connecting
        if (PhotonNetwork.isMasterClient)
        {
            this.createRivalPlayer(other.ID);
            
        }
        base.OnPhotonPlayerConnected(other);

    }

    public override void OnConnectionFail(DisconnectCause cause)
    {

        crearLog("conection fail=" + cause.ToString());
       
    }
    #endregion

   
    private void crearLog(string slog)
    {
        Debug.Log("ControlBriridor=" + slog);
    }
}
#endregion
