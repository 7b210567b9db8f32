/*
 * Spawns the local player over the network in the game scene and hides the scene camera. The
 * player then calls ReceivePlayerSpawn, which sends the class and race stored by the room manager
 * to all clients.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using Photon.Chat;

public class gameManagerServer : MonoBehaviourPunCallbacks
{
    public static gameManagerServer instance;

    public GameObject player;

    public Transform spawnpoint;

    public GameObject cam;

    public static string _className;
    public static string _raceName;

    private void Awake() {
        instance = this;
    }

    private void Start(){
        cam.SetActive(false);
        var player = PhotonNetwork.Instantiate(this.player.name,spawnpoint.position,Quaternion.identity);
        player.GetComponent<playerSetup>()._myClass = _className;

    }

    private void Update() {
        if(Input.GetKeyDown(KeyCode.C)){
            print(_className);
        }
    }

    public void ReceivePlayerSpawn(PhotonView playerPV){
        // AllBuffered makes the room replay this call to players who join later.
        playerPV.RPC("setClassNRacePlayer",RpcTarget.AllBuffered,_className,_raceName);
        
    }

   

    
}
