/*
 * Shows a tutorial by activating its object and firing an Animator "open" trigger, and hides it by
 * firing "close", leaving deactivation to OnAnimationCloseLastFrame.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    private Animator _animator;

    private void Awake()
    {
        this._animator = GetComponent<Animator>();
    }

    private void Update()
    {

    }

    public void DisplayTutorial()
    {
        //Set Parameters
        PlayerPrefs.SetInt("playerPrefsKeyTutorial", 1);

        // Activation comes before the trigger, because an inactive object's Animator does not run.
        gameObject.SetActive(true);

        _animator.SetTrigger(TutorialAnimation.open.ToString());
    }

    public void HideTutorial()
    {
        _animator.SetTrigger(TutorialAnimation.close.ToString());
    }

    #region INTERNAL ANIMATION
    private void OnAnimationCloseLastFrame()
    {
        gameObject.SetActive(false);
    }



    #endregion
}
