/*
 * Sets up a networked player. On the owning client it enables the camera, chat input, health and
 * class controller, tints the name tag and asks the game manager to broadcast the chosen class and
 * race. On every client it shows the owner's nickname. The owner sends chat, slashes on Z and
 * bombs on X as RPCs to all clients. The slash and bomb handlers return unless they run on the
 * owner, which then spawns the networked object aimed at the mouse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using TMPro;

public class playerSetup : MonoBehaviour
{
    public static playerSetup instance;

    [Header("Class System")]
    public string _myClass = "";

    public string _myRace = "";

    public TextMeshPro name_text;
    
    private PhotonView pv;

    public GameObject cam;

    public GameObject textOnline;

    [Header("UI")]
    public TMP_InputField inputField;

    public GameObject inputerCanva;

    [Header("Script")]
    public classController ClassControllerScript;

    void Awake()
    {
        instance = this;
    }

    private void Start() {
        pv = GetComponent<PhotonView>();

        if(pv.IsMine){
            cam.SetActive(true);
            inputerCanva.SetActive(true);
            GetComponent<health>().enabled = true;

            // Hides the floating hp text above the owner's own player; other clients keep theirs
            // visible.
            transform.Find("hpText").gameObject.SetActive(false);
            
            name_text.color = new Color(0.0f, 0.2315674f, 1f);

            // Needs pv set above; it leads to the buffered setClassNRacePlayer RPC on this player.
            gameManagerServer.instance.ReceivePlayerSpawn(pv);

            ClassControllerScript.enabled = true;
        }

        name_text.text = pv.Owner.NickName;
    }

    private void Update() {
        if(pv.IsMine){
            if(Input.GetKeyDown(KeyCode.Z)){
                pv.RPC("slasher", RpcTarget.All);
            }

            if(Input.GetKeyDown(KeyCode.X)){
                pv.RPC("throwBomb", RpcTarget.All);
            }

        }
    }

    /// <summary>
    /// movement checks this and ignores keys while chat is being typed.
    /// </summary>
    public bool ifTyping(){
        return inputField.isFocused;
    }

    public void sendText(){
        if(!pv.IsMine)return;

        pv.RPC("showTextOnline",RpcTarget.All,inputField.text);
        
        // Removing focus lets movement read input again.
        inputField.DeactivateInputField();

        inputField.text = "";

    }

    [PunRPC]
    private void showTextOnline(string context){
        textOnline.SetActive(true);

        textOnline.GetComponent<TextMeshPro>().text = context;
        StartCoroutine(waitForSec(2f));
    }
    
    [PunRPC]
    public void slasher(){
        if(!pv.IsMine) return;
        
        // Screen-space angle from player to mouse: mouse directly right gives 0 degrees and
        // directly above gives 90, and the spawned object is rotated by this around Z.
        Vector3 diference = Input.mousePosition - Camera.main.WorldToScreenPoint(transform.position);
        
        float rotateOnZ = Mathf.Atan2(diference.y,diference.x) * Mathf.Rad2Deg;

        GameObject cSlash = PhotonNetwork.Instantiate("sword_slash",transform.position,Quaternion.AngleAxis(rotateOnZ, Vector3.forward));

        // Sends the caster's nickname to every client's copy of the slash through setUser.
        cSlash.GetComponent<PhotonView>().RPC("setUser",RpcTarget.All,pv.Owner.NickName);

    }

    [PunRPC]
    public void throwBomb(){
        if(!pv.IsMine) return;
        
        Vector3 diference = Input.mousePosition - Camera.main.WorldToScreenPoint(transform.position);
        
        float rotateOnZ = Mathf.Atan2(diference.y,diference.x) * Mathf.Rad2Deg;

        PhotonNetwork.Instantiate("bomb",transform.position,Quaternion.AngleAxis(rotateOnZ, Vector3.forward));

        
    }

    [PunRPC]
    public void setClassNRacePlayer(string _className,string _raceName){
        _myClass = _className;
        _myRace = _raceName;
        // Runs on every client, so each copy of this player instantiates the matching skill tree.
        ClassControllerScript.setContentOfSkillTree(_className);
    }


    IEnumerator waitForSec(float time){
        yield return new WaitForSeconds(time);
        textOnline.SetActive(false);

    }
}
