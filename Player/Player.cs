using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The console host: builds the main scene the engine would load, runs the frames, feeds clicks,
/// taps and slider moves, and prints what the screen shows.
/// </summary>
public class Player
{
    /// <summary>Frames after click, tap and set run at least this long, then until the animations end.</summary>
    const float SETTLE_MIN = 0.5f;
    const float SETTLE_MAX = 3f;

    /// <summary>The main scene's canvas, which holds the scenes, the dialogs and the fade.</summary>
    Transform m_Canvas;

    /// <summary>The full-screen backdrops (dialog shadows, the fade's shadow and mask), which stop touches to what lies under them.</summary>
    readonly System.Collections.Generic.List<Image> m_Backdrops = new System.Collections.Generic.List<Image>();

    #region Main scene
    /// <summary>
    /// Builds the main scene: each object named after its component, serialized fields set before
    /// the object wakes, SceneManager last because its Init opens the title.
    /// </summary>
    public void Boot()
    {
        Time.deltaTime = 1f / 60f;
        Add<ConstantParam>();
        Add<PlayerStatus>(p =>
        {
            Set(p, "ENFont", new Font("EN"));
            Set(p, "CNFont", new Font("CN"));
            Set(p, "JPFont", new Font("JP"));
        });
        Add<MessageManager>();
        Add<SoundManager>();
        Add<TouchManager>();
        Add<AnimationManager>();
        Add<NativeReceiver>();
        Add<VideoController>();
        Add<StageParticalManager>();
        var objectRoot = new GameObject("ObjectRoot");

        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        m_Canvas = canvas.transform;
        RectTransform sceneRoot = Child(canvas, "SceneRoot").GetComponent<RectTransform>();
        Image shadow = Backdrop(canvas, "DialogShadow");
        Transform dialogRoot = Child(canvas, "DialogRoot").transform;
        Image forceShadow = Backdrop(canvas, "ForceDialogShadow");
        Transform forceRoot = Child(canvas, "ForceDialogRoot").transform;

        GameObject fadeObject = Child(canvas, "FadeManager");
        Image fadeShadow = Backdrop(fadeObject, "Shadow");
        Text message = Child(fadeObject, "Message").AddComponent<Text>();
        message.color = new Color(1, 1, 1, 0);
        message.gameObject.SetActive(false);
        GameObject mask = Child(fadeObject, "Mask");
        mask.AddComponent<Image>().color = Color.white;
        m_Backdrops.Add(mask.GetComponent<Image>());
        FadeManager fade = fadeObject.AddComponent<FadeManager>();
        Set(fade, "m_ImageRectTransfrom", mask.GetComponent<RectTransform>());
        Set(fade, "m_ShadowImage", fadeShadow);
        Set(fade, "m_Message", message);

        Add<DialogManager>(d =>
        {
            Set(d, "m_Root", dialogRoot);
            Set(d, "m_ShadowImage", shadow);
            Set(d, "m_ForceRoot", forceRoot);
            Set(d, "m_ForceShadowImage", forceShadow);
        });
        Add<SceneManager>(s =>
        {
            Set(s, "m_FadeManager", fade);
            Set(s, "m_CanvasRoot", sceneRoot);
            Set(s, "m_ObjectRoot", objectRoot.transform);
        });
        Engine.Frame();
    }

    static void Add<T>(Action<T> setup = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        setup?.Invoke(component);
        go.SetActive(true);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    Image Backdrop(GameObject parent, string name)
    {
        Image image = Child(parent, name).AddComponent<Image>();
        m_Backdrops.Add(image);
        image.color = new Color(0, 0, 0, 0);
        image.gameObject.SetActive(false);
        return image;
    }

    /// <summary>Sets a serialized field, as the engine does when it loads the scene.</summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
    #endregion

    #region Commands
    /// <summary>Runs one command line and returns the screen, or what was wrong with the line.</summary>
    public string Command(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return Screen();
        try
        {
            switch (words[0])
            {
                case "click":
                    if (words.Length < 2) break;
                    Button button = Find<Button>(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                    if (button == null) return "no active button " + words[1] + "\n";
                    Image cover = m_Backdrops.Find(backdrop => backdrop.isActiveAndEnabled && Layer(backdrop.transform) > Layer(button.transform));
                    if (cover != null) return words[1] + " is covered by " + cover.name + "\n";
                    button.OnPointerClick(new PointerEventData(null));
                    Settle();
                    return Screen();
                case "tap":
                    Engine.Touch();
                    Settle();
                    return Screen();
                case "set":
                    if (words.Length < 3) break;
                    Slider slider = Find<Slider>(words[1], 1);
                    if (slider == null) return "no active slider " + words[1] + "\n";
                    slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                    Settle();
                    return Screen();
                case "wait":
                    if (words.Length < 2) break;
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return Screen();
            }
        }
        catch (Exception e) when (e is FormatException || e is TargetInvocationException)
        {
            return "error: " + (e.InnerException ?? e).Message + "\n";
        }
        return "commands: click NAME [N], tap, set NAME VALUE, wait SECONDS\n";
    }

    /// <summary>The N-th (from 1) active component of that object name under a Canvas.</summary>
    static T Find<T>(string name, int n) where T : Component
    {
        foreach (T found in Drawn<T>())
            if (found.gameObject.name == name && --n == 0) return found;
        return null;
    }

    /// <summary>The active components under every Canvas: the UI the engine draws.</summary>
    static System.Collections.Generic.IEnumerable<T> Drawn<T>() where T : Component
    {
        foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>())
            foreach (T found in canvas.GetComponentsInChildren<T>())
                yield return found;
    }

    /// <summary>The index of the main canvas' child that holds the object: a later one is drawn above.</summary>
    int Layer(Transform t)
    {
        while (t.parent != m_Canvas) t = t.parent;
        return t.GetSiblingIndex();
    }

    public void Wait(float seconds)
    {
        for (float t = 0f; t < seconds; t += Time.deltaTime) Engine.Frame();
    }

    /// <summary>Long enough for the 0.2 to 0.5 s animations and the scene fades to finish.</summary>
    public void Settle()
    {
        float t = 0f;
        for (; t < SETTLE_MIN || (Engine.Busy && t < SETTLE_MAX); t += Time.deltaTime) Engine.Frame();
    }

    public void Quit() => Application.Quit();
    #endregion

    #region Screen
    /// <summary>
    /// The BGM playing, every active Text under the Canvas that is not fully transparent (object name, text, font
    /// and colour when not white), every active Image's sprite, Slider's value and Button there (marked when not
    /// interactable), the world sprites in view, and the SEs played since the last screen, with
    /// their volume when not full.
    /// </summary>
    public string Screen()
    {
        var sb = new StringBuilder();
        foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
            if (source.loop && source.isPlaying) sb.Append("BGM ").Append(source.clip.name).AppendLine(Volume(source.volume));
        foreach (Component c in Drawn<Component>())
        {
            if (c is Text text && Visible(text))
            {
                sb.Append(text.name).Append(": ").Append(text.text.Replace("\n", " / "));
                if (text.font != null) sb.Append("  {").Append(text.font.name).Append('}');
                if (text.color.r < 1f || text.color.g < 1f || text.color.b < 1f) sb.Append("  #").Append(Hex(text.color.r)).Append(Hex(text.color.g)).Append(Hex(text.color.b));
                sb.AppendLine();
            }
            else if (c is Image image && image.sprite != null && image.isActiveAndEnabled)
            {
                sb.Append(image.name).Append(" <").Append(image.sprite.name).AppendLine(">");
            }
            else if (c is Slider slider && slider.isActiveAndEnabled)
            {
                sb.Append(slider.name).Append(" = ").AppendLine(slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            }
            else if (c is Button button && button.isActiveAndEnabled)
            {
                sb.Append('[').Append(button.name).Append(']').AppendLine(button.interactable ? "" : " (off)");
            }
        }
        string sprites = Sprites();
        if (sprites.Length > 0) sb.Append("Sprites ").AppendLine(sprites);
        if (AudioSource.OneShotLog.Count > 0)
            sb.Append("SE ").AppendLine(string.Join(", ", AudioSource.OneShotLog.ConvertAll(se => se.clip.name + Volume(se.volume))));
        AudioSource.OneShotLog.Clear();
        return sb.ToString();
    }

    /// <summary>The world sprites in the camera's view, by object name, with a count where several.</summary>
    static string Sprites()
    {
        Camera camera = Array.Find(UnityEngine.Object.FindObjectsOfType<Camera>(), c => c.enabled);
        if (camera == null) return "";
        Vector3 min = camera.ViewportToWorldPoint(Vector3.zero), max = camera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
        var counts = new System.Collections.Generic.SortedDictionary<string, int>(StringComparer.Ordinal);
        foreach (SpriteRenderer renderer in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>())
        {
            Bounds b = renderer.bounds;
            if (renderer.sprite == null || b.max.x < min.x || b.min.x > max.x || b.max.y < min.y || b.min.y > max.y) continue;
            counts.TryGetValue(renderer.name, out int n);
            counts[renderer.name] = n + 1;
        }
        var parts = new System.Collections.Generic.List<string>();
        foreach (var pair in counts) parts.Add(pair.Value > 1 ? pair.Key + " x" + pair.Value : pair.Key);
        return string.Join(", ", parts);
    }

    static string Hex(float v) => ((int)(v * 255f + 0.5f)).ToString("X2");

    /// <summary>Shown only when not full.</summary>
    static string Volume(float volume) => volume < 1f ? " @" + volume.ToString("0.00", CultureInfo.InvariantCulture) : "";

    static bool Visible(Text text)
    {
        float alpha = text.color.a;
        for (Transform t = text.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null) alpha *= group.alpha;
        }
        return alpha > 0f && text.text.Length > 0;
    }
    #endregion
}
