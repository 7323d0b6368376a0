using UnityEngine;

public delegate void SpawnerMasterCallbackEvent(Vector3 position);
