/*
 * Records the microphone into a ten-second clip, and each frame scans only the newly written
 * samples for any louder than 0.05, keeping the first and last such position. Once half a second
 * of quiet follows the last loud sample, or the clip fills, that stretch is copied and recording
 * stops. The copy then plays on the component's own AudioSource, and recording restarts when
 * playback ends. A full clip with nothing loud also restarts recording. StartTalking must be
 * called first, and the events report listening, playback start and playback end.
 */
using System;
using UnityEngine;

namespace PridelinGames.Plugins
{
    /// <summary>
    /// Plays back on its own AudioSource what a microphone heard, once quiet follows it.
    /// </summary>
    public class SpeechRepeater : MonoBehaviour, ISpeechRepeater
    {
        private static SpeechRepeater _instance;

        private AudioSource _audioSource;
        private AudioClip _recording;
        private string _microphone;
        private int _frequency;
        private int _read, _speechStart, _speechEnd;
        private bool _talking;

        public event Action StartedListeningEvent, StartedTalkingEvent, EndedTalkingEvent;

        /// <summary>
        /// The first access builds a GameObject with this component, and Awake gives it the
        /// AudioSource before any call.
        /// </summary>
        public static ISpeechRepeater Instance => _instance ??= new GameObject("SpeechRepeater").AddComponent<SpeechRepeater>();

        private void Awake()
        {
            _audioSource = gameObject.AddComponent<AudioSource>();
        }

        public string[] GetMicrophones() => Microphone.devices;

        public void StartTalking(string microphone = null, int frequency = 44100)
        {
            _microphone = microphone;
            _frequency = frequency;
            _recording = Microphone.Start(microphone, false, 10, frequency);
            _read = 0;
            // -1 means nothing loud has been heard yet, and _speechEnd counts only once this is 0
            // or more.
            _speechStart = -1;
            StartedListeningEvent?.Invoke();
        }

        public void StopTalking()
        {
            Microphone.End(_microphone);
            _recording = null;
            _talking = false;
            _audioSource.Stop();
        }

        private void Update()
        {
            // This check comes before the null check on _recording because Repeat clears
            // _recording while playback runs.
            if (_talking && !_audioSource.isPlaying)
            {
                _talking = false;
                EndedTalkingEvent?.Invoke();
                StartTalking(_microphone, _frequency);
            }
            if (_recording == null)
            {
                return;
            }

            // Mark where loudness began and ended in what was heard since the last frame.
            int position = Microphone.GetPosition(_microphone);
            // Only samples written since the last frame are copied: at 44100 Hz and 1/30 s frames,
            // about 1470 each time.
            float[] heard = new float[position - _read];
            _recording.GetData(heard, _read);
            for (int i = 0; i < heard.Length; i++)
            {
                if (Math.Abs(heard[i]) > 0.05f)
                {
                    _speechStart = _speechStart < 0 ? _read + i : _speechStart;
                    _speechEnd = _read + i + 1;
                }
            }
            _read = position;

            bool full = position == _recording.samples;
            // For example, at 44100 Hz with the last loud sample ending at 10000, Repeat fires
            // once position reaches 32050.
            if (_speechStart >= 0 && (full || position - _speechEnd >= _frequency / 2))
            {
                Repeat();
            }
            else if (full)
            {
                StartTalking(_microphone, _frequency);
            }
        }

        private void Repeat()
        {
            float[] speech = new float[_speechEnd - _speechStart];
            _recording.GetData(speech, _speechStart);
            // The samples are copied first because StopTalking sets _recording to null.
            StopTalking();

            // A mono clip at the recording frequency lasts exactly as long as the copied stretch.
            _audioSource.clip = AudioClip.Create("Speech", speech.Length, 1, _frequency, false);
            _audioSource.clip.SetData(speech, 0);
            _audioSource.Play();
            _talking = true;
            StartedTalkingEvent?.Invoke();
        }
    }
}
