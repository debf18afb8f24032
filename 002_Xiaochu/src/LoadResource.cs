/*
 * A lazily created singleton that returns pet icon sprites by name. The first call loads every
 * sprite under Resources/PetIcons into a static array. Each call rebuilds the name list and looks
 * up the requested name.
 */
using UnityEngine;

using UnityEngine.UI;

public class LoadResource
{
    private LoadResource()
    { }

    private static LoadResource LR = null;

    public static LoadResource GetLR()
    {
        if (LR == null)
        {
            LR = new LoadResource();
        }
        return LR;
    }

    static Sprite[] textures;
    static string[] names;

    public Sprite GetPetIconSprite(string iconName)
    {
        if (textures == null)
        {
            textures = Resources.LoadAll<Sprite>("PetIcons");
            names = new string[textures.Length];
        }
        for (int i = 0; i < names.Length; i++)
            names[i] = textures[i].name;
        // A name that isn't found gives index -1, and reading that index throws.
        Sprite tem = textures[System.Array.IndexOf(names, iconName)];
        return tem;
    }
}
