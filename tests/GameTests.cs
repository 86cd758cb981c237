using System.Linq;
using Orbital.Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Orbital.Tests
{
    /// <summary>
    /// Each job played through the start's scenes with the stand-in's frames and input.
    /// </summary>
    public class GameTests
    {
        /// <summary>
        /// Click point for PlaceRelay, whose Single demands exactly one user-placed transmitter
        /// afterwards, so a point that places none breaks every test using that helper.
        /// </summary>
        private static readonly Vector3 AbovePlanet = new Vector3(0, 2.5f, 0);

        /// <summary>
        /// Looked up on each use rather than cached, so after a reload it finds the new scene's
        /// GameManager.
        /// </summary>
        private static GameManager Game => Host.Find<GameManager>();

        private static void Load(string scene)
        {
            // Player.Start looks the scene name up in Player.Scenes, so registration must come
            // first; an unknown name gives index -1 and the load throws.
            Scenes.Register();
            Player.Start(scene);
            // This frame gives the scene's behaviours their Start and a first Update before the
            // test reads them.
            Player.Frame();
        }

        /// <summary>
        /// The frame after the click lets Updates run under the new pause state before the caller
        /// asserts.
        /// </summary>
        private static void TogglePause()
        {
            Host.Click(Host.Find<PauseButton>());
            Player.Frame();
        }

        private static void EditLevel()
        {
            Load(Scenes.Level);
            TogglePause();
        }

        /// <summary>
        /// Keeps only UserPlaced transmitters, so the ones the level builds itself, such as the
        /// link's Source, are not counted.
        /// </summary>
        private static Transmitter[] Placed() => Object.FindObjectsOfType<Transmitter>().Where(t => t.UserPlaced).ToArray();

        private static Transmitter PlaceRelay()
        {
            Host.ClickAt(AbovePlanet);
            Player.Frame();
            // Single throws unless exactly one user-placed transmitter exists, so this suits only
            // the first placement after a fresh EditLevel.
            return Placed().Single();
        }

        private static void AssertNear(Vector3 expected, Vector3 actual)
        {
            // A 0.001 distance tolerance absorbs float rounding from rotation and orbit
            // arithmetic, where exact equality would fail.
            Assert.True(Vector3.Distance(expected, actual) < 1e-3f);
        }

        /// <summary>
        /// The pause flag, which of Communication and SatellitePlacement is enabled, and which of
        /// the button's Playing and Paused children shows all switch together on each toggle.
        /// </summary>
        [Fact]
        public void PauseButtonSwapsPlayingAndEditing()
        {
            Load(Scenes.Level);
            var pause = Host.Find<PauseButton>().transform;
            var communication = Host.Find<Communication>();
            var placement = Host.Find<SatellitePlacement>();

            TogglePause();
            Assert.True(Host.Find<PauseState>().Paused.Value);
            Assert.False(communication.enabled);
            Assert.True(placement.enabled);
            Assert.False(pause.Find("Playing").gameObject.activeSelf);
            Assert.True(pause.Find("Paused").gameObject.activeSelf);

            TogglePause();
            Assert.False(Host.Find<PauseState>().Paused.Value);
            Assert.True(communication.enabled);
            Assert.False(placement.enabled);
            Assert.True(pause.Find("Playing").gameObject.activeSelf);
        }

        /// <summary>
        /// One click at (0, 10, 0) must yield a satellite MaxDistance straight above the planet,
        /// orbiting it at AngularVelocityMultiplier; the allowance drops from 3 to 2, the placement
        /// sound plays and the cursor rests on the planet.
        /// </summary>
        [Fact]
        public void ClickPlacesASatelliteAroundTheNearestFreeBodyWithinMaxDistance()
        {
            EditLevel();
            var placement = Host.Find<SatellitePlacement>();
            var planet = Object.FindObjectsOfType<Orbit>().Single(o => o.gameObject.name == "Planet").transform;

            Host.ClickAt(new Vector3(0, 10, 0));

            var satellite = Placed().Single().GetComponent<Orbit>();
            AssertNear(planet.position + new Vector3(0, placement.MaxDistance, 0), satellite.transform.position);
            Assert.Same(planet, satellite.Center);
            Assert.Equal(placement.AngularVelocityMultiplier, satellite.AngularVelocity);
            Assert.Equal(2, Game.TransmitterCount.Value);
            Assert.True(placement.GetComponent<AudioSource>().isPlaying);
            Assert.Equal(planet.position, placement.Cursor.position);
        }

        [Fact]
        public void PlacementIsRefusedOverTheUiAndWithNoneLeft()
        {
            EditLevel();

            // PointerOverUI is shared static state; it is cleared again before the second click,
            // and Player.Start clears it for the next test.
            EventSystem.current.PointerOverUI = true;
            Host.ClickAt(AbovePlanet);
            Assert.Empty(Placed());
            Assert.Equal(3, Game.TransmitterCount.Value);

            EventSystem.current.PointerOverUI = false;
            Game.TransmitterCount.Value = 0;
            Host.ClickAt(AbovePlanet);
            Assert.Empty(Placed());
            Assert.Equal(0, Game.TransmitterCount.Value);
            // With the allowance forced to 0 the count must not go below 0 and no placement sound
            // may start.
            Assert.False(Host.Find<SatellitePlacement>().GetComponent<AudioSource>().isPlaying);
        }

        [Fact]
        public void RightClickRemovesOnlyPlayerPlacedSatellites()
        {
            EditLevel();
            var satellite = PlaceRelay();

            Host.ClickAt(satellite.transform.position, 1);
            Assert.True(satellite == null);
            Assert.Equal(3, Game.TransmitterCount.Value);

            var source = Host.Find<Communication>().Source;
            Host.ClickAt(source.transform.position, 1);
            Assert.True(source != null);
            Assert.Equal(3, Game.TransmitterCount.Value);
        }

        /// <summary>
        /// Clicking the SatellitePlacement itself negates the angular velocity given to the next
        /// satellite.
        /// </summary>
        [Fact]
        public void FlipReversesTheNextOrbitAndTurnsTheButton()
        {
            EditLevel();
            var placement = Host.Find<SatellitePlacement>();

            Host.Click(placement);

            Assert.Equal(-placement.AngularVelocityMultiplier, PlaceRelay().GetComponent<Orbit>().AngularVelocity);
            AssertNear(new Vector3(0, 0, -1), placement.transform.forward);
        }

        /// <summary>
        /// In edit mode the orbit lines have points; after unpausing and 63 frames they are empty
        /// and the satellite sits at its first offset from the planet turned 10 degrees about z,
        /// measured from the planet's new position; pausing again returns it to where it was
        /// placed.
        /// </summary>
        [Fact]
        public void SatellitesOrbitTheirMovingCenterAndSnapBackOnPause()
        {
            EditLevel();
            var satellite = PlaceRelay().transform;
            var planet = satellite.GetComponent<Orbit>().Center;
            var start = satellite.position;
            var offset = start - planet.position;
            var lines = Object.FindObjectsOfType<LineRenderer>().Where(l => l.gameObject.name == "Orbit Line").ToArray();
            Assert.All(lines, l => Assert.True(l.positionCount > 0));

            TogglePause();
            Host.Frames(63);
            Assert.NotEqual(new Vector3(0, 0, 0), planet.position);
            AssertNear(planet.position + Quaternion.AngleAxis(10, new Vector3(0, 0, 1)) * offset, satellite.position);
            Assert.All(lines, l => Assert.Equal(0, l.positionCount));

            TogglePause();
            AssertNear(start, satellite.position);
        }

        /// <summary>
        /// Without a relay there is no path, no line and no progress; with one relay, ten played
        /// frames give the path Source, relay, Destination, a three-point line and the transmission
        /// sound.
        /// </summary>
        [Fact]
        public void LinkNeedsARelayAroundTheHidingPlanetAndGrowsProgressWhileItHolds()
        {
            Load(Scenes.Level);
            var communication = Host.Find<Communication>();
            var line = communication.GetComponent<LineRenderer>();
            var sound = communication.GetComponent<AudioSource>();
            Host.Frames(10);
            Assert.Null(communication.FindOptimalPath());
            Assert.False(line.enabled);
            Assert.Equal(0, Game.TransmissionProgress.Value);

            TogglePause();
            var relay = PlaceRelay();
            // Progress set to 1 while paused does not carry into play: the expected 11 * deltaTime
            // counts the TogglePause frame plus the ten that follow.
            Game.TransmissionProgress.Value = 1;
            TogglePause();
            Host.Frames(10);
            Assert.Equal(new[] { communication.Source, relay, communication.Destination }, communication.FindOptimalPath());
            Assert.True(line.enabled);
            Assert.Equal(3, line.positionCount);
            Assert.Equal(communication.Source.transform.position, line.GetPosition(0));
            Assert.True(sound.isPlaying);
            Assert.Equal(11 * Time.deltaTime, Game.TransmissionProgress.Value);

            // Destroy only queues the relay in Player.Doomed; the next frame still runs Updates
            // with it alive and kills it afterwards, so progress is read after that frame and must
            // then stay flat for eight more.
            Object.Destroy(relay.gameObject);
            Host.Frames(1);
            var progress = Game.TransmissionProgress.Value;
            Host.Frames(8);
            Assert.False(line.enabled);
            Assert.False(sound.isPlaying);
            Assert.Equal(progress, Game.TransmissionProgress.Value);
        }

        /// <summary>
        /// Plays until the active scene leaves Level, capped at 400 frames so a win that never
        /// comes cannot loop forever; SceneManager.Apply at the end of each Frame performs the
        /// pending load, so the loop stops on the frame that builds Win.
        /// </summary>
        [Fact]
        public void ReachingTransmissionTimeLoadsTheWinSceneWithTheResult()
        {
            EditLevel();
            PlaceRelay();
            TogglePause();
            for (var frame = 0; frame < 400 && SceneManager.GetActiveScene().name == Scenes.Level; frame++)
                Player.Frame();

            Assert.Equal(Scenes.Win, SceneManager.GetActiveScene().name);
            var data = Host.Find<EndScreenData>();
            Assert.Equal(2.98f, data.TimeTaken);
            Assert.Equal(1, data.SatellitesUsed);
            Assert.Equal(3, data.SatellitesTotal);
            Assert.Equal(Scenes.LevelSelect, data.NextScene);
        }

        /// <summary>
        /// While paused the text reads 00:00; after resuming and 64 frames it must read 01:00.
        /// </summary>
        [Fact]
        public void TimerShowsTimeSinceUnpauseAndZeroWhilePaused()
        {
            Load(Scenes.Level);
            var text = Host.Find<TimerDisplay>().GetComponent<Text>();

            TogglePause();
            Assert.Equal("00:00", text.text);

            TogglePause();
            Host.Frames(64);
            Assert.Equal("01:00", text.text);
        }

        /// <summary>
        /// With three allowed and one placed the icons read white, white, black; raising the
        /// maximum adds icons at once, but lowering it is checked after a frame, since Destroy only
        /// queues the removed icons until Player.Frame kills them.
        /// </summary>
        [Fact]
        public void CounterHasAnIconPerAllowedSatelliteWhiteForThoseLeft()
        {
            Load(Scenes.Level);
            var counter = Host.Find<SatelliteCounter>().transform;
            TogglePause();
            PlaceRelay();
            Assert.Equal(new[] { Color.white, Color.white, Color.black }, counter.Cast<Transform>().Select(t => t.GetComponent<Image>().color));

            Game.MaxTransmitters.Value = 5;
            Assert.Equal(5, counter.childCount);
            Game.MaxTransmitters.Value = 2;
            Player.Frame();
            Assert.Equal(2, counter.childCount);
        }

        /// <summary>
        /// Setting the progress moves the bar's x scale with no frame between; 6 is past full, so
        /// the scale stops at 1.
        /// </summary>
        [Fact]
        public void ProgressBarScalesWithProgressClampedToOne()
        {
            Load(Scenes.Level);
            var bar = Host.Find<Transmission>().transform;

            Game.TransmissionProgress.Value = 1.5f;
            Assert.Equal(0.5f, bar.localScale.x);
            Game.TransmissionProgress.Value = 6;
            Assert.Equal(1, bar.localScale.x);
        }

        [Fact]
        public void ZoomEasesTowardATargetClampedToMaxSize()
        {
            Load(Scenes.Level);
            // Frame clears Input.Axes at its end, so the zoom axis is set again before each of the
            // three frames.
            for (var frame = 0; frame < 3; frame++)
            {
                Input.SetAxis("Zoom", 4);
                Player.Frame();
            }
            Host.Frames(60);
            // The last argument compares to 2 decimal places, so after 60 more frames the eased
            // size only has to reach MaxSize closely.
            Assert.Equal(Host.Find<Zoom>().MaxSize, Camera.main.orthographicSize, 2);
        }

        [Fact]
        public void RandomPalleteColoursEveryBody()
        {
            Load(Scenes.Level);
            var pallete = Host.Find<RandomPallete>();
            Assert.All(pallete.GetComponentsInChildren<SpriteRenderer>(), s => Assert.Contains(s.color, pallete.Pallete));
        }

        [Fact]
        public void HelpButtonsShowAndHideThePanel()
        {
            Load(Scenes.Level);
            var buttons = Object.FindObjectsOfType<SetActive>();
            // The panel comes from the first SetActive found, so the show and hide buttons are
            // expected to share one target.
            var help = buttons[0].Target.GetComponent<Text>();

            Host.Click(buttons.Single(b => b.To));
            Assert.True(help.isActiveAndEnabled);
            Host.Click(buttons.Single(b => !b.To));
            Assert.False(help.isActiveAndEnabled);
        }

        /// <summary>
        /// Runs Win twice with new data, reloading between rounds so the second round has a fresh
        /// end screen whose Start runs after the data exists; the text must name 2 satellites in
        /// the second round even if the first data survived the reload.
        /// </summary>
        [Fact]
        public void EndScreenFillsPlaceholdersFromTheLatestKeptData()
        {
            Scenes.Register();
            Player.Start(Scenes.Win);
            for (var used = 1; used <= 2; used++)
            {
                var data = new GameObject().AddComponent<EndScreenData>();
                data.TimeTaken = 4.25f;
                data.SatellitesUsed = used;
                data.SatellitesTotal = 3;
                data.NextScene = Scenes.LevelSelect;
                Player.Frame();

                Assert.Equal($"Transmitted in 4.25 s with {used} of 3 satellites. Next: level_select", Host.Find<EndScreen>().GetComponent<Text>().text);
                // The load stays pending until the next Frame's Apply, which kills roots not
                // marked Kept and builds Win anew.
                SceneManager.LoadScene(Scenes.Win);
                Player.Frame();
            }
        }

        /// <summary>
        /// ReloadScene must restore a fresh level: allowance of 3, zero progress, unpaused and no
        /// user-placed satellites.
        /// </summary>
        [Fact]
        public void GoToSceneLoadsTheLevelAndReloadRestartsItFresh()
        {
            Load(Scenes.LevelSelect);
            Host.Click(Host.Find<GoToScene>());
            // A load through SceneManager.LoadScene only waits until the Apply at the end of a
            // frame, hence a frame before each scene check.
            Player.Frame();
            Assert.Equal(Scenes.Level, SceneManager.GetActiveScene().name);

            TogglePause();
            Host.ClickAt(AbovePlanet);
            Host.Find<GameManager>().TransmissionProgress.Value = 1;
            Host.Click(Host.Find<ReloadScene>());
            Player.Frame();

            var game = Host.Find<GameManager>();
            Assert.Equal(Scenes.Level, SceneManager.GetActiveScene().name);
            Assert.Equal(3, game.TransmitterCount.Value);
            Assert.Equal(0, game.TransmissionProgress.Value);
            Assert.False(Host.Find<PauseState>().Paused.Value);
            Assert.DoesNotContain(Object.FindObjectsOfType<Transmitter>(), t => t.UserPlaced);
        }

        [Fact]
        public void QuitEndsThePlayerLoop()
        {
            Load(Scenes.LevelSelect);
            Host.Click(Host.Find<Quit>());
            // Player.Start in Load set Running to true, so false here comes from the Quit click.
            Assert.False(Player.Running);
        }
    }
}
