// The host's part: builds in code what the engine would load from scene and prefab files (the
// persistent object, the five scenes, the prefabs), with blank placeholders for the art and sound.
using Spine;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Each name becomes a clip stored under "Sounds/" plus the name, the path SoundManager loads
    /// effects from.
    /// </summary>
    public static readonly string[] SoundNames =
    {
        "footstep_1", "footstep_2", "Door_Lock", "Glitch", "Violin_In_Ghost", "Shock", "JumpScream",
        "Girl_Laugh1", "Girl_Laugh2", "Girl_Laugh3", "Wind", "Whisper", "Theme"
    };

    /// <summary>
    /// Adds the assets and scenes, then wakes the persistent object, which loads the first scene.
    /// </summary>
    public static GameObject Start()
    {
        AddAssets();
        // Each builder is run under its scene name; TitleScene and GameOverScene are empty.
        Application.AddScene("PrologueScene", BuildPrologue);
        Application.AddScene("WorldScene", BuildWorld);
        Application.AddScene("EndingScene", BuildEnding);
        Application.AddScene("TitleScene", () => { });
        Application.AddScene("GameOverScene", () => { });
        // The persistent object comes after AddAssets because BuildPersistent loads the Theme clip
        // from Resources.
        return BuildPersistent();
    }

    public static void AddAssets()
    {
        foreach (string sound in SoundNames)
        {
            // The clip is mono at 44100 Hz and not streamed; 44100 samples last one second, and
            // Theme's 441000 last ten.
            Resources.Add("Sounds/" + sound, AudioClip.Create(sound, sound == "Theme" ? 441000 : 44100, 1, 44100, false));
        }
        // The sprite name matches the spriteName of the memento in BuildWorld.
        Resources.Add("Sprites/Memento/photo_1", new Sprite { name = "photo_1" });
        Resources.Add("Sprites/Memento/photo_full", new Sprite { name = "photo_full" });

        // Stand and Sulk are built the same way and differ only in name.
        Resources.Add("Ghosts/Stand", StandGhost("Stand"));
        Resources.Add("Ghosts/Sulk", StandGhost("Sulk"));
        GameObject crouch = Ghost("Crouch");
        // The crouch skeleton lists run (0.6 s) at index 0 and idle at index 1, starts on idle,
        // and has no default transitions; each IndexInAnimator points into that list.
        GhostCrouchAnimation crouchAnimation = Skeleton(crouch.transform, new[] { Anim("run", 0.6f, true), Anim("idle", 1f, true) }, 1).gameObject.AddComponent<GhostCrouchAnimation>();
        crouchAnimation.GhostCrouchAnimations = new[]
        {
            new GhostCrouchAnimation.Animation { Type = GhostCrouchAnimation.AnimationType.RUN, IndexInAnimator = 0 },
            new GhostCrouchAnimation.Animation { Type = GhostCrouchAnimation.AnimationType.IDLE, IndexInAnimator = 1 }
        };
        Resources.Add("Ghosts/Crouch", crouch);

        TwoImages<JumpScareController1>("Jumpscare1", 0.5f);

        // Jumpscare2 has a single sprite, and its Duration is a field set directly rather than by
        // name.
        GameObject jumpscare2 = Prefab("Jumpscare2");
        jumpscare2.AddComponent<SpriteRenderer>();
        jumpscare2.AddComponent<JumpScareController2>().Duration = 0.5f;
        Resources.Add("Prefabs/Jumpscare2", jumpscare2);

        TwoImages<JumpScareEnd>("JumpScareEnd", 1f);

        // The view rises from below the camera, turned a quarter, to upright in front of it.
        GameObject memento = Prefab("Memento");
        // StoryProgression.OpenMemento parents the view to the main camera with worldPositionStays
        // false, so these stay local values under the camera.
        memento.transform.localPosition = new Vector3(0f, -10f, 5f);
        memento.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
        // The view's MementoManager draws through a SpriteRenderer on the same object.
        memento.AddComponent<MementoManager>().spriteRenderer = memento.AddComponent<SpriteRenderer>();
        Resources.Add("Prefabs/Memento", memento);
    }

    /// <summary>
    /// SceneManager with its camera, the fader's black full-screen sprite, the event hub and the sound.
    /// </summary>
    public static GameObject BuildPersistent()
    {
        GameObject persistent = Prefab("SceneManager");
        persistent.AddComponent<Camera>();
        // The fader's sprite starts black, and StartScene lerps it from black to clear.
        persistent.AddComponent<SpriteRenderer>().color = Color.black;
        ScreenFader fader = persistent.AddComponent<ScreenFader>();
        persistent.AddComponent<EventManager>();
        AudioSource music = persistent.AddComponent<AudioSource>();
        music.clip = Resources.Load<AudioClip>("Sounds/Theme");
        music.loop = true;
        // The music source is handed to SoundManager for StopBackgroundMusic; effect sources are
        // added later on this object and kept in SoundManager's own list, so Play never takes the
        // music source.
        persistent.AddComponent<SoundManager>().BackgroundMusic = music;
        SceneManager sceneManager = persistent.AddComponent<SceneManager>();
        // The first scene's name must match one passed to Application.AddScene in Start.
        sceneManager.FirstScene = "PrologueScene";
        sceneManager.ScreenFader = fader;
        // The object is activated only after every field is set, since Prefab built it inactive;
        // music starts after that.
        persistent.SetActive(true);
        music.Play();
        return persistent;
    }

    public static void BuildPrologue()
    {
        GameObject prologue = new GameObject("Prologue");
        prologue.AddComponent<PrologueSceneController>();
        // Each line shows for StoryController.LineDuration, 3 s by default, so the three lines
        // take about nine seconds before StoryCompletedEvent.
        Story(prologue.transform).Prologue = new[]
        {
            "Every night I dream of the same house.",
            "Someone is waiting for me there.",
            "Tonight I finally open the door."
        };
    }

    public static void BuildEnding()
    {
        GameObject ending = new GameObject("Ending");
        SpriteRenderer photo = Image(null, "Photo", true);
        // The photo starts with alpha 0; Program reports it as shown once the alpha reaches 0.95.
        photo.color = new Color(1f, 1f, 1f, 0f);
        ending.AddComponent<EndingSceneController>().spriteRenderer = photo;
        Story(ending.transform).Epilogue = new[] { "Jude forgave me.", "I will remember her now." };
    }

    public static void BuildWorld()
    {
        // The player starts at x 0, y -3, inside the bedroom's bounds of x -6 to 6 and y -4 to 0.
        GameObject player = BuildPlayer(new Vector3(0f, -3f, -1f));

        // The MainCamera tag lets Camera.main find this camera, which WorldManager.EnterRoom and
        // StoryProgression.OpenMemento use.
        GameObject cameraObject = Make("Main Camera", new Vector3(0f, 0f, -10f), null, "MainCamera");
        cameraObject.AddComponent<Camera>();
        CameraFollow follow = cameraObject.AddComponent<CameraFollow>();
        follow.Target = player.transform;
        follow.StopAtBoundary = true;
        cameraObject.AddComponent<CameraShake>();
        cameraObject.AddComponent<CC_DoubleVision>();
        cameraObject.AddComponent<CC_Vintage>();
        cameraObject.AddComponent<CC_RGBSplit>();
        // The glitch and colour effects start off; Program reports the screen as glitching only
        // while CC_Glitch is enabled.
        cameraObject.AddComponent<CC_Glitch>().enabled = false;
        cameraObject.AddComponent<CC_HueSaturationValue>().enabled = false;
        cameraObject.AddComponent<CameraEffect>();

        new GameObject("GhostManager").AddComponent<GhostManager>();
        StoryProgression story = new GameObject("StoryProgression").AddComponent<StoryProgression>();
        // This single memento sits at index 0, the MementoID the photo trigger uses.
        story.Mementos = new[]
        {
            new Memento { spriteName = "photo_1", Dialogue = "A photo of us... why can't I remember her name?" }
        };

        // Two rooms side by side, joined by a locked door; the bounds are CameraFollow's.
        Room bedroom = BuildRoom("Bedroom", new Vector2(-6f, 0f), new Vector2(6f, -4f), -5f, 5f);
        // The hall's bounds are x 20 to 32 and y -4 to 0, with spawners at x 24 and 31.
        Room hall = BuildRoom("Hall", new Vector2(20f, 0f), new Vector2(32f, -4f), 24f, 31f);
        // Arrival is the door's x plus the offset: the bedroom door gives 7 + 15 = 22, inside the
        // hall, and the hall door gives 19 - 14 = 5, inside the bedroom, so GoThroughPortal finds
        // the room. The bedroom door needs one memento.
        bedroom.PortalTriggers = new[] { Portal("BedroomDoor", 7f, 1, "It's locked. Something in this room must help.", 15f) };
        hall.PortalTriggers = new[] { Portal("HallDoor", 19f, 0, string.Empty, -14f) };
        // Each room is walled in; only the door leads on.
        Wall("BedroomWallLeft", "WallLeft", -8f);
        // Each room's outer walls lie beyond its door: the bedroom's right wall at 8.3 is past its
        // door at 7, and the hall's left wall at 17.7 is before its door at 19.
        Wall("BedroomWallRight", "WallRight", 8.3f);
        Wall("HallWallLeft", "WallLeft", 17.7f);
        Wall("HallWallRight", "WallRight", 34f);
        // Both bars are 50 wide and centred at x 13, so they span x -12 to 38 and cover both
        // rooms.
        Make("Ceiling", new Vector3(13f, -1f), null, "WallUp").AddComponent<BoxCollider2D>().size = new Vector2(50f, 1f);
        Make("Floor", new Vector3(13f, -5.5f), null, "WallDown").AddComponent<BoxCollider2D>().size = new Vector2(50f, 1f);

        // The window trigger loops the Wind clip and is destroyed once it has fired.
        DialogTrigger window = Trigger<DialogTrigger>("WindowTrigger", -3.5f);
        window.Dialog = "The wind is howling outside.";
        window.AudioToPlay = "Wind";
        window.isLoop = true;
        window.DestroyAfterTrigger = true;

        GhostTrigger mirror = Trigger<GhostTrigger>("MirrorTrigger", -6.5f);
        mirror.Dialog = "Who's there?!";
        // GhostTrigger takes an array of clip names, where DialogTrigger takes a single one.
        mirror.AudioToPlay = new[] { "Whisper" };
        mirror.DestroyAfterTrigger = true;

        PickupItemTrigger photo = Trigger<PickupItemTrigger>("Memento1", 4f);
        photo.NeedActivate = true;
        photo.MementoID = 0;

        GameObject candle = Make("Candle", new Vector3(-2f, -1.5f, -1f));
        candle.AddComponent<Light>();
        candle.AddComponent<Candle>();

        GameObject jude = Make("Jude", new Vector3(31f, -3f, -1f));
        // Jude starts inactive and is handed to the ending trigger.
        jude.SetActive(false);
        ChangeSceneTrigger ending = Trigger<ChangeSceneTrigger>("EndingTrigger", 29f);
        ending.Scene = "EndingScene";
        ending.Dialogues = new[] { "Jude...? Is that you?", "I'm sorry. I remember everything now." };
        // Each duration belongs to the dialogue at the same index.
        ending.DialogueDurations = new[] { 2f, 2f };
        ending.Jude = jude;
        ending.Hantu = Make("Hantu", new Vector3(31.5f, -3f, -1f));

        // Rooms and CurrentRoom must be set before WorldManager.Start, which subscribes to every
        // portal of each room and then enters CurrentRoom.
        WorldManager world = new GameObject("WorldManager").AddComponent<WorldManager>();
        world.SP = story;
        world.Rooms = new[] { bedroom, hall };
        world.CurrentRoom = bedroom;
    }

    public static GameObject BuildPlayer(Vector3 position)
    {
        GameObject player = Make("Player", position, null, "Player");
        player.AddComponent<Rigidbody2D>();
        Health stamina = player.AddComponent<Health>();
        stamina.Name = "Stamina";
        // The maximum is a private field, so it is set by name; stamina starts with a maximum of
        // 100 and a RegenerationRate of 25.
        Host.SetField(stamina, "_MaximumValue", 100f);
        stamina.RegenerationRate = 25f;
        player.AddComponent<PlayerController>();
        player.AddComponent<PlayerInput>();
        player.AddComponent<PlayerHealthController>();
        player.AddComponent<SoundEventListener>();

        // The collider sits on this child, so the object touching triggers is Body;
        // GoThroughPortal moves the object tagged Player instead.
        GameObject body = Make("Body", position, player.transform);
        body.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
        body.AddComponent<CharacterBodyCollision>().BodyOwner = CharacterBodyCollision.Owner.Character;
        body.AddComponent<GhostChecker>();

        GameObject popUp = Make("PopUpText", position + new Vector3(0f, 2f), player.transform);
        popUp.AddComponent<TextMesh>();
        popUp.AddComponent<PopUpText>();

        // The indices are 0 idle, 1 walk, 2 run, 3 exhausted, 4 take_item and 5 scared; walk and
        // run raise two "step" events per cycle, and take_item raises "interact" halfway through.
        // Exhausted, take_item and scared return to idle.
        SpineAnimator animator = Skeleton(player.transform, new[]
        {
            Anim("idle", 2f, true), Anim("walk", 0.8f, true, (0.2f, "step"), (0.6f, "step")),
            Anim("run", 0.5f, true, (0.1f, "step"), (0.35f, "step")), Anim("exhausted", 1.5f, false),
            Anim("take_item", 1f, false, (0.5f, "interact")), Anim("scared", 1f, false)
        }, 0, (3, 0), (4, 0), (5, 0));
        PlayerAnimation animation = animator.gameObject.AddComponent<PlayerAnimation>();
        animation.PlayerAnimations = new PlayerAnimation.Animation[6];
        // AnimationType value i is mapped to list index i, so the enum's order must match the list
        // above.
        for (int i = 0; i < 6; i++)
        {
            animation.PlayerAnimations[i] = new PlayerAnimation.Animation { Type = (PlayerAnimation.AnimationType)i, IndexInAnimator = i };
        }
        return player;
    }

    private static Room BuildRoom(string name, Vector2 topLeft, Vector2 bottomRight, float spawnX1, float spawnX2)
    {
        Room room = new GameObject(name).AddComponent<Room>();
        room.TopLeftBound = topLeft;
        room.BottomRightBound = bottomRight;
        // A room has two spawn points, both at y -3 and z -1.
        room.SpawnerTriggers = new[] { Make(name + "Spawn1", new Vector3(spawnX1, -3f, -1f)), Make(name + "Spawn2", new Vector3(spawnX2, -3f, -1f)) };
        return room;
    }

    private static PortalTrigger Portal(string name, float x, int mementoRequired, string disabledDialogue, float arriveX)
    {
        PortalTrigger portal = Trigger<PortalTrigger>(name, x);
        portal.NeedActivate = true;
        portal.MementoRequired = mementoRequired;
        portal.DisabledDialogue = disabledDialogue;
        // The offset is measured from the portal's own position and moves only along x.
        portal.ArriveOffset = new Vector2(arriveX, 0f);
        return portal;
    }

    private static T Trigger<T>(string name, float x) where T : WorldTrigger
    {
        // Every trigger stands at y -3 with a 1 by 4 collider, on the same line the player walks.
        GameObject trigger = Make(name, new Vector3(x, -3f, -1f));
        trigger.AddComponent<BoxCollider2D>().size = new Vector2(1f, 4f);
        return trigger.AddComponent<T>();
    }

    private static void Wall(string name, string tag, float x)
    {
        Make(name, new Vector3(x, -3f), null, tag).AddComponent<BoxCollider2D>().size = new Vector2(1f, 4f);
    }

    private static StoryController Story(Transform parent)
    {
        // The story text is a child at the origin, under the scene's controller object.
        GameObject story = Make("Story", Vector3.zero, parent);
        story.AddComponent<TextMesh>();
        return story.AddComponent<StoryController>();
    }

    /// <summary>
    /// A jumpscare prefab that shows its first image, then its second.
    /// </summary>
    private static void TwoImages<T>(string name, float duration) where T : MonoBehaviour
    {
        GameObject prefab = Prefab(name);
        T controller = prefab.AddComponent<T>();
        // These fields are set by name; the first image starts shown and the second hidden.
        Host.SetField(controller, "Duration", duration);
        Host.SetField(controller, "jumpScare1", Image(prefab.transform, "Image1", true));
        Host.SetField(controller, "jumpScare2", Image(prefab.transform, "Image2", false));
        Resources.Add("Prefabs/" + name, prefab);
    }

    private static GameObject StandGhost(string name)
    {
        GameObject ghost = Ghost(name);
        // The four animations are idle, lift_hand, crazy and lift_hand_end; lift_hand runs into
        // lift_hand_end, which returns to idle.
        GhostStandAnimation animation = Skeleton(ghost.transform, new[]
        {
            Anim("idle", 1f, true), Anim("lift_hand", 1.5f, false), Anim("crazy", 1f, true), Anim("lift_hand_end", 1f, false)
        }, 0, (1, 3), (3, 0)).gameObject.AddComponent<GhostStandAnimation>();
        animation.GhostStandAnimations = new GhostStandAnimation.Animation[4];
        for (int i = 0; i < 4; i++)
        {
            animation.GhostStandAnimations[i] = new GhostStandAnimation.Animation { Type = (GhostStandAnimation.AnimationType)i, IndexInAnimator = i };
        }
        return ghost;
    }

    private static GameObject Ghost(string name)
    {
        GameObject ghost = Prefab(name);
        // Ghosts carry the Ghost tag and a 1 by 2 box, the same size as the player's body.
        ghost.tag = "Ghost";
        ghost.AddComponent<Rigidbody>();
        ghost.AddComponent<Collider>();
        ghost.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
        ghost.AddComponent<GhostController>();
        return ghost;
    }

    /// <summary>
    /// A skeleton child: its animations' data (the art's placeholder), SpineAnimator's list and default transitions.
    /// </summary>
    private static SpineAnimator Skeleton(Transform parent, (SpineAnimator.SpineAnimation, AnimationData)[] animations, int first, params (int, int)[] transitions)
    {
        GameObject skeleton = Make("Skeleton", parent.position, parent);
        SkeletonAnimation skeletonAnimation = skeleton.AddComponent<SkeletonAnimation>();
        SpineAnimator animator = skeleton.AddComponent<SpineAnimator>();
        // Both arrays come from the same tuples in the same order, so index i names the same
        // animation in SkeletonAnimation and SpineAnimator.
        skeletonAnimation.Animations = System.Array.ConvertAll(animations, a => a.Item2);
        Host.SetField(animator, "_Animations", System.Array.ConvertAll(animations, a => a.Item1));
        // Each (from, to) pair becomes a SpineTransition between animation indices.
        Host.SetField(animator, "_DefaultTransitions", System.Array.ConvertAll(transitions, t => new SpineAnimator.SpineTransition { From = t.Item1, To = t.Item2 }));
        Host.SetField(animator, "_Animation", first);
        return animator;
    }

    /// <summary>
    /// A looping animation can be interrupted; one that plays once runs to its end.
    /// </summary>
    private static (SpineAnimator.SpineAnimation, AnimationData) Anim(string name, float duration, bool loop, params (float, string)[] events)
    {
        // Events are (time, name) pairs within the animation's duration.
        return (new SpineAnimator.SpineAnimation { Name = name, Loop = loop, Interruptable = loop }, new AnimationData(name, duration, events));
    }

    private static SpriteRenderer Image(Transform parent, string name, bool shown)
    {
        // Without a parent, the image is placed at the origin.
        SpriteRenderer image = Make(name, parent == null ? Vector3.zero : parent.position, parent).AddComponent<SpriteRenderer>();
        image.enabled = shown;
        return image;
    }

    /// <summary>
    /// Built inactive, so nothing wakes before its fields are set or it becomes an asset.
    /// </summary>
    private static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        prefab.SetActive(false);
        return prefab;
    }

    private static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        // The object is parented without keeping its world position and then given a world
        // position, so position is a world point whether or not there is a parent.
        go.transform.SetParent(parent, false);
        go.transform.position = position;
        return go;
    }
}
