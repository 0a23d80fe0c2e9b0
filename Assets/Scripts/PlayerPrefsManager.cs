/*
 * Empty class that only inherits the Singleton base, with itself as the type argument.
 */
using UnityEngine;

public class PlayerPrefsManager : Singleton<PlayerPrefsManager> {
}
