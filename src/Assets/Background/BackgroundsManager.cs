/*
 * Holds inspector-assigned background sets, each a theme sprite with front and back quad
 * materials, plus one separate training set.
 */
using UnityEngine;

[System.Serializable]
public class BackgroundTexture {
  public Sprite theme;
  public Material frontQuad;
  public Material backQuad;

}
[System.Serializable]
public class TrainingBackground {
  public Sprite theme;
  public Material frontQuad;
  public Material backQuad;
  
}
public class BackgroundsManager : MonoBehaviour {
  public TrainingBackground traning;
  public BackgroundTexture[] backgrounds;
}
