// Stand-in for the engine's player loop: not an engine API. The host drives it frame by frame on a
// simulated clock; it keeps the scene's root objects, sends the engine messages (Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable, OnDestroy) by reflection, runs coroutines and invokes,
// destroys objects at the end of a frame and loads the scenes that the host registered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static float FrameTime = 1f / 30f;
        public static string ResourcesPath = "Resources";
        public static readonly List<Exception> Exceptions = new List<Exception>();

        static readonly List<GameObject> _roots = new List<GameObject>();
        static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        static string _pendingScene;
        static int _placeholderDepth;

        class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Repeat;
        }

        public static IEnumerable<GameObject> Roots
        {
            get { return _roots.ToArray(); }
        }

        internal static void AddRoot(GameObject go)
        {
            if (!_roots.Contains(go)) _roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            _roots.Remove(go);
        }

        // ---- scenes ----

        public static void RegisterScene(string name, Action build)
        {
            _scenes[name] = build;
        }

        internal static void RequestScene(string name)
        {
            _pendingScene = name;
        }

        public static void LoadScene(string name)
        {
            Action build;
            if (!_scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject root in _roots.ToArray())
            {
                if (!root._dontDestroyOnLoad) DestroyNow(root);
            }
            Application._loadedLevelName = name;
            build();
            RunDestroys();
        }

        // Destroys every object and forgets all state: a fresh engine (for tests).
        public static void Reset()
        {
            foreach (GameObject root in _roots.ToArray()) DestroyNow(root);
            _roots.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _destroys.Clear();
            _pendingScene = null;
            Exceptions.Clear();
            Time.Reset();
            Input.touches = new Touch[0];
            Application.quitRequested = false;
        }

        // ---- the frame ----

        public static void Frame()
        {
            // The clock moves by a fixed FrameTime on every frame, and no FixedUpdate, OnGUI or
            // rendering takes place. In Unity, frame length follows the real clock, and
            // FixedUpdate is sent on the physics step.
            Time.Advance(FrameTime);
            List<MonoBehaviour> live = LiveBehaviours();
            foreach (MonoBehaviour mb in live)
            {
                if (!mb._started && mb.isActiveAndEnabled && !mb._destroyed)
                {
                    mb._started = true;
                    object r = Send(mb, "Start", null);
                    if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, "Start");
                }
            }
            foreach (MonoBehaviour mb in live)
            {
                if (mb._started && mb.isActiveAndEnabled && !mb._destroyed) Send(mb, "Update", null);
            }
            RunInvokes();
            RunCoroutines();
            foreach (MonoBehaviour mb in live)
            {
                if (mb._started && mb.isActiveAndEnabled && !mb._destroyed) Send(mb, "LateUpdate", null);
            }
            RunDestroys();
            if (_pendingScene != null)
            {
                string scene = _pendingScene;
                _pendingScene = null;
                LoadScene(scene);
            }
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        public static void Wait(float seconds)
        {
            float end = Time.unscaledTime + seconds - FrameTime * 0.5f;
            while (Time.unscaledTime < end) Frame();
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject root in _roots.ToArray()) CollectLive(root, list);
            return list;
        }

        static void CollectLive(GameObject go, List<MonoBehaviour> list)
        {
            if (!go._activeSelf || go._destroyed) return;
            foreach (Component c in go._components)
            {
                if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            }
            foreach (Transform child in go.transform._children.ToArray()) CollectLive(child.gameObject, list);
        }

        // ---- activation ----

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb._awoken)
            {
                mb._awoken = true;
                Send(mb, "Awake", null);
            }
            if (mb.enabled && !mb._onEnabled && !mb._destroyed && mb.gameObject.activeInHierarchy)
            {
                mb._onEnabled = true;
                Send(mb, "OnEnable", null);
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb._onEnabled) return;
            mb._onEnabled = false;
            Send(mb, "OnDisable", null);
        }

        internal static void PropagateActivation(GameObject go, bool active)
        {
            PropagateActivation(go, active, true);
        }

        static void PropagateActivation(GameObject go, bool active, bool isRoot)
        {
            if (!isRoot && !go._activeSelf) return;
            foreach (Component c in go._components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb._destroyed) continue;
                if (active) Wake(mb);
                else
                {
                    Disable(mb);
                    StopCoroutines(mb, co => true);
                }
                if (go.activeInHierarchy != active) return;
            }
            foreach (Transform child in go.transform._children.ToArray()) PropagateActivation(child.gameObject, active, false);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo found;
            if (_methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            _methods[key] = found;
            return found;
        }

        // Calls a message on a component; exceptions are logged (as the engine does) and kept.
        internal static object Send(Component target, string name, object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args == null ? 0 : args.Length);
            if (m == null) return null;
            return Call(target, m, args);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Report(e);
            }
            return null;
        }

        public static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        // SendMessage: a method with one parameter that takes the value, else one with none.
        internal static bool SendTo(Component target, string name, object value)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 1);
            if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
            {
                Call(target, m, new[] { value });
                return true;
            }
            m = FindMethod(target.GetType(), name, 0);
            if (m == null) return false;
            Call(target, m, null);
            return true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            _coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co.Owner == (object)owner && match(co))
                {
                    co.Done = true;
                    _coroutines.Remove(co);
                }
            }
        }

        static void Step(Coroutine co)
        {
            while (!co.Done)
            {
                if (co.Stack.Count == 0)
                {
                    Finish(co);
                    return;
                }
                IEnumerator top = co.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    Finish(co);
                    return;
                }
                if (!moved)
                {
                    co.Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    co.Stack.Push((IEnumerator)y);
                    continue;
                }
                co.Waiting = y;
                co.YieldFrame = Time.frameCount;
                WaitForSeconds w = y as WaitForSeconds;
                if (w != null) co.ResumeAt = Time.time + w.Seconds;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.Done = true;
            _coroutines.Remove(co);
        }

        static bool Ready(Coroutine co)
        {
            object y = co.Waiting;
            if (y is WaitForSeconds) return Time.time >= co.ResumeAt - 1e-5f;
            if (y is Coroutine) return ((Coroutine)y).Done;
            if (y is WWW) return ((WWW)y).isDone;
            // Every other yielded value resumes on the next frame. In Unity, WaitForEndOfFrame
            // resumes at the end of the same frame.
            return Time.frameCount > co.YieldFrame;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co.Done) continue;
                if (co.Owner._destroyed || !co.Owner.gameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                if (Ready(co)) Step(co);
            }
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            _invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            _invokes.RemoveAll(e => e.Owner == (object)owner && (method == null || e.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return _invokes.Exists(e => e.Owner == (object)owner && e.Method == method);
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in _invokes.ToArray())
            {
                if (!_invokes.Contains(e)) continue;
                if (e.Owner._destroyed)
                {
                    _invokes.Remove(e);
                    continue;
                }
                if (Time.time < e.Due - 1e-5f) continue;
                if (e.Repeat > 0f) e.Due += e.Repeat;
                else _invokes.Remove(e);
                // If the owner has no method of that name, nothing happens here. Unity logs an
                // error that the invoked method couldn't be called.
                Send(e.Owner, e.Method, null);
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float time)
        {
            _destroys.Add(new KeyValuePair<Object, float>(obj, time));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> d in _destroys.ToArray())
            {
                if (Time.time + 1e-5f < d.Value) continue;
                _destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                bool live = go.IsLive;
                if (go.transform._parent != null) go.transform._parent._children.Remove(go.transform);
                else RemoveRoot(go);
                DestroyTree(go, live);
                return;
            }
            Component c = (Component)obj;
            if (c is Transform)
            {
                DestroyNow(c.gameObject);
                return;
            }
            c._gameObject._components.Remove(c);
            DestroyComponent(c, c._gameObject.IsLive);
        }

        static void DestroyTree(GameObject go, bool live)
        {
            foreach (Transform child in go.transform._children.ToArray()) DestroyTree(child.gameObject, live);
            foreach (Component c in go._components.ToArray()) DestroyComponent(c, live);
            go._destroyed = true;
        }

        static void DestroyComponent(Component c, bool live)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb, co => true);
                CancelInvokes(mb, null);
                if (live && mb._awoken)
                {
                    Disable(mb);
                    Send(mb, "OnDestroy", null);
                }
            }
            c._destroyed = true;
        }

        // ---- blank placeholders (missing art) ----

        static readonly Dictionary<string, Type> _projectTypes = new Dictionary<string, Type>();

        // The game's own class of that name, if there is one.
        internal static Type ProjectType(string name)
        {
            Type found;
            if (_projectTypes.TryGetValue(name, out found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a == typeof(EngineLoop).Assembly || a.IsDynamic || a.FullName.StartsWith("System", StringComparison.Ordinal) || a.FullName.StartsWith("Microsoft", StringComparison.Ordinal)) continue;
                Type t = a.GetType(name, false);
                if (t != null)
                {
                    found = t;
                    break;
                }
            }
            _projectTypes[name] = found;
            return found;
        }

        // For the host's scene builders: a blank placeholder object (the scene's missing art) at a
        // path of names from a root, made along the way where missing, carrying the given component
        // (its serialized fields filled with blank objects) and tag.
        public static GameObject Place(string path, Type component, string tag)
        {
            string[] parts = path.Split('/');
            GameObject root = null;
            foreach (GameObject r in _roots)
            {
                if (r.name == parts[0] && !r._destroyed) { root = r; break; }
            }
            if (root == null)
            {
                root = new GameObject(parts[0], true) { _placeholder = true, _isAsset = false };
                AddRoot(root);
            }
            Transform t = root.transform;
            for (int i = 1; i < parts.Length; i++) t = t.Find(parts[i]);
            GameObject go = t.gameObject;
            if (component != null && !go._components.Exists(c => component.IsInstanceOfType(c))) go.AddComponent(component);
            if (tag != null) go.tag = tag;
            return go;
        }

        internal static Transform CreatePlaceholder(string name, Transform parent)
        {
            GameObject go = new GameObject(name, true);
            go._isAsset = false;
            go._placeholder = true;
            go.transform._parent = parent;
            parent._children.Add(go.transform);
            go.Activate();
            return go.transform;
        }

        // A prefab's serialized fields (public or [SerializeField]) that hold objects get blank
        // objects, named after the field, as children of the placeholder; a field of a serializable
        // class of the game gets one with its own fields filled so.
        internal static void FillSerializedFields(Component c)
        {
            if (_placeholderDepth > 3) return;
            _placeholderDepth++;
            try
            {
                for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        int number;
                        if (f.FieldType == typeof(int) && _artNumbers.TryGetValue(t.Name + "." + f.Name, out number)) f.SetValue(c, number);
                        if (!IsSerialized(f) || f.GetValue(c) != null) continue;
                        object value = f.FieldType.IsArray ? BlankArray(f, c.transform) : BlankValue(f.FieldType, f.Name, c.transform);
                        if (value != null) f.SetValue(c, value);
                    }
                }
            }
            finally
            {
                _placeholderDepth--;
            }
        }

        // What Instantiate does with a script: a new object (its field initializers run) that takes
        // the serialized fields of the original; lists and arrays are copied, not shared.
        internal static MonoBehaviour CopyScript(MonoBehaviour original)
        {
            MonoBehaviour copy = (MonoBehaviour)Activator.CreateInstance(original.GetType(), true);
            copy.name = original.name;
            copy.enabled = original.enabled;
            for (Type t = original.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    object value = f.GetValue(original);
                    // Only arrays and generic lists get new instances, and only shallowly. A field
                    // of a serializable class, and the elements of a copied list or array, stay
                    // shared with the original. References into the original's hierarchy are not
                    // pointed at the copy. Unity's Instantiate copies serializable classes by
                    // value and remaps references within the cloned hierarchy.
                    if (value is Array) value = ((Array)value).Clone();
                    else if (value is System.Collections.IList && value.GetType().IsGenericType) value = Activator.CreateInstance(value.GetType(), value);
                    f.SetValue(copy, value);
                }
            }
            return copy;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(HideInInspector), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        // How many objects the art holds in a serialized array, where the code counts on a number of
        // them that only the art gives; any other array stays empty.
        static readonly Dictionary<string, int> _artArrayLengths = new Dictionary<string, int>
        {
            // the category tabs, HOTEVENT 0 to TOPAZSHOP 5 (UIPopupShop.showShopCategory)
            { "UIPopupShop._toggleButtons", 6 },
            // a mask's eight equipment slots (OnClick_EquipSlot_0..7) and six skins (OnClick_Skin_1..6)
            { "UIMaskDetailInfo._equipItemsPerMask", 8 },
            { "UIAlbumMaskListSimpleInfo._masks", 6 }, { "UIAlbumMaskListSimpleInfo._maskSkinIcons", 6 },
            { "UIAlbumMaskListSimpleInfo._locks", 6 }, { "UIAlbumMaskListSimpleInfo._maskSkills", 6 },
            { "UIAlbumMaskListSimpleInfo._maskSkillValue", 6 },
            // the four preset slots with two active and three passive skills (the tab handlers)
            { "UIPopupCharPreset.PresentPresetImgs", 4 }, { "UIPopupCharPreset._presetToggles", 4 },
            { "UIPopupCharPreset._presetLocks", 4 },
            { "UIPopupCharPreset._activeSkillInfos", 2 }, { "UIPopupCharPreset._passiveSkillInfos", 3 },
            { "UIGameSkillPreset._toggleButtons", 4 },
            { "UIGameSkillPreset._activeSkillInfos", 2 }, { "UIGameSkillPreset._passiveSkillInfos", 3 },
            // the costume screen's three mannequins and its three category tabs
            { "UIPopUpCostume._arrCostumItem", 3 }, { "UIPopUpCostume._goCameraRenderTexture", 3 },
            { "UIPopUpCostume._toggleButtons", 3 },
            // the six material slots (OnClick_MaterialItem1..6) and the item's three main abilities
            { "UIPopupEquipItemEnhancement._materialItemIconInfos", 6 },
            { "UIPopupEquipItemEnhancement._materialEffs", 6 },
            { "UIPopupEquipItemEnhancement._materialEffsSel", 6 },
            { "UIPopupEquipItemEnhancement._mainAbility", 3 },
            { "UIPopupEquipItemEnhancement._mainNextAbilValue", 3 },
            // the five sub-ability slots (OnClick_SubAbility1..5_Lock)
            { "UIPopupEquipItemSubAbilityReset._lockButtons", 5 },
            { "UIPopupEquipItemSubAbilityReset._subAbilityInfos", 5 },
            { "UIPopupEquipItemSubAbilityReset._itemResetEff", 5 },
            { "UIPopupEquipItemSubAbilityResetResult._subAbilityInfos", 5 },
            // the three jewel sockets with their buttons, effects and arrows, the five element tabs
            // with their values (UIPopupJewelItemEquipment), the six enhance materials
            // (UIPopupJewelItemEnhance)
            { "UIPopupJewelItemEquipment._jewelItemHoles", 3 },
            { "UIPopupJewelItemEquipment._removeJewelButtons", 3 },
            { "UIPopupJewelItemEquipment._addJewelHoleButtons", 3 },
            { "UIPopupJewelItemEquipment._equipEffs", 3 },
            { "UIPopupJewelItemEquipment._goArrows", 3 },
            { "UIPopupJewelItemEquipment._jewelTypeTabs", 5 },
            { "UIPopupJewelItemEquipment._lblEleAttackPower", 5 },
            { "UIPopupJewelItemEquipment._lblEleDefensePower", 5 },
            { "UIPopupJewelItemEnhance._materialJewelItemIconInfos", 6 },
            { "UIPopupJewelItemEnhance._materialEffs", 6 },
            { "UIPopupJewelItemEnhance._materialEffsSel", 6 },
            // the cash offers' rewards: the first package amount, then one per level the popup lists
            // (10 to 30; 35 to 45 with their gold), and a monthly bundle's five package groups
            { "UIPopupShopBeginner._lblLv", 6 }, { "UIPopupShopBeginner._lblGetValue", 6 },
            { "UIPopupShopBeginner2._lblLv", 5 }, { "UIPopupShopBeginner2._lblGetValue", 5 },
            { "UIPopupShopBeginner2._lblGetValueGold", 5 }, { "UIPopupShopLimitedMonthly._lblNames", 5 },
            // the daily dungeon's day tabs, Mon 0 to Sun 6 (DayType), and its three levels
            { "UIPopupDailyDungeon._weekToggles", 7 }, { "UIPopupDailyDungeon._dailyDungeons", 3 },
            // the gamble hammer's five wanted items of the class (UIGambleHammer.updateUIforDesireItemList)
            { "UIGambleHammer._desireItems", 5 },
            // PoisonShield's effects: three shields, then their three breaks (PoisonShield.CreateShield)
            { "SkillFXData.ExtraFXs", 6 },
            // an effect's particle (the shields' ExtraFXs[i].Fx[0])
            { "FXStuff.Fx", 1 },
            // the chest box's four slots (the server's ChestboxSlots) and the plunder popups' three
            // target slots
            { "UIChestbox._chestBoxItems", 4 },
            { "UIPopupMinePlunderTarget.PlunderTargetInfos", 3 }, { "UIMinePlunderTarget.PlunderTargetInfos", 3 },
        };

        // The numbers the art sets in a script's serialized fields, where the code counts on them.
        static readonly Dictionary<string, int> _artNumbers = new Dictionary<string, int>
        {
            { "UIPopUpCostume._mannequinCount", 3 },
            // the shop ids of the beginner and growth packs and the base of the monthly bundles'
            // (ShopData: 307000MM is month MM's)
            { "UIPopupShopBeginner._shopID", 30500001 }, { "UIPopupShopBeginner2._shopID", 30500002 },
            { "UIPopupShopLimitedMonthly._shopIDMonthly", 30700000 },
            // the texts of the box that a lacking ruby, gold or stamina balance opens (StringData)
            { "UIMsgBoxGoodsInSufficient._rubyMsgID", 90012 }, { "UIMsgBoxGoodsInSufficient._goldMsgID", 90011 },
            { "UIMsgBoxGoodsInSufficient._staminaMsgID", 90070 },
        };

        static Array BlankArray(FieldInfo f, Transform parent)
        {
            int length;
            _artArrayLengths.TryGetValue(f.DeclaringType.Name + "." + f.Name, out length);
            Array array = Array.CreateInstance(f.FieldType.GetElementType(), length);
            for (int i = 0; i < length; i++) array.SetValue(BlankValue(f.FieldType.GetElementType(), f.Name + i, parent), i);
            return array;
        }

        static object BlankValue(Type type, string name, Transform parent)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type == typeof(GameObject) || type == typeof(Transform))
            {
                Transform t = PlaceholderChild(name, parent, 1);
                return type == typeof(GameObject) ? (object)t.gameObject : t;
            }
            if (type.IsClass && type.IsSerializable && type.Assembly != typeof(EngineLoop).Assembly && type.Assembly != typeof(object).Assembly
                && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                // A serializable class of the game: its serialized fields as blank as a script's.
                object value = Activator.CreateInstance(type);
                _placeholderDepth++;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (_placeholderDepth <= 4 && IsSerialized(f) && f.GetValue(value) == null)
                        f.SetValue(value, f.FieldType.IsArray ? BlankArray(f, parent) : BlankValue(f.FieldType, f.Name, parent));
                }
                _placeholderDepth--;
                return value;
            }
            if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                // A game script that the object or one it sits in carries is the one the art links.
                for (Transform t = parent; t != null && type.Assembly != typeof(EngineLoop).Assembly; t = t._parent)
                {
                    Component own = t.gameObject._components.Find(c => type.IsInstanceOfType(c));
                    if (own != null) return own;
                }
                return PlaceholderChild(name, parent, 2).gameObject.GetComponent(type);
            }
            return null;
        }

        // A component field's blank object sits in a blank group of its own name (as a prefab's
        // widgets sit in their groups), so code that reaches its parent touches only that group.
        static Transform PlaceholderChild(string name, Transform parent, int depth)
        {
            Transform group = parent;
            for (int i = 0; i < depth; i++)
            {
                GameObject go = new GameObject(name, true);
                go._placeholder = true;
                go.transform._parent = group;
                group._children.Add(go.transform);
                group = go.transform;
            }
            return group;
        }
    }
}
