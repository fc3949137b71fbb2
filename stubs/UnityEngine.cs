// Stands in for the Unity engine, which can't run here: it holds only what the scripts call, plus
// Engine.Step for one frame, and prints what would be seen or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class GameObject
{
    public static readonly List<Component> all = new();
    public string name, tag;
    public GameObject(string name = "GameObject") => this.name = name;
    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        all.Add(component);
        Engine.Send(component, "Awake");
        return component;
    }
    public T GetComponent<T>() where T : Component => all.OfType<T>().FirstOrDefault(c => c.gameObject == this);
}

public class Component
{
    public GameObject gameObject;
    public string tag => gameObject.tag;
}

public class MonoBehaviour : Component
{
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
}

public class WaitForSeconds(float seconds) { public readonly float seconds = seconds; }

public static class Engine
{
    public static float time;
    static readonly List<(IEnumerator routine, float due)> _routines = new();
    static readonly HashSet<Component> _started = new();

    internal static void Send(Component target, string message) =>
        target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);

    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext()) _routines.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    public static void Step(float deltaTime)
    {
        time += deltaTime;
        var behaviours = GameObject.all.OfType<MonoBehaviour>().ToList();
        foreach (var behaviour in behaviours.Where(_started.Add).ToList()) Send(behaviour, "Start");
        foreach (var behaviour in behaviours) Send(behaviour, "Update");
        foreach (var due in _routines.Where(r => r.due <= time).ToList())
        {
            _routines.Remove(due);
            Resume(due.routine);
        }
        Input.touches.Clear();
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public class AnimationClip { public float length = 1; }

public class Animation : Component
{
    /// <summary>
    /// Any name gives a fresh one-second clip here, unlike Unity, which returns null for a clip the
    /// Animation lacks.
    /// </summary>
    public AnimationClip GetClip(string name) => new();
    public void CrossFade(string animation) => Console.WriteLine($"[animation] {animation}");
}

public class AudioClip
{
    public string name;
    public int samples, frequency;
    float[] _data;
    public float length => (float)samples / frequency;
    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
        new() { name = name, samples = lengthSamples, frequency = frequency, _data = new float[lengthSamples * channels] };
    public void GetData(float[] data, int offsetSamples) { for (int i = 0; i < data.Length; i++) data[i] = _data[(offsetSamples + i) % _data.Length]; }
    public void SetData(float[] data, int offsetSamples) { for (int i = 0; i < data.Length; i++) _data[(offsetSamples + i) % _data.Length] = data[i]; }
}

public class AudioSource : Component
{
    public AudioClip clip;
    public float pitch = 1;
    float _end;
    public bool isPlaying => Engine.time < _end;
    public void Play()
    {
        _end = Engine.time + clip.length / pitch;
        Console.WriteLine($"[sound] {clip.name}, {clip.length:0.0} s at pitch {pitch}");
    }
    public void Stop() => _end = 0;
    public void PlayOneShot(AudioClip clip) => Console.WriteLine($"[sound] {clip.name}");
}

public static class Microphone
{
    public static string[] devices = { };
    static AudioClip _clip;
    static float _start;
    public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
    {
        // The device name is read as a file path of raw 16-bit samples, starting at the current
        // Engine.time, unlike Unity, where it selects a recording device.
        var bytes = File.ReadAllBytes(deviceName);
        int heard = (int)(Engine.time * frequency);
        var data = new float[lengthSec * frequency];
        for (int i = 0; i < data.Length && heard + i < bytes.Length / 2; i++) data[i] = BitConverter.ToInt16(bytes, 2 * (heard + i)) / 32768f;
        _clip = AudioClip.Create(deviceName, data.Length, 1, frequency, false);
        _clip.SetData(data, 0);
        _start = Engine.time;
        return _clip;
    }
    public static int GetPosition(string deviceName) => _clip == null ? 0 : Math.Min((int)((Engine.time - _start) * _clip.frequency), _clip.samples);
    public static void End(string deviceName) => _clip = null;
}

public enum TouchPhase { Began }
public record struct Vector2(float x, float y);
public record struct Touch(TouchPhase phase, Vector2 position);
public record struct Ray(Vector2 origin);
public record struct RaycastHit(Component transform);

public static class Input
{
    public static readonly List<Touch> touches = new();
    public static int touchCount => touches.Count;
    public static Touch GetTouch(int index) => touches[index];
}

public class Camera
{
    public static readonly Camera main = new();
    /// <summary>
    /// The screen point is kept as the origin with no camera projection, unlike Unity.
    /// </summary>
    public Ray ScreenPointToRay(Vector2 position) => new(position);
}

public class BoxCollider : Component { public Vector2 min, max; }

public static class Physics
{
    public static bool Raycast(Ray ray, out RaycastHit hitInfo)
    {
        var (x, y) = ray.origin;
        // The ray's point is tested against flat boxes, and the hit's transform is the collider,
        // unlike Unity, where it is a Transform.
        var hit = GameObject.all.OfType<BoxCollider>().FirstOrDefault(b => b.min.x <= x && x < b.max.x && b.min.y <= y && y < b.max.y);
        hitInfo = new(hit);
        return hit != null;
    }
}
