// Stand-in for Unity: the host's part of the player loop. It reads one command a line, feeds Input and the
// pointer events as Unity's EventSystem would, runs the frames and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Player
    {
        private static GameObject s_oHovered;

        // Runs the commands until quit, Application.Quit or the end of input
        public static void Run(TextReader input, TextWriter output)
        {
            string szLine;
            while (!QuitRequested && (szLine = input.ReadLine()) != null)
            {
                List<string> args = Split(szLine);
                if (args.Count == 0 || args[0].StartsWith("#")) continue;
                try
                {
                    if (!Command(args, output)) break;
                }
                catch (Exception ex) { output.WriteLine("! " + ex.Message); }
            }
        }

        // One command line, as the loop reads it; what it prints comes back
        public static string Do(string szLine)
        {
            StringWriter output = new StringWriter();
            List<string> args = Split(szLine);
            if (args.Count > 0) Command(args, output);
            return output.ToString();
        }

        // One command; false ends the loop
        public static bool Command(List<string> args, TextWriter output)
        {
            string szCmd = args[0].ToLowerInvariant();
            switch (szCmd)
            {
                case "quit": return false;
                case "show": Show(output); return true;
                case "wait": Frames(args.Count > 1 ? int.Parse(args[1]) : 1); return true;
                case "key":
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), args[1], true);
                    Input.PressKey(key);
                    Frame();
                    Input.ReleaseKey(key);
                    return true;
                case "set":
                    GameObject oSet = Resolve(args[1]);
                    float fValue = float.Parse(args[2], CultureInfo.InvariantCulture);
                    if (oSet.GetComponent<Slider>() is Slider slider) Frame(() => slider.value = fValue);
                    else if (oSet.GetComponent<Scrollbar>() is Scrollbar bar) Frame(() => bar.value = fValue);
                    else throw new Exception(args[1] + " is neither a slider nor a scrollbar");
                    return true;
                case "click": GameObject oClick = Resolve(args[1]); Frame(() => Click(oClick, 0)); return true;
                case "rclick": GameObject oRight = Resolve(args[1]); Frame(() => Click(oRight, 1)); return true;
                case "hover": GameObject oHover = Resolve(args[1]); Frame(() => Hover(oHover)); return true;
                case "drag": Drag(Resolve(args[1]), args[2]); return true;
                default: throw new Exception("unknown command " + args[0]);
            }
        }

        private static List<string> Split(string szLine)
        {
            List<string> l = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool bQuoted = false, bAny = false;
            foreach (char c in szLine.Trim())
            {
                if (c == '"') { bQuoted = !bQuoted; bAny = true; }
                else if (char.IsWhiteSpace(c) && !bQuoted) { if (bAny) l.Add(sb.ToString()); sb.Clear(); bAny = false; }
                else { sb.Append(c); bAny = true; }
            }
            if (bAny) l.Add(sb.ToString());
            return l;
        }

        private static IEnumerable<GameObject> Visible() => GameObject.s_lAll.Where(o => o && o.activeInHierarchy && o.IsInScene);

        // A NAME is an object's name, a path A/B, or the text an object shows
        public static GameObject Resolve(string szName)
        {
            List<GameObject> l = Visible().ToList();
            string[] parts = szName.Split('/');
            foreach (GameObject o in l)
            {
                if (o.name != parts[0]) continue;
                Transform t = parts.Length > 1 ? o.transform.Find(string.Join("/", parts.Skip(1))) : o.transform;
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            foreach (GameObject o in l)
            {
                string szText = TextOf(o);
                if (szText != null && szText.Trim() == szName)
                {
                    for (Transform t = o.transform; t != null; t = t.parent)
                        if (Clickable(t.gameObject)) return t.gameObject;
                    return o;
                }
            }
            throw new Exception("no object " + szName);
        }

        private static string TextOf(GameObject o)
        {
            if (o.GetComponent<TMP_Text>() is TMP_Text t && t.enabled) return t.text;
            if (o.GetComponent<Text>() is Text u && u.enabled) return u.text;
            return null;
        }

        private static bool Clickable(GameObject o) => o.GetComponents<IEventSystemHandler>().Length > 0 || o.GetComponent<Collider>() != null;

        private static bool IsUI(GameObject o) => o.GetComponentInParent<Canvas>() != null;

        // UI objects stand in screen pixels; scene objects are seen through the main camera
        private static Vector3 ScreenPos(GameObject o)
        {
            if (IsUI(o)) return new Vector3(o.transform.position.x, o.transform.position.y, 0);
            Camera cam = Camera.main;
            return cam != null ? cam.WorldToScreenPoint(o.transform.position) : Vector3.zero;
        }

        private static void MoveTo(Vector3 v3Screen)
        {
            Input.mousePosition = new Vector3(v3Screen.x, v3Screen.y, 0);
        }

        // The nearest handler up the hierarchy gets the event, as in Unity's ExecuteEvents
        private static GameObject Execute<T>(GameObject o, Action<T> call) where T : class, IEventSystemHandler
        {
            for (Transform t = o.transform; t != null; t = t.parent)
            {
                List<T> l = t.gameObject.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
                if (l.Count == 0) continue;
                foreach (T h in l)
                {
                    try { call(h); }
                    catch (Exception ex) { Debug.LogException(ex); }
                }
                return t.gameObject;
            }
            return null;
        }

        private static void SendMouse(GameObject o, string szMessage)
        {
            if (o.GetComponent<Collider>() == null && o.GetComponent<Collider2D>() == null) return;
            foreach (MonoBehaviour mb in o.GetComponents<MonoBehaviour>()) if (mb.isActiveAndEnabled) Send(mb, szMessage);
        }

        private static void Click(GameObject o, int nButton)
        {
            Hover(o);
            PointerEventData data = new PointerEventData { button = (PointerEventData.InputButton)nButton, position = Input.mousePosition };
            Input.SetMouseButton(nButton, true);
            Execute<IPointerDownHandler>(o, h => h.OnPointerDown(data));
            if (nButton == 0) SendMouse(o, "OnMouseDown");
            Input.SetMouseButton(nButton, false);
            // Unity follows OnMouseUp with OnMouseUpAsButton when the button is released over the
            // same collider; this stub never sends OnMouseUpAsButton.
            if (nButton == 0) SendMouse(o, "OnMouseUp");
            // No OnPointerUp is sent between the press and the click here, whereas Unity's
            // EventSystem sends it to the pressed object on release.
            Execute<IPointerClickHandler>(o, h => h.OnPointerClick(data));
        }

        private static void Hover(GameObject o)
        {
            MoveTo(ScreenPos(o));
            if (s_oHovered == o) return;
            PointerEventData data = new PointerEventData { position = Input.mousePosition };
            if (s_oHovered)
            {
                Execute<IPointerExitHandler>(s_oHovered, h => h.OnPointerExit(data));
                SendMouse(s_oHovered, "OnMouseExit");
            }
            s_oHovered = o;
            // Only the nearest handler above the old object gets OnPointerExit and only the
            // nearest above the new one gets OnPointerEnter. Unity sends these to every object in
            // the hierarchy up to the common ancestor of the old and new objects.
            Execute<IPointerEnterHandler>(o, h => h.OnPointerEnter(data));
            SendMouse(o, "OnMouseEnter");
        }

        // A left drag of the object onto a target object or onto x,y in world units, over a few frames
        private static void Drag(GameObject o, string szTarget)
        {
            // A target that matches nothing refuses the drag before anything moves
            string[] xy = szTarget.Split(',');
            Vector3 v3At = Vector3.zero;
            GameObject oTarget = null;
            if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) v3At = new Vector3(x, y, 0);
            else oTarget = Resolve(szTarget);
            PointerEventData data = new PointerEventData { button = PointerEventData.InputButton.Left };
            GameObject oDrag = o;
            Frame(() =>
            {
                Hover(o);
                data.position = Input.mousePosition;
                Input.SetMouseButton(0, true);
                // At the press Unity also sends OnInitializePotentialDrag to the drag handler;
                // this stub does not.
                Execute<IPointerDownHandler>(o, h => h.OnPointerDown(data));
            });
            Frame(() =>
            {
                data.dragging = true;
                oDrag = Execute<IBeginDragHandler>(o, h => h.OnBeginDrag(data)) ?? o;
            });
            Frame(() =>
            {
                MoveTo(oTarget is null ? Camera.main.WorldToScreenPoint(v3At) : ScreenPos(oTarget));
                data.position = Input.mousePosition;
                Execute<IDragHandler>(oDrag, h => h.OnDrag(data));
            });
            Frame(() => Execute<IDragHandler>(oDrag, h => h.OnDrag(data)));
            Frame(() =>
            {
                Input.SetMouseButton(0, false);
                // The release here sends only OnEndDrag. Unity would also send OnPointerUp to the
                // pressed object and OnDrop to whatever lies under the pointer, and this stub
                // sends neither.
                Execute<IEndDragHandler>(oDrag, h => h.OnEndDrag(data));
                data.dragging = false;
            });
        }

        // The screen as text: each active object that shows text, an image or a sprite, or can be clicked
        public static void Show(TextWriter output)
        {
            output.WriteLine("== " + SceneManagement.SceneManager.GetActiveScene().name + " (frame " + Time.frameCount + ")");
            foreach (GameObject o in Visible().ToList())
            {
                List<string> l = new List<string>();
                string szText = TextOf(o);
                if (!string.IsNullOrWhiteSpace(szText)) l.Add("\"" + szText.Replace("\n", "\\n") + "\"");
                if (o.GetComponent<Image>() is Image img && img.enabled && img.sprite != null) l.Add("image " + img.sprite.name);
                if (o.GetComponent<SpriteRenderer>() is SpriteRenderer sr && sr.enabled && sr.sprite != null) l.Add("sprite " + sr.sprite.name);
                if (o.GetComponent<Selectable>() is Selectable sel)
                {
                    l.Add(sel.GetType().Name.ToLowerInvariant() + (sel.interactable ? "" : " (disabled)"));
                    if (sel is Toggle tog) l.Add(tog.isOn ? "on" : "off");
                    if (sel is Slider sl) l.Add("value " + sl.value.ToString("0.##", CultureInfo.InvariantCulture));
                }
                else if (o.GetComponents<IPointerClickHandler>().Length > 0 || o.GetComponents<IBeginDragHandler>().Length > 0) l.Add("clickable");
                if (l.Count == 0) continue;
                string szWhere = IsUI(o) ? "" : " at " + o.transform.position;
                output.WriteLine(Path(o) + szWhere + ": " + string.Join(", ", l));
            }
        }

        private static string Path(GameObject o)
        {
            string sz = o.name;
            for (Transform t = o.transform.parent; t != null; t = t.parent) sz = t.name + "/" + sz;
            return sz;
        }
    }
}
