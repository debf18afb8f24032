/*
 * On first call it loads the MapCamera prefab, keeps it across scene loads, and then returns that
 * one instance every time.
 */
using UnityEngine;

public class MapSingle : MonoBehaviour
{
    //内部唯一的私有静态实体
    static GameObject map = null;
    public static GameObject GetMap()
    {
        if (null == map)
        {
            map = (GameObject)Instantiate(Resources.Load("Prefabs/MapCamera"));
            DontDestroyOnLoad(map);
        }
        return map;
    }
}
