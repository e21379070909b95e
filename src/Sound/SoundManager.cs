using System;
using Microsoft.Xna.Framework.Audio;

namespace CarWasher.Sound
{
    /// <summary>
    /// Plays the game's sound effects and music through XACT. The engine, wave bank and sound bank
    /// are loaded once by Initialize; sound effects are in the "Default" category and music in the
    /// "Music" category, whose volumes follow the settings. Only one music track plays at a time.
    /// </summary>
    public static class SoundManager
    {
        #region Private Static Members

        private const string audioFolder = "Content/Audio/";
        private const string effectsCategoryName = "Default";
        private const string musicCategoryName = "Music";

        private static AudioEngine audioEngine;
        private static WaveBank waveBank;
        private static SoundBank soundBank;
        private static AudioCategory effectsCategory;
        private static AudioCategory musicCategory;

        /// <summary>
        /// The volumes are kept here, because the settings set them before the engine exists;
        /// Initialize applies them.
        /// </summary>
        private static float soundFXVolume = 1f;
        private static float musicVolume = 1f;

        private static Cue currentMusic;
        /// <summary>
        /// Empty until the first track is played, so callers can test it before any music.
        /// </summary>
        private static string currentMusicName = String.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// The name of the music last started with PlayMusic, or an empty string before any.
        /// </summary>
        public static string CurrentMusicName
        {
            get { return currentMusicName; }
        }

        #endregion

        #region Engine

        /// <summary>
        /// Loads the audio engine and the banks from the content folder and applies the volumes
        /// set so far. Called once when the game initializes.
        /// </summary>
        public static void Initialize()
        {
            audioEngine = new AudioEngine(audioFolder + "CarWasher.xgs");
            waveBank = new WaveBank(audioEngine, audioFolder + "CarWasher.xwb");
            soundBank = new SoundBank(audioEngine, audioFolder + "CarWasher.xsb");

            effectsCategory = audioEngine.GetCategory(effectsCategoryName);
            musicCategory = audioEngine.GetCategory(musicCategoryName);
            effectsCategory.SetVolume(soundFXVolume);
            musicCategory.SetVolume(musicVolume);
        }

        /// <summary>
        /// Lets the audio engine do its periodic work; called every frame.
        /// </summary>
        public static void Update()
        {
            audioEngine.Update();
        }

        #endregion

        #region Sound Effects

        /// <summary>
        /// Plays a cue once, with no handle kept.
        /// </summary>
        /// <param name="cueName">The cue's name in the sound bank.</param>
        public static void PlayCue(string cueName)
        {
            soundBank.PlayCue(cueName);
        }

        /// <summary>
        /// Gets a cue the caller plays, pauses and stops itself. A cue that has played cannot be
        /// played again, so a new one is fetched for each play.
        /// </summary>
        /// <param name="cueName">The cue's name in the sound bank.</param>
        /// <returns>A prepared cue that is not yet playing.</returns>
        public static Cue GetCue(string cueName)
        {
            return soundBank.GetCue(cueName);
        }

        /// <summary>
        /// Stops every sound effect at once, paused ones included; the music keeps playing.
        /// </summary>
        public static void StopSoundFX()
        {
            effectsCategory.Stop(AudioStopOptions.Immediate);
        }

        /// <summary>
        /// Sets the volume of every sound effect.
        /// </summary>
        /// <param name="volume">From 0 (silent) to 2 (twice the authored volume).</param>
        public static void SetSoundFXVolume(float volume)
        {
            soundFXVolume = volume;
            if (audioEngine != null)
            {
                effectsCategory.SetVolume(soundFXVolume);
            }
        }

        #endregion

        #region Music

        /// <summary>
        /// Stops the music that is playing and starts the named track, even when it is the same
        /// one, which then starts again from the beginning.
        /// </summary>
        /// <param name="musicName">The music cue's name in the sound bank.</param>
        public static void PlayMusic(string musicName)
        {
            if (currentMusic != null)
            {
                currentMusic.Stop(AudioStopOptions.AsAuthored);
            }

            currentMusic = soundBank.GetCue(musicName);
            currentMusic.Play();
            currentMusicName = musicName;
        }

        /// <summary>
        /// Sets the music volume.
        /// </summary>
        /// <param name="volume">From 0 (silent) to 2 (twice the authored volume).</param>
        public static void SetMusicVolume(float volume)
        {
            musicVolume = volume;
            if (audioEngine != null)
            {
                musicCategory.SetVolume(musicVolume);
            }
        }

        #endregion
    }
}
