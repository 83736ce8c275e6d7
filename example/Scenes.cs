// The example host's scenes: what Unity would load from the Title, Game and Endgame scene files, built in
// code from the game's classes with the inspector values that the scripts need. Sprites are blank
// placeholders; sounds have a length and no audio data.
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Scenes
{
    // The end screen, for the host's typing and clicks.
    public static EndGame endGame;

    // Frames of 1/60 s.
    public static void Register()
    {
        Time.captureDeltaTime = 1f / 60;
        Engine.Register("Title", Title);
        Engine.Register("Game", Game);
        Engine.Register("Endgame", Endgame);
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    static Sprite Blank(string name) => new Sprite { name = name };
    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    static AudioSource Music(string name, float length)
    {
        var music = Add<AudioSource>(name);
        (music.clip, music.loop) = (Clip(name, length), true);
        return music;
    }

    static void Title()
    {
        var menu = Add<Image>("menu");
        var title = menu.gameObject.AddComponent<Title>();
        (title.newgame, title.scores, title.quit) = (Blank("new game"), Blank("scores"), Blank("quit"));
        menu.sprite = title.newgame;
        title.Score = new GameObject("score panel");
        Add<Text>("board", title.Score.transform);
        title.scroll = title.Score.AddComponent<Scrollbar>();
        title.Score.SetActive(false);
        title.transition = Add<Image>("transition");
        title.transition.color = new Color(0, 0, 0, 0);
        title.bipSource = Add<AudioSource>("bip");
        (title.bipClip, title.selecClip) = (Clip("bip", 0.2f), Clip("select", 0.3f));
        title.music = Music("title theme", 60);
        title.music.Play();
    }

    static void Game()
    {
        var prefabs = new GameObject("prefabs");
        prefabs.SetActive(false);

        var hero = new GameObject("hero") { layer = LayerMask.NameToLayer("hero") };
        hero.transform.position = new Vector3(3.5f, 3.5f, 0);
        hero.AddComponent<Rigidbody2D>();
        hero.AddComponent<CircleCollider2D>().radius = 0.3f;
        hero.AddComponent<SpriteRenderer>();
        hero.AddComponent<Animator>();
        hero.AddComponent<SpriteAnimationController>().resourceToLoad = "Sprites/thief";
        hero.AddComponent<CharController>().m_speed = 3;

        var manager = Add<AudioSource>("game manager");
        manager.clip = Clip("sting", 1);
        var gm = manager.gameObject.AddComponent<GManager>();
        (gm.hero, gm.villager) = (hero, Npc<GuardController, CaptureArea>("villager", prefabs.transform));

        var camera = Add<Camera>("main camera");
        camera.orthographicSize = 5.625f;
        var follow = camera.gameObject.AddComponent<CameraFollow>();
        (follow.follower, follow.minX, follow.minY) = (hero, 10, 5.625f);
        var blur = camera.gameObject.AddComponent<BlurOptimized>();
        blur.enabled = false;

        var ui = Add<UIManager>("ui");
        ui.fillingCircle = Add<Image>("circle", Add<Image>("circle back", ui.transform).transform).gameObject;
        ui.fillingCircleBad = Add<Image>("bad circle", Add<Image>("bad circle back", ui.transform).transform).gameObject;
        ui.NotifText = Add<Text>("notification", prefabs.transform).gameObject;
        ui.NotifText.AddComponent<Destroyable>();
        ui.transition = Add<Image>("transition", ui.transform);
        ui.transition.color = Color.black;

        var music = Music("music", 60);
        var sound = music.gameObject.AddComponent<SoundManager>();
        (sound.stealthTheme, sound.actionTheme) = (music.clip, Clip("action theme", 60));

        var intro = Add<IntroTutoriel>("intro");
        (intro.blurCmp, intro.musicSource, intro.transition) = (blur, music, ui.transition);
        intro.hud = new GameObject("hud");
        intro.areaLight = Add<Light>("area light");
        intro.areaLight.color = new Color(0.3f, 0.3f, 0.5f, 1);
        intro.cutsceneImage = Add<Image>("cutscene", ui.transform).gameObject;
        intro.cutsceneTop = Add<Image>("cutscene top", ui.transform).gameObject;
        intro.storyText = Add<Text>("story", intro.cutsceneImage.transform);
        intro.story = new[] { "Night falls on the village.", "The houses are full of gold.", "And the guards are asleep... or are they?" };
        intro.cutsceneImage.SetActive(false);
        intro.cutsceneTop.SetActive(false);
        intro.imageTuto = Add<Image>("tutorial", ui.transform);
        (intro.imageTuto.sprite, intro.imageTuto.color) = (Blank("tutorial"), new Color(1, 1, 1, 0));
        var press = Add<Text>("press", ui.transform);
        (press.text, press.color) = ("Press Interact to start", new Color(0, 0, 0, 0));
        press.gameObject.AddComponent<Shadow>();
        intro.spaceText = press.gameObject;

        var loader = Add<MapLoader>("map");
        loader.m_mapName = "village";
        loader.gridTilemap = Add<Grid>("grid");
        loader.tilemap = Add<Tilemap>("layer", prefabs.transform);
        loader.tilemap.gameObject.AddComponent<TilemapRenderer>();
        loader.tilemap.gameObject.layer = LayerMask.NameToLayer("decor");
        loader.tilesetEnDUUUUUUUUUR = Enumerable.Range(0, 16).Select(i => ScriptableObject.CreateInstance<Tile>()).ToArray();

        var door = Add<Door>("door", prefabs.transform);
        door.gameObject.AddComponent<BoxCollider2D>();
        door.gameObject.AddComponent<Animator>();
        door.interactionAnimator = Add<Animator>("interaction", door.transform);
        door.interactionRenderer = door.interactionAnimator.gameObject.AddComponent<SpriteRenderer>();
        door.robbedIcon = Blank("robbed");
        door.soundSource = door.gameObject.AddComponent<AudioSource>();
        (door.unlockingClip, door.unlockedClip, door.goldClip) = (Clip("unlocking", 3), Clip("unlocked", 0.5f), Clip("gold", 1));
        loader.door = door.gameObject;

        loader.windowLight = Add<Light>("window light", prefabs.transform).gameObject;
        loader.lanternLight = Add<Light>("lantern light", prefabs.transform).gameObject;
        loader.guard = Npc<GuardController, CaptureArea>("guard", prefabs.transform);
        loader.dog = Npc<DogController, DogCaptureArea>("dog", prefabs.transform);
        loader.hay = Add<SpriteRenderer>("hay", prefabs.transform).gameObject;
        loader.barrel = Add<SpriteRenderer>("barrel", prefabs.transform).gameObject;

        var escape = Add<Escape>("escape", prefabs.transform);
        escape.gameObject.AddComponent<BoxCollider2D>();
        escape.gameObject.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        escape.gameObject.AddComponent<AudioSource>();
        escape.victoryClip = Clip("victory", 3);
        Add<Animator>("interaction", escape.transform);
        loader.escape = escape.gameObject;

        loader.fence = Fence("fence", new Vector2(1, 1), prefabs.transform);
        loader.largeFence = Fence("large fence", new Vector2(2, 1), prefabs.transform);
    }

    static GameObject Npc<TController, TArea>(string name, Transform prefabs) where TController : DogController, new() where TArea : MonoBehaviour, new()
    {
        var npc = Add<TController>(name, prefabs);
        npc.gameObject.AddComponent<Rigidbody2D>();
        npc.gameObject.AddComponent<CircleCollider2D>().radius = 0.3f;
        npc.gameObject.AddComponent<SpriteRenderer>();
        npc.gameObject.AddComponent<Animator>();
        npc.vision = new GameObject("vision").transform;
        npc.vision.SetParent(npc.transform);
        npc.alertSign = Add<SpriteRenderer>("alert", npc.transform).gameObject;
        npc.alertSign.SetActive(false);
        var area = Add<BoxCollider2D>("capture area", npc.transform);
        area.size = new Vector2(1.2f, 1.2f);
        area.gameObject.AddComponent<TArea>();
        return npc.gameObject;
    }

    static GameObject Fence(string name, Vector2 size, Transform prefabs)
    {
        var fence = Add<Fence>(name, prefabs);
        fence.gameObject.layer = LayerMask.NameToLayer("decor");
        fence.gameObject.AddComponent<SpriteRenderer>();
        fence.gameObject.AddComponent<BoxCollider2D>().size = size;
        return fence.gameObject;
    }

    static void Endgame()
    {
        var menu = Add<Image>("menu");
        endGame = menu.gameObject.AddComponent<EndGame>();
        (endGame.img, endGame.tryagain, endGame.sendScore, endGame.quit) = (menu, Blank("try again"), Blank("send score"), Blank("quit"));
        menu.sprite = endGame.tryagain;
        endGame.bipSource = Add<AudioSource>("bip");
        (endGame.bipClip, endGame.selecClip) = (Clip("bip", 0.2f), Clip("select", 0.3f));
        endGame.musicSource = Add<AudioSource>("music");
        endGame.musicSource.loop = true;
        (endGame.badMusic, endGame.goodMusic) = (Clip("bad ending", 60), Clip("good ending", 60));
        (endGame.goldText, endGame.houseText) = (Add<Text>("gold"), Add<Text>("houses"));
        (endGame.totalText, endGame.timeText) = (Add<Text>("total"), Add<Text>("time"));

        endGame.panelSendScore = new GameObject("send score panel");
        var panel = endGame.panelSendScore.transform;
        endGame.stateScore = Add<Text>("state", panel);
        endGame.nameField = Add<InputField>("name", panel);
        endGame.buttonSubmit = new GameObject("submit");
        endGame.buttonSubmit.transform.SetParent(panel);
        endGame.buttonCancel = new GameObject("cancel");
        endGame.buttonCancel.transform.SetParent(panel);
        endGame.buttonCancel.SetActive(false);
        endGame.panelSendScore.SetActive(false);
        endGame.transition = Add<Image>("transition");
        endGame.transition.color = Color.black;

        var camera = Add<Camera>("main camera");
        camera.gameObject.AddComponent<BlurOptimized>().enabled = false;

        var picture = Add<EndSceneBasic>("picture");
        (picture.bd = Picture("picture frame")).sprite = Blank("night");
        var answer = Add<EndSceneAnswer>("answer");
        (answer.bd, answer.answerA, answer.answerB) = (Picture("answer picture"), Blank("answer A"), Blank("answer B"));
        var ring = Add<EndSceneRing>("ring");
        (ring.bd2, ring.ringA, ring.ringB, ring.ringC, ring.ringD) = (Picture("ring picture"), Blank("ring A"), Blank("ring B"), Blank("ring C"), Blank("ring D"));
    }

    // The end pictures start transparent and fade in.
    static Image Picture(string name)
    {
        var picture = Add<Image>(name);
        picture.color = new Color(1, 1, 1, 0);
        return picture;
    }
}
