/*
 * Storage key strings are built by appending a suffix to one shared game identifier.
 */
using UnityEngine;

public static class Constants {
    public const string gameid = "mimeRen.TinyWildWest";
    public const string storedkey_noads = gameid + ".NoAds";
    public const string storedkey_rateapp = gameid + ".RateApp";	
    public const string storedkey_character = gameid + ".Character";
}
