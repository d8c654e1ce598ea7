// Stands in for the Unity player and the game's scene: builds the objects that the scene's
// inspector would have set, and turns typed commands into the button calls a scene would make.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    public const string help = "commands: tap OBJECT METHOD [NUMBER] | wait SECONDS | look [OBJECT] | quit";

    /// <summary>
    /// Builds a new scene around a GameManager and runs its first frame.
    /// </summary>
    public static GameManager Build()
    {
        PlayerLoop.Reset();
        GameManager gameManager = Add<GameManager>(null, "GameManager");

        StorePanel store = gameManager.storePanel;
        for (int i = 0; i < CommonDefine.shangPinDatas.Length; i++)
        {
            ShangPinPrefab shangPin = Add<ShangPinPrefab>(store.contentRectTransform, i.ToString());
            shangPin.thisImage.sprite = new Sprite { texture = new Texture2D(400, 300) };// blank placeholder
            store.listShangPin.Add(shangPin);
        }
        store.gouMaiPanel.bar.onValueChanged += store.gouMaiPanel.OnBarValueChange;

        GamePanel gamePanel = gameManager.gamePanel;
        foreach (enShuXingType type in Enum.GetValues<enShuXingType>())
        {
            ShuXingPrefab shuXing = Add<ShuXingPrefab>(gamePanel.transform, type.ToString());
            shuXing.thisShuXingType = type;
            shuXing.shuXingSlider.onValueChanged += shuXing.OnShuXingSliderValueChange;
            gamePanel.listShuXing.Add(shuXing);
        }
        gamePanel.shouZuPanel.bar.onValueChanged += gamePanel.shouZuPanel.OnBarValueChange;

        PuzzlePanel puzzle = gameManager.puzzlePanel;
        for (int i = 0; i < 9; i++)
        {
            ZhuanKuaiPrefab zhuanKuai = Add<ZhuanKuaiPrefab>(null, "ZhuanKuai " + i);
            zhuanKuai.zhuanKuaiIndex = i;
            puzzle.listZhuanKuaiPrefab.Add(zhuanKuai);
        }
        for (int i = 0; i < 6; i++)
        {
            puzzle.puzzleRongQiPrefab.listRongQiGeZi.Add(Add<RongQiGeZiPrefab>(puzzle.puzzleRongQiPrefab.transform, "GeZi " + i));
        }

        store.gameObject.SetActive(false);
        store.gouMaiPanel.gameObject.SetActive(false);
        gamePanel.shouZuPanel.gameObject.SetActive(false);
        puzzle.gameObject.SetActive(false);

        PlayerLoop.roots.Add(gameManager.gameObject);
        PlayerLoop.Frame();
        return gameManager;
    }

    /// <summary>
    /// A new object under parent (outside the scene when parent is null) with the component T.
    /// </summary>
    static T Add<T>(Transform parent, string name) where T : Component
    {
        T component = Child(parent, name).AddComponent<T>();
        Fill(component);
        return component;
    }

    static GameObject Child(Transform parent, string name)
    {
        var gameObject = new GameObject(name);
        if (parent != null) gameObject.transform.SetParent(parent, false);
        return gameObject;
    }

    /// <summary>
    /// Fills the serialized references as the inspector would: each one still empty gets an object
    /// of its own, named after the field. Fields named ...Prefab hold templates outside the scene,
    /// and a ...ButtonText is the label inside its button.
    /// </summary>
    static void Fill(Component owner)
    {
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) continue;
            // Unlike Unity, where an inspector reference left empty stays null, here every public
            // GameObject or Component field that is still null and not marked HideInInspector gets
            // a newly made object, so no such field is left null.
            if (field.GetValue(owner) != null || field.IsDefined(typeof(HideInInspector))) continue;

            Transform parent = field.Name.EndsWith("Prefab") ? null : owner.transform;
            if (field.Name.EndsWith("ButtonText")) parent = Child(parent, field.Name[..^4]).transform;
            GameObject gameObject = Child(parent, field.Name);
            object value = type == typeof(GameObject) ? gameObject
                : typeof(Transform).IsAssignableFrom(type) ? gameObject.transform
                : gameObject.AddComponent(type);
            field.SetValue(owner, value);
            if (value is Component component) Fill(component);
        }
    }

    /// <summary>
    /// Runs one console command and returns what it prints:
    /// tap OBJECT METHOD [NUMBER], wait SECONDS, look [OBJECT].
    /// </summary>
    public static string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        switch (words[0])
        {
            case "wait" when words.Length == 2:
                PlayerLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return "";
            case "look":
                var output = new StringBuilder();
                foreach (GameObject root in words.Length == 1 ? PlayerLoop.roots.ToArray() : new[] { Find(string.Join(' ', words[1..])) })
                {
                    if (root != null) Look(root, 0, output);
                }
                return output.ToString();
            case "tap" when words.Length >= 3:
                return Tap(words[1..]);
        }
        return help + "\n";
    }

    static string Tap(string[] words)
    {
        int number = 0;
        bool hasNumber = words.Length > 2 && int.TryParse(words[^1], out number);
        int methodAt = words.Length - (hasNumber ? 2 : 1);
        string name = string.Join(' ', words[..methodAt]);
        GameObject gameObject = Find(name);
        if (gameObject == null) return "no object named " + name + "\n";

        // Unlike a click in Unity, which an inactive object never receives, tap invokes the first
        // component on the named object that has a public method of that name, even when the
        // object or its parents are hidden.
        foreach (Component component in gameObject.GetComponents<Component>())
        {
            MethodInfo method = component.GetType().GetMethod(words[methodAt], hasNumber ? new[] { typeof(int) } : Type.EmptyTypes);
            if (method == null) continue;
            method.Invoke(component, hasNumber ? new object[] { number } : null);
            PlayerLoop.Frame();
            return "";
        }
        return name + " has no method " + words[methodAt] + "\n";
    }

    /// <summary>
    /// The first object of the scene with that name, hidden ones included.
    /// </summary>
    public static GameObject Find(string name)
    {
        // Unlike Unity's GameObject.Find, which returns only active objects, this searches each
        // root depth-first and also returns inactive ones, giving the first match in root order.
        foreach (GameObject root in PlayerLoop.roots.ToArray())
        {
            GameObject found = Find(root, name);
            if (found != null) return found;
        }
        return null;
    }

    static GameObject Find(GameObject gameObject, string name)
    {
        if (gameObject.name == name) return gameObject;
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            GameObject found = Find(gameObject.transform.GetChild(i).gameObject, name);
            if (found != null) return found;
        }
        return null;
    }

    static void Look(GameObject gameObject, int depth, StringBuilder output)
    {
        if (!gameObject.activeSelf) return;
        output.Append(' ', depth * 2).Append(gameObject.name);
        foreach (Graphic graphic in gameObject.GetComponents<Graphic>())
        {
            if (graphic is Text text && !string.IsNullOrEmpty(text.text)) output.Append(" \"").Append(text.text).Append('"');
            Color color = graphic.color;
            if (!color.Equals(Color.white))
            {
                output.Append(" #").AppendJoin("", new[] { color.r, color.g, color.b }.Select(c => ((int)Math.Round(c * 255)).ToString("X2")));
            }
        }
        output.AppendLine();
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            Look(gameObject.transform.GetChild(i).gameObject, depth + 1, output);
        }
    }
}
