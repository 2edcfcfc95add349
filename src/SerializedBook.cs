/*
 * Asset read by Book.InitializeFromResources; entries at the same index across the arrays describe
 * one cat.
 */
using UnityEngine;

[System.Serializable]
public class SerializedBook
: ScriptableObject
{
    public string Name;

    [SerializeField]
    public Texture2D[] Textures;

    [SerializeField]
    public string[] NameRu;

    [SerializeField]
    public string[] NameEn;

    [SerializeField]
    public string[] DescriptionRu;

    public string[] DescriptionEn;
}
