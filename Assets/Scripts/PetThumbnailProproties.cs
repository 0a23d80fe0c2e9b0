/*
 * Holds the guardian a thumbnail represents, so click, drag and highlight code can read it from
 * the thumb object.
 */
using UnityEngine;

public class PetThumbnailProproties : MonoBehaviour
{
    [HideInInspector]
    public Guardians petProperties;
}
