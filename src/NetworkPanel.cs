/*
 * Runs the connection wizard that gates multiplayer. After a 1-second pause each, it checks for a
 * local-network connection and then for minimum device specs, colouring each test label green or
 * red. It then connects through Connection and joins a random room if any rooms exist. Any failed
 * step shows the Back label and a localised reason. A successful room join invokes the callback
 * passed to Show, so Show must be called before a join completes.
 */
using System;
using System.Collections;
using GaldaRa;
using GaldaRa.Network;
using UnityEngine;

public class NetworkPanel : MonoBehaviour 
{
    public delegate void JoinedCallback();

    #region Forward properties

    [System.NonSerialized]
    public Connection _connection;
    [System.NonSerialized]
    public RoomMaker _roomMaker;

    [System.NonSerialized]
    public AutoQualityChooser _autoQualityChooser;

    #endregion

    #region Fields

    private JoinedCallback _joinedCallback;

    private NetworkGame _network;

    #endregion

    #region References

    public UILabel LbWifiTest;
    public UILabel LbDeviceTest;
    public UILabel LbLatencyTest;
    public UILabel LbBack;
    public UILabel LbResume;

    public UIPanel PnNetwork;

    #endregion

    #region Configuration

    public Color defaultColor;

    public Color validColor;

    public Color invalidColor;

    public float framerateThreshold = 20;

    public int graphicsMemorySizeThreshold = 64;
    
    public int processorCountThreshold = 1;

    #endregion

    void Start()
    {
        _network = Manager.Instance.network;

        _connection = _network._connection;
        _roomMaker = _network._roomMaker;
        // The panel listens to the same RoomMaker that NetworkGame subscribes to, so a join
        // triggers both handlers.
        _roomMaker.OnEventHandler += OnRoomMakerEventHandler;
        _autoQualityChooser = _network._autoQualityChooser;
    }

    public void Show(JoinedCallback joinedCallback)
    {
        _joinedCallback = joinedCallback;

        ResetPanel();
    }

    public void StartConnectingProcess()
    {
        StartCoroutine(TryConnect());
    }

    private IEnumerator TryConnect()
    {
        bool isValid = false;

        LbResume.text = Localization.Get("validating");

        #region Wifi connection test

        yield return new WaitForSeconds(1);

        isValid = IsValidWifiMode();
        SetValidStyle(isValid, LbWifiTest);

        #endregion

        yield return new WaitForSeconds(1);

        if (isValid)
        {
            #region Validating device and Network connection

            isValid = IsValidDevice();
            SetValidStyle(isValid, LbDeviceTest);

            yield return new WaitForSeconds(1);
            
            if (isValid)
            {
                // Removing before adding keeps a single subscription even when the connecting
                // process is started more than once.
                _connection.OnEventHandler -= OnConnectionEventHandler;
                _connection.OnEventHandler += OnConnectionEventHandler;
                _connection.Connect();
            }
            else
            {
                NGUITools.SetActive(LbBack.gameObject, true);
                LbResume.text = Localization.Get("minimum_req_device");
            }

            #endregion
        }
        else
        {
            NGUITools.SetActive(LbBack.gameObject, true);
            LbResume.text = Localization.Get("minimum_req_wifi");
        }

        yield return null;
    }

    /// <summary>
    /// A ping rejection can still pass if the current ping is within the connection's threshold. A
    /// Disconnection event returns early and keeps the handler attached, while every other outcome
    /// detaches it and updates the latency label and summary.
    /// </summary>
    private void OnConnectionEventHandler(object sender, ConnectionEventArgs args)
    {
        bool isValid = false;

        switch (args.Type)
        {
            case ConnectionEventType.Success:
                isValid = true;
                StartCoroutine(TryJoinRoom());
                break;
            case ConnectionEventType.PingRejection:
                isValid = PhotonNetwork.GetPing() <= _connection._pingThreshold;
                if (isValid)
                    StartCoroutine(TryJoinRoom());
                break;
            case ConnectionEventType.Fail:
            case ConnectionEventType.MaxClientsRejection:
                isValid = false;
                break;
            case ConnectionEventType.Disconnection:
                return;
        }

        _connection.OnEventHandler -= OnConnectionEventHandler;

        SetValidStyle(isValid, LbLatencyTest);
        if (!isValid)
            NGUITools.SetActive(LbBack.gameObject, true);
        LbResume.text = isValid ? Localization.Get("joining") : Localization.Get("minimum_req_connection");
    }

    /// <summary>
    /// Waits one frame, then joins a random room only if the room list is non-empty; with no rooms,
    /// nothing is joined.
    /// </summary>
    private IEnumerator TryJoinRoom()
    {
        yield return null;

        if (PhotonNetwork.GetRoomList().Length > 0)
            PhotonNetwork.JoinRandomRoom();
    }

    private void OnRoomMakerEventHandler(object sender, RoomMakerEventArgs args)
    {
        switch (args.Type)
        {
            case RoomMakerEventType.Joined:
                _joinedCallback();
                break;
            case RoomMakerEventType.Fail:
            case RoomMakerEventType.Leave:
                break;
        }
    }

    private void ResetPanel()
    {
        LbWifiTest.color    = defaultColor;
        LbDeviceTest.color  = defaultColor;
        LbLatencyTest.color = defaultColor;

        NGUITools.SetActive(LbBack.gameObject, false);
        NGUITools.SetActive(PnNetwork.gameObject, true);
    }

    private void SetValidStyle(bool isValid, UIWidget ctrl)
    {
        ctrl.color = isValid ? validColor : invalidColor;
    }

    private bool IsValidWifiMode()
    {
        return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    /// <summary>
    /// Each check must meet its threshold: a frame rate of at least 20, graphics memory of at least
    /// 64 (SystemInfo reports megabytes) and at least 1 processor.
    /// </summary>
    private bool IsValidDevice()
    {
        if (_autoQualityChooser.currentFramerate < framerateThreshold)
            return false;

        if (SystemInfo.graphicsMemorySize < graphicsMemorySizeThreshold)
            return false;

        if (SystemInfo.processorCount < processorCountThreshold)
            return false;

        return true;
    }

    /// <summary>
    /// Resets the labels and leaves the network panel active, matching the state that Show starts
    /// from.
    /// </summary>
    void OnDestroy()
    {
        ResetPanel();
    }
}
