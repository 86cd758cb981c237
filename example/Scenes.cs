/*
 * Builds the level select, first level and win scenes in code, and registers each builder under
 * its scene name in Player.Scenes. Builders create objects through Make, which fills in a
 * component on an inactive object and then activates it, so Awake and OnEnable see filled fields.
 * Template makes objects outside the scene that only serve as sources of copies. OnClick wires
 * each button to its action.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Orbital.Example
{
    /// <summary>
    /// The game's scenes, made in code as the engine would load them from the build. Art is left blank.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Each name is both a key in Player.Scenes and a target of GoToScene or
        /// GameManager.WinScene, so renaming one here changes all of them.
        /// </summary>
        public const string LevelSelect = "level_select";
        public const string Level = "level_1";
        public const string Win = "win";

        public static void Register()
        {
            // The list is cleared first, so a second Register call leaves each scene listed once.
            Player.Scenes.Clear();
            Player.Scenes.Add((LevelSelect, MakeLevelSelect));
            Player.Scenes.Add((Level, MakeLevel));
            Player.Scenes.Add((Win, MakeWin));
        }

        public static void MakeLevelSelect()
        {
            Make<GoToScene>("Play Button", g => OnClick(g, () => g.Go(Level)));
            Make<Quit>("Quit Button", q => OnClick(q, q.DoQuit));
        }

        public static void MakeLevel()
        {
            Make<Zoom>("Main Camera", z =>
            {
                // With a screen height of 600 pixels, size 6 gives 12/600 = 0.02 units per pixel,
                // so 16 by 12 units are visible at the start. That puts the source at x = -7 and
                // the destination at x = 7 just on screen.
                z.transform.position = new Vector3(0, 0, -10);
                z.GetComponent<Camera>().orthographicSize = 6;
                z.MinSize = 6;
                z.MaxSize = 12;
                z.ApproachingSpeed = 0.2f;
            });
            var communication = Make<Communication>("Communication");
            // One template line serves the planets' orbits and, through the satellite template,
            // every placed relay.
            var orbitLine = Template<LineRenderer>("Orbit Line");
            var bodies = Make<RandomPallete>("Bodies", r => r.Pallete = new[]
            {
                new Color(0.9f, 0.6f, 0.2f), new Color(0.3f, 0.5f, 0.9f), new Color(0.5f, 0.8f, 0.4f)
            });
            // The planet starts 4 units above the sun, and the outer planet starts 5 units to the
            // sun's right.
            var sun = Body("Sun", new Vector3(0, -4, 0), 1.2f, bodies.transform).transform;
            Body("Planet", new Vector3(0, 0, 0), 0.8f, bodies.transform, g => Orbit(g, sun, 3, orbitLine));
            Body("Outer Planet", new Vector3(5, -4, 0), 0.5f, bodies.transform, g => Orbit(g, sun, 2, orbitLine));
            // Source and Destination are assigned after Communication was already activated, so
            // its Awake and OnEnable ran before these fields were set. These two bodies have no
            // parent, unlike the ones under Bodies.
            communication.Source = Body("Source", new Vector3(-7, 0, 0), 0.3f, null, g => g.AddComponent<Transmitter>()).GetComponent<Transmitter>();
            communication.Destination = Body("Destination", new Vector3(7, 0, 0), 0.3f, null, g => g.AddComponent<Transmitter>()).GetComponent<Transmitter>();

            var cursor = Make<SpriteRenderer>("Cursor");
            cursor.gameObject.SetActive(false);
            var placement = Make<SatellitePlacement>("Placement Button", p =>
            {
                // Because it is disabled inside setup, the placement gets Awake on activation but
                // no OnEnable; PauseState lists it under PausedOnly.
                p.enabled = false;
                p.gameObject.AddComponent<AudioSource>();
                p.Cursor = cursor.transform;
                p.AngularVelocityMultiplier = 10;
                p.MinDistance = 1.5f;
                p.MaxDistance = 3;
                // The satellite template lives outside the scene, so its components get no
                // messages until a copy of it is activated.
                p.SatelliteTemplate = Template<Orbit>("Satellite", o =>
                {
                    o.OrbitRendererTemplate = orbitLine;
                    o.gameObject.AddComponent<Transmitter>().UserPlaced = true;
                    o.gameObject.AddComponent<CircleCollider2D>().radius = 0.3f;
                    o.gameObject.AddComponent<SpriteRenderer>();
                });
                OnClick(p, p.Flip);
            });
            Make<PauseState>("Pause State", s =>
            {
                s.PlayingOnly = new MonoBehaviour[] { communication };
                s.PausedOnly = new MonoBehaviour[] { placement };
            });
            Make<GameManager>("Game Manager", gm =>
            {
                // Three satellites are allowed and all three are still available; Program prints
                // TransmitterCount as satellites left.
                gm.MaxTransmitters = new IntReactiveProperty(3);
                gm.TransmitterCount = new IntReactiveProperty(3);
                gm.TransmissionProgress = new FloatReactiveProperty(0);
                gm.TransmissionTime = 3;
                gm.WinScene = Win;
                gm.LossScene = "loss";
            });

            var pause = Make<PauseButton>("Pause Button");
            Make<Image>("Playing", null, pause.transform);
            Make<Image>("Paused", null, pause.transform);
            Make<ReloadScene>("Restart Button", r => OnClick(r, r.Reload));
            var help = Make<Text>("Help", t => t.text = "Pause, click near a planet to place a relay, unpause.");
            // The help text starts hidden; the two SetActive buttons below show it and hide it.
            help.gameObject.SetActive(false);
            Make<SetActive>("Help Button", s => Toggle(s, help.gameObject, true));
            Make<SetActive>("Close Help Button", s => Toggle(s, help.gameObject, false));
            Make<SatelliteCounter>("Satellite Counter", c => c.Template = Template<Image>("Satellite Icon"));
            Make<TimerDisplay>("Timer");
            Make<Transmission>("Transmission");
        }

        public static void MakeWin()
        {
            // This is a plain string, not an interpolated one, so the braces reach EndScreen's
            // text as written.
            Make<EndScreen>("End Screen", e => e.GetComponent<Text>().text =
                "Transmitted in {TimeTaken} s with {SatellitesUsed} of {SatellitesTotal} satellites. Next: {NextScene}");
            Make<GoToScene>("Continue Button", g => OnClick(g, () => g.Go(LevelSelect)));
        }

        /// <summary>
        /// Sets the component up on an inactive object, then activates it, as a loaded scene object gets its fields
        /// before its messages.
        /// </summary>
        private static T Make<T>(string name, Action<T> setup = null, Transform parent = null) where T : Component
        {
            var gameObject = new GameObject(name);
            gameObject.SetActive(false);
            // The object is parented while inactive. If the parent is itself inactive, the final
            // SetActive(true) still leaves the object inactive in the hierarchy and without Awake.
            gameObject.transform.parent = parent;
            var component = gameObject.AddComponent<T>();
            // Setup sees a component that has had no Awake, since Refresh on an inactive object
            // sends nothing.
            setup?.Invoke(component);
            gameObject.SetActive(true);
            return component;
        }

        private static T Template<T>(string name, Action<T> setup = null) where T : Component
        {
            // As a template, the object stays out of GameObject.Scene, so AddComponent sends no
            // Awake or OnEnable.
            var component = new GameObject(name, true).AddComponent<T>();
            setup?.Invoke(component);
            return component;
        }

        private static GameObject Body(string name, Vector3 position, float radius, Transform parent, Action<GameObject> setup = null)
        {
            return Make<CircleCollider2D>(name, c =>
            {
                c.radius = radius;
                c.transform.position = position;
                c.gameObject.AddComponent<SpriteRenderer>();
                setup?.Invoke(c.gameObject);
            }, parent).gameObject;
        }

        private static void Orbit(GameObject body, Transform center, int angularVelocity, LineRenderer line)
        {
            // Orbit is called from Body's setup, so the Orbit is added while the body is still
            // inactive and is awoken along with it.
            var orbit = body.AddComponent<Orbit>();
            orbit.Center = center;
            orbit.AngularVelocity = angularVelocity;
            orbit.OrbitRendererTemplate = line;
        }

        private static void Toggle(SetActive setActive, GameObject target, bool to)
        {
            setActive.Target = target;
            setActive.To = to;
            OnClick(setActive, setActive.Do);
        }

        /// <summary>
        /// A Button already on the object is reused, otherwise one is added; a second OnClick
        /// therefore stacks another listener on the same button.
        /// </summary>
        private static void OnClick(Component component, UnityAction call)
        {
            (component.GetComponent<Button>() ?? component.gameObject.AddComponent<Button>()).onClick.AddListener(call);
        }
    }
}
