/*
 * Filters trigger entries reported by SpawnerSensor components and raises OnSpawnerMasterEnter
 * with the entering collider's position; with checkOnce set, only the first qualifying entry fires
 * until isChecked is cleared.
 */
using UnityEngine;


public class SpawnerMaster : MonoBehaviour {

  public string[] tagsCompare;
  public LayerMask layerMaskCompare = -1;
  [HideInInspector]
  public SpawnerMasterCallbackEvent OnSpawnerMasterEnter;
  [HideInInspector]
  public bool isChecked;
  public bool checkOnce = true;
  private bool _desireCollide;

  public void OnSpawnerSensorTriggerEnter(SpawnerSensor spawnerSensor, Collider other) {

    if (IsDesireCollider(other)) {
      if (OnSpawnerMasterEnter != null) {
        if (checkOnce) {
          if(!isChecked) {
            OnSpawnerMasterEnter(other.transform.position);
            isChecked = true;
          }
        } else {
          OnSpawnerMasterEnter(other.transform.position);
        }
      }
    }
  }

  private bool IsDesireCollider(Collider other) {
    
    _desireCollide = false;

    // A null tagsCompare rejects every collider, even one the layer mask would accept.
    if (tagsCompare != null) {

      // Layer 8 gives 1 << 8 = 256, which passes if that bit is set in the mask; the default of -1
      // sets every bit, so any layer passes.
      if (((1 << other.gameObject.layer) & layerMaskCompare) > 0) {
        _desireCollide = true;
      }

      if (!_desireCollide) {
        foreach (string t in tagsCompare) {
          if (other.CompareTag(t)) {
            _desireCollide = true;
            break;
          }
        }
      }

    }

    return _desireCollide;
  }
}
