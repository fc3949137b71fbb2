/*
 * Switches the effect, picks a voice type and applies its pitch to an AudioSource.
 */
using UnityEngine;
using PridelinGames.Plugins.Enumerators;

namespace PridelinGames.Plugins.Equalizer
{
    public interface IAudioEqualizer
    {
        bool IsActive { get; set; }

        void SetVoiceType(VoiceType voiceType);

        void SetAudioSource(AudioSource audioSource);
    }
}
