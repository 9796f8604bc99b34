/*
 * Forwards a parameterless call to the linked UpgradeController's SetUpgradeIcon.
 */
using UnityEngine;

public class IconUpgradeController : MonoBehaviour
{
    [SerializeField] private UpgradeController _UpgradeController;

    public void ChangeIcon ()
    {
        _UpgradeController.SetUpgradeIcon();
    }
}
