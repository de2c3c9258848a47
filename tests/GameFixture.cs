using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using KinectArtillery.Main;
using KinectArtillery.Main.States.Play;
using Microsoft.Kinect;
using Xunit;
using Xunit.Abstractions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Tests.CloseLast", "Tests")]

namespace Tests
{
    /// <summary>
    /// The one Game of the test run (SoundManager allows one), started as Program starts it: in
    /// a working folder of its own that holds the data, with a sensor playing a recording of two
    /// people. Once both are tracked the sensor's thread is stopped, and tests send frames
    /// themselves. The collection "Close" closes it, and runs last.
    /// </summary>
    public class GameFixture
    {
        private static readonly Lazy<GameFixture> instance = new Lazy<GameFixture>(() => new GameFixture());

        public static GameFixture Instance
        {
            get { return instance.Value; }
        }

        public string Folder { get; private set; }
        public Game Game { get; private set; }
        public KinectSensor Sensor { get; private set; }
        public bool SensorTrackedBoth { get; private set; }

        private GameFixture()
        {
            string repository = Path.GetDirectoryName(typeof(GameFixture).Assembly.Location);
            while (!Directory.Exists(Path.Combine(repository, "data")))
            {
                repository = Path.GetDirectoryName(repository.TrimEnd('/'));
            }
            Folder = Path.Combine(Path.GetTempPath(), "kinect-artillery-tests-" + Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(Folder);
            Process.Start("ln", "-sfn " + Path.Combine(repository, "data") + " " + Path.Combine(Folder, "data")).WaitForExit();
            Environment.CurrentDirectory = Folder;

            string recording = Path.Combine(Folder, "recording.txt");
            File.WriteAllText(recording, Frames.Line(1, Frames.Body(1, -0.9f), Frames.Body(2, 0.9f)));
            Environment.SetEnvironmentVariable("KINECT_RECORDING", recording);

            Game = new Game();
            Sensor = KinectSensor.KinectSensors[0];
            for (int i = 0; i < 100 && !SensorTrackedBoth; i++)
            {
                Thread.Sleep(50);
                SensorTrackedBoth = Controller.IsPlayerReady(0) && Controller.IsPlayerReady(1);
            }
            Sensor.Stop();
        }

        public PlayState State
        {
            get { return (PlayState)Get(Game, "_currentGameState"); }
        }

        public PlayerInputControllerKinect Controller
        {
            get { return (PlayerInputControllerKinect)Get(State, "PlayerInputController"); }
        }

        /// <summary>
        /// One turn of Game.Run's loop, less the window's events.
        /// </summary>
        public void Frame(float elapsedTime)
        {
            object next = Get(Game, "nextGameState");
            if (next != null)
            {
                typeof(Game).GetProperty("CurrentGameState", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Game, next);
                Set(Game, "nextGameState", null);
            }
            State.Update(elapsedTime);
            Game.Window.Clear();
            State.Draw();
            Game.Window.Display();
        }

        /// <summary>
        /// A new match with both people of the recording tracked.
        /// </summary>
        public PlayState NewMatch()
        {
            Game.SwitchToGameState(new PlayState(Game, new PlayStateConfig()));
            Frame(0);
            Send(Frames.Body(1, -0.9f), Frames.Body(2, 0.9f));
            Frame(0);
            return State;
        }

        /// <summary>
        /// Raises the sensor's AllFramesReady with these people tracked, as the sensor does.
        /// </summary>
        public void Send(params Skeleton[] people)
        {
            Skeleton[] skeletons = Enumerable.Range(0, 6).Select(i => i < people.Length ? people[i] : new Skeleton()).ToArray();
            var handler = (EventHandler<AllFramesReadyEventArgs>)Get(Sensor, "AllFramesReady");
            handler(Sensor, new AllFramesReadyEventArgs(new SkeletonFrame(skeletons), new DepthImageFrame(Sensor.CoordinateMapper, skeletons)));
        }

        /// <summary>
        /// A field or property of the target's type or its bases, private ones too.
        /// </summary>
        public static object Get(object target, string name)
        {
            PropertyInfo property = target.GetType().GetProperty(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            return property != null ? property.GetValue(target) : Field(target.GetType(), name).GetValue(target);
        }

        public static object Call(object target, string name, params object[] arguments)
        {
            return target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(target, arguments);
        }

        public static void Set(object target, string name, object value)
        {
            Field(target.GetType(), name).SetValue(target, value);
        }

        private static FieldInfo Field(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                if (field != null)
                {
                    return field;
                }
            }
            throw new MissingFieldException(name);
        }
    }

    public class CloseLast : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(collection => collection.DisplayName == "Close");
        }
    }
}
