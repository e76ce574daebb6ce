/*
 * Unity component that exposes four public, serialized button fields and defines no behavior of
 * its own.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
  public UIButton singlePlayerButton;
  public UIButton facebookButton;
  public UIButton alsatorButton;
  public UIButton rawButton;

}
