// The start: builds what the game's scenes and prefabs hold, then plays Unity's part, one typed line
// at a time (see the README for the commands).
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using BeatEmUpTemplate;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scene
{
    public static void Main()
    {
        // Invariant culture makes float.Parse read typed values such as "0.5" with a dot, and
        // makes printed numbers (alpha, scale, positions) use a dot too, whatever the machine's
        // locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Build();
        // Reading stops when standard input ends, because ReadLine then gives null. Each line is
        // echoed with "> " so the output shows each command above what it caused.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine("> " + line);
            // Guard prints an exception and returns, so a bad line, such as an unknown type or an
            // unparsable number, does not end the session.
            Engine.Guard(() => Run(line));
        }
    }

    /// <summary>The prefabs that Resources holds, then the startup scene; its first frame runs.</summary>
    public static void Build()
    {
        // Fields set here point at objects inside the same prefab. When Object.Instantiate copies
        // the prefab, it points them at the clone's own objects instead.
        var menu = Engine.Prefab("MAINMENU").AddComponent<MainMenu>();
        menu.facebookITween = Add<ITweenMagic>(menu, "FacebookButton");
        menu.twitterITween = Add<ITweenMagic>(menu, "TwitterButton");
        menu.battleModeButton = Add<Button>(menu, "BattleModeButton");
        // The Lock object is a child of the battle mode button's object, not a direct child of the
        // menu.
        Add<RectTransform>(menu.battleModeButton, "Lock");

        var levels = Engine.Prefab("LEVELSELECTION").AddComponent<LevelSelectionMenu>();
        // The tag lets a lookup by Tags.LevelSelectionMenu find a live copy of this menu.
        levels.gameObject.tag = Tags.LevelSelectionMenu;
        levels.LevelPanel = Add<RectTransform>(levels, "LevelPanel");
        (levels.upSprite, levels.selectedSprite) = (Art<Sprite>("LevelUp"), Art<Sprite>("LevelSelected"));
        // Add numbers the six sprites Number1 to Number6, which matches the six levels per episode
        // in UserPrefs.maxLevelsArray.
        levels.levels = Arts<Sprite>("Number", 6);
        // There are three episodes, matching the three slots of the UserPrefs arrays. Index i
        // holds the object named Episode(i+1).
        levels.LevelsArray = new GameObject[3];
        levels.levelCompletedObject = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Add returns the Button, and its GameObject is what gets stored.
            var episode = levels.LevelsArray[i] = Add<Button>(levels.LevelPanel, "Episode" + (i + 1)).gameObject;
            episode.AddComponent<Image>().sprite = levels.upSprite;
            Add<ITweenMagic>(episode.transform, "LockedSprite");
            Add<Image>(episode.transform, "LevelNumber");
            levels.levelCompletedObject[i] = Add<RectTransform>(episode.transform, "Completed").gameObject;
            // The prefab is outside the scene, so SetActive wakes nothing here. The Completed
            // marks start hidden in every copy.
            levels.levelCompletedObject[i].SetActive(false);
        }

        var player = Engine.Prefab("PLAYERSELECTION").AddComponent<PlayerSelectionMenu>();
        // Texture index 0 to 2 lines up with UserPrefs.playerTexturesUnlock and
        // UserPrefs.selectedTexture.
        player.playerTextures = Arts<Texture>("HeroTexture", 3);
        (player.selectedSprites, player.unSelectedSprites) = (Arts<Sprite>("TextureSelected", 3), Arts<Sprite>("Texture", 3));
        player.playerMaterial = new Material();
        player.playerRnederer = Add<Renderer>(player, "Player");
        player.unlockNowButton = Add<Button>(player, "UnlockNowButton").gameObject;
        player.unlockNowButton.SetActive(false);
        // The names run from TextureButton1 to TextureButton3, while the array index runs from 0
        // to 2.
        player.textureButtons = Enumerable.Range(1, 3).Select(i => Add<Image>(player, "TextureButton" + i).gameObject).ToArray();
        for (int i = 0; i < 3; i++)
        {
            player.textureButtons[i].GetComponent<Image>().sprite = player.unSelectedSprites[i];
            Add<RectTransform>(player.textureButtons[i].transform, "Lock");
        }

        var level = Engine.Prefab("GAMEPLAY");
        Add<HUD>(level.transform, "HUD");
        // DialogueManager sits on the same object as the CanvasGroup, so its GetComponent finds
        // that group. The alpha starts at 0, and dump prints it.
        var dialogue = Add<CanvasGroup>(level.transform, "Dialogue").gameObject.AddComponent<DialogueManager>();
        dialogue.GetComponent<CanvasGroup>().alpha = 0;
        dialogue.enemy = Add<ITweenMagic>(dialogue, "Enemy").gameObject;
        dialogue.player = Add<ITweenMagic>(dialogue, "Player").gameObject;
        dialogue.enemyIcon = dialogue.enemy.AddComponent<Image>();
        dialogue.playerIcon = dialogue.player.AddComponent<Image>();
        dialogue.enemyText = Add<Text>(dialogue.enemy.transform, "EnemyText");
        dialogue.playerText = Add<Text>(dialogue.player.transform, "PlayerText");
        (dialogue.enemySprites, dialogue.playerSprites) = (Arts<Sprite>("BossPortrait", 3), Arts<Sprite>("HeroPortrait", 3));

        Engine.Prefab("Settings").AddComponent<GDPRSetting>();
        Engine.Prefab("GDPRConsentConfirmation").AddComponent<GDPRConsentConfirmation>();
        Engine.Prefab("AudioPlayer").AddComponent<AudioPlayer>();
        // Each of these prefabs is an empty object tagged with its own name, so a spawned copy can
        // be found by that tag.
        foreach (var blank in new[] { "ENEMYSELECTION", "BATTLEMODEUNLOCK", "UnlockTexture", Tags.UnlockLevel, Tags.AdsNotAvaliable })
            Engine.Prefab(blank).tag = blank;

        var versus = Engine.Prefab("VersusModeScreen").AddComponent<DefaultVersusModeScreen>();
        Add<Button>(versus, "FightButton");
        (versus.music, versus.onLoadSound, versus.cancelSound) = (Art<AudioClip>("VersusMusic"), Art<AudioClip>("VersusLoad"), Art<AudioClip>("Cancel"));
        versus.stopPreviousSoundEffectsOnLoad = true;
        var after = Engine.Prefab("VersusModeAfterBattleScreen").AddComponent<DefaultVersusModeAfterBattleScreen>();
        (after.winObject, after.LossObject) = (Add<RectTransform>(after, "Win").gameObject, Add<RectTransform>(after, "Loss").gameObject);
        after.nextButton = Add<Button>(after, "NextButton").gameObject;
        (after.music, after.onLoadSound, after.cancelSound) = (Art<AudioClip>("AfterBattleMusic"), Art<AudioClip>("AfterBattleLoad"), Art<AudioClip>("Cancel"));
        after.stopPreviousSoundEffectsOnLoad = true;
        Engine.Prefab("BattleGUI").AddComponent<DefaultBattleGUI>();
        Engine.Prefab("CF-UFE-4Buttons").AddComponent<TouchController>();

        var pages = Engine.Prefab("PageView").AddComponent<Paging>();
        pages.content = Add<RectTransform>(pages, "Content");
        pages.gameObject.AddComponent<ScrollRect>();
        pages.gameObject.AddComponent<UIPaging>();
        // The drag script is handed the Paging through its _paing field.
        pages.gameObject.AddComponent<DragScrollRect>()._paing = pages;

        // These objects are created directly in the scene as roots, not as prefabs, so
        // AddComponent runs Awake at once in this order. EventSystem comes first, so
        // EventSystem.current is set before the others wake.
        foreach (var type in new[] { typeof(EventSystem), typeof(GAInitializationManager), typeof(GDPRManager), typeof(GameManager),
            typeof(MenuManager), typeof(GAManager), typeof(TapdaqManager), typeof(TapdaqUIManager) })
            new GameObject(type.Name).AddComponent(type);
        // At launch, only the main menu is copied into the scene. The other menus are spawned
        // later from Resources.
        Object.Instantiate(Resources.Load("MAINMENU"));
        // The first frame runs Start and then Update for every live, enabled script.
        Engine.Frame();
    }

    /// <summary>Does what one typed line says, then lets one frame pass.</summary>
    public static void Run(string line)
    {
        // The line is split at its first space only. words[0] is the command and argument is the
        // rest, kept whole; values splits the rest again for commands that take two parts, for
        // example "drag 500 100" gives "500" and "100".
        var words = line.Trim().Split(' ', 2);
        var argument = words.Length > 1 ? words[1] : null;
        var values = argument?.Split(' ');
        switch (words[0])
        {
            // A blank line returns before Frame, so no time passes.
            case "": return;
            // These commands return without the closing Frame. wait runs its own frames for the
            // given seconds, key runs exactly one frame with that key up, and dump only prints.
            case "wait": Engine.Run(float.Parse(argument)); return;
            case "key": Engine.KeyUp(Enum.Parse<KeyCode>(argument)); return;
            case "dump": foreach (var root in Engine.Roots()) Dump(root.transform, ""); return;
            // An unknown name makes Resources.Load give null, and Instantiate then throws; Main's
            // Guard prints the exception.
            case "spawn": Object.Instantiate(Resources.Load(argument)); break;
            case "drag":
                // Only x positions are typed, and y stays 0. Every live script that handles drags
                // gets begin and then end with the same data, so each drag completes within one
                // command.
                var data = new PointerEventData { pressPosition = new Vector2(float.Parse(values[0]), 0), position = new Vector2(float.Parse(values[1]), 0) };
                foreach (var handler in Object.FindObjectsOfType<MonoBehaviour>())
                {
                    (handler as IBeginDragHandler)?.OnBeginDrag(data);
                    (handler as IEndDragHandler)?.OnEndDrag(data);
                }
                break;
            case "set":
                // The pattern reads Type.field or Type.field[index]. "UserPrefs.selectedTexture"
                // gives groups UserPrefs and selectedTexture with no index.
                // "UserPrefs.unlockLevelsArray[1]" also sets group 3 to "1", so only element 1 of
                // the array is replaced.
                var set = Regex.Match(values[0], @"(\w+)\.(\w+)(?:\[(\d+)\])?");
                var field = TypeOf(set.Groups[1].Value).GetField(set.Groups[2].Value);
                // A static field needs no instance. An instance field goes to the first live
                // object of the type that declares it; with none live, owner is null and setting
                // the field throws.
                var owner = field.IsStatic ? null : Object.FindObjectOfType(field.DeclaringType);
                // With an index, the value is parsed as the array's element type, for example bool
                // for bool[].
                if (set.Groups[3].Success)
                    ((Array)field.GetValue(owner)).SetValue(Parse(values[1], field.FieldType.GetElementType()), int.Parse(set.Groups[3].Value));
                else
                    field.SetValue(owner, Parse(values[1], field.FieldType));
                break;
            default:
                // "Type.Method args" calls the first public method with that name, so later
                // overloads are never chosen. Every parameter is parsed from the whole argument
                // string, so a method with one parameter takes the rest of the line.
                var call = words[0].Split('.');
                var type = TypeOf(call[0]);
                var method = type.GetMethods().First(m => m.Name == call[1]);
                var target = method.IsStatic ? null : Object.FindObjectOfType(type);
                // An instance method with no live instance prints a message instead of being
                // invoked. Otherwise the inner Guard prints what the method throws, and the
                // closing frame still runs.
                if (!method.IsStatic && !target)
                    Console.WriteLine("No live " + call[0]);
                else
                    Engine.Guard(() => method.Invoke(target, method.GetParameters().Select(p => Parse(argument ?? "", p.ParameterType)).ToArray()));
                break;
        }
        // Every command except blank, wait, key and dump ends with exactly one frame, so spawned
        // objects get Start and all live scripts get Update.
        Engine.Frame();
    }

    /// <summary>
    /// The search covers the game's assembly and the one holding Engine, and the first type whose
    /// short name matches wins, whatever its namespace. An unknown name makes First throw.
    /// </summary>
    static Type TypeOf(string name) => new[] { typeof(MainMenu).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes()).First(t => t.Name == name);

    /// <summary>
    /// Enums parse by member name, and a GameObject is looked up by name among live scene objects
    /// (null if none matches). A Vector2 is written "x,y" with no space. Anything else goes through
    /// Convert, for example "True" for bool or "3" for int.
    /// </summary>
    static object Parse(string value, Type type) =>
        type.IsEnum ? Enum.Parse(type, value)
        : type == typeof(GameObject) ? GameObject.Find(value)
        : type == typeof(Vector2) ? new Vector2(float.Parse(value.Split(',')[0]), float.Parse(value.Split(',')[1]))
        : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);

    /// <summary>One line an object, under its parent, with what a player sees of it.</summary>
    static void Dump(Transform t, string indent)
    {
        var g = t.gameObject;
        // Inactive objects are still printed, children included, because the walk follows
        // transform children without checking activity.
        var line = indent + g.name + (g.activeSelf ? "" : " [inactive]");
        if (g.GetComponent<Image>() is Image image && image.sprite) line += " sprite=" + image.sprite.name;
        if (g.GetComponent<Text>() is Text text) line += " text=\"" + text.text + "\"";
        if (g.GetComponent<Button>() is Button button && !button.interactable) line += " not-interactable";
        if (g.GetComponent<CanvasGroup>() is CanvasGroup group) line += " alpha=" + group.alpha;
        // The Object bool conversion skips a missing or destroyed texture.
        if (g.GetComponent<Renderer>() is Renderer renderer && renderer.material.mainTexture) line += " texture=" + renderer.material.mainTexture.name;
        if (g.GetComponent<TouchController>() is TouchController touch && !touch.enabled) line += " disabled";
        // Only the x scale is checked. "0.##" prints 0.85 as 0.85 and 1.2 as 1.2.
        if (t.localScale.x != 1) line += " scale=" + t.localScale.x.ToString("0.##");
        // The cast holds because the engine gives every GameObject a RectTransform.
        var position = ((RectTransform)t).anchoredPosition;
        if (position.x != 0 || position.y != 0) line += " position=" + position;
        Console.WriteLine(line);
        // Each level of depth adds two spaces of indent.
        for (int i = 0; i < t.childCount; i++) Dump(t.GetChild(i), indent + "  ");
    }

    static T Add<T>(Component parent, string name) where T : Component => Add<T>(parent.transform, name);
    static T Add<T>(Transform parent, string name) where T : Component
    {
        // Parenting happens before AddComponent. A new object starts as a scene root, so adding
        // the component first would run Awake on it before it joins the prefab.
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        // Checking GetComponent first means asking for a RectTransform returns the one every
        // object already has, instead of adding a second.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>
    /// Each asset is a bare object carrying only a name, which dump and the audio prints show.
    /// </summary>
    static T Art<T>(string name) where T : Object, new() => new T { name = name };
    /// <summary>
    /// Numbering starts at 1: Arts("Number", 6) gives Number1 to Number6.
    /// </summary>
    static T[] Arts<T>(string name, int count) where T : Object, new() => Enumerable.Range(1, count).Select(i => Art<T>(name + i)).ToArray();
}
