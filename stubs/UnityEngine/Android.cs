// Stand-in for Unity's engine: the Android bridge (AndroidJavaObject/AndroidJavaClass/AndroidJNI), standing in for the phone's Java side.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();
        public static bool PurchasesPaid;
        public static bool PurchasesFail;

        internal const string ActivityClass = "com.unity3d.player.UnityPlayerActivity";
        static AndroidJavaObject activity;

        public readonly string className;

        /// <summary>
        /// The class name and arguments are only stored, and no Java object is made, unlike Unity,
        /// which builds one through JNI with these constructor arguments.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        internal static AndroidJavaObject Activity
        {
            get { return activity ?? (activity = new AndroidJavaObject(ActivityClass)); }
        }

        public void Call(string methodName, params object[] args)
        {
            Answer(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            object answer = Answer(methodName, args);
            if (answer == null) return default(T);
            if (answer is T) return (T)answer;
            return (T)Convert.ChangeType(answer, typeof(T), CultureInfo.InvariantCulture);
        }

        // The phone's screen, as android.util.DisplayMetrics holds it: a 1080x1920 xhdpi display.
        static readonly Dictionary<string, object> Metrics = new Dictionary<string, object>
        {
            { "density", 2f }, { "densityDpi", 320 }, { "heightPixels", 1920 }, { "widthPixels", 1080 },
            { "scaledDensity", 2f }, { "xdpi", 320f }, { "ydpi", 320f }
        };

        /// <summary>
        /// Only the listed DisplayMetrics fields have values here, and every other field reads as
        /// the type's default, where Unity reads the real Java field.
        /// </summary>
        public T Get<T>(string fieldName)
        {
            object value;
            if (className == "android.util.DisplayMetrics" && Metrics.TryGetValue(fieldName, out value))
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)Activity;
            return default(T);
        }

        /// <summary>
        /// Empty in this stub, whereas Unity's Dispose releases the Java reference.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Calls reach no Java code, unlike Unity: each one is logged in Calls and answered from
        /// this fixed script, which gives null for any method it does not know.
        /// </summary>
        object Answer(string methodName, object[] args)
        {
            args = args ?? new object[0];
            string line = className + "." + methodName + "(" + string.Join(", ", args.Select(Show)) + ")";
            Calls.Add(line);
            if (methodName != "getResponseStateIAB" && methodName != "getSKU") Console.WriteLine("Android: " + line);
            if (methodName == "getWindowManager") return new AndroidJavaObject("android.view.WindowManager");
            if (methodName == "getDefaultDisplay") return new AndroidJavaObject("android.view.Display");
            if (className == ActivityClass) return Billing.Answer(methodName, args);
            return null;
        }

        static string Show(object arg)
        {
            if (arg == null) return "null";
            if (arg is AndroidJavaObject) return ((AndroidJavaObject)arg).className;
            return Convert.ToString(arg, CultureInfo.InvariantCulture);
        }

        internal static void ResetPhone()
        {
            Calls.Clear();
            PurchasesPaid = false;
            PurchasesFail = false;
            Billing.Reset();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread()
        {
            return 0;
        }
    }

    // The activity's in-app billing (states as InAppAndroid reads them): an unpaid store cancels every purchase
    // (fails it when a test sets PurchasesFail); every product is priced "0.99 €".
    internal static class Billing
    {
        const int Complete = 0, Pending = 1, Cancelled = 2, Failed = 3, Restored = 4;
        static int state = Pending;
        static string sku = "";
        static readonly HashSet<string> permanent = new HashSet<string>();
        static readonly List<string> owned = new List<string>();

        internal static void Reset()
        {
            state = Pending;
            sku = "";
            permanent.Clear();
            owned.Clear();
        }

        internal static object Answer(string method, object[] args)
        {
            switch (method)
            {
                case "setProductsIAB":
                    if (args.Length > 1 && args[1] is string)
                        foreach (string id in JsonSerializer.Deserialize<string[]>((string)args[1])) permanent.Add(id);
                    return args.Length > 0 && args[0] is string ? JsonSerializer.Serialize(JsonSerializer.Deserialize<string[]>((string)args[0]).ToDictionary(id => id, id => "0.99 €")) : "{}";
                case "purchaseIAB":
                    sku = args.Length > 0 ? Convert.ToString(args[0], CultureInfo.InvariantCulture) : "";
                    state = AndroidJavaObject.PurchasesPaid ? Complete : AndroidJavaObject.PurchasesFail ? Failed : Cancelled;
                    if (state == Complete && permanent.Contains(sku) && !owned.Contains(sku)) owned.Add(sku);
                    return null;
                case "restorePurchasesIAB":
                    if (owned.Count > 0)
                    {
                        state = Restored;
                        sku = JsonSerializer.Serialize(owned);
                    }
                    return null;
                case "getResponseStateIAB":
                    return state;
                case "getSKU":
                    return sku;
                case "unityMessageReadIAB":
                    state = Pending;
                    sku = "";
                    return null;
                default:
                    return null;
            }
        }
    }
}
