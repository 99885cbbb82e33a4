// Stand-in for NGUI's HUD Text add-on (HUDText): floating numbers over a character, here the
// damage numbers of EnemyHud and FightPlaceHud. Nothing is drawn; the stand-in keeps what would be
// shown: every Add is recorded as an Entry (text, colour, stay time, the font size at that moment
// and Time.time), readable through `entries`, `lastText` and `lastColor`.

using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
    /// One text that Add put on screen.
    public class Entry
    {
        public string text;
        public Color color;
        public float stayDuration;
        public int fontSize;
        public float time;
    }

    public int fontSize = 20;

    /// The text and colour of the latest Add (stand-in only, for the host to read).
    [System.NonSerialized]
    public string lastText;
    [System.NonSerialized]
    public Color lastColor;

    // Made on first use, so a clone never shares the list of the object it was copied from.
    [System.NonSerialized]
    List<Entry> shown;

    /// Everything Add has shown on this label, oldest first (stand-in only, for the host to read).
    public List<Entry> entries
    {
        get
        {
            if (shown == null)
            {
                shown = new List<Entry>();
            }
            return shown;
        }
    }

    /// Shows obj (its ToString) in colour c for stayDuration seconds, at the current fontSize.
    public void Add(object obj, Color c, float stayDuration)
    {
        Entry entry = new Entry();
        entry.text = obj == null ? "" : obj.ToString();
        entry.color = c;
        entry.stayDuration = stayDuration;
        entry.fontSize = fontSize;
        entry.time = Time.time;
        entries.Add(entry);

        lastText = entry.text;
        lastColor = c;
    }
}
