/*
 * Drives the flow from menu to game. StartGame sets the nickname and connects once both class and
 * race are chosen. The Photon callbacks then join the lobby, join or create "room1", copy the
 * choices to gameManagerServer's static fields and load scene index 1. Each step starts from the
 * callback of the step before.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using TMPro;

public class roomManager : MonoBehaviourPunCallbacks
{
    public static roomManager instance;

    public GameObject connectingPanel;

    [Header("UI")]
    public TMP_InputField inputField;

    public GameObject enternamePanel;

    [Space]
    public GameObject cam;

    public string _className="";

    public string _raceName="";

    private void Awake() {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
   
    }

    public override void OnConnectedToMaster()
    {
        base.OnConnectedToMaster();

        Debug.Log("Connecting to Lobby...");

        PhotonNetwork.JoinLobby();

    }


    public override void OnJoinedLobby()
    {
        base.OnJoinedLobby();
        
        Debug.Log("Connecting to Room");
        
        PhotonNetwork.JoinOrCreateRoom("room1",null,null);

    }

    public override void OnJoinedRoom(){
        base.OnJoinedRoom();

        connectingPanel.SetActive(false);
        // Static fields keep their values across the LoadLevel below, so gameManagerServer reads
        // them in the next scene.
        gameManagerServer._className = _className;
        gameManagerServer._raceName = _raceName;
        PhotonNetwork.LoadLevel(1);
    }

    public void StartGame(){
        // An empty string means not chosen yet; classSelect fills these fields.
        if(_className == "" || _raceName == "") return;
        Debug.Log("Connecting...");
        
        PhotonNetwork.LocalPlayer.NickName = inputField.text;

        enternamePanel.SetActive(false);
        connectingPanel.SetActive(true);

        PhotonNetwork.ConnectUsingSettings();

    }

}
