/*
 * Static wrappers around PlayerPrefs for music volume, effect volume and level. Setters store only
 * valid values, volumes in 0..1 and a level above 0, and otherwise log an error and write nothing.
 * Getters return the stored value, or write and return a default of 0.5 for volumes or 1 for level
 * when the key is absent.
 */
using UnityEngine;

public class PlayerPrefsManager : MonoBehaviour{

  const string MUSIC_VOLUME_KEY="music_volume";
  const string EFFECT_VOLUME_KEY="effect_volume";
  const string LEVEL_KEY="level";

  public static void SetMusicVolume(float volume){
    if(volume >= 0f && volume <= 1f) PlayerPrefs.SetFloat(MUSIC_VOLUME_KEY, volume);
    else Debug.LogError("Master volume out of range");
  }
  
  public static float GetMusicVolume() {
    if(hasMusicKey()){
      return PlayerPrefs.GetFloat(MUSIC_VOLUME_KEY);
    }else{
      // Writing the default makes later calls take the HasKey branch.
      SetMusicVolume(0.5f);
      Debug.Log("No music Key, set to dafault value: 0.5");
      return 0.5f;
    }
  }

  public static bool hasMusicKey(){
    return PlayerPrefs.HasKey(MUSIC_VOLUME_KEY);
  }


  public static void SetEffectVolume(float volume){
    if(volume >= 0f && volume <= 1f) PlayerPrefs.SetFloat(EFFECT_VOLUME_KEY, volume);
    else Debug.LogError("Effect Sound out of range");
  }
  
  public static float GetEffectVolume() {
    if(hasEffectKey()){
      return PlayerPrefs.GetFloat(EFFECT_VOLUME_KEY);
    }else{
      SetEffectVolume(0.5f);
      Debug.Log("No Effect Sound Key, set to dafault value: 0.5");
      return 0.5f;
    }
  }

  public static bool hasEffectKey(){
    return PlayerPrefs.HasKey(EFFECT_VOLUME_KEY);
  }

  public static void SetLevel(int level){
    // Zero counts as out of range.
    if(level > 0) PlayerPrefs.SetInt(LEVEL_KEY, level);
    else Debug.LogError("Level out of range");
  }
  
  public static int GetCurrentLevel() {
    if(hasLevelKey()){
      return PlayerPrefs.GetInt(LEVEL_KEY);
    }else{
      SetLevel(1);
      Debug.Log("No LEvel Key, set to dafault value: 1");
      return 1;
    }
  }

  public static bool hasLevelKey(){
    return PlayerPrefs.HasKey(LEVEL_KEY);
  }



}
