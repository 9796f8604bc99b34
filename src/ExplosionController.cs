/*
 * Hides its own explosion object so ExplosionsController can pick it again.
 */
using UnityEngine;

public class ExplosionController : MonoBehaviour
{
    public void EndAnimation () {
        gameObject.SetActive(false);
    }
}
