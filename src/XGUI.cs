/*
 * Static stubs Button and Label take no arguments, draw nothing and always return false, the
 * default bool.
 */
using UnityEngine;
using SmartFoxClientAPI;

[System.Serializable]
public class XGUI {
  public static bool Button() { return default(bool); }
  public static bool Label() { return default(bool); }
}
