/*
 * Static store for an Enemy name string and a fixed, read-only array of names called RandNames.
 */
using UnityEngine;

public static class Names
{
    public static string Enemy;
    public static readonly string[] RandNames = new string[] { "Bob", "Batman", "Sand171", "SuperBot", "Вася", "Красавчик", "CardsGod", "SuperMan", "Иду в топы", "SkyFall","На опыте", "панда", "Пельмень", "lopata", "Darth Vader", "Yondu Udonta", "Stark", "Jon Show", "Big Boss" };
}
