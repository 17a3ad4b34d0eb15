using UnityEngine;
/// <summary>
/// supply language type.</summary>
public enum SupportLanguage
{
    /// <summary>
    /// en is zero, so an unset language reads as English.
    /// </summary>
    en = 0, //English
    ko = 1, //Korean
    zh_cn = 2,//Simplified Chinese
    zh_tw = 3,//Chinese Traditional
    ja = 4, //Japanese
    es = 5, //Spanish
    pt = 6, //Portuguese
    id = 7, //Indonesia
    de = 8, //Germany
    fr = 9, //Franch
    /// <summary>
    /// Max is 10, the count of languages above it.
    /// </summary>
    Max = 10,
}
