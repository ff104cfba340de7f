// Stand-in for the Unity engine's player loop: what the host calls to load a built scene, run
// frames (Awake, Start, Update, coroutines, Invoke, end-of-frame Destroy) and start over.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameLength = 0.02f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>> invokes = new List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>>();
        private static readonly List<GameObject> toDestroy = new List<GameObject>();
        private static bool loaded;

        public static IReadOnlyList<GameObject> Roots { get { return roots; } }

        /// <summary>Forgets the scene, the clock and the cached prefs, as a new start of the player.</summary>
        public static void Reset()
        {
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            toDestroy.Clear();
            loaded = false;
            Time.Reset();
            PlayerPrefs.Reload();
        }

        /// <summary>Wakes every active behaviour of the built scene, as loading it does.</summary>
        public static void Load()
        {
            loaded = true;
            foreach (GameObject root in roots.ToArray())
            {
                Wake(root);
            }
        }

        internal static void Wake(GameObject go)
        {
            if (!loaded || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    behaviours.Add(behaviour);
                    Call(behaviour, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.activeInHierarchy)
            {
                Wake(go);
            }
            else if (wasActive)
            {
                StopHierarchy(go);
            }
        }

        private static void StopHierarchy(GameObject go)
        {
            foreach (Component component in go.components)
            {
                if (component is MonoBehaviour behaviour)
                {
                    StopCoroutines(behaviour);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                StopHierarchy(child.gameObject);
            }
        }

        public static void RunFrame()
        {
            Time.Advance();
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.started && behaviour && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.started && behaviour && behaviour.isActiveAndEnabled)
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (var invoke in invokes.ToArray())
            {
                if (invoke.Key <= Time.time && invokes.Remove(invoke) && invoke.Value.Key)
                {
                    Call(invoke.Value.Key, invoke.Value.Value);
                }
            }
            foreach (Coroutine routine in coroutines.ToArray())
            {
                if (routine.stopped || !routine.owner || !routine.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(routine);
                }
                else if (Time.frameCount >= routine.readyFrame && Time.time >= routine.readyTime)
                {
                    Step(routine);
                }
            }
            foreach (GameObject go in toDestroy.ToArray())
            {
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                roots.Remove(go);
                MarkDestroyed(go);
            }
            toDestroy.Clear();
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component component in go.components)
            {
                component.destroyed = true;
            }
            behaviours.RemoveAll(b => b.gameObject == null || b.destroyed);
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        internal static void Destroy(Object obj)
        {
            // Passing a Component destroys its whole GameObject in this stub, whereas Unity's
            // Destroy on a component removes only that component.
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go && !toDestroy.Contains(go))
            {
                toDestroy.Add(go);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because " + owner.name + " is inactive");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(coroutine);
                return;
            }
            // Only WaitForSeconds is understood; any other yielded value, including a nested
            // Coroutine or IEnumerator, resumes on the next frame here, whereas Unity waits for a
            // yielded coroutine to finish.
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.readyFrame = Time.frameCount + 1;
            coroutine.readyTime = wait != null ? Time.time + wait.seconds : 0;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (ReferenceEquals(coroutine.owner, owner))
                {
                    coroutine.stopped = true;
                }
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>(Time.time + time, new KeyValuePair<MonoBehaviour, string>(owner, method)));
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.Value.Key, owner) && i.Value.Value == method);
        }

        private static void Call(MonoBehaviour behaviour, string method)
        {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (info != null)
                {
                    try
                    {
                        // Only Awake, Start, Update and Invoke targets ever reach this call;
                        // OnEnable, OnDisable and OnDestroy never run in this stub, unlike Unity,
                        // which calls them on enabling, deactivating and destroying.
                        info.Invoke(behaviour, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Console.Error.WriteLine(e.InnerException);
                    }
                    return;
                }
            }
        }

        #region Instantiate
        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneHierarchy(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, from.GetType(), map);
                }
            }
            Wake(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
        {
            GameObject clone = new GameObject(source.name, source.transform.GetType());
            clone.active = source.active;
            map[source] = clone;
            map[source.transform] = clone.transform;
            // Copies the local position, so a clone of a child object, placed at the root, keeps
            // its local offset, while Unity's Instantiate gives the clone the original's world
            // position.
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform rect)
            {
                ((RectTransform)clone.transform).sizeDelta = rect.sizeDelta;
            }
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                    clone.Attach(copy);
                    map[component] = copy;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CloneHierarchy(child.gameObject, map).transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        /// <summary>Copies the serialized fields (public or [SerializeField]) as the engine does.</summary>
        private static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (; type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsNotSerialized)
                    {
                        field.SetValue(to, CopyValue(field.GetValue(from), map));
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object || map.ContainsKey(value))
            {
                object mapped;
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            if (value is Delegate action)
            {
                object target;
                return action.Target != null && map.TryGetValue(action.Target, out target) ? Delegate.CreateDelegate(action.GetType(), target, action.Method) : action;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                // Recording the copy keeps a serializable object shared by two fields shared in
                // the clone, while Unity's serializer, without SerializeReference, gives each
                // field its own copy.
                map[value] = copy;
                CopyFields(value, copy, value.GetType(), map);
                return copy;
            }
            return value;
        }
        #endregion
    }
}
