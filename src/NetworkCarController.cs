/*
 * Ties one networked car to its Photon view so that the car behaves differently on its owner's
 * client and on everyone else's. The owner's client adopts the car as its own by switching it to
 * the interior view and the "MyCar" layer. It also saves the car's position every 2 seconds for
 * reconnecting and kicks the player out of the room after a spell without moving. Other clients
 * mark a remote car with "RemotePlayer" tags, a colour, a radar marker and a floating name tag,
 * and they disable its local driving components. All of this waits for the NetworkController's
 * Instantiate event, which is subscribed in OnEnable only while connected.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using System.Collections;
using GaldaRa.Network;
using GaldaRa;
using System;

/// <summary>
/// carController is configured to photon viewing by this script.
/// </summary>
[RequireComponent(typeof(PhotonView))]
[RequireComponent(typeof(NetworkController))]
public class NetworkCarController : MonoBehaviour
{
    private PhotonView _photonView; // this object photon's network
    private NetworkController _networkController;
    private CarCameras _carCameras;
    /// <summary>
    /// Created only for remote cars in the Instantiate handler; it stays null for the owner's car,
    /// so Update skips the radar work.
    /// </summary>
    private GameObject _radarMarker;  // an icon that will represent this object on other player's radar
	private GameObject _playerNameMarker;  // a name that will appear above each player
    private Camera _uiCamera;
    private Vector2 _viewportMin;
    private Vector2 _viewportMax;
    public float velocity;
    /// <summary>
    /// Zero means the idle timer is not armed: LateUpdate restarts it from the current time on the
    /// next frame.
    /// </summary>
    public float _lastTimeUpdated;  // last time this player was actually moving
    private float _offsetAdsY = 0.1f;
    public delegate void OnTimeoutEventHandler();
    public OnTimeoutEventHandler onTimeoutEventHandler;
    public float timeout = 60;  // if this player is no moving in 60s it will be kicked due to inactivity
    /// <summary>
    /// Compared with the squared speed, so 5 here means a real speed above about 2.24 units per
    /// second.
    /// </summary>
    private float _velocityThreshold = 5;  // how faster the player must be going to avoid inactive timeout
    private Vector3 direction;
    private float angle;
    private float angleOffset = Mathf.PI / 2;
    /// <summary>
    /// The NGUI virtual screen size, which is used to turn radarRadius from UI units into viewport
    /// fractions.
    /// </summary>
    private Vector3 nguiContent = new Vector3(1280, 720);
    private Vector3 viewportCenter = new Vector3(0.5f, 0.5f);
    private Vector3 markerScale = new Vector3(1, .5f, 1);
    /// <summary>
    /// Limits the marker's bearing to ±90°, which keeps the marker on the upper half of the radar
    /// ring.
    /// </summary>
    private float angleThreshold = Mathf.PI / 2;
    private float radarRadius = 260;
    void Awake()
    {
        _photonView = this.GetComponent<PhotonView>();
        _networkController = this.GetComponent<NetworkController>();
        _carCameras = this.GetComponent<CarCameras>();

        //if online then enable chat
        if (!Manager.Instance.networkManager.offline)
            NGUITools.AddMissingComponent<Chat>(gameObject);
    }

	void Start()
	{
		//start saving last position approximately every 2 seconds
		if (_photonView.isMine)
			StartCoroutine("SaveMyTransform");
	}
	
	/// <summary>
	/// Loops only while the network manager reports a connection, and ends by itself after a
	/// disconnect. It is started by name so that OnDestroy can stop it by the same string.
	/// </summary>
	IEnumerator SaveMyTransform()
	{
		while (Manager.Instance.networkManager.connected) {
			Manager.Instance.networkManager.lastPositionAndRotation = new NetworkManager.ReconnectData(transform.position, transform.rotation);
			yield return new WaitForSeconds(2);
		}
	}

    void Update()
    {
        // Markers exist only for remote cars and are placed relative to the local player's car.
        if (!_photonView.isMine)
            // update radar
            if (_radarMarker != null)
                LocateMarkerOnRadar(_radarMarker.transform, transform, Manager.Instance.gameLogic.car.transform, _uiCamera);
    }

    void LateUpdate()
    {
        // if this is my car and it has not moved in too long then kick it back to server
        if (_photonView.isMine)
        {
			// A zero timestamp re-arms the timer, so the first frame and the frame after a timeout
			// both start counting from now.
			if (this.rigidbody.velocity.sqrMagnitude > _velocityThreshold || _lastTimeUpdated == 0)
                _lastTimeUpdated = Time.unscaledTime;

            if (Time.unscaledTime - _lastTimeUpdated > timeout)
            {
                // The timer is cleared before the handler runs, so a timeout fires once rather
                // than on every following frame.
                _lastTimeUpdated = 0;
                Debug.LogWarning("Timeout");
                onTimeoutEventHandler();
            }
        }
    }

    void OnDestroy()
    {
        StopCoroutine("SaveMyTransform");
        Destroy(_radarMarker);

        // destroy name tag
		if (_playerNameMarker)
			Destroy(_playerNameMarker);
    }

    /// <summary>
    /// Handles the Instantiate event. It appends the view ID to the object's name, then either
    /// adopts the car as the local one or builds all the remote-only decorations. AfterSynchronized
    /// is accepted but does nothing.
    /// </summary>
    void NetworkControllerEventHandler(object sender, NetworkControllerEventArgs args)
    {
        switch (args.Type)
        {
            case NetworkControllerEventType.Instantiate:
                SetGameObjectName();

                // if this is my car
                if (_photonView.isMine)
                    SetAsMyCar();

                // it's not my car
                else
                {
                    // if car's collider mesh exists then set a specific tag to prevent collisions with my cameras
                    if (transform.FindChild("ColliderMesh") != null)
                    {
                        // Only the mesh object and its direct children are retagged; deeper
                        // descendants keep their tags.
                        GameObject colliderMesh = transform.FindChild("ColliderMesh").gameObject;
                        colliderMesh.tag = "RemotePlayer";
                        for (int i = 0; i < colliderMesh.transform.childCount; i++)
                            colliderMesh.transform.GetChild(i).gameObject.tag = "RemotePlayer";
                    }

                    // The first three event data items must be boxed floats, because the casts to
                    // float throw on any other type; they become the car's red, green and blue.
                    Color randomColor = new Color((float)args.Data[0], (float)args.Data[1], (float)args.Data[2]);

                    if (gameObject.GetComponent<CarVisuals>())
                        gameObject.GetComponent<CarVisuals>().SetCarColor(randomColor);

                    // radar marker
                    GameObject managerNetwork = Manager.Instance.guiGameLogic.pnNetwork;
                    _uiCamera = managerNetwork.transform.parent.gameObject.camera;
                    _radarMarker = NGUITools.AddChild(managerNetwork, (GameObject)Resources.Load("Marker", typeof(GameObject)));
                    _radarMarker.name = "Marker#" + _photonView.viewID;
					// The radar marker is drawn with the remote car's colour at 40% opacity.
					randomColor.a = 0.4f;
                    _radarMarker.GetComponent<UITexture>().color = randomColor;
                    SetViewportMaxMin(_radarMarker.GetComponent<UITexture>().localSize);

                    //below car marker
                    GameObject ui3DRoot = Manager.Instance.guiGameLogic.ui3DRoot;



                    GameObject prefab = Resources.Load("PlayerNameMarker") as GameObject;
                    _playerNameMarker = NGUITools.AddChild(ui3DRoot, prefab);
                    _playerNameMarker.name = "PlayerNameMarker " + _photonView.owner.name;

					//configure as a follow target
					UIFollowTarget followTarget = _playerNameMarker.GetComponentInChildren<UIFollowTarget>();
					// An empty child placed 2 units above the car, which the name label follows so
					// that it rides along with the car.
					GameObject markerTarget = new GameObject();
					markerTarget.transform.position = transform.position + Vector3.up*2;
					markerTarget.transform.rotation = transform.rotation;
					markerTarget.transform.SetParent(transform);
					followTarget.target = markerTarget.transform;
					followTarget.gameCamera = Camera.main;
					followTarget.uiCamera = ui3DRoot.GetComponentInChildren<Camera>();
					followTarget.gameObject.GetComponentInChildren<UILabel>().text = "[c][" + Utils.ColorRGBAToHex(randomColor) + "]" + _photonView.owner.name + "[-][/c]";
					// The name tag is hidden while its target is off screen.
					followTarget.disableIfInvisible = true;



                    // Each component is disabled only on remote copies; the owner's car keeps them
                    // active.
                    DisableCarComponents();
                }
                break;

            case NetworkControllerEventType.AfterSynchronized:
                break;
        }
    }

    void SetAsMyCar()
    {
        // force the activation of the interior camera and the interior of the vehicle
        CarVisuals carVisuals = gameObject.GetComponent<CarVisuals>();
        carVisuals.interiorRoot.SetActive(true);

        // change the layer of the exterior camera, since it won't be needed
        Transform exteriorCamera = carVisuals.exteriorRoot.transform;
        // The exterior root is moved to "MyCar" unconditionally; its descendants move only if they
        // are on "Car".
        exteriorCamera.gameObject.layer = LayerMask.NameToLayer("MyCar");
        ReplaceLayerHierarchically(exteriorCamera, "Car", "MyCar");

        // an idle player is kicked back: leaving the room makes NetworkGame disconnect
        onTimeoutEventHandler = Manager.Instance.network._roomMaker.LeaveRoom;
    }

    /// <summary>
    /// Walks the hierarchy depth-first and renames matching layers. It recurses into every child,
    /// matched or not, so a "Car" object under a differently layered parent is still reached.
    /// </summary>
    void ReplaceLayerHierarchically(Transform parentTransform, string previousLayerName, string newLayerName)
    {
        for (int i = 0; i < parentTransform.transform.childCount; i++)
        {
            Transform childGameObjectTransform = parentTransform.GetChild(i);
            if (LayerMask.LayerToName(childGameObjectTransform.gameObject.layer).Equals(previousLayerName))
                childGameObjectTransform.gameObject.layer   = LayerMask.NameToLayer(newLayerName);

            ReplaceLayerHierarchically(childGameObjectTransform, previousLayerName, newLayerName);
        }
    }

    /// <summary>
    /// Turns the marker size into viewport margins of half the texture on each side, plus a 0.1
    /// vertical offset. For example, a 64×64 texture on a 1280×720 screen gives a minimum of
    /// (0.025, ≈0.144) and a maximum of (0.975, ≈0.856).
    /// </summary>
    void SetViewportMaxMin(Vector2 textureSize)
    {
        _viewportMin = Vector2.zero;
        _viewportMin.x = textureSize.x / 2 / Screen.width;
        _viewportMin.y = (textureSize.y / 2 / Screen.height) + _offsetAdsY;

        _viewportMax = Vector2.zero;
        _viewportMax.x = 1 - _viewportMin.x;
        _viewportMax.y = 1 - _viewportMin.y;
    }

    void SetGameObjectName()
    {
        gameObject.name += _photonView.viewID;
    }

    /// <summary>
    /// When offline, this behaviour disables itself, the NetworkController and Photon
    /// synchronisation, so no Instantiate handler is ever attached.
    /// </summary>
    void OnEnable()
    {
        if (!Manager.Instance.networkManager.connected)
        {
            this.enabled = false;
            _networkController.enabled = false;
            _photonView.synchronization = ViewSynchronization.Off;
            return;
        }

        _networkController.OnEventHandler += NetworkControllerEventHandler;
    }

    private void DisableCarComponents()
    {
        // disable other players game control
        if (gameObject.GetComponent<CarControl>() != null)
            gameObject.GetComponent<CarControl>().enabled = false;
        if (gameObject.GetComponent<CarCameras>() != null)
            gameObject.GetComponent<CarCameras>().enabled = false;
        if (gameObject.GetComponent<CarSettings>() != null)
            gameObject.GetComponent<CarSettings>().enabled = false;

        // A car may carry several anti-roll bars, and all of them are disabled.
        CarAntiRollBar[] carAntiRollBarArray = gameObject.GetComponents<CarAntiRollBar>();
        foreach (CarAntiRollBar carAntiRollBar in carAntiRollBarArray)
            carAntiRollBar.enabled = false;

        if (gameObject.GetComponent<CarDamage>() != null)
            gameObject.GetComponent<CarDamage>().enabled = false;
        if (gameObject.GetComponent<CarVisuals>() != null)
            gameObject.GetComponent<CarVisuals>().enabled = false;


        // disable controller only for simulators

        if (gameObject.GetComponent<CarExternalInputRandom>() != null)
            gameObject.GetComponent<CarExternalInputRandom>().enabled = false;

        if (gameObject.GetComponent<CarSound>() != null)
            gameObject.GetComponent<CarSound>().enabled = false;

        if (gameObject.GetComponent<CarLogic>() != null)
            gameObject.GetComponent<CarLogic>().enabled = false;
    }

    /// <summary>
    /// Places the marker on an ellipse around the UI camera's viewport centre, pointing from the
    /// local car (src) toward the target. The bearing comes from atan2 of the up-projected cross
    /// product and the forward dot product, so a positive value means the target is to the right.
    /// For example, a target on the right gives atan2(1,0)=π/2, then π after the offset, so the
    /// position is (1,0) and the marker sits on the right. A target straight behind clamps to π/2
    /// and also shows on the right.
    /// </summary>
    private void LocateMarkerOnRadar(Transform marker, Transform target, Transform src, Camera dst)
    {
        Vector3 directionMap        = target.position - src.position;
        // The height difference is dropped so that only the horizontal bearing counts.
        directionMap.y              = 0f;
        directionMap.Normalize();

        Vector3 rayMap      = src.up;
        Vector3 fwdMap      = src.forward;
        Vector3 cross       = Vector3.Cross(fwdMap, directionMap);

        angle       = Mathf.Atan2(Vector3.Dot(rayMap, cross), Vector3.Dot(fwdMap, directionMap));

        angle = Mathf.Clamp(angle, -angleThreshold, angleThreshold);

        angle += angleOffset;

        Vector3 position = Vector3.zero;
        position.x = -Mathf.Cos(angle);
        position.y = Mathf.Sin(angle);
        position.Normalize();

        Vector3 contentUnit = new Vector3(1.0f / nguiContent.x, 1.0f / nguiContent.y);

        // 260/1280 ≈ 0.203 of the viewport width and 260/720 ≈ 0.361 of its height, which is a
        // 260-unit radius on the 1280×720 NGUI screen.
        position.x *= radarRadius * contentUnit.x;
        position.y *= radarRadius * contentUnit.y;

        marker.position = dst.ViewportToWorldPoint(viewportCenter + position);
        marker.rotation = Quaternion.identity;
        // Removing the offset leaves the clamped bearing, so the marker is turned clockwise by
        // that bearing and points toward the target.
        marker.Rotate(Vector3.forward, -(angle - angleOffset) * Mathf.Rad2Deg);
        marker.localScale = markerScale;
    }
}
