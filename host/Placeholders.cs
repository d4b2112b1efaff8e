// Placeholder scene content: what the Unity editor's scenes held, made from the components' own public fields.
// Each empty UI, audio or transform field gets a child object named after the field (UI objects carry a CanvasGroup,
// as the game's panels do); a field of one of the game's GUI classes gets a child carrying that class, filled the same way;
// an empty sprite field, and the image of an Image field, a blank sprite named after it; an empty list of audio clips
// gets one blank clip.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using WitchThief;

namespace GameHost
{
    public static class Placeholders
    {
        static readonly Type[] Leaves =
        {
            typeof(Text), typeof(Image), typeof(Button), typeof(Toggle), typeof(Slider), typeof(Dropdown), typeof(CanvasGroup),
            typeof(AudioSource), typeof(Camera), typeof(RectTransform), typeof(Transform)
        };

        public static GameObject Ui(string name, Transform parent)
        {
            GameObject go = new GameObject(name, typeof(RectTransform), typeof(CanvasGroup));
            go.transform.SetParent(parent, false);
            return go;
        }

        public static T Add<T>(string name, Transform parent) where T : Component
        {
            return (T)Add(typeof(T), name, parent);
        }

        static Component Add(Type type, string name, Transform parent)
        {
            GameObject go = Ui(name, parent);
            if (type == typeof(RectTransform) || type == typeof(Transform)) return go.transform;
            if (typeof(Selectable).IsAssignableFrom(type))
            {
                Selectable s = (Selectable)go.AddComponent(type);
                s.targetGraphic = go.AddComponent<Image>();
                Add<Text>("Text", go.transform).text = name;
                if (s is Slider slider) slider.fillRect = Add<Image>("Fill", go.transform).GetComponent<RectTransform>();
                return s;
            }
            Component c = type == typeof(CanvasGroup) ? go.GetComponent<CanvasGroup>() : go.AddComponent(type);
            if (c is Image image) image.sprite = new Sprite { name = name };
            Fill(c);
            return c;
        }

        static Component Ancestor(Transform t, Type type)
        {
            for (; t != null; t = t.parent)
                if (t.GetComponent(type) is Component found) return found;
            return null;
        }

        // Fills the empty fields of a component with placeholder children.
        public static void Fill(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (f.GetValue(c) is UnityEngine.Object o && o != null) continue;
                Type t = f.FieldType;
                if (t == typeof(GameObject))
                    f.SetValue(c, Ui(f.Name, c.transform));
                else if (Leaves.Contains(t))
                    f.SetValue(c, Add(t, f.Name, c.transform));
                else if (typeof(GUIBehaviour).IsAssignableFrom(t) && !t.IsAbstract)
                    f.SetValue(c, Ancestor(c.transform, t) ?? Add(t, f.Name, c.transform));
                else if (t == typeof(Sprite))
                    f.SetValue(c, new Sprite { name = f.Name });
                else if (t == typeof(AudioClip[]) && ((f.GetValue(c) as AudioClip[])?.Length ?? 0) == 0)
                    f.SetValue(c, new[] { new AudioClip { name = f.Name } });
            }
        }
    }
}
