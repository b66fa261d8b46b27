// Stand-in for Super Text Mesh's text component: keeps its text and settings; Read() types the
// text out in game time on the component's Update and raises the events when done.
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;

public class SuperTextMesh : MonoBehaviour
{
    public enum Alignment { Left, Center }

    /// <summary>The source text; setting it here does not rebuild (the <see cref="text"/> setter does).</summary>
    public string _text = string.Empty;
    /// <summary>The laid-out text (tags parsed out, line breaks kept); a rebuild keeps a value set here until _text changes.</summary>
    public string hyphenedText = string.Empty;
    public Color color = Color.white;
    public float size = 1f;
    public Alignment alignment;
    public TextAnchor anchor;
    /// <summary>Seconds per character while reading.</summary>
    public float readDelay = 0.05f;
    /// <summary>Speed multiplier that applies after SpeedRead(); 0 holds the reading where it is.</summary>
    public float speedReadScale = 2f;

    /// <summary>Raised when a reading reaches its end (in Update, or at once by SkipToEnd).</summary>
    public UnityEvent onCompleteEvent = new UnityEvent();
    /// <summary>Raised when an undraw started by UnRead() has finished (on the next Update).</summary>
    public UnityEvent onUndrawnEvent = new UnityEvent();
    public event Action<STMTextContainer> OnPreParse;
    public event Action OnRebuildEvent;
    public event Action OnUndrawnEvent;

    string parsedText;
    float readTime;
    bool speedReading;
    bool undrawing;

    public string text
    {
        get => _text;
        set { _text = value; Rebuild(); }
    }

    /// <summary>True while the text is being typed out.</summary>
    public bool reading { get; private set; }

    /// <summary>Seconds that a whole reading takes at the regular speed.</summary>
    public float totalReadTime => CharCount() * readDelay;

    public void Rebuild(bool readAutomatically = true) { Rebuild(0f, readAutomatically, true); }

    /// <summary>Lays the text out; with executeEvents raises OnRebuildEvent; with readAutomatically reads from startTime, else stops reading.</summary>
    public void Rebuild(float startTime, bool readAutomatically, bool executeEvents)
    {
        Parse();
        reading = false;
        if (executeEvents) OnRebuildEvent?.Invoke();
        if (readAutomatically) { Read(); readTime = startTime; }
    }

    /// <summary>Starts typing the text out from its first character; a SpeedRead() before stays in force.</summary>
    public void Read()
    {
        Parse();
        undrawing = false;
        readTime = 0f;
        reading = true;
    }

    /// <summary>Reading goes on at speedReadScale times the regular speed.</summary>
    public void SpeedRead() { speedReading = true; }

    /// <summary>Shows the rest of the text at once and raises onCompleteEvent.</summary>
    public void SkipToEnd()
    {
        if (!reading) return;
        readTime = totalReadTime;
        Finish();
    }

    /// <summary>Stops reading and undraws the text; onUndrawnEvent follows on the next Update.</summary>
    public void UnRead()
    {
        reading = false;
        undrawing = true;
    }

    public void Unread() { UnRead(); }

    void Update()
    {
        if (undrawing)
        {
            undrawing = false;
            OnUndrawnEvent?.Invoke();
            onUndrawnEvent.Invoke();
        }
        if (!reading) return;
        readTime += Time.deltaTime * (speedReading ? speedReadScale : 1f);
        if (readTime >= totalReadTime) Finish();
    }

    void Finish()
    {
        reading = false;
        onCompleteEvent.Invoke();
    }

    void Parse()
    {
        if (parsedText == _text) return;
        parsedText = _text;
        var container = new STMTextContainer(_text);
        OnPreParse?.Invoke(container);
        hyphenedText = Regex.Replace(container.text ?? string.Empty, "<[^<>]*>", string.Empty);
    }

    int CharCount()
    {
        int n = 0;
        foreach (var c in hyphenedText) if (c != '\n') n++;
        return n;
    }
}
