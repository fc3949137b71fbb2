using UnityEngine;
using PridelinGames.Plugins.Enumerators;

namespace PridelinGames.Plugins.Equalizer
{
    /// <summary>
    /// While active, gives the AudioSource it is handed the pitch of the chosen voice type.
    /// </summary>
    public class AudioEqualizer : IAudioEqualizer
    {
        public static readonly IAudioEqualizer Instance = new AudioEqualizer();

        // One pitch per VoiceType, in its order.
        private static readonly float[] Pitches = { 1.5f };

        private VoiceType _voiceType;

        public bool IsActive { get; set; }

        public void SetVoiceType(VoiceType voiceType)
        {
            _voiceType = voiceType;
        }

        public void SetAudioSource(AudioSource audioSource)
        {
            audioSource.pitch = IsActive ? Pitches[(int)_voiceType] : 1f;
        }
    }
}
