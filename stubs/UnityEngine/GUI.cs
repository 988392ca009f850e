// Stand-in for the Unity engine's immediate-mode GUI: no renderer here, so each draw call is kept
// in the frame's list (kind, pixel rect, text, rotation) for the host to show, and the host's
// pointer and typed text drive the controls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed and settable here; Unity reads these from the screen or window.
        /// </summary>
        public static int width = 800, height = 600;
    }

    public class Texture2D : Object { }

    public class Font : Object { }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public enum TextAnchor { UpperLeft, MiddleCenter }

    public class GUIStyleState
    {
        public Color textColor;
        public Texture2D background;

        internal GUIStyleState Copy() => (GUIStyleState)MemberwiseClone();
    }

    public class GUIStyle
    {
        public string name;
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            (name, font, fontSize, fontStyle, alignment) = (other.name, other.font, other.fontSize, other.fontStyle, other.alignment);
            (normal, hover, active) = (other.normal.Copy(), other.hover.Copy(), other.active.Copy());
        }
    }

    // Enumerates its built-in styles, then its custom ones.
    public class GUISkin : IEnumerable
    {
        readonly GUIStyle[] builtIn = "box button label textfield textarea".Split(' ').Select(n => new GUIStyle { name = n }).ToArray();
        public GUIStyle[] customStyles = new GUIStyle[0];
        public GUIStyle GetStyle(string name) => this.Cast<GUIStyle>().FirstOrDefault(s => s.name == name);
        public IEnumerator GetEnumerator() => builtIn.Concat(customStyles).GetEnumerator();
    }

    public enum EventType { Layout, Repaint }

    // OnGUI runs once for each event of a frame: the layout, then the repaint.
    public class Event
    {
        public static readonly Event current = new Event();
        public EventType type;
    }

    public record Drawn(string kind, Rect rect, string text, float rotation, Vector2 pivot);

    public static class GUI
    {
        // The host's: the controls drawn in the last frame.
        public static readonly List<Drawn> drawn = new List<Drawn>();

        // Controls draw, take the pointer and take typed text in the repaint event alone.
        static bool Repaint => Event.current.type == EventType.Repaint;
        static void Add(string kind, Rect r, string text)
        {
            if (Repaint) drawn.Add(new Drawn(kind, r, text, GUIUtility.rotation, GUIUtility.pivot));
        }
        static bool Under(Rect r) => Repaint && r.Contains(Input.pointer);
        static string Edit(Rect r, string text) => Under(r) ? text + Input.typed : text;

        /// <summary>
        /// The style argument is ignored here, as in every draw call below; Unity draws with the
        /// given style.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style = null) => Add("Label", position, text);

        public static bool Button(Rect position, string text, GUIStyle style = null)
        {
            Add("Button", position, text);
            return Input.click && Under(position);
        }

        public static bool RepeatButton(Rect position, string text, GUIStyle style = null)
        {
            Add("RepeatButton", position, text);
            return Input.pointerDown && Under(position);
        }

        public static string TextField(Rect position, string text, GUIStyle style = null)
        {
            text = Edit(position, text);
            Add("TextField", position, text);
            return text;
        }

        public static string TextArea(Rect position, string text, GUIStyle style = null)
        {
            text = Edit(position, text);
            Add("TextArea", position, text);
            return text;
        }

        public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style = null)
        {
            password = Edit(position, password);
            Add("PasswordField", position, new string(maskChar, password.Length));
            return password;
        }

        public static void DrawTexture(Rect position, Texture2D image) => Add("Texture", position, image.name);
        public static void DrawTextureWithTexCoords(Rect position, Texture2D image, Rect texCoords, bool alphaBlend) => Add("Texture", position, image.name);
    }

    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture2D texture) => GUI.DrawTexture(screenRect, texture);
        /// <summary>
        /// Source rect, borders and color are ignored and the texture goes to the GUI list; Unity's
        /// Graphics.DrawTexture draws it at once.
        /// </summary>
        public static void DrawTexture(Rect screenRect, Texture2D texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color) =>
            GUI.DrawTexture(screenRect, texture);
    }

    public static class GUIUtility
    {
        internal static float rotation;
        internal static Vector2 pivot;

        /// <summary>
        /// Adds to a stored angle and sets the pivot, which each later draw record takes; Unity
        /// changes GUI.matrix instead.
        /// </summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            rotation += angle;
            pivot = pivotPoint;
        }
    }
}
