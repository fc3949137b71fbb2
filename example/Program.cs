// Does the Unity editor's part: builds the scene, then feeds it touches, buttons and the microphone file.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The stub Microphone.Start reads a device name as a file of 16-bit samples, so each argument
// names such a file.
Microphone.devices = args;
string[] parts = { "Head", "Spine", "LeftArm", "RightArm", "LeftLeg", "RightLeg" };
for (int i = 0; i < parts.Length; i++)
{
    var part = new GameObject(parts[i]) { tag = "Avatar_" + parts[i] }.AddComponent<BoxCollider>();
    (part.min, part.max) = (new(i * 100, 0), new(i * 100 + 100, 400));
}
var avatar = new GameObject("Avatar");
var speech = avatar.AddComponent<SpeechManager>();
speech.anim = avatar.AddComponent<Animation>();
speech.audioSource = avatar.AddComponent<AudioSource>();
// Each clip holds 44100 zeroed samples at 44100 Hz, which is one silent second.
speech.audioClips = Enumerable.Range(0, 6).Select(i => AudioClip.Create("Sound" + i, 44100, 1, 44100, false)).ToArray();
var score = new GameObject("ScoreManager").AddComponent<ScoreManager>();
score.coinLabel = score.gameObject.AddComponent<Text>();
var game = score.gameManager = new GameObject("GameManager").AddComponent<GameManager>();

const float frame = 1 / 30f;
// This first step runs Start on every behaviour before any input is read.
Engine.Step(frame);
// One frame passes after each line, so a touch lasts only one Update before Step clears it; "wait
// 1" steps about 30 more frames.
for (string line; (line = Console.ReadLine()) != null; Engine.Step(frame))
{
    var words = line.Split(' ');
    if (words[0] == "tap") Input.touches.Add(new(TouchPhase.Began, new(float.Parse(words[1]), float.Parse(words[2]))));
    else if (words[0] == "coin") game.coin = int.Parse(words[1]);
    else if (words[0] == "wait") for (int n = (int)(float.Parse(words[1]) / frame); n > 0; n--) Engine.Step(frame);
    else if (line != "") typeof(SpeechManager).GetMethod(line).Invoke(speech, null);
}
