// Stand-in for the host game's API (not the host itself): TaleWorlds.Library maths, colours, messages, inquiries, view models.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TaleWorlds.Library
{
    public partial struct Vec2
    {
        public float x, y;
        public Vec2(float x, float y) { this.x = x; this.y = y; }
        public float X => x;
        public float Y => y;
        public static Vec2 Zero => new Vec2(0, 0);
        public static Vec2 Invalid => new Vec2(float.NaN, float.NaN);
        public bool IsValid => !float.IsNaN(x) && !float.IsNaN(y);
        public float Length => (float)Math.Sqrt(x * x + y * y);
        public float LengthSquared => x * x + y * y;
        public Vec2 Normalized() { float l = Length; return l > 0 ? new Vec2(x / l, y / l) : this; }
        public float Normalize() { float l = Length; if (l > 0) { x /= l; y /= l; } return l; }
        public float Distance(Vec2 v) => (this - v).Length;
        public float DistanceSquared(Vec2 v) => (this - v).LengthSquared;
        public Vec3 ToVec3(float z = 0f) => new Vec3(x, y, z);
        public static Vec2 operator +(Vec2 a, Vec2 b) => new Vec2(a.x + b.x, a.y + b.y);
        public static Vec2 operator -(Vec2 a, Vec2 b) => new Vec2(a.x - b.x, a.y - b.y);
        public static Vec2 operator -(Vec2 a) => new Vec2(-a.x, -a.y);
        public static Vec2 operator *(Vec2 a, float f) => new Vec2(a.x * f, a.y * f);
        public static Vec2 operator *(float f, Vec2 a) => new Vec2(a.x * f, a.y * f);
        public static Vec2 operator /(Vec2 a, float f) => new Vec2(a.x / f, a.y / f);
        public static bool operator ==(Vec2 a, Vec2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vec2 a, Vec2 b) => !(a == b);
        public override bool Equals(object o) => o is Vec2 v && v == this;
        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode();
        public override string ToString() => $"({x}, {y})";
    }

    public partial struct Vec3
    {
        public float x, y, z, w;
        public Vec3(float x = 0f, float y = 0f, float z = 0f, float w = -1f) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public Vec3(Vec2 xy, float z = 0f, float w = -1f) : this(xy.x, xy.y, z, w) { }
        public float X => x;
        public float Y => y;
        public float Z => z;
        public static Vec3 Zero => new Vec3(0, 0, 0);
        public static Vec3 One => new Vec3(1, 1, 1);
        public static Vec3 Up => new Vec3(0, 0, 1);
        public static Vec3 Forward => new Vec3(0, 1, 0);
        public static Vec3 Side => new Vec3(1, 0, 0);
        public static Vec3 Invalid => new Vec3(float.NaN, float.NaN, float.NaN);
        public bool IsValid => !float.IsNaN(x) && !float.IsNaN(y) && !float.IsNaN(z);
        public Vec2 AsVec2 => new Vec2(x, y);
        public float Length => (float)Math.Sqrt(x * x + y * y + z * z);
        public float LengthSquared => x * x + y * y + z * z;
        public Vec3 NormalizedCopy() { float l = Length; return l > 0 ? new Vec3(x / l, y / l, z / l) : this; }
        public float Normalize() { float l = Length; if (l > 0) { x /= l; y /= l; z /= l; } return l; }
        public float Distance(Vec3 v) => (this - v).Length;
        public float DistanceSquared(Vec3 v) => (this - v).LengthSquared;
        public static float DotProduct(Vec3 a, Vec3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vec3 CrossProduct(Vec3 a, Vec3 b) => new Vec3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vec3 operator +(Vec3 a, Vec3 b) => new Vec3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vec3 operator -(Vec3 a, Vec3 b) => new Vec3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vec3 operator -(Vec3 a) => new Vec3(-a.x, -a.y, -a.z);
        public static Vec3 operator *(Vec3 a, float f) => new Vec3(a.x * f, a.y * f, a.z * f);
        public static Vec3 operator *(float f, Vec3 a) => new Vec3(a.x * f, a.y * f, a.z * f);
        public static Vec3 operator /(Vec3 a, float f) => new Vec3(a.x / f, a.y / f, a.z / f);
        public static bool operator ==(Vec3 a, Vec3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vec3 a, Vec3 b) => !(a == b);
        public override bool Equals(object o) => o is Vec3 v && v == this;
        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public partial struct Mat3
    {
        public Vec3 s, f, u;
        public Mat3(Vec3 s, Vec3 f, Vec3 u) { this.s = s; this.f = f; this.u = u; }
        public static Mat3 Identity => new Mat3(new Vec3(1, 0, 0), new Vec3(0, 1, 0), new Vec3(0, 0, 1));
        /// <summary>
        /// The rotation methods and Orthonormalize have empty bodies in this stub, so the matrix
        /// never changes; the library's Mat3 rotates or re-orthonormalizes its axes.
        /// </summary>
        public void RotateAboutUp(float a) { }
        public void RotateAboutSide(float a) { }
        public void RotateAboutForward(float a) { }
        public void Orthonormalize() { }
    }

    public partial struct MatrixFrame
    {
        public Mat3 rotation;
        public Vec3 origin;
        public MatrixFrame(Mat3 rot, Vec3 o) { rotation = rot; origin = o; }
        public static MatrixFrame Identity => new MatrixFrame(Mat3.Identity, Vec3.Zero);
        public MatrixFrame Elevate(float a) { origin.z += a; return this; }
        public MatrixFrame Advance(float a) { origin += rotation.f * a; return this; }
        public MatrixFrame Strafe(float a) { origin += rotation.s * a; return this; }
        /// <summary>
        /// TransformToParent only adds the origin and TransformToLocal only subtracts it, while the
        /// library also applies the rotation, so results agree with it only when the rotation is
        /// the identity.
        /// </summary>
        public Vec3 TransformToParent(Vec3 v) => origin + v;
        public Vec3 TransformToLocal(Vec3 v) => v - origin;
    }

    public partial struct Color
    {
        public float Red, Green, Blue, Alpha;
        public Color(float red, float green, float blue, float alpha = 1f) { Red = red; Green = green; Blue = blue; Alpha = alpha; }
        public static Color FromUint(uint c) => new Color(((c >> 16) & 255) / 255f, ((c >> 8) & 255) / 255f, (c & 255) / 255f, ((c >> 24) & 255) / 255f);
        public uint ToUnsignedInteger() => ((uint)(Alpha * 255) << 24) | ((uint)(Red * 255) << 16) | ((uint)(Green * 255) << 8) | (uint)(Blue * 255);
        public static Color ConvertStringToColor(string s) { uint v = Convert.ToUInt32(s.TrimStart('#'), 16); return s.TrimStart('#').Length == 6 ? FromUint(0xFF000000 | v) : new Color(((v >> 24) & 255) / 255f, ((v >> 16) & 255) / 255f, ((v >> 8) & 255) / 255f, (v & 255) / 255f); }
    }

    public static partial class Colors
    {
        public static Color White => new Color(1, 1, 1);
        public static Color Black => new Color(0, 0, 0);
        public static Color Red => new Color(1, 0, 0);
        public static Color Green => new Color(0, 1, 0);
        public static Color Blue => new Color(0, 0, 1);
        public static Color Yellow => new Color(1, 1, 0);
        public static Color Cyan => new Color(0, 1, 1);
        public static Color Magenta => new Color(1, 0, 1);
        public static Color Gray => new Color(0.5f, 0.5f, 0.5f);
    }

    public static partial class MBMath
    {
        public static int ClampInt(int v, int min, int max) => Math.Max(min, Math.Min(max, v));
        public static float ClampFloat(float v, float min, float max) => Math.Max(min, Math.Min(max, v));
        public static float Lerp(float a, float b, float t, float minDiff = 1E-05f) => a + (b - a) * t;
        public static int Round(float f) => (int)Math.Round(f);
        public const float PI = (float)Math.PI;
    }

    public static partial class BasePath
    {
        /// <summary>The game's root folder (ends with a separator); the stand-in sets it when the module is loaded.</summary>
        public static string Name { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
    }

    public static partial class Debug
    {
        public static void Print(string message, int logLevel = 0, DebugColor color = DebugColor.White, ulong debugFilter = 17592186044416UL) => Console.WriteLine(message);
        public static void FailedAssert(string message, string callerFile = "", string callerMethod = "", int callerLine = 0) => Console.WriteLine("Assert: " + message);
        public static void ShowMessageBox(string lpText, string lpCaption, uint uType) => Console.WriteLine(lpCaption + ": " + lpText);
        public enum DebugColor { White, Red, Green, Yellow, Purple, Magenta, Cyan, DarkRed, DarkGreen, Blue }
    }

    public partial class MBBindingList<T> : Collection<T>, IMBBindingList
    {
        public event ListChangedEventHandler ListChanged;
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.ItemAdded, index)); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index)); }
        protected override void ClearItems() { base.ClearItems(); ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.Reset, -1)); }
        public void Sort(IComparer<T> comparer) { var l = new List<T>(this); l.Sort(comparer); ClearItems(); foreach (var i in l) Add(i); }
        public void ApplyActionOnAllItems(Action<T> action) { foreach (var i in this) action(i); }
    }

    public partial interface IMBBindingList : System.Collections.IList { }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public partial class DataSourceProperty : Attribute { }

    public partial class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void RefreshValues() { }
        public virtual void OnFinalize() { }
        public void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        public void OnPropertyChangedWithValue<T>(T value, [CallerMemberName] string propertyName = null) => OnPropertyChanged(propertyName);
    }

    public partial class InformationMessage
    {
        public string Information { get; set; }
        public Color Color { get; set; }
        public string SoundEventPath { get; set; }
        public InformationMessage() { }
        public InformationMessage(string information) : this(information, Colors.White) { }
        public InformationMessage(string information, Color color, string soundEventPath = "") { Information = information; Color = color; SoundEventPath = soundEventPath; }
        public override string ToString() => Information;
    }

    public partial class InquiryData
    {
        public string TitleText, Text, AffirmativeText, NegativeText, SoundEventPath;
        public bool IsAffirmativeOptionShown, IsNegativeOptionShown;
        public Action AffirmativeAction, NegativeAction;
        public float ExpireTime;
        public Action TimeoutAction;
        /// <summary>
        /// The two option-enabling callbacks are dropped, so this stub never consults them; the
        /// library keeps them to decide whether each option can be chosen.
        /// </summary>
        public InquiryData(string titleText, string text, bool isAffirmativeOptionShown, bool isNegativeOptionShown, string affirmativeText, string negativeText, Action affirmativeAction, Action negativeAction, string soundEventPath = "", float expireTime = 0f, Action timeoutAction = null, Func<ValueTuple<bool, string>> isAffirmativeOptionEnabled = null, Func<ValueTuple<bool, string>> isNegativeOptionEnabled = null)
        {
            TitleText = titleText; Text = text; IsAffirmativeOptionShown = isAffirmativeOptionShown; IsNegativeOptionShown = isNegativeOptionShown;
            AffirmativeText = affirmativeText; NegativeText = negativeText; AffirmativeAction = affirmativeAction; NegativeAction = negativeAction;
            SoundEventPath = soundEventPath; ExpireTime = expireTime; TimeoutAction = timeoutAction;
        }
    }

    public partial class TextInquiryData
    {
        public string TitleText, Text, AffirmativeText, NegativeText, DefaultInputText;
        public Action<string> AffirmativeAction;
        public Action NegativeAction;
        /// <summary>
        /// The shown flags, input masking, textCondition and sound are dropped, so typed text is
        /// never rejected here; the library keeps textCondition to judge the input.
        /// </summary>
        public TextInquiryData(string titleText, string text, bool isAffirmativeOptionShown, bool isNegativeOptionShown, string affirmativeText, string negativeText, Action<string> affirmativeAction, Action negativeAction, bool shouldInputBeObfuscated = false, Func<string, Tuple<bool, string>> textCondition = null, string soundEventPath = "", string defaultInputText = "")
        {
            TitleText = titleText; Text = text; AffirmativeText = affirmativeText; NegativeText = negativeText;
            AffirmativeAction = affirmativeAction; NegativeAction = negativeAction; DefaultInputText = defaultInputText;
        }
    }

    /// <summary>Messages go to the log and the console; inquiries wait in a queue until the driver of the host answers them.</summary>
    public static partial class InformationManager
    {
        public static readonly List<InformationMessage> Messages = new List<InformationMessage>();
        public static readonly List<object> Inquiries = new List<object>();
        public static object ActiveInquiry => Inquiries.Count > 0 ? Inquiries[0] : null;
        public static void DisplayMessage(InformationMessage message) { Messages.Add(message); Console.WriteLine("[message] " + message.Information); }
        private static readonly HashSet<object> _pausing = new HashSet<object>();
        /// <summary>An open inquiry shown with pauseGameActiveState holds the campaign's time until it is answered.</summary>
        public static bool IsGamePausedByInquiry => Inquiries.Exists(_pausing.Contains);
        public static void ShowInquiry(InquiryData data, bool pauseGameActiveState = false, bool prioritize = false) { Inquiries.Add(data); if (pauseGameActiveState) _pausing.Add(data); Console.WriteLine("[inquiry] " + data.TitleText + ": " + data.Text); }
        public static void ShowTextInquiry(TextInquiryData textData, bool pauseGameActiveState = false, bool prioritize = false) { Inquiries.Add(textData); if (pauseGameActiveState) _pausing.Add(textData); Console.WriteLine("[inquiry] " + textData.TitleText + ": " + textData.Text); }
        public static void HideInquiry() => Inquiries.Clear();
        /// <summary>
        /// The library hides the open tooltip; this stub has no tooltip and does nothing.
        /// </summary>
        public static void HideTooltip() { }
        /// <summary>Stand-in driver entry: answers the oldest open inquiry (affirmative or negative), as the player's click does.</summary>
        public static void AnswerInquiry(bool affirmative, string text = null)
        {
            if (Inquiries.Count == 0) throw new InvalidOperationException("no inquiry is open");
            object q = Inquiries[0];
            Inquiries.RemoveAt(0);
            if (q is InquiryData d) (affirmative ? d.AffirmativeAction : d.NegativeAction)?.Invoke();
            else if (q is TextInquiryData t) { if (affirmative) t.AffirmativeAction?.Invoke(text ?? t.DefaultInputText); else t.NegativeAction?.Invoke(); }
            else AnswerOther?.Invoke(q, affirmative);
        }
        public static Action<object, bool> AnswerOther;
    }
}
