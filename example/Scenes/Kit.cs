// What the scene files hold, made in code: objects named as the scripts find them, components with
// their fields set, and buttons wired to the scripts' public methods as persistent listeners.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Scenes
    {
        public static void Register()
        {
            EngineHost.RegisterScene("Menu", MenuScene.Build);
            EngineHost.RegisterScene("game", GameScene.Build);
            EngineHost.RegisterScene("KillerSudoku", KillerScene.Build);
            EngineHost.RegisterScene("SudokuMaker", MakerScene.Build);
            EngineHost.RegisterScene("Reco", RecoScene.Build);
        }
    }

    public static class Kit
    {
        public static GameObject Obj(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name, components);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static GameObject UI(string name, Transform parent, params Type[] components) =>
            Obj(name, parent, new[] { typeof(RectTransform) }.Concat(components).ToArray());

        /// <summary>What every screen with buttons holds: the message centre, the language, the camera, the ads.</summary>
        public static void Services()
        {
            Add<RalneDex.Common.Communicate.CommunicateCenter>("CommunicateCenter");
            Add<LocalLanguageSetter>("LocalLanguageSetter");
            Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
            Add<RenderChangingDetecter>("RenderChangingDetecter");
            Add<Ad>("Ad");
        }

        public static T Add<T>(string name, Transform parent = null) where T : Component => Obj(name, parent, typeof(T)).GetComponent<T>();

        public static TextMeshProUGUI Tmp(string name, Transform parent, string text)
        {
            var t = UI(name, parent, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            t.text = text;
            t.color = Color.black;
            return t;
        }

        /// <summary>A LocalLanguageHandler with a "cn" and an "en" text child.</summary>
        public static LocalLanguageHandler Lang(string name, Transform parent, string cn, string en)
        {
            var h = UI(name, parent, typeof(LocalLanguageHandler)).GetComponent<LocalLanguageHandler>();
            Tmp("cn", h.transform, cn);
            Tmp("en", h.transform, en);
            return h;
        }

        public static T Button<T>(string name, Transform parent, UnityEngine.Object target, string method, params object[] args) where T : Button
        {
            var b = UI(name, parent, typeof(Image), typeof(T)).GetComponent<T>();
            if (target != null) b.onClick.AddPersistentListener(target, method, args);
            return b;
        }

        public static Button Button(string name, Transform parent, UnityEngine.Object target, string method, params object[] args) =>
            Button<Button>(name, parent, target, method, args);

        /// <summary>A 3x3 GridAnchored block, its nine children laid out as the editor saved them.</summary>
        public static GridAnchored Grid33(string name, Transform parent, Func<int, Transform, GameObject> child)
        {
            var g = UI(name, parent, typeof(GridAnchored)).GetComponent<GridAnchored>();
            g.space = 0.01f;
            g.bound = 0.01f;
            for (int i = 0; i < 9; i++) child(i, g.transform);
            g.Set33();
            return g;
        }
    }
}
