using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using CarWasher.StateManagement;
using Xunit;

namespace CarWasher.Tests
{
    /// <summary>
    /// One running game for all tests, on a thread of its own (its window and graphics device
    /// belong to that thread). Saves go to a fresh folder.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        readonly BlockingCollection<Action> m_work = new BlockingCollection<Action>();
        readonly Thread m_thread;
        TimeSpan m_total = TimeSpan.Zero;

        public CWGame Game { get; private set; }
        public string SaveFolder { get; private set; }

        public GameFixture()
        {
            SaveFolder = Path.Combine(Path.GetTempPath(), "CarWasherTests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);
            m_thread = new Thread(() => { foreach (Action action in m_work.GetConsumingEnumerable()) action(); });
            // A teardown that hangs in the window or audio libraries must not keep the test run alive.
            m_thread.IsBackground = true;
            m_thread.Start();
            Run(() => { Game = new CWGame(); Game.RunOneFrame(); });
        }

        public GameStateManager Manager
        {
            get { return (GameStateManager)Game.Services.GetService(typeof(GameStateManager)); }
        }

        public GameState Top
        {
            get { return Run(() => Manager.CurrentState); }
        }

        public void Run(Action action)
        {
            Run(() => { action(); return 0; });
        }

        public T Run<T>(Func<T> function)
        {
            T result = default(T);
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                m_work.Add(() =>
                {
                    try { result = function(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                error.Throw();
            return result;
        }

        /// <summary>
        /// Updates the state stack as the game does each frame, with the given time step, then draws.
        /// </summary>
        public void Frames(int count, double stepMS = 1000.0 / 60.0)
        {
            Run(() =>
            {
                for (int i = 0; i < count; ++i)
                {
                    TimeSpan step = TimeSpan.FromMilliseconds(stepMS);
                    m_total += step;
                    GameTime time = new GameTime(m_total, step);
                    FrameworkDispatcher.Update();
                    Manager.Update(time);
                    Sound.SoundManager.Update();
                }
                Manager.Draw(new GameTime(m_total, TimeSpan.FromMilliseconds(stepMS)));
            });
        }

        /// <summary>
        /// A new press of a pad button, handed to the top state as the state manager does.
        /// </summary>
        public void Press(Buttons button)
        {
            Run(() => Manager.CurrentState.NewButtonPressed(PlayerIndex.One, button, new GamePadThumbSticks()));
            Frames(1);
        }

        public void Dispose()
        {
            m_work.Add(() =>
            {
                try { Game.Dispose(); }
                catch (Exception e) { Console.Error.WriteLine("Game teardown: " + e.Message); }
            });
            m_work.CompleteAdding();
            m_thread.Join(TimeSpan.FromSeconds(30));
            Directory.Delete(SaveFolder, true);
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
