using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音效管理：每个音效名一个 AudioSource，音频来自 Resources 的 Audio 目录。
/// </summary>
public class MgrAudio : MonoBehaviour
{
    private Dictionary<string, AudioSource> m_Sources = new Dictionary<string, AudioSource>();

    /// <summary>
    /// A looping clip already playing under this name keeps playing, so callers may repeat it every step.
    /// </summary>
    public void Play(string name, bool loop = false, float volume = 1, float pitch = 1)
    {
        AudioSource source = GetSource(name);
        if (loop && source.loop && source.isPlaying)
        {
            return;
        }
        source.loop = loop;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
    }

    public void Play(string name, float volume)
    {
        Play(name, false, volume, 1);
    }

    /// <summary>
    /// Overlapping copies: a new play does not cut the one before.
    /// </summary>
    public void MultPlay(string name, float volume = 1, float pitch = 1)
    {
        AudioSource source = GetSource(name);
        source.pitch = pitch;
        source.PlayOneShot(source.clip, volume);
    }

    public void RandomPlay(string[] names, bool loop)
    {
        Play(names[Random.Range(0, names.Length)], loop);
    }

    public void Stop(string name)
    {
        AudioSource source;
        if (m_Sources.TryGetValue(name, out source))
        {
            source.Stop();
        }
    }

    public bool IsPlaying(string name)
    {
        AudioSource source;
        return m_Sources.TryGetValue(name, out source) && source.isPlaying;
    }

    private AudioSource GetSource(string name)
    {
        AudioSource source;
        if (!m_Sources.TryGetValue(name, out source) || source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>("Audio/" + name);
            m_Sources[name] = source;
        }
        return source;
    }
}
