/*
 * Holds a public scroll view reference and no behaviour.
 */
using UnityEngine;

public class PlayAFriendMenu : MonoBehaviour
{
    public UIScrollView scrollView;
}
