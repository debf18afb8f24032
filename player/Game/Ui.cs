// What the scene and prefab builders share: UI objects, labels, images, buttons, targets, sounds, a pet
// selector, the pet colours, the inspector's private fields, and the entry clip stand-in.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace XiaochuPlayer
{
    public static class Ui
    {
        // The pet colours in the game's slot order, and their letters (pet codes p0..y3).
        public static readonly string[] Colours = { "Purple", "Red", "Green", "Blue", "Yellow" };
        public static readonly string[] Letters = { "p", "r", "g", "b", "y" };

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static GameObject UI(string name, Transform parent)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        // A UI object placed where its place is read: the score bar's stars, where pieces fly, the
        // leaderboard's slide.
        public static GameObject UI(string name, Transform parent, float x, float y)
        {
            GameObject go = UI(name, parent);
            ((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
            return go;
        }

        public static Text Label(string name, Transform parent, string text)
        {
            Text t = UI(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Img(string name, Transform parent)
        {
            return UI(name, parent).AddComponent<Image>();
        }

        public static Button Btn(string name, Transform parent)
        {
            return UI(name, parent).AddComponent<Button>();
        }

        // A target widget (TaskSet): the target's icon and count.
        public static TaskSet Target(string name, Transform parent)
        {
            TaskSet ts = UI(name, parent).AddComponent<TaskSet>();
            ts.taskImage = Img("Icon", ts.transform);
            ts.taskText = Label("Num", ts.transform, "");
            return ts;
        }

        // PlaySoundArray with its AudioSource and n clip slots (the stand-in's AudioSource plays nothing).
        public static void Sounds(GameObject go, int n)
        {
            go.AddComponent<AudioSource>();
            go.AddComponent<PlaySoundArray>().clips = new AudioClip[n];
        }

        // One colour's pet selector (start panel, fail panel): a 110-high view on a four-pet content
        // between Front and Back, or Lock for a colour with no pet.
        public static RectTransform PetSelector(Transform parent, string colour)
        {
            GameObject sel = UI(colour, parent);
            ((RectTransform)sel.transform).sizeDelta = new Vector2(110, 110);
            ScrollRect scroll = sel.AddComponent<ScrollRect>();
            UI("Lock", sel.transform);
            RectTransform content = (RectTransform)UI("Content", sel.transform).transform;
            content.sizeDelta = new Vector2(110, 440);
            UI("Front", content);
            UI("Back", content);
            scroll.content = content;
            sel.AddComponent<ScrollCtr>();
            sel.AddComponent<PetSelect>();
            return content;
        }

        // A field as the inspector sets it (private [SerializeField] ones too).
        public static void Set(object target, string field, object value)
        {
            FieldInfo f = target.GetType().GetField(field, Fields);
            if (f == null) throw new MissingFieldException(target.GetType().Name, field);
            f.SetValue(target, value);
        }

        // A private field `show` reads, for state the game shows no other way.
        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, Fields).GetValue(owner);
        }
    }

    // Stands for an Animator's entry state, which the engine stand-in has no clip for: when the
    // object first shows, its Animator plays the entry clip (its events are registered on Entry).
    public class EntryClip : MonoBehaviour
    {
        public const string Entry = "entry";

        void Start()
        {
            GetComponent<Animator>().SetTrigger(Entry);
        }
    }
}
