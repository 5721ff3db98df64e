// Stand-in for the Unity engine's player loop: Awake, Start, FixedUpdate and Update found by reflection,
// coroutines, the engine's own per-frame work, time and the application. It is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>One frame, in seconds.</summary>
        public const float step = 1 / 30f;
        internal static int frame;
        /// <summary>Set while a scene builder runs: Awake waits until the builder has set every field.</summary>
        internal static bool building;

        internal class Routine { public MonoBehaviour owner; public IEnumerator routine; public int frame; public float resumeAt; }
        internal static readonly List<Routine> routines = new List<Routine>();

        /// <summary>The components on the scene's active objects.</summary>
        internal static List<Component> Live() => GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();

        static bool Runs(Component _component) => !_component.destroyed && _component.gameObject.activeInHierarchy;

        /// <summary>Runs the frames of _seconds at the fixed step, at least one.</summary>
        public static void Run(float _seconds)
        {
            for (int i = Math.Max(1, (int)Math.Round(_seconds / step)); i > 0; i--)
            {
                frame++;
                SceneManager.Advance();
                foreach (MonoBehaviour m in Live().OfType<MonoBehaviour>())
                    if (m.enabled && !m.started && Runs(m)) { m.started = true; Call(m, "Start"); }
                foreach (MonoBehaviour m in Live().OfType<MonoBehaviour>())
                    if (m.enabled && m.started && Runs(m)) Call(m, "FixedUpdate");
                foreach (Component c in Live())
                    if (Runs(c))
                    {
                        if (c is MonoBehaviour m && m.enabled && m.started) Call(m, "Update");
                        c.Step();
                    }
                foreach (Routine r in routines.ToList())
                    if (routines.Contains(r) && r.frame < frame && Time.time >= r.resumeAt - 0.001f) Resume(r);
            }
        }

        internal static void AwakeActive()
        {
            if (building) return;
            foreach (MonoBehaviour m in Live().OfType<MonoBehaviour>())
                if (!m.awoken && Runs(m)) { m.awoken = true; Call(m, "Awake"); }
        }

        internal static void StartCoroutine(MonoBehaviour _owner, IEnumerator _routine)
        {
            Routine r = new Routine { owner = _owner, routine = _routine };
            routines.Add(r);
            Resume(r);
        }

        static void Resume(Routine _routine)
        {
            _routine.frame = frame;
            if (!_routine.routine.MoveNext()) routines.Remove(_routine);
            else _routine.resumeAt = _routine.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        /// <summary>Deactivating or destroying an object ends its coroutines.</summary>
        internal static void StopInactive() => routines.RemoveAll(r => !Runs(r.owner));

        internal static void Call(Component _target, string _method, params object[] _arguments) =>
            _target.GetType().GetMethod(_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(_target, _arguments);

        /// <summary>As Unity's serializer does, gives each null public or [SerializeField] field of a [Serializable] game class an instance.</summary>
        internal static void Serialize(object _owner)
        {
            for (Type t = _owner.GetType(); t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.FieldType.IsClass && !f.FieldType.IsArray
                        && f.FieldType.Assembly == typeof(Engine).Assembly && f.FieldType.IsDefined(typeof(SerializableAttribute), false)
                        && f.GetValue(_owner) == null)
                        f.SetValue(_owner, Activator.CreateInstance(f.FieldType));
        }
    }

    public static class Time
    {
        public static float time => Engine.frame * Engine.step;
        public static float deltaTime => Engine.step;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float _seconds) { seconds = _seconds; }
    }

    public static class Application
    {
        public static bool isEditor => false;
        public static string identifier => "com.studio.actiongame";
        /// <summary>Set by Quit; the host's loop ends on it.</summary>
        public static bool quitting { get; private set; }

        public static void OpenURL(string _url) => Console.WriteLine("open URL: " + _url);

        public static void Quit()
        {
            Console.WriteLine("application quits");
            quitting = true;
        }
    }
}
