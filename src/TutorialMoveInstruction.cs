/*
 * Component with a single public UILabel field and no behaviour.
 */
using UnityEngine;

public class TutorialMoveInstruction : MonoBehaviour
{
    public UILabel instruction;
}
