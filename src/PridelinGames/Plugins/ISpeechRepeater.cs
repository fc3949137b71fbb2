/*
 * Contract for a speech repeater that lists microphones, starts and stops on a device, and raises
 * listening and talking events.
 */
using System;
namespace PridelinGames.Plugins
{
    public interface ISpeechRepeater
    {
        event Action StartedListeningEvent;

        event Action StartedTalkingEvent;

        event Action EndedTalkingEvent;


        void StartTalking(string microphone = null, int frequency = 44100);

        void StopTalking();

        string[] GetMicrophones();

    }
}
