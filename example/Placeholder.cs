// Plays the part of the game's Unity scene and prefabs, which are not written: it builds in code
// just the objects the scripts find or bind, with blank art.
using UnityEngine;

public static class Placeholder
{
    /// <summary>
    /// Each floor ring is twelve 30-degree wedges; the ball falls 1 unit from the tower's axis.
    /// </summary>
    private const int WEDGES = 12;

    private static readonly string[] SOUNDS = { "back", "gameover", "normalcollider", "radish", "victory", "break" };

    public static void Build()
    {
        foreach (string sound in SOUNDS)
        {
            Engine.Register("Sound/" + sound, new AudioClip { name = sound });
        }
        for (int id = 101; id <= 108; id++)
        {
            Engine.Register("Prefab/" + id, Floor(id));
        }
        GameObject radish = new GameObject("daojuluobo");
        radish.tag = Define.TAG_ACCELERATE;
        radish.AddComponent<MeshRenderer>();
        radish.AddComponent<CapsuleCollider>().radius = 0.25f;
        Engine.Register("Prefab/daojuluobo", radish);
        Engine.Register("Prefab/LobbyWindow", Lobby());

        GameObject scene = new GameObject("Scene");
        GameObject background = Child(scene, "Background");
        background.AddComponent<Background>().render = background.AddComponent<MeshRenderer>();
        Child(scene, "Temp");
        GameObject battle = new GameObject("Battle");
        Ball(battle);
        Child(battle, "DiedBall").AddComponent<Animator>();
        GameObject tower = Tower(battle);
        GameObject camera = Child(new GameObject("UI Root"), "Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();
        new GameObject("Ad").AddComponent<AdCallback>();
        new GameObject("Game").AddComponent<Game>().tower = tower;
    }

    /// <summary>
    /// The first wedge of a floor model's 60-degree gap. "101" has it at 210 degrees, so the
    /// fixed-layout level's angles line every gap up there.
    /// </summary>
    public static int GapWedge(string modelId)
    {
        return (int.Parse(modelId) - 94) % WEDGES;
    }

    /// <summary>
    /// A ring around the column with a two-wedge gap; from "102" on, the two wedges opposite the
    /// gap are danger pieces.
    /// </summary>
    private static GameObject Floor(int id)
    {
        GameObject floor = new GameObject(id.ToString());
        floor.AddComponent<FloorAnimator>();
        GameObject pieces = Child(floor, "pieces");
        pieces.AddComponent<Animator>();
        int gap = GapWedge(floor.name);
        for (int wedge = 0; wedge < WEDGES; wedge++)
        {
            int place = (wedge - gap + WEDGES) % WEDGES;
            if (place < 2)
            {
                continue;
            }
            GameObject piece = Child(pieces, "piece" + wedge);
            piece.tag = id > 101 && (place == 6 || place == 7) ? Define.TAG_DANGER : Define.TAG_SAFE;
            piece.AddComponent<MeshRenderer>();
            piece.AddComponent<MeshCollider>().sharedMesh = Slab(wedge * 30, wedge * 30 + 30, 0.8f, 1.2f, 1);
        }
        return floor;
    }

    private static void Ball(GameObject battle)
    {
        GameObject go = Child(battle, "Ball");
        go.transform.localPosition = new Vector3(Define.BALL_BORN_X, Define.BALL_BORN_Y, Define.BALL_BORN_Z);
        go.AddComponent<CapsuleCollider>().radius = 0.3f;
        Ball ball = go.AddComponent<Ball>();
        ball.enabled = false;
        ball.trans = go.transform;
        ball.rigid = go.AddComponent<Rigidbody>();
        ball.animator = go.AddComponent<Animator>();
        ball.audioSource = go.AddComponent<AudioSource>();
        ball.accelerateAudioSource = go.AddComponent<AudioSource>();
        ball.accelerateAudioSource.clip = new AudioClip { name = Define.ACCELERATE_SOUND };
        ball.fallingEffect = Child(go, "fallingEffect");
        ball.accelerateEffect = Child(go, "accelerateEffect");
        ball.colliderEffect = Child(battle, "colliderEffect").AddComponent<ParticleSystem>();
        ball.diedEffect = Child(battle, "diedEffect").AddComponent<ParticleSystem>();
        ball.markEffect = Child(battle, "markEffect").AddComponent<ParticleSystem>();
    }

    private static GameObject Tower(GameObject battle)
    {
        GameObject go = Child(battle, "Tower");
        Tower tower = go.AddComponent<Tower>();
        tower.trans = go.transform;
        tower.columns = Child(go, "columns");
        tower.column = Child(go, "column");
        Child(tower.column, "shaft").AddComponent<MeshRenderer>();
        tower.column.SetActive(false);
        tower.bottom = Child(go, "bottom");
        tower.bottom.tag = Define.TAG_BOTTOM;
        tower.bottom.AddComponent<MeshRenderer>();
        tower.bottom.AddComponent<MeshCollider>().sharedMesh = Slab(0, 360, 0, 1.3f, 8);
        tower.bottom.SetActive(false);
        return go;
    }

    private static GameObject Lobby()
    {
        GameObject root = new GameObject("LobbyWindow");
        LobbyWindow lobby = root.AddComponent<LobbyWindow>();
        lobby.sound = root.AddComponent<AudioSource>();
        lobby.sound.clip = (AudioClip)Resources.Load("Sound/" + Define.BACK_SOUND);
        lobby.moveTrigger = Child(root, "moveTrigger");
        lobby.coverBg = Child(root, "coverBg");
        Button(Child(lobby.coverBg, "start"), root, "OnClickStartGame", "1");
        lobby.setting = Child(root, "setting");
        Button(lobby.setting, root, "OnClickSetting", null);
        lobby.currentLevel = Label(root, "currentLevel");
        lobby.nextLevel = Label(root, "nextLevel");
        lobby.curentScore = Label(root, "curentScore");
        lobby.progress = Child(root, "progress").AddComponent<UISprite>();
        lobby.bestGo = Child(root, "bestGo");
        lobby.bestValue = Label(lobby.bestGo, "bestValue");
        lobby.completedGo = Child(root, "completedGo");
        lobby.completedValue = Label(lobby.completedGo, "completedValue");
        lobby.gameOver = Child(root, "gameOver");
        lobby.gameOverTips = Label(lobby.gameOver, "gameOverTips");
        lobby.revival = Child(lobby.gameOver, "revival");
        Button(lobby.revival, root, "OnClickRevival", null);
        Label(lobby.revival, "label");
        lobby.revival.SetActive(false);
        lobby.nextLevelBack = Child(lobby.gameOver, "nextLevelBack");
        lobby.nextLevelBack.SetActive(false);
        Button(Child(lobby.gameOver, "restart"), root, "OnRestart", "2");

        lobby.scoreTemplate = Child(root, "scoreTemplate");
        ScoreTemplate score = lobby.scoreTemplate.AddComponent<ScoreTemplate>();
        score.tweenAlpha = lobby.scoreTemplate.AddComponent<TweenAlpha>();
        score.tweenPosition = lobby.scoreTemplate.AddComponent<TweenPosition>();
        score.tweenScale = lobby.scoreTemplate.AddComponent<TweenScale>();
        score.scoreLabel = lobby.scoreTemplate.AddComponent<UILabel>();
        lobby.scoreTemplate.SetActive(false);

        lobby.settingWindow = Child(root, "settingWindow");
        SettingWindow settings = lobby.settingBehavior = lobby.settingWindow.AddComponent<SettingWindow>();
        settings.back = Child(lobby.settingWindow, "back");
        settings.music = Child(lobby.settingWindow, "music");
        settings.musicChoosed = Child(settings.music, "musicChoosed");
        settings.sound = Child(lobby.settingWindow, "sound");
        settings.soundChoosed = Child(settings.sound, "soundChoosed");
        settings.chinese = Child(lobby.settingWindow, "chinese").AddComponent<UIToggle>();
        settings.english = Child(lobby.settingWindow, "english").AddComponent<UIToggle>();
        settings.simpleChinese = Child(lobby.settingWindow, "simpleChinese").AddComponent<UIToggle>();
        settings.chinese.group = settings.english.group = settings.simpleChinese.group = 1;
        return root;
    }

    /// <summary>
    /// What an NGUI button on the lobby does: a click calls its method on the window.
    /// </summary>
    private static void Button(GameObject go, GameObject window, string method, string textKey)
    {
        ClickTo click = go.AddComponent<ClickTo>();
        click.target = window;
        click.method = method;
        if (textKey != null)
        {
            Label(go, "text").key = textKey;
        }
    }

    private static UILabel Label(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<UILabel>();
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// A piece 0.2 thick between two angles (from +z toward +x) and two radii, its arc cut in
    /// straight pieces.
    /// </summary>
    private static Mesh Slab(float from, float to, float inner, float outer, int cuts)
    {
        Vector3[] corners = new Vector3[(cuts + 1) * 4];
        for (int i = 0; i < corners.Length; i++)
        {
            float angle = (from + (to - from) * (i / 4) / cuts) * Mathf.PI / 180;
            float radius = i % 4 < 2 ? inner : outer;
            corners[i] = new Vector3(radius * Mathf.Sin(angle), i % 2 == 0 ? -0.1f : 0.1f, radius * Mathf.Cos(angle));
        }
        Mesh mesh = new Mesh();
        mesh.vertices = corners;
        return mesh;
    }
}

/// <summary>
/// The placeholder lobby's button: the OnClick message calls the method on the target.
/// </summary>
public class ClickTo : MonoBehaviour
{
    public GameObject target;
    public string method;

    void OnClick()
    {
        target.SendMessage(method);
    }
}
