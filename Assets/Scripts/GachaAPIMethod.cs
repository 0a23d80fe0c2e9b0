/*
 * Declares a Unity component with no fields or methods.
 */
using UnityEngine;

public class GachaAPIMethod : MonoBehaviour
{
}
