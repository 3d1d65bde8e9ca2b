/*
 * Serializable entry pairing a button with a target screen name and flag.
 */
using UnityEngine;

[System.Serializable]
public class ScreenButton
{
    [SerializeField]
    public UIButton Button;

    [SerializeField]
    public string ScreenName;

    [SerializeField]
    public bool LeaveDestroy = true;
}
