/*
 * Scrolls this object's rain texture each fixed step while active; the renderer starts hidden.
 */
using UnityEngine;
public class Rain : MonoBehaviour {
  public bool active;
  // Use this for initialization
  void Start () {
    float scalex = (transform.lossyScale.x*1.5f);
    float scaley = (transform.lossyScale.y*1.5f);
    // Tiling is scale×1.5/4, rounded: a world scale of 8 gives 3 tiles across and 1.5 down.
    renderer.material.mainTextureScale = new Vector2(Mathf.Round(scalex/4),0.5f * Mathf.Round(scaley/4));
    renderer.enabled = false;
  }
  
  void FixedUpdate () {
    if (active) {
      renderer.material.mainTextureOffset+=new Vector2(-0.045f,0.08f);
    }
  }
}
