using System;
using UnityEngine;

/// <summary>
/// Reward-ad button: a click hands the button to availableActionButton, and a finished ad calls
/// finishWatchAdAction.
/// </summary>
public class RewardWatchAdButton : MonoBehaviour
{
    public Action finishWatchAdAction;
    public Action<RewardWatchAdButton> availableActionButton;

    public void OnClick()
    {
        availableActionButton(this);
    }
}
