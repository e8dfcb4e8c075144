// The two scenes, built in code as Unity would load them. All art is a blank placeholder named after
// its field and index, so that `show` says what is drawn.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

/// <summary>
/// Register gives each builder to Engine under its scene name. Each builder makes objects with Obj,
/// adds the game's components, and fills the fields that Unity would set from the inspector.
/// Sprites come from Sprite and Sprites, prefabs from Engine.Prefab, and child positions from
/// Place. Because Obj reuses an existing child of the same name, several paths can share one
/// parent, such as Top or PopWindow.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.AddScene("Opening", BuildOpening);
        Engine.AddScene("Game", BuildGame);
    }

    static void BuildOpening()
    {
        Obj("Sound").AddComponent<Sound>();
        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<Opening>();
        // Obj makes BgImg under Canvas and the button under BgImg. "click StartGameButton" finds
        // it by that last segment.
        Obj("BgImg/StartGameButton", canvas).AddComponent<Button>();
    }

    static void BuildGame()
    {
        GameObject cam = Obj("Main Camera");
        Camera camera = cam.AddComponent<Camera>();
        CamSet camSet = cam.AddComponent<CamSet>();
        // cam is a non-public instance field of CamSet, so it is set through reflection. If the
        // field were renamed, GetField would return null and the SetValue call would throw a
        // NullReferenceException.
        typeof(CamSet).GetField("cam", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(camSet, camera);
        Obj("Sound").AddComponent<Sound>();
        Obj("AdManager").AddComponent<AdManager>();
        GameManager manager = Obj("GameManager").AddComponent<GameManager>();
        manager.isTutorial = true;
        manager.actualSize = new ActualSize(); // Unity's serializer makes it

        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<CanvasControl>();
        Obj("Top/LevelTxt", canvas).AddComponent<Text>();
        Obj("Top/SettingButton", canvas).AddComponent<Button>();
        Obj("Bottom/Hint", canvas).AddComponent<Button>().gameObject.SetActive(false); // shown from level 5 on

        GameObject dialog = Obj("DialogSystem", canvas);
        dialog.AddComponent<DialogSystem>();
        // The dialog object itself carries a Button, so "click DialogSystem" matches
        // Canvas/DialogSystem and presses it.
        dialog.AddComponent<Button>();
        Obj("DialogBox/Text", dialog).AddComponent<Text>();

        GameObject finish = Obj("FinishWindow", canvas);
        FinishWindow finishWindow = finish.AddComponent<FinishWindow>();
        finish.AddComponent<Button>();
        // Two title sprites, commentTitleSprites[0] and [1], are made. The CommentTitle image
        // starts without a sprite, which show lists as "no sprite".
        finishWindow.commentTitleSprites = Sprites("commentTitleSprites", 2);
        finishWindow.commentTitleImg = Img(Obj("CommentTitle", finish), null);
        finishWindow.guestTitleImg = Img(Obj("GuestTitle", finish), "guestTitleImg");
        // Three stars, Star0 to Star2, are made. Each is an Image, and its transform goes into the
        // stars array.
        finishWindow.stars = Enumerable.Range(0, 3).Select(i => Img(Obj("Star" + i, finish), "stars[" + i + "]").transform).ToArray();
        finishWindow.commentTxt = Obj("CommentTxt", finish).AddComponent<Text>();
        finishWindow.textEffect = Obj("TextEffect", finish).AddComponent<Animator>();

        GameObject setting = Obj("SettingWindow", canvas);
        setting.AddComponent<SettingWindow>().EffectBtnSprites = Sprites("EffectBtnSprites", 2);
        Obj("PopWindow/SoundBtn", setting).AddComponent<Button>();
        Img(Obj("PopWindow/SoundBtn/InnerImg", setting), null);
        Obj("PopWindow/ContinueGame", setting).AddComponent<Button>();

        CollectEffectCtrl collect = Obj("CollectEffectCtrl").AddComponent<CollectEffectCtrl>();
        collect.teaSprite = Sprite("teaSprite");
        collect.peopleSprite = Sprite("peopleSprite");
        collect.effectPrefab = Engine.Prefab("effectPrefab");
        // The prefab's SpriteRenderer is also handed to CollectEffect, so both refer to the same
        // renderer.
        collect.effectPrefab.AddComponent<CollectEffect>().spriteRenderer = collect.effectPrefab.AddComponent<SpriteRenderer>();

        GameObject riderObj = Obj("Rider");
        Rider rider = riderObj.AddComponent<Rider>();
        rider.sprites = Sprites("sprites", 4);
        // Four position markers, posTrans[0] to [3], are made as children of Rider, matching the
        // four rider sprites.
        rider.posTrans = Enumerable.Range(0, 4).Select(i => Obj("posTrans[" + i + "]", riderObj).transform).ToArray();
        Obj("Sprite", riderObj).AddComponent<SpriteRenderer>();
        Obj("Smoke", riderObj).AddComponent<ParticleSystem>();
        riderObj.AddComponent<CircleCollider2D>().radius = 0.2f;

        PathDraw pathDraw = Obj("PathDraw").AddComponent<PathDraw>();
        pathDraw.lineWidth = 20;
        pathDraw.joins = Joins.Weld;
        pathDraw.LineType = LineType.Continuous;
        // The textures are blank and carry only a name.
        pathDraw.thickLine = new Texture2D { name = "thickLine" };
        pathDraw.roundEnd = new Texture2D { name = "roundEnd" };

        Obj("TutorialHand").AddComponent<SpriteRenderer>().sprite = Sprite("TutorialHand");

        GameObject level = Obj("LevelGenerator");
        level.transform.position = new Vector3(2, 3, 0);
        LevelGenerator generator = level.AddComponent<LevelGenerator>();
        Maze maze = level.AddComponent<Maze>();
        maze.width = 5;
        maze.height = 7;
        maze.distance = new Vector2(1, 1);
        // Block, Elements, Pts and StartPt are made as empty children of LevelGenerator. Show
        // skips anything under Block.
        foreach (string child in new[] { "Block", "Elements", "Pts", "StartPt" })
            Obj(child, level);

        generator.ptPrefab = Engine.Prefab("ptPrefab");
        generator.ptPrefab.AddComponent<CheckPoint>();
        generator.ptPrefab.AddComponent<CircleCollider2D>().radius = 0.3f;

        generator.blockPrefab = Engine.Prefab("blockPrefab");
        Element element = generator.blockPrefab.AddComponent<Element>();
        element.spriteRenderer = generator.blockPrefab.AddComponent<SpriteRenderer>();
        // The four side anchors sit 0.4 from the block centre in each direction. For example,
        // upParent is at local (0, 0.4) and leftParent at (-0.4, 0).
        element.upParent = Place(Obj("upParent", generator.blockPrefab), 0, 0.4f);
        element.downParent = Place(Obj("downParent", generator.blockPrefab), 0, -0.4f);
        element.leftParent = Place(Obj("leftParent", generator.blockPrefab), -0.4f, 0);
        element.rightParent = Place(Obj("rightParent", generator.blockPrefab), 0.4f, 0);
        element.arrow = Obj("arrow", generator.blockPrefab).AddComponent<SpriteRenderer>();
        GameObject pickUp = Obj("ElementPickUpPt", generator.blockPrefab);
        pickUp.AddComponent<ElementPickUpPt>();
        // The pick-up point gets a trigger collider of radius 0.2. The checkpoint prefab above has
        // a non-trigger collider of radius 0.3.
        CircleCollider2D trigger = pickUp.AddComponent<CircleCollider2D>();
        trigger.radius = 0.2f;
        trigger.isTrigger = true;

        generator.streetBlockPrefab = Engine.Prefab("streetBlockPrefab");
        StreetBlock street = generator.streetBlockPrefab.AddComponent<StreetBlock>();
        street.mySprite = generator.streetBlockPrefab.AddComponent<SpriteRenderer>();
        street.decoSprte = Obj("deco", generator.streetBlockPrefab).AddComponent<SpriteRenderer>();
        // The decoration starts inactive, and decoSprites offers three sprites for it.
        street.decoSprte.gameObject.SetActive(false);
        street.decoSprites = Sprites("decoSprites", 3);

        generator.peopleArrowSprites = Sprites("peopleArrowSprites", 4);
        generator.teaArrowSprites = Sprites("teaArrowSprites", 4);
        generator.peopleBlockSprites = Sprites("peopleBlockSprites", 4);
        generator.teaBlockSprites = Sprites("teaBlockSprites", 4);
        // Makes 19 street sprites, named streetBlockSprites[0] to streetBlockSprites[18].
        generator.streetBlockSprites = Sprites("streetBlockSprites", 19);
    }

    // finds or makes each object of the path
    static GameObject Obj(string path, GameObject parent = null)
    {
        // With no parent, t starts null. The ?. then skips Find for the first part, and that part
        // becomes a new root object.
        Transform t = parent?.transform;
        foreach (string part in path.Split('/'))
        {
            // A child of that name that already exists is reused instead of duplicated.
            Transform found = t?.Find(part);
            if (found == null)
            {
                found = new GameObject(part).transform;
                found.parent = t;
            }
            t = found;
        }
        // Returns the last segment. For example, Obj("PopWindow/SoundBtn/InnerImg", setting)
        // returns InnerImg and makes PopWindow and SoundBtn only where they are missing.
        return t.gameObject;
    }

    static Transform Place(GameObject g, float x, float y)
    {
        g.transform.localPosition = new Vector3(x, y, 0);
        return g.transform;
    }

    static Image Img(GameObject g, string sprite)
    {
        Image img = g.AddComponent<Image>();
        // A null name leaves the image with no sprite.
        img.sprite = sprite == null ? null : Sprite(sprite);
        return img;
    }

    static Sprite Sprite(string name) => new Sprite { name = name };

    /// <summary>
    /// Names follow the pattern field[index]. For example, Sprites("sprites", 4) gives sprites[0]
    /// to sprites[3].
    /// </summary>
    static Sprite[] Sprites(string field, int count) =>
        Enumerable.Range(0, count).Select(i => Sprite(field + "[" + i + "]")).ToArray();
}
