/*
 * Raises the static OnPointOfInterestEntered event with this point whenever a 2D collider enters
 * its trigger; subscribers can read PoiName to tell points apart.
 */
using System;
using UnityEngine;

public class PointOfInterestWithEvents : MonoBehaviour
{
  [SerializeField] private string _poiName;
  public string PoiName {get{return _poiName;}}

  public static event Action<PointOfInterestWithEvents> OnPointOfInterestEntered;
  void OnTriggerEnter2D(Collider2D other)
  {
    if (OnPointOfInterestEntered != null) {
      OnPointOfInterestEntered(this);
    }
  }
}
