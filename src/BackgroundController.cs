/*
 * Shows a random background sprite on the image; the integer Random.Range excludes 4, so indices
 * run 0 to 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundController : Singleton<BackgroundController>
{
    [Header ("Backgrounds")]
    [SerializeField]
    private Sprite[] SpritesBackground;
    [SerializeField]
    private Image _ImageBackground;
	public void SetBackground () {
		_ImageBackground.sprite = SpritesBackground [Random.Range (0, 4)];
	}
}
