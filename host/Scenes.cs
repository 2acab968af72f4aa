// The game's four scenes, built as its scene files would hold them: each object its scripts use, named
// after the field that holds it (a button that no field holds after the method that it calls), wired
// to the scripts, and nothing more. Sprites are blank placeholders with names.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Scenes
{
    public static void Add()
    {
        // The first argument is the index that loads use: Program.Start loads 0 and
        // MenuScript.jugar loads 2.
        Engine.AddScene(0, "Startup", Startup);
        Engine.AddScene(1, "Menu", Menu);
        Engine.AddScene(2, "Game", Game);
        Engine.AddScene(3, "GameIA", GameIA);
    }

    static void Startup()
    {
        Add<LocalizationManager>("LocalizationManager");
        GameSoundsScript sounds = Add<GameSoundsScript>("GameSoundsScript");
        // The third argument is the length handed to the AudioClip, which has the same name as its
        // source.
        sounds.boo = Sound("boo", sounds, 2);
        sounds.aplause = Sound("aplause", sounds, 2);
        sounds.boton = Sound("boton", sounds, 0.5f);
        // Three music tracks, music0 to music2, are children of the GameSoundsScript object like
        // the other sounds.
        sounds.music = new System.Collections.Generic.List<AudioSource>();
        for (int i = 0; i < 3; i++)
            sounds.music.Add(Sound("music" + i, sounds, 20));

        StartupManager startup = Add<StartupManager>("StartupManager");
        startup.anim = Panel("fadeimg", null, true);
        // fadeimg is the CanvasGroup that Panel put beside the animator, not a second one; the
        // Image added next makes Show list the fade.
        startup.fadeimg = startup.anim.GetComponent<CanvasGroup>();
        startup.anim.gameObject.AddComponent<Image>();
        startup.toast = Toast();
        startup.slider = Add<Slider>("slider");
        // The empty text keeps Show from listing the label until the script writes to it.
        startup.loadingtext = Label("loadingtext", null);
    }

    static void Menu()
    {
        UserLoad user = Add<UserLoad>("UserLoad");
        // This toast belongs to the Menu scene and is a separate object from the one built in
        // Startup.
        user.toast = Toast();
        user.desactivado = new Sprite("desactivado");
        user.activado = new Sprite("activado");
        user.iconoUserOn = new Sprite("iconoUserOn");
        user.iconoUserOff = new Sprite("iconoUserOff");
        // The user icon starts with the off sprite.
        user.iconoUser = Img("iconoUser", null, user.iconoUserOff);
        user.id = Label("id", null);
        user.txtnick = Label("txtnick", null);
        user.inick = Add<InputField>("inick");

        // Only the sign-in panel starts visible; datos_anim and conectado_anim start hidden.
        user.conexion_anim = Panel("conexion_anim", null, true);
        user.bgoogle = Btn("bgoogle", user.conexion_anim, user.connectGoogle, "Google");
        user.bfacebook = Btn("bfacebook", user.conexion_anim, user.connectFacebook, "Facebook");
        user.datos_anim = Panel("datos_anim", null, false);
        // Each account-name label sits under its Animator, and both Animators sit inside
        // datos_anim.
        user.google_nam_anim = Add<Animator>("google_nam_anim", user.datos_anim);
        user.google_txt_user = Label("google_txt_user", user.google_nam_anim);
        user.blinkgoogle = Btn("blinkgoogle", user.datos_anim, user.connectForLinkGoogle, "Link Google");
        user.facebook_nam_anim = Add<Animator>("facebook_nam_anim", user.datos_anim);
        user.facebook_txt_user = Label("facebook_txt_user", user.facebook_nam_anim);
        user.blinkfacebook = Btn("blinkfacebook", user.datos_anim, user.connectForLinkFacebook, "Link Facebook");
        user.conectado_anim = Panel("conectado_anim", null, false);
        // No field holds this button, so it is named after the method it calls.
        Btn("conectarDevice", user.conectado_anim, user.conectarDevice, "Sign out");
        user.loading = Img("loading", null, new Sprite("loading")).gameObject;
        user.loading.SetActive(false);
        // linkMessage is a Text holding the prompt, and its two buttons are its children.
        // Deactivating it therefore also hides them from Show and from GameObject.Find until it is
        // shown again.
        user.linkMessage = Label("linkMessage", null, "This Facebook account belongs to another player. Link it here?").gameObject;
        Btn("forceLinkFacebook", user.linkMessage.transform, user.forceLinkFacebook, "Link");
        Btn("notLink", user.linkMessage.transform, user.notLink, "Cancel");
        user.linkMessage.SetActive(false);

        optionsScript options = Add<optionsScript>("optionsScript");
        options.senabled = new Sprite("senabled");
        options.sdisabled = new Sprite("sdisabled");
        options.pelota = Img("pelota", null, new Sprite("pelota"));
        // No field holds this slider; it is only wired to the method it is named after.
        Add<Slider>("updateVolumen").onValueChanged.AddListener(options.updateVolumen);
        options.botones = new System.Collections.Generic.List<Button>();
        string[] calidades = { "Low", "Medium", "High" };
        for (int i = 0; i < 3; i++)
        {
            // Copied so each lambda keeps its own index. If the lambdas captured i itself, all
            // three buttons would call updateGraficos(3) once the loop ended. Every quality button
            // starts with the sdisabled sprite.
            int value = i;
            options.botones.Add(Btn("botones" + i, null, () => options.updateGraficos(value), calidades[i], options.sdisabled));
        }
        options.tmusica = Add<Toggle>("tmusica");
        options.tmusica.onValueChanged.AddListener(options.activeMusic);
        options.tsonidos = Add<Toggle>("tsonidos");
        options.tsonidos.onValueChanged.AddListener(options.activeSound);

        MenuScript menu = Add<MenuScript>("MenuScript");
        menu.internetError = Add<InternetError>("InternetError");
        // MenuScript's Escape handling asks this UserLoad whether to go back or to quit.
        menu.userLoad = user;
        Button jugar = Btn("jugar", null, menu.jugar, "");
        // The Play label's text stays empty and gets a LocalizedText with the key "play".
        jugar.GetComponentInChildren<Text>().gameObject.AddComponent<LocalizedText>().key = "play";
    }

    static void Game()
    {
        GameManager manager = Add<GameManager>("GameManager");
        Match(manager);
        manager.animcargando = Panel("fadecargando", null, true);
        manager.fadecargando = manager.animcargando.GetComponent<CanvasGroup>();
        manager.txtloging = Label("txtloging", manager.animcargando);
        // looking_game's looking field is the very Text it sits on, found by name under the
        // loading panel.
        Label("looking", manager.animcargando).gameObject.AddComponent<looking_game>().looking = manager.animcargando.transform.Find("looking").GetComponent<Text>();
        Img("SLoadingPoint", manager.animcargando, new Sprite("loading")).gameObject.AddComponent<SLoadingPoint>();
        manager.sininternet = Img("sininternet", null, new Sprite("sininternet")).gameObject;
        manager.sininternet.SetActive(false);
        // SPlayer reads its player id from photonView.instantiationData, so the prefab carries a
        // PhotonView beside it.
        manager.playerPrefab = Engine.Prefab("Player");
        manager.playerPrefab.AddComponent<PhotonView>();
        manager.playerPrefab.AddComponent<SPlayer>();
    }

    static void GameIA()
    {
        // GameIA gets only the shared match layout, without Game's loading panel, no-internet
        // image or player prefab.
        Match(Add<GameManagerIA>("GameManagerIA"));
    }

    /// <summary>What both managers hold: the fade, the play canvas, the end canvases and the particles.</summary>
    static void Match(dynamic manager)
    {
        // With dynamic, one builder serves both managers, which share these member names. Each
        // assignment binds at run time, so a renamed member throws a RuntimeBinderException when
        // the scene is built.
        Animator anim = Panel("fadeimg", null, true);
        anim.gameObject.AddComponent<Image>();
        manager.anim = anim;
        manager.fadeimg = anim.GetComponent<CanvasGroup>();
        manager.acertado = new Sprite("acertado");
        manager.fallado = new Sprite("fallado");
        Sprite normal = new Sprite("normal");
        manager.normal = normal;

        manager.backcanvas = Add<Canvas>("backcanvas");
        Canvas front = Add<Canvas>("frontcanvas");
        front.gameObject.AddComponent<CanvasGroup>();
        manager.frontcanvas = front;
        manager.Reloj = Img("Reloj", front, new Sprite("reloj"));
        manager.Pelota = Img("Pelota", front, new Sprite("pelota"));
        manager.TextoPregunta = Label("TextoPregunta", front);
        manager.Puntos = Label("Puntos", front);
        manager.Tiempo = Label("Tiempo", front);
        manager.RivalPuntos = Label("RivalPuntos", front);
        manager.Rivaltiempo = Label("Rivaltiempo", front);
        // The lambdas call UserSelect through the dynamic manager, so that call also binds at run
        // time. The four answer buttons pass 0 to 3 and all start with the shared normal sprite.
        manager.b1 = Btn("b1", front, () => manager.UserSelect(0), "", normal);
        manager.b2 = Btn("b2", front, () => manager.UserSelect(1), "", normal);
        manager.b3 = Btn("b3", front, () => manager.UserSelect(2), "", normal);
        manager.b4 = Btn("b4", front, () => manager.UserSelect(3), "", normal);

        Canvas end = Add<Canvas>("endcanvas");
        CanvasGroup group = end.gameObject.AddComponent<CanvasGroup>();
        // The end canvas starts refusing clicks, so Program.Usable rejects goMenu until the group
        // is made interactable.
        group.interactable = group.blocksRaycasts = false;
        manager.endcanvas = end;
        // Titulo and Resultado are bare Transforms: a new GameObject already has one, so Add
        // returns that Transform instead of adding another.
        Label("txtfinal", Add<Transform>("Titulo", end));
        Transform resultado = Add<Transform>("Resultado", end);
        foreach (string name in new[] { "yourpoints", "rivalpoints", "yourbonus", "rivalbonus", "yourtotal", "rivaltotal" })
            Label(name, resultado);
        Btn("goMenu", end, () => manager.goMenu(), "Menu");

        Canvas endBack = Add<Canvas>("endcanvasback");
        endBack.gameObject.AddComponent<CanvasGroup>();
        manager.endcanvasback = endBack;
        Img("win", endBack, new Sprite("win"));
        Img("lose", endBack, new Sprite("lose"));

        Canvas particulas = Add<Canvas>("particulas");
        Add<ParticleSystem>("confeti", particulas);
        manager.particulas = particulas;
    }

    static T Add<T>(string name, Component parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        // An existing component is returned when the new object already has one, as with
        // Transform, because an object cannot take a second Transform.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static Text Label(string name, Component parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Image Img(string name, Component parent, Sprite sprite)
    {
        Image image = Add<Image>(name, parent);
        // A null sprite stays null, and Show then reports the image as "image".
        image.sprite = sprite;
        return image;
    }

    static Button Btn(string name, Component parent, UnityAction onClick, string label, Sprite sprite = null)
    {
        // The Button sits on the Image's own object. Its text is a child named "label", which Show
        // finds with GetComponentInChildren.
        Button button = Img(name, parent, sprite).gameObject.AddComponent<Button>();
        Label("label", button, label);
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>An Animator whose "visible" shows or hides the CanvasGroup beside it.</summary>
    static Animator Panel(string name, Component parent, bool visible)
    {
        Animator anim = Add<Animator>(name, parent);
        anim.gameObject.AddComponent<CanvasGroup>();
        anim.SetBool("visible", visible);
        return anim;
    }

    static AudioSource Sound(string name, Component parent, float length)
    {
        AudioSource source = Add<AudioSource>(name, parent);
        source.clip = new AudioClip(name, length);
        return source;
    }

    static ToastScript Toast()
    {
        ToastScript toast = Add<ToastScript>("toast");
        // The Text sits on the toast's own object. Deactivating the toast hides it from Show and
        // Find until its script turns it on.
        toast.text = toast.gameObject.AddComponent<Text>();
        toast.gameObject.SetActive(false);
        return toast;
    }
}
