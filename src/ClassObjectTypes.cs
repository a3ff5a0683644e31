/*
 * Serializable record pairing an object category with a UI image and a total count; the nested
 * enum lists the categories, with None as the default.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ClassObjectTypes {
    public EnumerationObjectTypes EnumObjectType = EnumerationObjectTypes.None;
    public GameObject ObjectUiImage;
    public int TotalObjectCount;

    public enum EnumerationObjectTypes {
        None,
        Player,
        SpiderSmall,
        SpiderBig,
        SpiderAlien,
        Raptor,
        Allosaurus,
        Tree,
        Rock
    }
}
