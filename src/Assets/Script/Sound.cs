/*
 * Shared audio player with one looping AudioSource for background music and a pool of sfxPoolSize
 * non-looping sources for effects, all added to this GameObject in Awake. Music changes load a
 * clip asynchronously from the Music folder of Resources and crossfade with DOTween, while effect
 * clips load once through ResourceManager and are cached by name. Two separate flags, isMute and
 * isAdMute, force volumes to zero, and the stored volumes come from PlayerPrefsManager. Awake must
 * run before any other member is used, since the sources are created there.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sound : MonoBehaviour
{
  // 同时播放音效的个数
  [SerializeField]private int sfxPoolSize = 3;

  // 音效大小
  [SerializeField] [Range(0f, 1f)] [Header("音效大小")] private float soundVolume = 0.5f;
  // 音乐大小
  [SerializeField] [Range(0f, 1f)] [Header("音乐大小")] private float musicVolume = 1f;
  // 已加载的音效
  Dictionary<string, AudioClip> loadedSFX = new Dictionary<string, AudioClip>();

  // 播放背景音乐的播放器
  AudioSource m_bgMusic;
  // 播放音效的播放器
  AudioSource[] m_effectSounds;

  // 播放背景音乐的协程
  Coroutine changemusicCoroutine;
  Coroutine changeBGSoundCoroutine;

  /// <summary>
  /// Second mute flag, set through SetAdMute; either flag zeroes the volume given to a newly
  /// started clip.
  /// </summary>
  public bool isAdMute;
  public bool isMute;
  // 音乐管理器（单例模式方便获取）
  public static Sound Instance;
  /// <summary>
  /// Any earlier Sound component is destroyed and replaced, so Instance points at the newest one.
  /// </summary>
  protected void Awake() {
    // 全局只有一个音乐组件
    if (Instance != null) Destroy(Instance);

    Instance = this;

    // 添加播放背景音乐的播放器
    m_bgMusic = gameObject.AddComponent<AudioSource>();
    m_bgMusic.playOnAwake = false;
    m_bgMusic.loop = true;

    // 添加播放音效的播放器
    m_effectSounds = new AudioSource[sfxPoolSize];
    for (int i = 0; i < sfxPoolSize; i++) {
      m_effectSounds[i] = gameObject.AddComponent<AudioSource>();
      m_effectSounds[i].playOnAwake = false;
      m_effectSounds[i].loop = false;
    }
    // Stored volumes replace the inspector values; a missing key is written as 0.5.
    musicVolume = PlayerPrefsManager.GetMusicVolume();
    soundVolume = PlayerPrefsManager.GetEffectVolume();
  }

  // 静音
  public void SetNormalMute(bool isMute)
  {
    // Muting zeroes every source; unmuting restores the stored musicVolume and soundVolume rather
    // than the sources' previous volumes.
    this.isMute = isMute;
    if (isMute) {
      m_bgMusic.volume = 0;
      foreach (var sound in m_effectSounds)
        sound.volume = 0;

    }
    else
    {
      m_bgMusic.volume = musicVolume;
      foreach (var sound in m_effectSounds)
        sound.volume = soundVolume;
    }
  }
  /// <summary>
  /// 静音
  /// </summary>
  /// <param name="mute"></param>
  public void SetAdMute(bool mute)
  {
    isAdMute = mute;
    // While normal mute is on, only the flag changes and the sources stay at zero.
    if (isMute) return;
    if (isAdMute)
    {
      m_bgMusic.volume = 0;
      foreach (var sound in m_effectSounds)
        sound.volume = 0;
      
    }
    else
    {
      m_bgMusic.volume = musicVolume;
      foreach (var sound in m_effectSounds)
        sound.volume = soundVolume;
    }
  }
  // 设置音效的声音大小
  public float SFXVolume
  {
    get  { 
      return soundVolume; 
    }
    set  {
      // Only the stored value changes; it reaches a source on the next PlaySfx or unmute.
      soundVolume = value;
    }
  }

  // 设置背景音乐的声音大小
  public float MusicVolume
  {
    get  { 
      return musicVolume;
    }
    set  {
      musicVolume = value;
      // Applied to the music source immediately, whatever the mute flags.
      m_bgMusic.volume = value;
    }
  }

    // 播放背景音乐
  public void PlayBgMusic(string audioName) {
    // 1. 背景音乐相同，不重新播放
    if ((m_bgMusic.clip == null ? "" : m_bgMusic.clip.name) == audioName) return;
    // 2. 如果正在切换[切换过程中按A->B->C->B, 不应该停止协程继续播放A]
    if (changemusicCoroutine!=null) StopCoroutine(changemusicCoroutine);

    // Keeping the handle lets the next PlayBgMusic call stop this load before it finishes.
    changemusicCoroutine = StartCoroutine(ChangeMusicCo(audioName));
  }

  // 修改背景音乐的协程
  IEnumerator ChangeMusicCo(string audioName) {
    // 异步加载背景音乐
    ResourceRequest request = Resources.LoadAsync("Music/" + audioName);
    // Polls once per frame until the asynchronous load completes.
    while (!request.isDone)
      yield return null;
    AudioClip clip = request.asset as AudioClip;
    if (clip != null) {
      // 如果任何背景音乐在播放，先淡出再切换，否则直接播放
      // [如果是第一次进入登录场景，则没有音乐，所以直接播放]
      if (m_bgMusic.isPlaying) {
        // The old track fades to 0 over 2 seconds, then the new one fades in over 2 seconds to
        // musicVolume, or to 0 when either mute flag is set.
        m_bgMusic.DOKill();
        m_bgMusic.DOFade(0, 2).OnComplete(() =>
        {
          // Captured before StopBgMusic clears the clip, so the old asset can be unloaded after
          // the switch.
          AudioClip lastClip = m_bgMusic.clip;
          StopBgMusic();
          m_bgMusic.clip = clip;
          m_bgMusic.Play();
          m_bgMusic.DOFade(isMute || isAdMute ? 0 : musicVolume, 2);
          // 从内存中卸载背景音乐
          Resources.UnloadAsset(lastClip);
        });
      }
      else {
        m_bgMusic.clip = clip;
        m_bgMusic.Play();
        m_bgMusic.volume = isMute || isAdMute ? 0 : musicVolume;
      }
    }
    else {
      Debug.Log("没找到音乐！");
    }
  }

  // 停止背景音乐
  public void StopBgMusic() {
    m_bgMusic.DOKill();
    m_bgMusic.Stop();
    m_bgMusic.clip = null;
  }

  // 播放音效
  public void PlaySfx(string audioName, bool tunePitch = false) {
    AudioClip audioClip = GetSFX(audioName);

    AudioSource m_effectSound = null;

    // Scans the whole pool and keeps the last idle source found, so the highest-index free one
    // plays; when every source is busy the effect is skipped.
    for (int i = 0; i < sfxPoolSize; i++)
    {
      if (!m_effectSounds[i].isPlaying)
      {
        m_effectSound = m_effectSounds[i];
      }
    }
    if (m_effectSound != null)
    {
      //指定音调
      if (tunePitch)
      {
        // Random pitch between 0.9 and 1.1; the else branch resets to 1 because a source keeps any
        // earlier pitch.
        m_effectSound.pitch = Random.Range(0.9f, 1.1f);
      }
      else
      {
        m_effectSound.pitch = 1f;
      }
      if (m_effectSound.clip != audioClip)
      {
        m_effectSound.clip = audioClip;
      }
      // Volume is set on every play because SFXVolume changes are not pushed to idle sources.
      m_effectSound.volume = isMute || isAdMute ? 0 : soundVolume;
      m_effectSound.Play();
    }
  }
  /// <summary>
  /// Same pool choice as the other overload, but pitch is 1 plus pitchChanged, e.g. 0.2 gives 1.2.
  /// </summary>
  public void PlaySfx(string audioName, float pitchChanged)
  {
    AudioClip audioClip = GetSFX(audioName);

    AudioSource m_effectSound = null;

    for (int i = 0; i < sfxPoolSize; i++)
    {
      if (!m_effectSounds[i].isPlaying)
      {
        m_effectSound = m_effectSounds[i];
      }
    }
    if (m_effectSound != null)
    {
      //指定音调
      m_effectSound.pitch = 1f + pitchChanged;
   
      if (m_effectSound.clip != audioClip)
      {
        m_effectSound.clip = audioClip;
      }
      m_effectSound.volume = isMute || isAdMute ? 0 : soundVolume;
      m_effectSound.Play();
    }
  }
  /// <summary>
  /// A failed load stores its null result too, so later calls return null without loading again.
  /// </summary>
  private AudioClip GetSFX(string audioName) {
    //1.如果缓存中没有包含这个名字的音效
    if (!loadedSFX.ContainsKey(audioName))
      //2.加载这个名字的音效并加入缓存
      loadedSFX.Add(audioName, ResourceManager.LoadFromResource<AudioClip>(ResourceType.Audio, audioName));
    return loadedSFX[audioName];
  }

  // 清除所有音效缓存
  public void ClearBuffer() {
    // Empties the name cache only; the next PlaySfx for each name loads it again.
    loadedSFX.Clear();
  }
}
