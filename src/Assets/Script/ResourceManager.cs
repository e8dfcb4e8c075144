/*
 * Loads assets from Resources under a folder chosen by ResourceType; only Audio has a folder, so
 * any other type throws KeyNotFoundException at the lookup.
 */
using System.Collections.Generic;
using UnityEngine;
public enum ResourceType {
  Illustration=0,EnemyInfo=1,BattleBG=2,Prefab=3,Audio=4,Figure=5
}
public class ResourceManager : MonoBehaviour
{
  private static Dictionary<ResourceType,string> resourcePath = new Dictionary<ResourceType, string>(){
    {ResourceType.Audio,"Sound/"}
  };

  public static T LoadFromResource<T>(ResourceType resourceType,string fileName) where T : Object {
    string filePath=resourcePath[resourceType];
    T file= Resources.Load<T>(filePath + fileName);
    // A missing asset is logged and null is still returned.
    if (file==null) {
      Debug.LogError(filePath + fileName + "是无效路径");
    }
    return file;

  }
}
