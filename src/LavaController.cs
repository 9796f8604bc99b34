/*
 * Hides its own lava block, which EnvironmentController's pool then treats as free.
 */
using UnityEngine;

public class LavaController : MonoBehaviour
{
    public void EndLavaAnimation () {
        gameObject.SetActive(false);
    }
}
