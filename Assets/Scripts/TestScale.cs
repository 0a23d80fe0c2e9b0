/*
 * After a 0.1 s wait, sizes the object from its UI widget with 100 units as scale 1; a widget of
 * 200 by 50 gives scale 2 by 0.5 and halves the particle start lifetime.
 */
using UnityEngine;
using System.Collections;

public class TestScale : MonoBehaviour {

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);
        transform.localScale = new Vector3(GetComponent<UIWidget>().localSize.x / 100f, GetComponent<UIWidget>().localSize.y / 100f, 1f);
        GetComponent<ParticleSystem>().startLifetime = GetComponent<ParticleSystem>().startLifetime * GetComponent<UIWidget>().localSize.y / 100f;
    }
}
