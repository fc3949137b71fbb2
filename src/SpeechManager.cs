/*
 * Drives an avatar's animations from microphone speech and screen touches. Awake takes the speech
 * repeater and audio equalizer singletons, and Start relies on them: it attaches the equalizer,
 * subscribes the three repeater events, then starts listening on the first microphone. The event
 * handlers cross-fade to Talking, Idle or Listening. Touches on tagged body parts, and the public
 * dance methods, run PlayAnimation. PlayAnimation stops the repeater for the length of an
 * animation clip, may play a sound, and then starts the repeater again.
 */
using UnityEngine;
using PridelinGames.Plugins;
using PridelinGames.Plugins.Equalizer;
using PridelinGames.Plugins.Enumerators;
using System.Collections;

/// <summary>
/// Speech Manager and Animation Controller
/// </summary>

public class SpeechManager : MonoBehaviour
{   
    private ISpeechRepeater _repeater;
    private IAudioEqualizer _equalizer;
    public Animation anim;
    /// <summary>
    /// Indexed by PlayAnimation's clipIndex. Index 0 is never played there, and the largest index
    /// used below is 5, so six entries are needed.
    /// </summary>
    public AudioClip[] audioClips;
    public AudioSource audioSource;

    void Awake()
    {
        _repeater = SpeechRepeater.Instance;
        _equalizer = AudioEqualizer.Instance;
        _equalizer.IsActive = true;
        _equalizer.SetVoiceType(VoiceType.DEFAULT);
    }

    void Start()
    {
        // Start SpeechRepeater
        string[] devices = _repeater.GetMicrophones();

        // With no microphone the method returns before the events are subscribed, so none of the
        // talking or listening animations will follow.
        if (devices.Length == 0)
        {
            return;
        }

        // The equalizer is given the AudioSource on the repeater's own GameObject, reached by
        // casting the interface back to the SpeechRepeater component.
        _equalizer.SetAudioSource((SpeechRepeater.Instance as SpeechRepeater).gameObject.GetComponent<AudioSource>());

        _repeater.StartedListeningEvent += StartedListeningEventHandler;
        _repeater.EndedTalkingEvent += EndedTalkingEventHandler;
        _repeater.StartedTalkingEvent += StartedTalkingEventHandler;

        // Listens on the first device at the interface's default frequency of 44100.
        _repeater.StartTalking(devices[0]);
    }

    /// <summary>
    /// Restarts the repeater without subscribing to its events again; PlayAnimation calls it when
    /// its wait ends.
    /// </summary>
    public void StartTalking()
    {
        // Start SpeechRepeater
        string[] devices = _repeater.GetMicrophones();

        if (devices.Length == 0)
        {
            return;
        }

        _repeater.StartTalking(devices[0]);
    }

    public void StopTalking()
    {
        _repeater.StopTalking();
    }

    /// <summary>
    /// SpeechRepeater Events
    /// </summary>
    private void StartedTalkingEventHandler()
    {

        Debug.Log("StartedTalkingEventHandler");
        anim.CrossFade("Talking");

    }

    private void EndedTalkingEventHandler()
    {

        Debug.Log("EndedTalkingEventHandler");
        anim.CrossFade("Idle");

    }

    private void StartedListeningEventHandler()
    {

        Debug.Log("StartedListeningEventHandler");

        StartCoroutine(StartListeningAnim());

    }

    void Update() {

        // Mobile Touches
        RaycastHit hit = new RaycastHit();

        // Only touches in the Began phase count, so holding a finger triggers one animation; each
        // such touch starts its own coroutine.
        for (int i = 0; i < Input.touchCount; ++i)
        {
            if (Input.GetTouch(i).phase.Equals(TouchPhase.Began))
            {
                // Construct a ray from the current touch coordinates
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
                if (Physics.Raycast(ray, out hit))
                {

                    // The tag of the transform that was hit picks the animation; both leg tags
                    // lead to PlayLegsAnim.
                    if (hit.transform.tag == "Avatar_Head")
                    {
                        Debug.Log("touched Avatar Head !");

                        StartCoroutine(PlayHeadAnim());

                    } else if (hit.transform.tag == "Avatar_Spine")
                    {

                        Debug.Log("touched Avatar Spine!");

                        StartCoroutine(PlayBodyAnim());
                    
                    } else if (hit.transform.tag == "Avatar_LeftArm")
                    {

                        Debug.Log("touched Avatar Left Arm!");

                        StartCoroutine(PlayLeftArmAnim());
                    
                    }
                    else if (hit.transform.tag == "Avatar_RightArm")
                    {

                        Debug.Log("touched Avatar Right Arm!");

                        StartCoroutine(PlayRightArmAnim());

                    }
                    else if (hit.transform.tag == "Avatar_LeftLeg")
                    {

                        Debug.Log("touched Avatar Left  Leg!");

                        StartCoroutine(PlayLegsAnim());

                    }
                    else if (hit.transform.tag == "Avatar_RightLeg")
                    {

                        Debug.Log("touched Avatar Right Up Leg!");

                        StartCoroutine(PlayLegsAnim());

                    }


                }
            }
        }
    }

    private void OnDestroy()
    {
    }

    public void PlayDance1Anim()
    {
        StartCoroutine(PlayAnimation("Dance1", 1));

    }

    public void PlayDance2Anim()
    {

        StartCoroutine(PlayAnimation("Dance2", 2));

    }

    /// <summary>
    /// These return PlayAnimation's iterator without running it, so nothing happens until a caller
    /// passes it to StartCoroutine.
    /// </summary>
    public IEnumerator PlayHeadAnim()
    {

         return PlayAnimation("Slapping", 5);
    }

    public IEnumerator PlayBodyAnim()
    {

        return PlayAnimation("Falling");
    }

    public IEnumerator PlayLeftArmAnim()
    {

        return PlayAnimation("SayHello");
    }

    public IEnumerator PlayRightArmAnim()
    {

        return PlayAnimation("NoNoNo", 3);
    }

    public IEnumerator PlayLegsAnim()
    {

        return PlayAnimation("OhNo", 4);
    }
   
    private IEnumerator StartListeningAnim()
    {

        anim.CrossFade("Listening");
        yield return new WaitForSeconds(anim.GetClip("Listening").length);
    }

    /// <summary>
    /// Example: PlayRightArmAnim plays NoNoNo with audioClips[3], keeps the repeater stopped for
    /// that clip's length, then calls StartTalking; a clipIndex of 0 plays no sound.
    /// </summary>
    public IEnumerator PlayAnimation(string animation, int clipIndex = 0)
    {
        StopTalking();
        anim.CrossFade(animation);

        if (clipIndex != 0)
        {
            audioSource.PlayOneShot(audioClips[clipIndex]);
        }
        yield return new WaitForSeconds(anim.GetClip(animation).length);
        StartTalking();
    }
}
