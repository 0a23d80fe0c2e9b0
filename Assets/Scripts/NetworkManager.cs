using UnityEngine;

// Main's network member; the requests themselves go through the *API classes.
public class NetworkManager : MonoBehaviour
{
}
