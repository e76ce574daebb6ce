using UnityEngine;

/// <summary>
/// A row of the friend list; clicking it raises pressed with the row.
/// </summary>
public class FriendListItem : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel scoreLabel;
    public GhostData ghostData;

    public event System.Action<FriendListItem> pressed;

    void OnClick()
    {
        if (pressed != null)
        {
            pressed(this);
        }
    }
}
