using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Public fields are serialized by Unity; unassigned buttons remain null.
/// </summary>
public class MainMenu : MonoBehaviour {
  public UIButton singlePlayerButton;
  public UIButton facebookButton;
  public UIButton pharrellButton;
  public UIButton rawButton;

}
