/*
 * Loads the "Customization" scene when the on-screen button is clicked or Escape is held, drawing
 * that button through the scaling matrix of a GUIScale found on this object or its children.
 */
using UnityEngine;
using System;

[Serializable]
public class BackToGarage : MonoBehaviour 
{
  public Rect buttonRect = new Rect(0,0, 100, 100);
  private GUIScale guiScale;
  public GUISkin customSkin;
  // GUI Textures
  private Texture2D BackTexture;
  public Texture2D BackTextureUp;
  public Texture2D BackTextureDown;
  
  public virtual void Start () {
    guiScale = (GUIScale)gameObject.GetComponentInChildren(typeof(GUIScale));
    BackTexture = BackTextureUp;
  }

  public virtual void OnGUI () {
    GUI.matrix = guiScale.GetGUIMatrix();
    GUI.skin = customSkin;
    if (GUI.Button (buttonRect, BackTexture)) {
      BackTexture = BackTextureDown;
      ToGarage();
    }
  }

  public virtual void Update () {
    // GetKey stays true while the key is held, so ToGarage can run on several frames before the
    // scene changes.
    if (Input.GetKey ("escape")) ToGarage();
  }
  
  public virtual void ToGarage () {
    Application.LoadLevel ("Customization");
  }
}
