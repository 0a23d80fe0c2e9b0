/*
 * Starts the daily quest icon load on Start, and provides a texture check that is true only when
 * neither side is 8 pixels.
 */
using UnityEngine;

public partial class DailyQuestController : MonoBehaviour {

	void Start () {
		StartCoroutine(LoadDailyQuestIcon());
	}

    private bool TextureIsNotQuestionMark(Texture texture){
        return texture.width != 8 && texture.height != 8;
    }
}
