/*
 * On trigger entry, throws a character away from this object's center, with a speed equal to
 * reflectPower times their distance.
 */
using UnityEngine;

public class RadarReflector : MonoBehaviour {
  public float reflectPower = 10;

  void OnTriggerEnter2D (Collider2D other) {
    if (other.CompareTag ("character")) {
      Vector2 dir = other.transform.position - transform.position;
      Rigidbody2D body = other.GetComponent<Rigidbody2D> ();
      body.velocity = dir * reflectPower;
    }
  }
}
