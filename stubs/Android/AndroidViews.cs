// Stands in for Mono.Android's drawing and view classes (Android.Graphics and .Drawables,
// Android.Text, Android.Views and .InputMethods, Android.Widget) with the members the app calls.
// Nothing is painted: a bitmap remembers its size and the text drawn on it, and the soft keyboard
// is a device state shown on the screen.
using System.Collections.Generic;
using SmartSchoolBus.Device;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Blue => new Color(unchecked((int)0xFF0000FF));

        public int ToArgb()
        {
            return argb;
        }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    public static class PorterDuff
    {
        public sealed class Mode : Java.Lang.Object
        {
            Mode()
            {
            }

            public static Mode SrcAtop { get; } = new Mode();
        }
    }

    public class Paint : Java.Lang.Object
    {
        public virtual Color Color { get; set; }

        public float TextSize { get; set; } = 14;

        /// <summary>
        /// Measures with a fixed advance of 0.6 em per character.
        /// </summary>
        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            bounds.Left = 0;
            bounds.Top = -(int)TextSize;
            // With the default size 14 and five characters this gives Top -14 and Right (int)(14 *
            // 0.6 * 5) = 42; Android measures the real glyphs instead.
            bounds.Right = (int)(TextSize * 0.6f * (end - start));
            bounds.Bottom = 0;
        }
    }

    /// <summary>
    /// A bitmap of a given size that remembers the texts drawn on it, so a marker icon can be read.
    /// </summary>
    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        internal List<string> Texts { get; } = new List<string>();

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(width, height);
        }

        public sealed class Config : Java.Lang.Object
        {
            Config()
            {
            }

            public static Config Argb8888 { get; } = new Config();
        }
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// Every drawable decodes to a blank 60x80 bitmap (placeholder art).
        /// </summary>
        public static System.Threading.Tasks.Task<Bitmap> DecodeResourceAsync(Android.Content.Res.Resources res, int id)
        {
            return System.Threading.Tasks.Task.FromResult(new Bitmap(60, 80));
        }
    }

    public class Canvas : Java.Lang.Object
    {
        readonly Bitmap bitmap;

        public Canvas(Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        public virtual void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
            this.bitmap.Texts.AddRange(bitmap.Texts);
        }

        public virtual void DrawText(string text, float x, float y, Paint paint)
        {
            bitmap.Texts.Add(text);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        /// <summary>
        /// Ignored in this stub; Android tints the drawable with the colour when it is drawn.
        /// </summary>
        public void SetColorFilter(Android.Graphics.Color color, Android.Graphics.PorterDuff.Mode mode)
        {
        }
    }
}

namespace Android.Text
{
    public class TextPaint : Android.Graphics.Paint
    {
    }
}

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        readonly Android.OS.IBinder windowToken = new Android.OS.Binder();

        public virtual Android.Content.Res.ColorStateList BackgroundTintList { get; set; }

        public virtual Android.Graphics.Drawables.Drawable Background { get; set; } = new Android.Graphics.Drawables.Drawable();

        public virtual Android.OS.IBinder WindowToken => windowToken;

        public virtual int SystemUiVisibility { get; set; }

        internal Dictionary<int, View> Children { get; } = new Dictionary<int, View>();

        public virtual void SetFitsSystemWindows(bool fitSystemWindows)
        {
        }

        public T FindViewById<T>(int id) where T : View
        {
            // Looks only in this view's own Children map, whereas Android searches the view and
            // all its descendants.
            return Children.TryGetValue(id, out var view) ? view as T : null;
        }
    }

    public class ViewGroup : View
    {
    }

    public class Window : Java.Lang.Object
    {
        public View DecorView { get; } = new ViewGroup();

        /// <summary>
        /// Ignored in this stub; Android recolours the status bar.
        /// </summary>
        public void SetStatusBarColor(Android.Graphics.Color color)
        {
        }
    }

    /// <summary>
    /// Inflates a layout into an empty view: layouts are not read here.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        public virtual View Inflate(int resource, ViewGroup root)
        {
            return new ViewGroup();
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2
    }

    public enum HideSoftInputFlags
    {
        None = 0
    }

    /// <summary>
    /// Opens and closes the device's soft keyboard; each change is a device event on the screen.
    /// </summary>
    public sealed class InputMethodManager : Java.Lang.Object
    {
        public bool ShowSoftInput(Android.Views.View view, ShowFlags flags)
        {
            var device = DeviceState.Current;
            if (view == null)
            {
                return false;
            }
            if (!device.KeyboardShown)
            {
                device.KeyboardShown = true;
                device.Event("keyboard shown");
            }
            return true;
        }

        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
        {
            var device = DeviceState.Current;
            if (windowToken == null || !device.KeyboardShown)
            {
                return false;
            }
            device.KeyboardShown = false;
            device.Event("keyboard hidden");
            return true;
        }
    }
}

namespace Android.Widget
{
    public class TextView : Android.Views.View
    {
        public TextView(Android.Content.Context context)
        {
        }

        public string Text { get; set; } = "";

        public virtual float TextSize
        {
            get => Paint.TextSize;
            set => Paint.TextSize = value;
        }

        public virtual Android.Text.TextPaint Paint { get; } = new Android.Text.TextPaint();

        public virtual int Length()
        {
            return Text?.Length ?? 0;
        }
    }

    public class EditText : TextView
    {
        public EditText(Android.Content.Context context) : base(context)
        {
        }
    }
}
