/*
 * Base class for IMGUI panels that draw through Main's event lists. Show hooks SetStyle and
 * SetTexture to preGUIEvent, Refresh to guiEvent and KeyUpEvent to keyUpEvent; ShowOnTop is the
 * same except that Refresh goes on postGUIEvent. The base versions of SetStyle, SetTexture,
 * Refresh and KeyUpEvent unsubscribe themselves when they run, so a subclass that overrides one
 * without calling base keeps it running on every pass. The other members are drawing helpers:
 * outlined text, labels sized to their content with cursor advance or line wrapping, and a
 * nine-slice texture draw. RuntimeConstant captures the screen size once.
 */
using UnityEngine;

namespace GameHall
{
    public abstract class MenuBase
    {
        /// <summary>
        /// Shared by isEnabled, enable and isOverUI; Show and ShowOnTop set it to true and Hide
        /// sets it to false.
        /// </summary>
        private bool _isEnabled = false;
        protected MenuBase()
        {

        }
        protected virtual void SetStyle()
        {
            Main.preGUIEvent -= SetStyle;
        }
        protected virtual void SetTexture()
        {
            Main.preGUIEvent -= SetTexture;
        }
        protected virtual void Refresh()
        {
            Main.guiEvent -= Refresh;
        }
        public virtual void Show()
        {
            // Handlers are added without removing them first, so every direct Show call adds
            // another subscription. The enable setter only calls Show on a change from false to
            // true.
            Main.preGUIEvent += SetStyle;
            Main.preGUIEvent += SetTexture;
            Main.guiEvent += Refresh;
            Main.keyUpEvent += KeyUpEvent;
            _isEnabled = true;
        }
        public virtual void ShowOnTop()
        {
            Main.preGUIEvent += SetStyle;
            Main.preGUIEvent += SetTexture;
            // Hide removes Refresh from both guiEvent and postGUIEvent.
            Main.postGUIEvent += Refresh;
            Main.keyUpEvent += KeyUpEvent;
            _isEnabled = true;
        }
        public bool isEnabled
        {
            // Setting isEnabled only changes the flag and does not add or remove any handler,
            // unlike enable.
            set
            {
                this._isEnabled = value;
            }
            get
            {
                return this._isEnabled;
            }
        }
        public bool enable
        {
            set
            {
                // Acts only on a real change. The flag is set before Show or Hide runs, and Show
                // and Hide set it to the same value again.
                if (value != this._isEnabled)
                {
                    this._isEnabled = value;
                    if (value)
                    {
                        Show();
                    }
                    else
                    {
                        Hide();
                    }
                }
            }
            get
            {
                return this._isEnabled;
            }
        }
        public virtual void Hide()
        {
            // Hide leaves the preGUIEvent handlers attached; SetStyle and SetTexture stay
            // subscribed unless their base versions run and remove themselves.
            _isEnabled = false;
            Main.keyUpEvent -= KeyUpEvent;
            Main.guiEvent -= Refresh;
            Main.postGUIEvent -= Refresh;
        }
        protected virtual void KeyUpEvent()
        {
            Main.keyUpEvent -= KeyUpEvent;
        }
        /// <summary>
        /// By default the panel counts as covering the UI whenever it is enabled; subclasses may
        /// override this.
        /// </summary>
        public virtual bool isOverUI
        {
            get
            {
                return _isEnabled;
            }
        }
        public void OutlinedText(Rect rect, string content, GUIStyle textStyle, GUIStyle shadowStyle)
        {
            OutlinedText(rect, content, textStyle, shadowStyle, 1);
        }
        /// <summary>
        /// Draws the shadow four times, shifted by offset left, right, up and down, and then draws
        /// the text at the original spot. With x 10, y 5 and offset 1, the shadows land at x 9 and
        /// 11 (y 5) and at y 4 and 6 (x 10), and the text at (10, 5). Each shift is undone before
        /// the next, so rect is back where it started at the end.
        /// </summary>
        public void OutlinedText(Rect rect, string content, GUIStyle textStyle, GUIStyle shadowStyle, float offset)
        {
            rect.x -= offset;
            GUI.Label(rect, content, shadowStyle);
            rect.x += offset * 2;
            GUI.Label(rect, content, shadowStyle);
            rect.x -= offset;
            rect.y -= offset;
            GUI.Label(rect, content, shadowStyle);
            rect.y += offset * 2;
            GUI.Label(rect, content, shadowStyle);
            rect.y -= offset;
            GUI.Label(rect, content, textStyle);
        }

        /// <summary>
        /// Draws the label at its measured size; the ref overloads below also move the caller's
        /// cursor so labels can be chained.
        /// </summary>
        protected void AutoSizeLabel(float offsetX, float offsetY, GUIContent content, GUIStyle style)
        {
            Vector2 v = CalcSize(style, content);
            GUI.Label(new Rect(offsetX, offsetY, v.x, v.y), content, style);
        }
        /// <summary>
        /// Moves offsetX right by the label width so the next label in the row starts where this
        /// one ends.
        /// </summary>
        protected void AutoSizeLabel(ref float offsetX, float offsetY, GUIContent content, GUIStyle style)
        {
            Vector2 v = CalcSize(style, content);
            GUI.Label(new Rect(offsetX, offsetY, v.x, v.y), content, style);
            offsetX += v.x;
        }
        /// <summary>
        /// Uses the measured width but a fixed height given by the caller, for rows of equal
        /// height.
        /// </summary>
        protected void AutoWidthLabel(ref float offsetX, float offsetY, float height, GUIContent content, GUIStyle style)
        {
            Vector2 v = CalcSize(style, content);
            GUI.Label(new Rect(offsetX, offsetY, v.x, height), content, style);
            offsetX += v.x;
        }
        /// <summary>
        /// Moves offsetY down by the label height to stack labels vertically.
        /// </summary>
        protected void AutoSizeLabel(float offsetX, ref float offsetY, GUIContent content, GUIStyle style)
        {
            Vector2 v = CalcSize(style, content);
            GUI.Label(new Rect(offsetX, offsetY, v.x, v.y), content, style);
            offsetY += v.y;
        }
        protected void AutoSizeLabel(ref float offsetX, ref float offsetY, GUIContent content, GUIStyle style)
        {
            Vector2 v = CalcSize(style, content);
            GUI.Label(new Rect(offsetX, offsetY, v.x, v.y), content, style);
            offsetX += v.x;
            offsetY += v.y;
        }
        protected void AutoSizeLabel(float offsetX, ref float offsetY, GUIContent content, GUIStyle style, float lineWidth)
        {
            Vector2 v = CalcSize(style, content);
            // The width is split into lines by rounding up. A width of 2.9 lines gives 3
            // lines, and the rest goes into the last line.
            int lineNum = Mathf.CeilToInt(v.x / lineWidth);
            string[] str = new string[lineNum];
            if (lineNum > 1)
            {
                // The number of characters per line assumes an even width per character. With 30
                // characters, v.x 290 and lineWidth 100, lineNum is 3 and lineLength is
                // (int)(30*100/290) = 10, giving lines of characters 0–9, 10–19 and 20–29. Because
                // (lineNum - 1) * lineWidth is less than v.x, the substrings stay inside the text.
                int lineLength = (int)(content.text.Length * lineWidth / v.x);
                for (int i = 0; i < lineNum - 1; i++)
                {
                    str[i] = content.text.Substring(i * lineLength, lineLength);
                }
                str[lineNum - 1] = content.text.Substring((lineNum - 1) * lineLength);
                for (int i = 0; i < lineNum; i++)
                {
                    GUI.Label(new Rect(offsetX, offsetY, lineWidth, v.y), str[i], style);
                    offsetY = offsetY + v.y;
                }
            }
            else
            {
                // Text that fits on one line is drawn at its own measured width, not at lineWidth.
                GUI.Label(new Rect(offsetX, offsetY, v.x, v.y), content, style);
                offsetY += v.y;
            }
        }
        /// <summary>
        /// Every label helper measures through this method, so all drawn widths and x advances
        /// include the extra 2 pixels.
        /// </summary>
        protected Vector2 CalcSize(GUIStyle style, GUIContent content)
        {
            Vector2 v = style.CalcSize(content);
            v.x += 2;
            return v;
        }
        /// <summary>
        /// Converts 0–255 channel values to Unity's 0–1 range with alpha 1; (255, 255, 255) gives
        /// opaque white.
        /// </summary>
        protected Color ColorRGB(int r, int g, int b)
        {
            return new Color(r / 255.0f, g / 255.0f, b / 255.0f);
        }
        /// <summary>
        /// Nine-slice draw: border sizes in pixels become UV fractions of the texture, so a
        /// 64-pixel-wide texture with a 16-pixel border gives UVX 0.25 and a centre strip 0.5 of
        /// the texture wide. The corners and edges keep their pixel size and the centre stretches
        /// to fill the rect. The group makes all coordinates relative to rect. With both borders at
        /// 0, only the centre is drawn, covering the whole rect with the full texture.
        /// </summary>
        protected void DrawTexture(Rect rect, Texture texture, float fBorderX, float fBorderY)
        {
            float UVX = fBorderX / texture.width;
            float UVY = fBorderY / texture.height;
            GUI.BeginGroup(rect);
            if (fBorderY != 0)
            {
                GUI.DrawTextureWithTexCoords(new Rect(fBorderX, 0.0f, rect.width - fBorderX * 2, fBorderY), texture, new Rect(UVX, 0.0f, 1.0f - UVX * 2, UVY));
                GUI.DrawTextureWithTexCoords(new Rect(fBorderX, rect.height - fBorderY, rect.width - fBorderX * 2, fBorderY), texture, new Rect(UVX, 1.0f - UVY, 1.0f - UVX * 2, UVY));
            }
            if (fBorderX != 0 || fBorderY != 0)
            {
                GUI.DrawTextureWithTexCoords(new Rect(0.0f, 0.0f, fBorderX, fBorderY), texture, new Rect(0.0f, 0.0f, UVX, UVY));
                GUI.DrawTextureWithTexCoords(new Rect(rect.width - fBorderX, 0.0f, fBorderX, fBorderY), texture, new Rect(1.0f - UVX, 0.0f, UVX, UVY));
                GUI.DrawTextureWithTexCoords(new Rect(0.0f, rect.height - fBorderY, fBorderX, fBorderY), texture, new Rect(0.0f, 1.0f - UVY, UVX, UVY));
                GUI.DrawTextureWithTexCoords(new Rect(rect.width - fBorderX, rect.height - fBorderY, fBorderX, fBorderY), texture, new Rect(1.0f - UVX, 1.0f - UVY, UVX, UVY));
            }
            if (fBorderX != 0)
            {
                GUI.DrawTextureWithTexCoords(new Rect(0.0f, fBorderY, fBorderX, rect.height - fBorderY * 2), texture, new Rect(0.0f, UVY, UVX, 1.0f - UVY * 2));
                GUI.DrawTextureWithTexCoords(new Rect(rect.width - fBorderX, fBorderY, fBorderX, rect.height - fBorderY * 2), texture, new Rect(1.0f - UVX, UVY, UVX, 1.0f - UVY * 2));
            }
            GUI.DrawTextureWithTexCoords(new Rect(fBorderX, fBorderY, rect.width - fBorderX * 2, rect.height - fBorderY * 2), texture, new Rect(UVX, UVY, 1.0f - UVX * 2, 1.0f - UVY * 2));
            GUI.EndGroup();
        }
    }
    public static class RuntimeConstant
    {
        /// <summary>
        /// Read once when the class is first used, so these keep the screen size from that moment
        /// and do not follow later resolution changes.
        /// </summary>
        public static readonly float STANDARD_SCREEN_WIDTH = UnityEngine.Screen.width;
        public static readonly float STANDARD_SCREEN_HEIGHT = UnityEngine.Screen.height;
    }
}
